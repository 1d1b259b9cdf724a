// Stands in for the native functions and globals of 037_PresentationResource's DLL that the code calls and declares nowhere:
// extern declarations in the style the part's own files use.

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Security;

namespace MyNewSSM_Presentation.PresentationResource
{
    internal partial class Module1
    {
        internal static int cjv;

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void CharUpperBuffW(char* p0, uint p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void CoTaskMemFree(void* p0);

        /// <summary>
        /// Declared as void in this stub, while the Win32 CharUpperBuffW returns a DWORD holding
        /// the number of characters it processed, so no caller of this declaration can read that
        /// count.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void DestroyCursor(void* p0);

        /// <summary>
        /// Declared as void in this stub, while the Win32 DestroyCursor returns a BOOL that is zero
        /// when the call fails.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int FindResourceW(HINSTANCE__* p0, ushort p1, int p2);

        /// <summary>
        /// The Win32 FindResourceW takes a module handle, a resource name and a resource type, the
        /// last two as wide-string pointers, and returns an HRSRC handle; this stub takes the name
        /// as a ushort and the type as an int and returns an int, so it can only be called with
        /// integer resource identifiers.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe char* SysAllocString(char* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe char* SysAllocStringLen(void* p0, uint p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void SysFreeString(char* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe uint SysStringLen(char* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void _com_issue_error(int p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int _recalloc(byte* p0, uint p1, uint p2);

        /// <summary>
        /// The CRT _recalloc returns a void pointer to the reallocated block, or null when it
        /// fails; this stub declares an int result instead.
        /// </summary>
        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void delete(void* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void euv(ATL.cq* p0, void* p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void ewy(ATL.ea* p0, ATL.ej* p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void ezh(ATL.dy* p0, int p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void ffi(int p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int fpb();

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void fpe(ATL.oc* p0, int p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void fpg(ATL.oc* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe char* fph(ATL.CComBSTR* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void free(void* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe ATL.ATLSTRINGRESOURCEIMAGE* gcc(HINSTANCE__* p0, int p1, uint p2);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gce(ATL.oc* p0, int p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gcf(ATL.oc* p0, int p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gcn(CRenterixMessageSupport* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gdp(CValvaRenCompressionTool* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gen(util.so* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gfz(CValvaRenCustomPrintDialogController* p0, tagECustomPrintNotifications p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int ggv(void* p0, _GUID* p1, void** p2);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void giw(int p0, tagEGeneralDlgItem p1, int* p2);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gjh(tagSBookmarkLoadSavedItem* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int gkl(cy* p0, _GUID* p1, IUnknown* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int glt(dp* p0, _GUID* p1, IUnknown* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int glv(dm* p0, _GUID* p1, IUnknown* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int glw(om* p0, _GUID* p1, IUnknown* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int gma(void* p0, _GUID* p1, void** p2);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int gmb(void* p0, _GUID* p1, void** p2);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gms(tagSBookmarkLoadSavedItem* p0, tagSBookmarkLoadSavedItem* p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void gmx(tagSBookmarkLoadSavedItem* p0, byte* p1);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe void ijy(std._Container_base0* p0);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int memcpy_s(char* p0, uint p1, char* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int memmove_s(tagSCompressionPrefInfo* p0, uint p1, tagSCompressionPrefInfo* p2, uint p3);

        [SuppressUnmanagedCodeSecurity]
        [MethodImpl(MethodImplOptions.Unmanaged | MethodImplOptions.PreserveSig)]
        public static extern unsafe int wmemcpy_s(char* p0, uint p1, char* p2, uint p3);
    }
}
