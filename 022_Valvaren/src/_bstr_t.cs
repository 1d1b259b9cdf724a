/*
 * Releases the 32-bit value in a _bstr_t through Module1.ahm when it is nonzero, then zeroes it so
 * a second call does nothing.
 */
using System.Runtime.InteropServices;

[StructLayout(LayoutKind.Sequential, Size = 4)]
internal struct _bstr_t
{
    public static unsafe void FreeBstr(_bstr_t* bstr)
    {
        uint data = *(uint*)bstr;
        if (data != 0u)
        {
            Valvaren.Hrs.DomainObjects.Module1.ahm(data);
            *(uint*)bstr = 0u;
        }
    }
}
