/*
 * Sequential layout keeps the five pointer-sized fields in declared order, matching a native
 * record. FreeBstr passes bstrCommandId to SysFreeString.
 */
using System;
using System.Windows;
using System.Windows.Markup;
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential)]
internal struct SCmdInfo
{
    public IntPtr bstrCommandId;
    public IntPtr bstrDescription;
    public IntPtr bstrKeyboardSequence;
    public IntPtr bstrEntityId;
    public IntPtr lpvData;

    public static unsafe void FreeBstr(SCmdInfo* info)
    {
        SysFreeString(info->bstrCommandId);
    }

    [DllImport("oleaut32.dll")]
    private static extern void SysFreeString(IntPtr bstr);
}
