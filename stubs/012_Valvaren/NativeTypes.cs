// Stands in for the native C++ types of 012_Valvaren's DLL (STL, ATL, Win32 and the DLL's own classes), which can't be had:
// opaque declarations only, each with the size its offsets in the recovered code imply (4-byte pointers).
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace ATL
{
    /// <summary>
    /// ATL's CComBSTR holds a single BSTR pointer, m_str, and has members to build, copy, compare
    /// and free the string. This stub only reserves the same 4 bytes, with no field and no members,
    /// so the string it wraps cannot be read or released through it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct CComBSTR
    {
    }
    /// <summary>
    /// ATL's CComDynamicUnkArray keeps a count and a pointer to an array of IUnknown pointers,
    /// which together make up its 8 bytes. It also has Add, Remove and iteration members. This stub
    /// keeps only the 8-byte size and gives no access to the count or the array.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct CComDynamicUnkArray
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct CWndProcThunk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aat
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct adx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal struct anb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct aoy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct apg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct arx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct asb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ase
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct asg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct au
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct av
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ax
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct axt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ayg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aza
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct azs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ba
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bbd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bbv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct eu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ev
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ew
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ex
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ez
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct fa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct fl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct fm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct fs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct hh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ix
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct jl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct js
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct jt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct jw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct kq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct kr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct le
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ln
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct me
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 9)]
    [NativeCppClass]
    internal struct mf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct mh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct mx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct mz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct na
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct nd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ne
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct nm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct oc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct od
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ol
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct oz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct po
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct py
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct qe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct qu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ry
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct vx
    {
    }
}
namespace c
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct fg
    {
    }
}
namespace msclr.interop.details
{
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct nc
    {
    }
}
namespace std
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Container_base0
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _Scalar_ptr_iterator_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct amv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct amx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct anu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct anw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct any
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aoa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct aoe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct aox
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct apk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct apr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct apt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct aqf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aqg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aqk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aql
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct aqm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aqn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aqo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aqq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aqr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aqu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aqv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aqy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ara
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ard
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct arf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ari
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct arj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ark
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct asm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct asn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct asp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct asr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct asx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct atc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct atd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ate
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct atv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aud
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aug
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct auk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aul
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aum
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct auo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct aup
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aur
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct aus
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aut
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct auu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct auv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct auw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct aux
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct auz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct avr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct avy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct awc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct awe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct awh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct awn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct awt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct axc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct axe
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct axf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct axh
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct axi
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct axj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct axk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct axl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct axu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct axv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ayk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ayl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ayo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ays
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ayu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ayx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ayy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct ayz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct azm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct azo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct azq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct azu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct azx
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct azz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct baa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bab
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bac
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bae
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct baf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct bah
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bai
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct baj
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct bak
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bal
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 17)]
    [NativeCppClass]
    internal struct bam
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ban
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bao
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bap
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct baq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bar
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct bas
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 20)]
    [NativeCppClass]
    internal struct bat
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bau
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bav
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct baw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bax
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bay
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct baz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bbk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct bbn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct bbo
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bbq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct forward_iterator_tag
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ib
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ie
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ih
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ij
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ip
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct iw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ml
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct oq
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct ou
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 12)]
    [NativeCppClass]
    internal struct pm
    {
    }
    /// <summary>
    /// In C++, random_access_iterator_tag derives from bidirectional_iterator_tag, which derives
    /// from forward_iterator_tag, which derives from input_iterator_tag. This stub converts only to
    /// forward_iterator_tag, so a place that asks for the bidirectional or input tag does not
    /// accept it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct random_access_iterator_tag
    {
        // The C++ tag derives from forward_iterator_tag: a tag is passed where its base is asked for.
        public static implicit operator forward_iterator_tag(random_access_iterator_tag tag)
        {
            // Iterator tags carry no data, so the default value stands for any tag, and the
            // argument is never read.
            return default(forward_iterator_tag);
        }
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct rm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct rs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct rt
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ru
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sa
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sb
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct sc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct se
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct si
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct sl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct sm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct st
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct tf
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 14)]
    [NativeCppClass]
    internal struct th
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ti
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct tl
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct tm
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct to
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct tp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ts
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct tu
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct tv
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ty
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ub
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ud
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal struct ux
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct ve
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct vg
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct vk
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct vn
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct vr
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 24)]
    [NativeCppClass]
    internal struct vs
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct wc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct wl
    {
    }
}
namespace util
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct apw
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct apy
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct apz
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct aqc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct asc
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct asd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal struct awd
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct bc
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CConfigSupportHelperBase
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CLangTypeImpl
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct CDeleteHelperBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CDeleteSequenceHelper
{
}
[StructLayout(LayoutKind.Sequential, Size = 9)]
[NativeCppClass]
internal struct CDummyDlg
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CMcKPPAlgorithmsDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 400)]
[NativeCppClass]
internal struct CMcKPPAlgorithmsTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CMcKQZEModeBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 224)]
[NativeCppClass]
internal struct CMcKQZEModeZoomHundredPercent
{
}
[StructLayout(LayoutKind.Sequential, Size = 44)]
[NativeCppClass]
internal struct CMcKQZEModeZoomToFit
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CMemJanitor
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct CPositionPanel
{
}
/// <summary>
/// The MFC/ATL CRect derives from the Win32 RECT and so holds four LONG fields (left, top, right,
/// bottom) in its 16 bytes, with helpers such as Width, Height and PtInRect. This stub reserves the
/// 16 bytes but has no fields and no members.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CRect
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CRenterixMessageSupport
{
}
/// <summary>
/// ATL's CStringData is a 16-byte header in front of the character buffer. It holds the string
/// manager pointer, the data length, the allocated length and a reference count, and has helpers
/// such as data, AddRef and Release. This stub has the size only, so none of these can be read or
/// called through it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct CStringData
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenAdvancedMammography
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct SZFAImageData
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenCopyToClipboard
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenDeleteImageToolControl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenEqual
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenFlagImageTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenHistoricalImagesTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveRepositoryEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAdhocHSISequenceEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorImageIndexEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDOStudyEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPHSISequenceViewportEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPSourceSequenceViewportEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CEmbeddedHSISequenceEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSelectionEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal struct CValvarenHistoricalMenuItem
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct IIDComp
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct _SHsiViewportInfo
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 257)]
[NativeCppClass]
internal struct CValvaRenMagicGlassDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 436)]
[NativeCppClass]
internal struct CValvaRenMagicGlassTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSelectionEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenOrientationTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 36)]
[NativeCppClass]
internal struct CValvaRenQuadrantZoomExtension
{
}
[StructLayout(LayoutKind.Sequential, Size = 237)]
[NativeCppClass]
internal struct CValvaRenSortPropertyPage
{
}
[StructLayout(LayoutKind.Sequential, Size = 97)]
[NativeCppClass]
internal struct CValvaRenSortTool
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenTextOverlaysTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CRootSink
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 445)]
[NativeCppClass]
internal struct CValvaRenWindowLevelDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 732)]
[NativeCppClass]
internal struct CValvaRenWindowLevelTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorImageIndexEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSelectionEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSequenceViewportEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CViewportPositionEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 5)]
    [NativeCppClass]
    internal struct StructLastStudySource
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 92)]
[NativeCppClass]
internal struct CValvaRenZoomPanDialogController
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvaRenZoomPanQuadrantDialogController
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct IIDComp
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 317)]
[NativeCppClass]
internal struct CValvaRenZoomPanTool
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveDPEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStageEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CActiveStudyContextEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorImageIndexEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorImageIndexOffsetEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CDPRootEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CQZAnchorImageIndexEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CQZSequenceViewportEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSelectionEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSequenceViewportEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSequenceViewportStyleEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CViewportPositionEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CValvarenQZMapDlg
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct CWStrCmp
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ConvolutionFiltersConfig
{
}
/// <summary>
/// Under the Windows headers' STRICT handle typing, HWND__ holds one int field named unused, which
/// only gives each handle kind its own type. This stub has the same 4-byte size without that field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct HWND__
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMagicGlassPanelCallbacks
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDOImage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IMcKDOSequence
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPImageViewport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPSequenceViewport
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPSequenceViewportStyle
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixDPZoom
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixEXLUTExplicit
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixIPPCollection
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IRenterixPEPresentationElement
{
}
/// <summary>
/// The COM IUnknown is an interface whose only content is a vtable pointer, hence the 4 bytes. It
/// declares QueryInterface, AddRef and Release. This stub declares none of them, so it cannot be
/// used to query an interface or manage a reference count.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct IUnknown
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvaRenPresetDataPackage
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct IValvarenSystemCommand
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct MagicGlassConfig
{
}
[StructLayout(LayoutKind.Sequential, Size = 289)]
[NativeCppClass]
internal struct MagicGlassDlgContainer
{
}
[StructLayout(LayoutKind.Sequential, Size = 116)]
[NativeCppClass]
internal struct MagicGlassPanelContainer
{
}
[StructLayout(LayoutKind.Sequential, Size = 32)]
[NativeCppClass]
internal struct SMGZoomConfigInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct SQuadrant
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct SValvaRenMenuInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 28)]
[NativeCppClass]
internal struct SValvaRenQuadrantZoomConfig
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct SequenceViewportEventsHandler
{
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CAnchorImageIndexEvents
    {
    }
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal struct CSequenceViewportEvents
    {
    }
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct StringBase
{
}
[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct StudyIdentifier
{
}
/// <summary>
/// The Win32 GUID holds Data1 (32 bits), Data2 and Data3 (16 bits each) and an 8-byte Data4 array,
/// 16 bytes in all. This stub keeps the size but has none of these fields, so two values cannot be
/// compared or read field by field.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _GUID
{
}
/// <summary>
/// On 32-bit Windows, RTL_CRITICAL_SECTION holds DebugInfo, LockCount, RecursionCount,
/// OwningThread, LockSemaphore and SpinCount in its 24 bytes. It is only valid after
/// InitializeCriticalSection. This stub reserves the 24 bytes with no fields, and nothing here
/// initializes it.
/// </summary>
[StructLayout(LayoutKind.Sequential, Size = 24)]
[NativeCppClass]
internal struct _RTL_CRITICAL_SECTION
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct _SRenterixDPZoomTAG
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct _SRenterixPBNotification
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct anv
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct anz
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct aoj
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct aok
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct apm
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct apn
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct apo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct app
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct apq
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct asw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct asy
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct atb
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ati
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct avo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct avs
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct avz
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct awz
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct axy
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct ayd
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ayw
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct azy
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct bbi
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ic
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ii
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct jc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct je
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct jm
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct jp
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct jr
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ju
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct kx
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct ky
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct lf
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct lh
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct lj
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct lq
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct lz
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ma
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ni
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct nj
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct nk
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct nl
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct no
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct nt
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct nw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct nx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct oa
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct ox
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pb
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct pc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pd
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pf
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pg
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ph
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct pi
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pj
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pl
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct pq
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pr
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ps
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pu
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct pw
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct pz
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qa
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct qb
{
}
[StructLayout(LayoutKind.Sequential, Size = 64)]
[NativeCppClass]
internal struct qc
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qd
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qg
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct qh
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qi
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qj
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qk
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct ql
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qn
{
}
[StructLayout(LayoutKind.Sequential, Size = 69)]
[NativeCppClass]
internal struct qt
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qv
{
}
[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct qw
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qx
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qy
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct qz
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct rc
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct rd
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct re
{
}
[StructLayout(LayoutKind.Sequential, Size = 4)]
[NativeCppClass]
internal struct sg
{
}
internal enum tagEPPAlgorithmsAction
{
}
internal enum tagEToolWndLevelDlgItem
{
}
internal enum tagEToolZoomDlgItem
{
}
internal enum tagEToolZoomQuadrantDlgItem
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagRowsAndColumns
{
}
[StructLayout(LayoutKind.Sequential, Size = 48)]
[NativeCppClass]
internal struct tagSHistoricalImagesProjectionGroup
{
}
[StructLayout(LayoutKind.Sequential, Size = 20)]
[NativeCppClass]
internal struct tagSHistoricalImagesTimeHorizonInfo
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSModalityIUPresets
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSRenterixIPRect
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSToolWndLevelValues
{
}
[StructLayout(LayoutKind.Sequential, Size = 1)]
[NativeCppClass]
internal struct tagSValvaRenMappingEntry
{
}
