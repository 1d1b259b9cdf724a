/*
 * Low-level helpers that work on native objects through raw pointers and fixed byte offsets,
 * reading pointers as 4-byte ints. They free owned buffers, tear down linked node trees, allocate
 * arrays with overflow-checked counts, grow and append to a vector of 32-byte elements, and wrap
 * critical-section locking and BSTR ownership. Allocation failures go to cxc with a numeric code
 * or to gbs, and no helper keeps state of its own. Each helper works only on the pointers passed
 * to it, so callers must pass objects laid out as the offsets expect.
 */
using System.Runtime.InteropServices;

internal partial class Module1
{
	/// <summary>
	/// Frees the block whose address is stored in the first pointer-sized word of self. The other
	/// one-line helpers below that call delete on *(void**)self follow the same pattern and differ
	/// only in the pointer type.
	/// </summary>
	internal unsafe static void dlx(std.jb* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dly(std.jd* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dma(CPresentationElementImplNOENUM.CAddonEventsSink* self)
	{
	}

	internal unsafe static void dmb(CPresentationElementImplNOENUM.CChildHookSink* self)
	{
	}

	internal unsafe static void dmc(std.jf* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmd(std.jg* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dme(std.jh* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmf(std.ji* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmg(std.jj* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmh(std.jk* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmi(std.jl* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmj(std.jm* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmk(std.jn* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dml(std.jo* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmm(std.jp* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmn(std.jq* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmo(std.jr* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmq(CMcKDPLinkerExplicit.CAnchorIndexEventsSink* self)
	{
	}

	internal unsafe static void dmr(std.js* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dms(std.jt* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void dmw(std.kn* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// Stores one key and one value at the same index of two parallel pointer arrays. The key
	/// array's base address is at map offset 0 and the value array's is at offset 4; each slot is 4
	/// bytes wide.
	/// </summary>
	internal unsafe static void dmy(ATL.he* map, int index, char** key, char** value)
	{
		// Slot address = array base + index * 4; with base 0x1000 and index 3 the key goes to
		// 0x100C. Only the first 4 bytes of *key are copied, which is a pointer, not the
		// characters it points to.
		char** keySlot = (char**)(*(int*)map + index * 4);
		bool keyStored = false;
		try
		{
			// A zero slot address skips the write but still counts as stored, so the cleanup in
			// the finally block does not run.
			if ((long)keySlot != 0)
			{
				*(int*)keySlot = *(int*)key;
				keyStored = true;
			}
			else
			{
				keyStored = true;
			}
		}
		finally
		{
			if (!keyStored)
			{
				Module1.dwt(keySlot, (char**)(*(int*)map + index * 4));
			}
		}
		// Same step for the value array, whose base pointer is read from map offset 4 instead of
		// 0.
		char** valueSlot = (char**)(*(int*)((int)map + 4) + index * 4);
		bool valueStored = false;
		try
		{
			if ((long)valueSlot != 0)
			{
				*(int*)valueSlot = *(int*)value;
				valueStored = true;
			}
			else
			{
				valueStored = true;
			}
		}
		finally
		{
			if (!valueStored)
			{
				Module1.dwt(valueSlot, (char**)(*(int*)((int)map + 4) + index * 4));
			}
		}
	}

	/// <summary>
	/// Releases with free rather than delete because the buffer comes from malloc in dpe; dna and
	/// dnb pair with dpf and dpg in the same way.
	/// </summary>
	internal unsafe static void dmz(ATL.hh* self)
	{
		free(*(void**)self);
	}

	internal unsafe static void dna(ATL.hi* self)
	{
		free(*(void**)self);
	}

	internal unsafe static void dnb(ATL.hj* self)
	{
		free(*(void**)self);
	}

	/// <summary>
	/// Counts the bytes of a zero-terminated string and forwards them to the three-argument dnc
	/// overload, so the terminator is never part of the length.
	/// </summary>
	internal unsafe static std.fj* dnc(std.fj* self, sbyte* text)
	{
		uint length;
		// An empty string gives length 0 without entering the loop. For "abc", end stops on the
		// terminator at text + 3, which gives length 3.
		if (*text == 0)
		{
			length = 0u;
		}
		else
		{
			sbyte* end = text;
			do
			{
				end++;
			}
			while (*end != 0);
			length = (uint)(end - text);
		}
		return Module1.dnc(self, text, length);
	}

	/// <summary>
	/// Unlocks through an owner pointer held in the first word of self and does nothing when that
	/// word is zero.
	/// </summary>
	internal unsafe static void dov(ATL.lv* self)
	{
		uint owner = (uint)(*(int*)self);
		if (owner != 0)
		{
			// The critical section sits 4 bytes into the owner object, not at its start.
			LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(owner + 4u));
		}
	}

	/// <summary>
	/// Allocates byteCount bytes with malloc and stores the result in self's first word. On failure
	/// cxc is called with a fixed code; if cxc returns, the null pointer is stored anyway.
	/// </summary>
	internal unsafe static void dpe(ATL.hh* self, uint byteCount)
	{
		char* ptr = (char*)malloc(byteCount);
		if (ptr == null)
		{
			Module1.cxc(-2147024882);
		}
		*(char**)self = ptr;
	}

	internal unsafe static void dpf(ATL.hi* self, uint byteCount)
	{
		char* ptr = (char*)malloc(byteCount);
		if (ptr == null)
		{
			Module1.cxc(-2147024882);
		}
		*(char**)self = ptr;
	}

	internal unsafe static void dpg(ATL.hj* self, uint byteCount)
	{
		byte* ptr = (byte*)malloc(byteCount);
		if (ptr == null)
		{
			Module1.cxc(-2147024882);
		}
		*(byte**)self = ptr;
	}

	/// <summary>
	/// Returns true when text points into the characters the string currently holds. Callers can
	/// use this to detect a source that overlaps the string before they modify it.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool dpj(std.fj* self, sbyte* text)
	{
		if (text != null)
		{
			// Capacity is read from offset 20 and length from offset 16. Below 16 the characters
			// are stored inline at self; from 16 upward offset 0 holds a pointer to a heap buffer.
			uint capacity = (uint)(*(int*)((int)self + 20));
			sbyte* buffer;
			if (16u <= capacity)
			{
				buffer = *(sbyte**)self;
			}
			else
			{
				buffer = (sbyte*)self;
			}
			// With inline storage at self and length 5, text = self + 3 passes both checks and
			// returns true, while text = self + 5 is one past the last character and returns
			// false.
			if (text >= buffer)
			{
				sbyte* bufferStart;
				if (16u <= capacity)
				{
					bufferStart = *(sbyte**)self;
				}
				else
				{
					bufferStart = (sbyte*)self;
				}
				if (bufferStart + *(int*)((int)self + 16) > text)
				{
					return true;
				}
			}
		}
		return false;
	}

	internal unsafe static void dpo(std.kv* self, std.kx* node)
	{
		delete(node);
	}

	/// <summary>
	/// Frees a whole subtree of nodes. A node whose byte at offset 13 is non-zero ends the walk and
	/// is never freed, so recursion stops there.
	/// </summary>
	internal unsafe static void dpr(std.hy* self, std.ma* rootNode)
	{
		while (true)
		{
			std.ma* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				// Each node's subtree at offset 8 is freed by recursion first. The loop then
				// follows the pointer at offset 0, which turns one side of the tree into iteration
				// and limits recursion depth to that side.
				Module1.dpr(self, *(std.ma**)((int)next + 8));
				next = *(std.ma**)next;
				// The payload at offset 16 is destroyed through dzh before its node is deleted,
				// because it cannot be reached once the node is gone.
				Module1.dzh((std.nf*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	/// <summary>
	/// Same teardown as dpr, but nodes are deleted without destroying a payload first. dpx, dqb,
	/// dqf, dqr, dsd, dsq, dtj, dtm, dtp and dua follow this shape, and dpv, dpz, dqd, dqp, dtx and
	/// dud add their own payload cleanup.
	/// </summary>
	internal unsafe static void dpt(std.hz* self, std.mb* rootNode)
	{
		while (true)
		{
			std.mb* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dpt(self, *(std.mb**)((int)next + 8));
				next = *(std.mb**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dpv(std.ia* self, std.mc* rootNode)
	{
		while (true)
		{
			std.mc* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dpv(self, *(std.mc**)((int)next + 8));
				next = *(std.mc**)next;
				Module1.dzi((std.nj*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dpx(std.ib* self, std.md* rootNode)
	{
		while (true)
		{
			std.md* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dpx(self, *(std.md**)((int)next + 8));
				next = *(std.md**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dpz(std.ic* self, std.me* rootNode)
	{
		while (true)
		{
			std.me* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dpz(self, *(std.me**)((int)next + 8));
				next = *(std.me**)next;
				Module1.dzj((std.nn*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dqb(std.ie* self, std.mf* rootNode)
	{
		while (true)
		{
			std.mf* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dqb(self, *(std.mf**)((int)next + 8));
				next = *(std.mf**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dqd(std.ig* self, std.mg* rootNode)
	{
		while (true)
		{
			std.mg* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dqd(self, *(std.mg**)((int)next + 8));
				next = *(std.mg**)next;
				Module1.dzk((std.nr*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dqf(std.ih* self, std.mh* rootNode)
	{
		while (true)
		{
			std.mh* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dqf(self, *(std.mh**)((int)next + 8));
				next = *(std.mh**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	/// <summary>
	/// Deletes only the node memory. Any payload the node holds must already have been destroyed by
	/// the caller.
	/// </summary>
	internal unsafe static void dqh(std.lg* self, std.mj* node)
	{
		delete(node);
	}

	internal unsafe static void dqj(std.lh* self, std.ml* node)
	{
		delete(node);
	}

	internal unsafe static void dql(std.li* self, std.mn* node)
	{
		delete(node);
	}

	internal unsafe static void dqp(std.io* self, std.mo* rootNode)
	{
		while (true)
		{
			std.mo* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dqp(self, *(std.mo**)((int)next + 8));
				next = *(std.mo**)next;
				Module1.dzl((std.ob*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dqr(std.ip* self, std.mp* rootNode)
	{
		while (true)
		{
			std.mp* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dqr(self, *(std.mp**)((int)next + 8));
				next = *(std.mp**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dqt(std.lm* self, std.mr* node)
	{
		delete(node);
	}

	/// <summary>
	/// Zeroes both words of self, then stores at offset 0 the value dul returns for self. The
	/// zeroing happens first so dul sees empty fields.
	/// </summary>
	internal unsafe static std.jt* dqv(std.jt* self, std.ln* unused, std.lo* allocator)
	{
		*(int*)self = 0;
		*(int*)((int)self + 4) = 0;
		*(int*)self = (int)Module1.dul((std.lq*)self);
		return self;
	}

	internal unsafe static void dqw(std.lq* self, std.mt* node)
	{
		delete(node);
	}

	/// <summary>
	/// Forwards to dsb, which treats self as a CMcKDPLinkerExplicit.
	/// </summary>
	internal unsafe static void drw(my* self)
	{
		Module1.dsb((CMcKDPLinkerExplicit*)self);
	}

	internal unsafe static void dsd(std.hn* self, std.ly* rootNode)
	{
		while (true)
		{
			std.ly* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dsd(self, *(std.ly**)((int)next + 8));
				next = *(std.ly**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	/// <summary>
	/// Two positions are equal when their first words, the node or element pointers, are equal.
	/// </summary>
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool dsp(std.dl* self, std.dl* other)
	{
		return (byte)((*(int*)self == *(int*)other) ? 1 : 0) != 0;
	}

	internal unsafe static void dsq(std.ht* self, std.kx* rootNode)
	{
		while (true)
		{
			std.kx* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dsq(self, *(std.kx**)((int)next + 8));
				next = *(std.kx**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dtj(std.ii* self, std.mj* rootNode)
	{
		while (true)
		{
			std.mj* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dtj(self, *(std.mj**)((int)next + 8));
				next = *(std.mj**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dtm(std.ij* self, std.ml* rootNode)
	{
		while (true)
		{
			std.ml* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dtm(self, *(std.ml**)((int)next + 8));
				next = *(std.ml**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dtp(std.ik* self, std.mn* rootNode)
	{
		while (true)
		{
			std.mn* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dtp(self, *(std.mn**)((int)next + 8));
				next = *(std.mn**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	/// <summary>
	/// Allocates count 2-byte characters. A count of 0 returns null without allocating or reporting
	/// an error.
	/// </summary>
	internal unsafe static char* dts(std.lj* self, uint count)
	{
		if (count != 0)
		{
			// 2147483647 is uint.MaxValue / 2, so count * 2 cannot wrap. A count of 2147483648
			// would wrap to 0 bytes and is sent to gbs instead.
			if (2147483647u >= count)
			{
				void* ptr = Module1.@new(count * 2u);
				if (ptr != null)
				{
					return (char*)ptr;
				}
			}
			// Reached when the count is too large or new returns null. The null is returned only
			// if gbs itself returns.
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static void dtx(std.iv* self, std.mr* rootNode)
	{
		while (true)
		{
			std.mr* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dtx(self, *(std.mr**)((int)next + 8));
				next = *(std.mr**)next;
				Module1.dzn((std.ox*)((int)rootNode + 16));
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dua(std.iw* self, std.mt* rootNode)
	{
		while (true)
		{
			std.mt* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dua(self, *(std.mt**)((int)next + 8));
				next = *(std.mt**)next;
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	internal unsafe static void dud(std.iz* self, std.mu* rootNode)
	{
		while (true)
		{
			std.mu* next = rootNode;
			if (*(sbyte*)((int)rootNode + 13) != 0)
			{
				break;
			}
			do
			{
				Module1.dud(self, *(std.mu**)((int)next + 8));
				next = *(std.mu**)next;
				Module1.dzm((CMcKDPLinkerExplicit.CFiduciaryPointInfo*)((int)rootNode + 16), 0u);
				delete(rootNode);
				rootNode = next;
			}
			while (*(sbyte*)((int)next + 13) == 0);
		}
	}

	/// <summary>
	/// Makes a position that holds just the node pointer; the list argument is not stored. The
	/// constructors down to dvk work the same way for their node types.
	/// </summary>
	internal unsafe static std.po* dug(std.po* self, std.mu* node, std.oi* list)
	{
		*(std.mu**)self = node;
		return self;
	}

	internal unsafe static std.ov* dui(std.ov* self, std.kx* node, std.kw* list)
	{
		*(std.kx**)self = node;
		return self;
	}

	internal unsafe static std.oz* dun(std.oz* self, std.ma* node, std.ne* list)
	{
		*(std.ma**)self = node;
		return self;
	}

	internal unsafe static std.pb* duq(std.pb* self, std.mc* node, std.ni* list)
	{
		*(std.mc**)self = node;
		return self;
	}

	internal unsafe static std.pd* dut(std.pd* self, std.me* node, std.nm* list)
	{
		*(std.me**)self = node;
		return self;
	}

	internal unsafe static std.pf* duw(std.pf* self, std.mg* node, std.nq* list)
	{
		*(std.mg**)self = node;
		return self;
	}

	internal unsafe static std.ph* duz(std.ph* self, std.mj* node, std.nu* list)
	{
		*(std.mj**)self = node;
		return self;
	}

	internal unsafe static std.pi* dvb(std.pi* self, std.ml* node, std.nw* list)
	{
		*(std.ml**)self = node;
		return self;
	}

	internal unsafe static std.pj* dvd(std.pj* self, std.mn* node, std.ny* list)
	{
		*(std.mn**)self = node;
		return self;
	}

	internal unsafe static std.pk* dvf(std.pk* self, std.mo* node, std.oa* list)
	{
		*(std.mo**)self = node;
		return self;
	}

	internal unsafe static std.pm* dvi(std.pm* self, std.mr* node, std.oe* list)
	{
		*(std.mr**)self = node;
		return self;
	}

	internal unsafe static std.pn* dvk(std.pn* self, std.mt* node, std.og* list)
	{
		*(std.mt**)self = node;
		return self;
	}

	/// <summary>
	/// Allocates count nodes of 20 bytes each. 214748364 is uint.MaxValue / 20 rounded down, the
	/// largest count whose byte size still fits in 32 bits.
	/// </summary>
	internal unsafe static std.ly* dvn(std.mz* self, uint count)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.ly*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Allocates nodes of 24 bytes each. 178956970 is uint.MaxValue / 24 rounded down; dvp and dvq
	/// use the same bound.
	/// </summary>
	internal unsafe static std.mr* dvo(std.od* self, uint count)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mr*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mt* dvp(std.of* self, uint count)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mt*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mu* dvq(std.oh* self, uint count)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mu*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Unlocks only when the flag at offset 4 shows the section was entered. The flag is then
	/// cleared, so a second call leaves the section alone.
	/// </summary>
	internal unsafe static void dvr(ATL.pq* self)
	{
		if (*(byte*)((int)self + 4) != 0)
		{
			LeaveCriticalSection(*(_RTL_CRITICAL_SECTION**)self);
			*(sbyte*)((int)self + 4) = 0;
		}
	}

	/// <summary>
	/// Locks the critical section whose pointer is in the first word and records that in the flag
	/// at offset 4, which dvr checks before unlocking. Always returns 0.
	/// </summary>
	internal unsafe static int dvs(ATL.pq* self)
	{
		EnterCriticalSection(*(_RTL_CRITICAL_SECTION**)self);
		*(sbyte*)((int)self + 4) = 1;
		return 0;
	}

	/// <summary>
	/// Updates the flags at offsets 97 and 98 under the lock at offset 4, so readers that take the
	/// same lock never see one flag changed without the other.
	/// </summary>
	internal unsafe static void dvx(fq* self, EInvalidationMode mode, void* iterator)
	{
		fq* ptr = (fq*)((int)self + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		// eInvalidateAll clears both flags. eInvalidateIterator sets flag 97 to 1 only when the
		// stored word at offset 92 differs from the iterator's first word. Any other mode clears
		// flag 97 and leaves flag 98 as it was.
		if (mode == EInvalidationMode.eInvalidateAll)
		{
			*(sbyte*)((int)self + 98) = 0;
			*(sbyte*)((int)self + 97) = 0;
		}
		else if (mode == EInvalidationMode.eInvalidateIterator)
		{
			*(sbyte*)((int)self + 97) = (sbyte)((*(int*)((int)self + 92) != *(int*)iterator) ? 1 : 0);
		}
		else
		{
			*(sbyte*)((int)self + 97) = 0;
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
	}

	/// <summary>
	/// Increments the counter at offset 28 under the lock at offset 4, so concurrent callers do not
	/// lose increments. Always returns 0.
	/// </summary>
	internal unsafe static int dwk(fs* self)
	{
		fs* ptr = (fs*)((int)self + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		*(int*)((int)self + 28) = *(int*)((int)self + 28) + 1;
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		return 0;
	}

	/// <summary>
	/// Copies the count at offset 40 into clientCount while holding the same lock used by the
	/// writers above. Always returns 0.
	/// </summary>
	internal unsafe static int dwq(fs* self, uint* clientCount)
	{
		fs* ptr = (fs*)((int)self + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		*(int*)clientCount = *(int*)((int)self + 40);
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)ptr);
		return 0;
	}

	/// <summary>
	/// Multiplies in 64 bits so an overflow can be detected. For 65536 * 65536 the product is
	/// 4294967296, which exceeds uint.MaxValue, so cxc is called and 0 is returned if cxc returns.
	/// </summary>
	internal static uint dwr(uint left, uint right)
	{
		ulong product = (ulong)left * (ulong)right;
		if (product <= uint.MaxValue)
		{
			return (uint)product;
		}
		Module1.cxc(-2147024362);
		return 0u;
	}

	internal unsafe static void dwt(void* memory, char** place)
	{
	}

	/// <summary>
	/// Runs dhx on every 20-byte element from first up to, but not including, last. The loop ends
	/// only if last lies a whole number of elements after first.
	/// </summary>
	internal unsafe static void dxd(CConfigSupportHelperBase.CLangTypeImpl* first, CConfigSupportHelperBase.CLangTypeImpl* last, std.lt* allocator)
	{
		for (CConfigSupportHelperBase.CLangTypeImpl* ptr = first; ptr != last; ptr = (CConfigSupportHelperBase.CLangTypeImpl*)((int)ptr + 20))
		{
			Module1.dhx(ptr);
		}
	}

	/// <summary>
	/// Runs dbt on each 32-byte element in the range from first up to last, with the same rule that
	/// last must be an exact element step away.
	/// </summary>
	internal unsafe static void dxe(SNotificationImpl* first, SNotificationImpl* last, std.oj* allocator)
	{
		for (SNotificationImpl* ptr = first; ptr != last; ptr = (SNotificationImpl*)((int)ptr + 32))
		{
			Module1.dbt(ptr);
		}
	}

	/// <summary>
	/// Same bound and failure handling as dvn, but the count is passed without an owner object.
	/// </summary>
	internal unsafe static std.ly* dxf(uint count, std.ly* hint)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.ly*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mr* dxg(uint count, std.mr* hint)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mr*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mt* dxh(uint count, std.mt* hint)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mt*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mu* dxi(uint count, std.mu* hint)
	{
		if (count != 0)
		{
			if (178956970u >= count)
			{
				void* ptr = Module1.@new(count * 24u);
				if (ptr != null)
				{
					return (std.mu*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Appends a copy of value at the end pointer held at offset 4, growing the storage first when
	/// the end pointer equals the capacity end held at offset 8.
	/// </summary>
	internal unsafe static void dxp(std.je* self, SNotificationImpl* value)
	{
		uint last = (uint)(*(int*)((int)self + 4));
		bool isInside;
		// value counts as inside the current elements when begin <= value < end, which means it is
		// one of the vector's own elements.
		if ((uint)value >= last || (uint)(*(int*)self) > (uint)value)
		{
			isInside = false;
		}
		else
		{
			isInside = true;
		}
		if (isInside)
		{
			// The position is kept as an element index across the dxt call, and the source is
			// rebuilt from the begin pointer read after growth. For value at begin + 64 the index
			// is 64 >> 5 = 2, and the copy is taken from the new begin + 64.
			int index = (int)((int)value - *(int*)self >> 5);
			// The storage is full, so dxt is asked to make room for at least one more element
			// before the slot at the end is written.
			if ((int)last == *(int*)((int)self + 8))
			{
				Module1.dxt(self, 1u);
			}
			SNotificationImpl* source = (SNotificationImpl*)(index * 32 + *(int*)self);
			SNotificationImpl* target = *(SNotificationImpl**)((int)self + 4);
			SNotificationImpl* memory = target;
			bool constructed = false;
			try
			{
				if (target != null)
				{
					*(int*)((int)target + 24) = 0;
					Module1.dbu(target, source);
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					Module1.delete(memory, target);
				}
			}
			*(int*)((int)self + 4) = *(int*)((int)self + 4) + 32;
			return;
		}
		if ((int)last == *(int*)((int)self + 8))
		{
			Module1.dxt(self, 1u);
		}
		SNotificationImpl* slot = *(SNotificationImpl**)((int)self + 4);
		SNotificationImpl* slotMemory = slot;
		bool slotConstructed = false;
		try
		{
			if (slot != null)
			{
				*(int*)((int)slot + 24) = 0;
				Module1.dbu(slot, value);
			}
			slotConstructed = true;
		}
		finally
		{
			if (!slotConstructed)
			{
				Module1.delete(slotMemory, slot);
			}
		}
		*(int*)((int)self + 4) = *(int*)((int)self + 4) + 32;
	}

	/// <summary>
	/// Computes the new capacity, in elements, for a vector of 32-byte elements. It grows by half,
	/// and count is used when that is larger. For capacity 10 the result is 10 + 5 = 15; a count of
	/// 20 raises it to 20.
	/// </summary>
	internal unsafe static uint dxz(std.je* self, uint count)
	{
		uint capacity = (uint)(*(int*)((int)self + 8) - *(int*)self >> 5);
		uint half = capacity >> 1;
		uint result;
		// 134217727 is the largest element count whose byte size fits in 32 bits. When adding half
		// would pass it, the result drops to 0, which count then replaces.
		if (134217727u - half < capacity)
		{
			result = 0u;
		}
		else
		{
			result = half + capacity;
		}
		if (result < count)
		{
			result = count;
		}
		return result;
	}

	/// <summary>
	/// Allocates count 32-byte notification elements, with 134217727 = uint.MaxValue / 32 rounded
	/// down as the overflow bound.
	/// </summary>
	internal unsafe static SNotificationImpl* dyb(std.oj* self, uint count)
	{
		if (count != 0)
		{
			if (134217727u >= count)
			{
				void* ptr = Module1.@new(count * 32u);
				if (ptr != null)
				{
					return (SNotificationImpl*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Allocates 48-byte nodes, with 89478485 = uint.MaxValue / 48 rounded down as the bound.
	/// </summary>
	internal unsafe static std.mo* dye(std.nz* self, uint count)
	{
		if (count != 0)
		{
			if (89478485u >= count)
			{
				void* ptr = Module1.@new(count * 48u);
				if (ptr != null)
				{
					return (std.mo*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mp* dyf(std.oc* self, uint count)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mp*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mo* dyu(uint count, std.mo* hint)
	{
		if (count != 0)
		{
			if (89478485u >= count)
			{
				void* ptr = Module1.@new(count * 48u);
				if (ptr != null)
				{
					return (std.mo*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mp* dyv(uint count, std.mp* hint)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mp*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Frees the BSTR held in the first word.
	/// </summary>
	internal unsafe static void dzo(ATL.qp* self)
	{
		SysFreeString(*(char**)self);
	}

	/// <summary>
	/// Destroys the payload at offset 16 through dzl and then frees the node, which undoes a node
	/// built up to that point.
	/// </summary>
	internal unsafe static void dzp(std.io* self, std.mo* newNode)
	{
		Module1.dzl((std.ob*)((int)newNode + 16), 0u);
		delete(newNode);
	}

	internal unsafe static void dzr(std.kj* self, std.mo* node)
	{
		delete(node);
	}

	internal unsafe static void dzx(std.jv* self, std.ly* node)
	{
		delete(node);
	}

	internal unsafe static void ead(std.jz* self, std.mb* node)
	{
		delete(node);
	}

	internal unsafe static void eaf(std.kf* self, std.mh* node)
	{
		delete(node);
	}

	internal unsafe static void eah(std.kk* self, std.mp* node)
	{
		delete(node);
	}

	internal unsafe static std.mb* eai(std.ng* self, uint count)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mb*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mh* eaj(std.ns* self, uint count)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mh*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mb* eal(uint count, std.mb* hint)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mb*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	internal unsafe static std.mh* eam(uint count, std.mh* hint)
	{
		if (count != 0)
		{
			if (214748364u >= count)
			{
				void* ptr = Module1.@new(count * 20u);
				if (ptr != null)
				{
					return (std.mh*)ptr;
				}
			}
			Module1.gbs();
			return null;
		}
		return null;
	}

	/// <summary>
	/// Stores a new BSTR copy of source, or a null BSTR when source is null. When the copy fails,
	/// the null pointer is stored before cxc is called.
	/// </summary>
	internal unsafe static ATL.CComBSTR* cxn(ATL.CComBSTR* self, char* source)
	{
		if (source == null)
		{
			*(int*)self = 0;
		}
		else
		{
			char* ptr = SysAllocString(source);
			*(char**)self = ptr;
			if (ptr == null)
			{
				Module1.cxc(-2147024882);
			}
		}
		return self;
	}

	/// <summary>
	/// When source is the exact pointer already held, nothing happens. Without this check,
	/// SysFreeString would free the string that SysAllocString is about to copy.
	/// </summary>
	internal unsafe static ATL.CComBSTR* edb(ATL.CComBSTR* self, char* source)
	{
		char* current = *(char**)self;
		if (source != current)
		{
			SysFreeString(current);
			if (source != null)
			{
				char* ptr = SysAllocString(source);
				*(char**)self = ptr;
				if (ptr == null)
				{
					Module1.cxc(-2147024882);
				}
			}
			else
			{
				*(int*)self = 0;
			}
		}
		return self;
	}

	/// <summary>
	/// Counts 2-byte characters up to the zero terminator and forwards them to the two-argument edc
	/// overload. Null text and an empty string both give length 0.
	/// </summary>
	internal unsafe static int edc(ATL.CComBSTR* self, char* text)
	{
		int length;
		if (text == null)
		{
			length = 0;
		}
		else
		{
			char* ptr = text;
			if (*(short*)text != 0)
			{
				do
				{
					ptr++;
				}
				while (*(short*)ptr != 0);
			}
			length = (int)(ptr - text);
		}
		return Module1.edc(self, text, length);
	}
}
