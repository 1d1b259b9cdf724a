// Stands in for the native C++ types of namespace StdRuntime of 036_msclr's DLL (not in the repo):
// opaque declarations with the size their offsets in the code imply (4-byte pointers).

using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace StdRuntime
{
    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct BoolMapOwner
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct ByteMapOwner
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct DoubleMap
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct DoubleMapAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapA
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapB
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapC
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapD
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapE
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapF
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapG
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapH
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct FlagMapJ
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct FlagMapK
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct FlagMapL
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct IntMap
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct IntMapAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ListOwner
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct StringMap
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct StringMapAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct WideMap
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct WideMapAllocator
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct _Nonscalar_ptr_iterator_tag
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct acd
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct adg
    {
    }

    /// <summary>
    /// Size = 1 is smaller than the two int fields, and the runtime treats StructLayout Size only
    /// as a minimum, so this struct takes 8 bytes; _Ptr is an int here, which matches a native
    /// pointer only where pointers are 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adj
    {
        public int msvcClient;
        public int _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct adk
    {
        /// <summary>
        /// As in adj, the two int fields override the declared Size of 1, so this iterator takes 8
        /// bytes, the same size as the opaque const_iterator types elsewhere in this file.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
            public int msvcClient;
            public int _Ptr;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct adl
    {
        /// <summary>
        /// Same layout as adk.const_iterator: 8 bytes from its two int fields, despite Size = 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
            public int msvcClient;
            public int _Ptr;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adn
    {
    }

    /// <summary>
    /// Size = 4 is below what the fields need, so the runtime ignores it: three pointers and an int
    /// make 16 bytes with 4-byte pointers, and 32 with 8-byte pointers (28 rounded up to pointer
    /// alignment).
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct adp
    {
        public AtlInterop.yp* _Myfirst;
        public AtlInterop.yp* _Mylast;
        public AtlInterop.yp* _Myend;
        public int _Alval;
    }

    /// <summary>
    /// The int field outweighs Size = 1, so adr takes 4 bytes.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adr
    {
        public int Unnamed;
    }

    /// <summary>
    /// Here Size = 8 exceeds the single int field, so the struct keeps 8 bytes, and its last 4 are
    /// padding that no field names.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct ads
    {
        public int Unnamed;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adt
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct adu
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aha
    {
    }

    /// <summary>
    /// The pointer field overrides Size = 1. This struct, and each of the like structs with one
    /// void* _Ptr (ahe, ahg, ahh, ahj, ahl, ahn, rm, rn), takes one pointer's width: 4 bytes in a
    /// 32-bit process and 8 in a 64-bit one. That differs from the fixed sizes of the opaque types.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahc
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahd
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahe
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahf
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahg
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahh
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahi
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahj
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahk
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahl
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahm
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahn
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aho
    {
        [StructLayout(LayoutKind.Sequential, Size = 36)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahp
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahs
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aht
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct ahw
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ahy
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct aii
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aij
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ain
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct ajo
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct ajp
    {
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
        }
        [StructLayout(LayoutKind.Sequential, Size = 8)]
        [NativeCppClass]
        internal unsafe struct iterator
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct akc
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct akf
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct akn
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 8)]
    [NativeCppClass]
    internal unsafe struct aks
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct akw
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alb
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alc
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ald
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ale
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alf
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct alg
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct alh
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct alj
    {
        [StructLayout(LayoutKind.Sequential, Size = 28)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct aln
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct alo
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct alq
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 28)]
    [NativeCppClass]
    internal unsafe struct em
    {
        /// <summary>
        /// As in adk and adl, the two int fields of this iterator set its size to 8 bytes, not the
        /// declared 1.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct const_iterator
        {
            public int msvcClient;
            public int _Ptr;
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct gg
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ios_base
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct jc
    {
    }

    /// <summary>
    /// The int field outweighs Size = 1, so jg, and jh below, take 4 bytes each.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct jg
    {
        public int Unnamed;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct jh
    {
        public int Unnamed;
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct logic_error
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qh
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qn
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qp
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qr
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qs
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qt
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qu
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qv
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qw
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qx
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qy
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct qz
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ra
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rb
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rc
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct re
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct renterix
    {
        [StructLayout(LayoutKind.Sequential, Size = 12)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rj
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rk
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rl
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rm
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rn
    {
        public void* _Ptr;
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct ro
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rp
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rq
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rr
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct rs
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ru
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 16)]
    [NativeCppClass]
    internal unsafe struct runtime_error
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rw
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rx
    {
        [StructLayout(LayoutKind.Sequential, Size = 52)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ry
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct rz
    {
        [StructLayout(LayoutKind.Sequential, Size = 52)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sa
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sb
    {
        [StructLayout(LayoutKind.Sequential, Size = 52)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sc
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sd
    {
        [StructLayout(LayoutKind.Sequential, Size = 52)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct se
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sf
    {
        [StructLayout(LayoutKind.Sequential, Size = 24)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sg
    {
        [StructLayout(LayoutKind.Sequential, Size = 36)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sh
    {
        [StructLayout(LayoutKind.Sequential, Size = 56)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sj
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sk
    {
        [StructLayout(LayoutKind.Sequential, Size = 36)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sl
    {
        [StructLayout(LayoutKind.Sequential, Size = 1)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sm
    {
        [StructLayout(LayoutKind.Sequential, Size = 52)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sn
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct so
    {
        [StructLayout(LayoutKind.Sequential, Size = 36)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sp
    {
        [StructLayout(LayoutKind.Sequential, Size = 20)]
        [NativeCppClass]
        internal unsafe struct _Node
        {
        }
    }

    [StructLayout(LayoutKind.Sequential, Size = 4)]
    [NativeCppClass]
    internal unsafe struct sx
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct sy
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ta
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tb
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tc
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct td
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct te
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tf
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tg
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct th
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct ti
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tj
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tk
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tl
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tm
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct tn
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct to
    {
    }

    [StructLayout(LayoutKind.Sequential, Size = 1)]
    [NativeCppClass]
    internal unsafe struct vn
    {
    }

}
