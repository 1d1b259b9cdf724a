/*
 * Low-level helpers that read and write native objects through fixed 32-bit word offsets, with
 * every pointer held as an int. The main shared layout is a growable pointer array: word 0 holds
 * the buffer, word 1 the count, word 2 the capacity and word 3 the grow step. mwo and mwm change
 * the count and call mwp whenever capacity must grow, and mwp copies through mwq. Other helpers
 * zero or read single-pointer slots, wrap BSTR strings, pair critical-section enter and leave (nnd
 * then nne), and pair GCHandle allocation and release (nnb then nnc). The many
 * QueryInterface-style creators refuse a non-null outer object.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;
namespace ImagePresentation;

internal partial class Module1
{
	
	/// <summary>
	/// Clears words 0 to 3 and stores the result of viq in word 4. myu later calls vip only when
	/// that word is nonzero, and myx compares word 2 with word 0.
	/// </summary>
	internal static unsafe CPositionPanel* myt(CPositionPanel* pThis)
	{
		*((int*)pThis + 2) = 0;
		*(int*)pThis = 0;
		*((int*)pThis + 3) = 0;
		*((int*)pThis + 1) = 0;
		*((int*)pThis + 4) = viq();
		return pThis;
	}

	/// <summary>
	/// Writes the address of the embedded array, which starts 4 bytes into the helper, into the
	/// caller's slot, truncated to an int. A null output slot is skipped silently.
	/// </summary>
	internal static unsafe void mvm(CDeleteHelperBase* pvb, ATL.au** ppArrSelectedViewports)
	{
		if ((nint)ppArrSelectedViewports != 0)  *(int*)ppArrSelectedViewports = (int)((nint)pvb + 4);
	}

	internal static unsafe uint mvr(CDeleteHelperBase* pvb)
	{
		// Returns word 2 of the helper as unsigned, which is the same word mvt reads as the
		// embedded array's count.
		return (uint)*((int*)pvb + 2);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool mvt(CDeleteHelperBase* pvb, int* pnError)
	{
		// Reports true when mvs flags any selected element or when an index falls outside the
		// array. In that case *pnError becomes 6; otherwise it stays 0.
		bool found = false;
		if ((nint)pnError != 0) *pnError = 0;
		uint index = 0u;
		// With an empty selection the loop body never runs, so the result is false and the error
		// stays 0.
		if (index < (uint)*((int*)pvb + 2))
		{
			ATL.au* arrSelected = (ATL.au*)((nint)pvb + 4);
			// The array sits at helper offset 4 and its count at array offset 4, so pnSize and the
			// loop bound read the same word at helper offset 8.
			int* pnSize = (int*)((nint)arrSelected + 4);
			do
			{
				// This bounds check runs before each element read; an index past the count calls
				// myo and counts as found.
				if (index >= (uint)*pnSize)
				{
					myo(-2147024809);
					found = true;
					break;
				}
				// The element address is the buffer pointer plus index times 4. For example, index
				// 2 reads the pointer stored at buffer + 8.
				IRenterixPEPresentationElement** ppElement = (IRenterixPEPresentationElement**)((int)(index * 4u) + *(int*)arrSelected);
				if ((int)mvs(pvb, *ppElement) != 0)
				{
					found = true;
					break;
				}
				index++;
			}
			while (index < (uint)*((int*)pvb + 2));
			if (found && (nint)pnError != 0) *pnError = 6;
		}
		return found;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool mwh(CDeleteSequenceHelper* pvb, int* pnError)
	{
		// Only clears the error output; the result is false whatever the helper holds.
		if ((nint)pnError != 0)
		{
			*pnError = 0;
		}
        return false;
	}

	internal static unsafe void mwk(util.bc* pThis)
	{
		mwl(pThis);
	}

	internal static unsafe uint mwm(ATL.au* pThis, IRenterixPEPresentationElement** pElement)
	{
		uint num;
		num = (uint)(*((int*)pThis + 1));
		// Capacity is checked before the write. When count equals capacity, mwp is asked for
		// exactly one more slot and may allocate more than that. If mwp fails, myo is called.
		if (num >= (uint)*((int*)pThis + 2) && !mwp(pThis, num + 1)) myo(-2147024882);
		// For example, with count 3 and capacity 3, mwp(4) runs first, the pointer goes to buffer
		// + 12, the count becomes 4 and 3 is returned.
		IRenterixPEPresentationElement** ppSlot = (IRenterixPEPresentationElement**)((int)(num * 4u) + *(int*)pThis);
		if ((nint)ppSlot != 0) *(int*)ppSlot = *((int*)pElement);
		*((int*)pThis + 1) = *((int*)pThis + 1) + 1;
		// Returns the index of the appended element, which is the count before the increment.
		return num;
	}

	internal static unsafe void mwn(ATL.au* pvb)
	{
		uint num;
		num = (uint)(*(int*)pvb);
		// Releases the buffer only; the count, capacity and buffer words keep their old values.
		if (num != 0) free(num);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool mwo(ATL.au* pvb, uint nNewSize, int nGrowBy)
	{
		// A grow step of -1 keeps the stored step; any other value replaces word 3 before the
		// resize.
		if (nGrowBy != -1) *((int*)pvb + 3) = nGrowBy;
		uint num2 = nNewSize;
        // A new size of 0 frees the buffer and resets count and capacity, so the next growth
        // allocates from scratch in mwp.
        if (num2 == 0)
		{
			uint num = (uint)*(int*)pvb;
            if (num != 0)
			{
				free(num);
				*(int*)pvb = 0;
			}

			*((int*)pvb + 1) = 0;
			*((int*)pvb + 2) = 0;
        }
		else if (num2 <= (uint)*((int*)pvb + 2))
		{
			uint num3 = (uint)*((int*)pvb + 1);
			// Within capacity, only newly exposed slots are passed to mwr, starting at the old
			// count; shrinking just lowers the count. For example, with count 2, capacity 8 and a
			// new size of 5, mwr gets buffer + 8 and 3.
			if (num2 > num3)
			{
				mwr((int)(num3 * 4u) + *(int*)pvb, num2 - num3);
			}
			*((int*)pvb + 1) = (int)num2;
        }
		else
		{
			// Beyond capacity, mwp must succeed before the count changes. On failure the array is
			// left untouched and false is returned.
			if (!mwp(pvb, num2)) return false;
			uint num4 = (uint)*((int*)pvb + 1);
			mwr((int)(num4 * 4u) + *(int*)pvb, num2 - num4);
			*((int*)pvb + 1) = (int)num2;
		}
		return true;
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool mwp(ATL.au* pvb, uint nNewSize)
	{
		void* ptr;
		IRenterixPEPresentationElement** ptr2;
		uint nAllocSize = (uint)(*((int*)pvb + 2));
		// Never shrinks: any request at or below the current capacity succeeds without allocating.
		if (nNewSize <= nAllocSize) return true;
		uint num2 = (uint)(*(int*)pvb);
		if (num2 == 0)
		{
			uint num = (uint)*((int*)pvb + 3);
			// The first allocation takes the larger of the grow step and the requested size, as
			// zero-filled 4-byte slots.
			if (num <= nNewSize)
			{
				num = nNewSize;
			}
			ptr = calloc(num, 4u);
			*(int*)pvb = (int)ptr;
			// The buffer word is stored before the null test, so a failed first allocation leaves
			// word 0 at 0 and the capacity unchanged.
			if (ptr == null) return false;
			*((int*)pvb + 2) = (int)num;
			return true;
		}
		uint num3;
		num3 = (uint)*((int*)pvb + 3);

		uint num4;
		// A grow step of 0 means half the current capacity, raised to at least the shortfall. For
		// example, capacity 10 needing 11 gives a step of 5.
		if (num3 == 0)
		{
			num3 = nAllocSize >> 1;
			num4 = nNewSize - nAllocSize;
			if (num4 > num3)
			{
				num3 = num4;
			}
		}
		num4 = num3 + nAllocSize;
		uint value2 = nNewSize;
		// The new capacity is the larger of the request and the capacity plus the step, so 10
		// needing 11 becomes 15.
		if (nNewSize < num4)
		{
			value2 = num4;
		}
		uint num5;
		num5 = value2;
		ptr2 = (IRenterixPEPresentationElement**)calloc(num5, 4u);
		if (ptr2 == null) return false;
		// Only the first count entries are copied into the new zeroed buffer, and the old buffer
		// is freed after the copy succeeds.
		mwq(ptr2, (IRenterixPEPresentationElement**)num2, (uint)(*((int*)pvb + 1)));
		free(*(int*)pvb);
		*(int*)pvb = (int)ptr2;
		*((int*)pvb + 2) = (int)num5;
		return true;
	}

	internal static unsafe void mwq(IRenterixPEPresentationElement** pDest, IRenterixPEPresentationElement** pSrc, uint nElements)
	{
		uint num = nElements * 4u;
		// The destination size passed equals the byte count being copied, for example 4 elements
		// give 16 bytes for both.
		int e = memmove_s((void*)pDest, num, (void*)pSrc, num);
		switch (e)
		{
		// Results 0 and 80 return quietly; every other result is passed to myo as one or more
		// codes, depending on its value.
		case 0:
		case 80:
			return;
		case 12:
			myo(-2147024882);
			myo(-2147024809);
			myo(-2147467259);
			return;
		case 22:
		case 34:
			myo(-2147024809);
			myo(-2147467259);
			return;
		default:
			myo(-2147467259);
			return;
		}
	}

	internal static int mws(int nError)
	{
		// Same mapping as in mwq, but known codes are returned unchanged while unknown ones return
		// 0 after myo. For example, mws(22) calls myo once and returns 22.
		switch (nError)
		{
		case 0:
		case 80:
			return nError;
		case 12:
			myo(-2147024882);
			myo(-2147024809);
			return nError;
		case 22:
		case 34:
			myo(-2147024809);
			return nError;
		default:
			myo(-2147467259);
			return 0;
		}
	}

	/// <summary>
	/// Clears the single pointer slot and returns the same address, so a call can initialise and
	/// chain in one expression.
	/// </summary>
	internal static unsafe ATL.ev* mwt(ATL.ev* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe IMcKDOSequence** mwu(ATL.ex* pvb)
	{
		// Returns the slot's own address rather than the pointer it holds, so a callee can write a
		// new pointer into it.
		return (IMcKDOSequence**)pvb;
	}

	internal static unsafe ATL.ew* mwx(ATL.ew* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.fa* mwy(ATL.ba* pvb)
	{
		// Reads the stored pointer and reinterprets it as another type; nothing is copied and no
		// reference is added.
		return (ATL.fa*)(*(int*)pvb);
	}

	internal static unsafe IMcKDOImage** mwz(ATL.ba* pvb)
	{
		return (IMcKDOImage**)pvb;
	}

	internal static unsafe ATL.ez* mxc(ATL.ez* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.fb* mxf(ATL.fb* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe int mxi(c.fg* _Dest, char* _Source)
	{
		// The destination capacity is fixed at 1024 characters, and the wcscat_s result code is
		// passed back to the caller.
		return wcscat_s((char*)_Dest, 1024u, _Source);
	}

	internal static unsafe ATL.fl* mxm(ATL.ax* pvb)
	{
		return (ATL.fl*)(*(int*)pvb);
	}

	internal static unsafe IRenterixDPSequenceViewport* mxn(ATL.av* pvb)
	{
		return (IRenterixDPSequenceViewport*)(*(int*)pvb);
	}

	internal static unsafe IRenterixDPSequenceViewportStyle** mxo(ATL.ax* pvb)
	{
		return (IRenterixDPSequenceViewportStyle**)pvb;
	}

	internal static unsafe ATL.fk* mxr(ATL.fk* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.fm* mxs(ATL.av* pvb)
	{
		return (ATL.fm*)(*(int*)pvb);
	}

	internal static unsafe IRenterixDPImageViewport* mxv(ATL.eu* pvb)
	{
		return (IRenterixDPImageViewport*)(*(int*)pvb);
	}

	internal static unsafe ATL.fn* mya(ATL.fn* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.fp* myf(ATL.fp* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.fq* myj(ATL.fq* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe char* myk(ATL.CComBSTR* pvb)
	{
		// Hands back the stored string pointer itself, so the wrapper still owns it.
		return (char*)(*(int*)pvb);
	}

	internal static unsafe void myl(ATL.CComBSTR* pvb)
	{
		// Frees the string but leaves the old pointer in the slot.
		SysFreeString((char*)(*(int*)pvb));
	}

	internal static uint mym()
	{
		return 3u;
	}

	internal static unsafe ATL.CComBSTR* myp(ATL.CComBSTR* _2F, sbyte* pSrc)
	{
		char* ptr;
		// A null source leaves the wrapper holding 0 without calling myo.
		if ((nint)pSrc != 0)
		{
			// Length -1 makes the conversion read up to the terminator. If the result is null, myo
			// is called and the slot is cleared.
			ptr = A2WBSTR(pSrc, -1);
			*(int*)_2F = (int)ptr;
			if (ptr != null)
			{
				return _2F;
			}
			myo(-2147024882);
		}
		*(int*)_2F = 0;
		return _2F;
	}

	internal static unsafe ATL.fs* mys(ATL.fs* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe void myu(CPositionPanel* pvb)
	{
		// Calls vip only when word 4, the value saved by myt from viq, is nonzero.
		if (*((int*)pvb + 4) != 0) vip();
	}

	internal static unsafe int myx(CPositionPanel* pvb)
	{
		// Returns 1 only when word 2 exceeds word 0, for example 5 against 3; equal or smaller
		// values give 0.
		if (*((int*)pvb + 2) - (*(int*)pvb) > 0) return 1;
		return 0;
	}

	internal static unsafe void mzc()
	{
		// Registers mzd to run at exit; mzg, mzk and mzo register their own handlers the same way.
		_atexit_m(&mzd);
	}

	internal static unsafe void mzg()
	{
		_atexit_m(&mzh);
	}

	internal static unsafe void mzk()
	{
		_atexit_m(&mzl);
	}

	internal static unsafe void mzo()
	{
		_atexit_m(&mzp);
	}

	internal static unsafe void nas(je* pvb)
	{
		opg((ATL.jl*)pvb);
	}

	internal static unsafe ATL.jl* naz(ATL.jl* pvb)
	{
		// Clears both words of the array embedded 4 bytes into the object.
		ATL.CComDynamicUnkArray* pArray = (ATL.CComDynamicUnkArray*)((nint)pvb + 4);
		*(int*)((nint)pArray + 4) = 0;
		*(int*)pArray = 0;
		return pvb;
	}

	internal static unsafe void nba(CMemJanitor* pvb)
	{
		uint num = (uint)(*(int*)pvb);
		// The buffer is freed and both words cleared only when a buffer exists, so a second call
		// does nothing.
		if (num != 0)
		{
			free(num);
			*(int*)pvb = 0;
			*((int*)pvb + 1) = 0;
		}
	}

	internal static unsafe void nbk(jm* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

	internal static unsafe void nbw(CValvaRenDeleteImageToolControl* pvb)
	{
	}

	/// <summary>
	/// Returns 0 without reading the object.
	/// </summary>
	internal static unsafe int nbv(CValvaRenDeleteImageToolControl* pvb)
	{
		return 0;
	}

	/**
	* <param name="pvb">
	* <para>void* where CValvaRenDeleteImageToolControl:</para> 
	* <para>C++ type: CValvaRenDeleteImageToolControl*</para></param>
	*/
	internal static unsafe void nbx(CValvaRenDeleteImageToolControl* pvb)
	{
	}

	internal static unsafe void ncl(ju* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

	internal static unsafe int ncr(CValvaRenFlagImageTool* pvb)
	{
		return 0;
	}

	internal static unsafe void ncs(CValvaRenFlagImageTool* pvb)
	{
	}

	internal static unsafe void nct(CValvaRenFlagImageTool* pvb)
	{
	}

	internal static unsafe void nca(jr* pvb)
	{
		opp((ATL.js*)pvb);
	}

	/**
	 * <param name="pvb">
	 * <para>void* where CValvaRenOrientationTool:</para> 
	 * <para>C++ type: CValvaRenOrientationTool*</para></param>
	 */
	internal static unsafe void nei(CValvaRenOrientationTool* pvb)
	{
	}

	internal static unsafe int neg(CValvaRenOrientationTool* pvb)
	{
		return 0;
	}

	internal static unsafe void neh(CValvaRenOrientationTool* pvb)
	{
	}

	internal static unsafe void nff(kx* pvb)
	{
		oqg((ATL.le*)pvb);
	}

	internal static unsafe void nfw(lf* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

	internal static unsafe void nhb(lh* pvb)
	{
		oqs((ATL.ln*)pvb);
	}

	internal static unsafe void nhc(lj* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

	internal static unsafe void nhq(lq* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

    /**
     * <param name="pvb">
     * <para>void* where CDummyDlg:</para> 
     * <para>C++ type: CDummyDlg*</para></param>
     * <param name="hWnd">
     * <para>void*:</para> 
     * <para>C++ type: HWND__*</para></param>
     * <param name="uMsg">
     * <para>void*:</para> 
     * <para>C++ type: unsigned int</para></param>
     * <param name="wParam">
     * <para>void*:</para> 
     * <para>C++ type: unsigned int</para></param>
     * <param name="lParam">
     * <para>void*:</para> 
     * <para>C++ type: int</para></param>
     * <param name="lResult">
     * <para>void*, with int:</para> 
     * <para>C++ type: int*</para></param>
     * <param name="dwMsgMapID">
     * <para>void*:</para> 
     * <para>C++ type: unsigned int</para></param>
     * <returns>
     * <para>void*:</para> 
     * <para>C++ type: int</para></returns>
     */
	internal static unsafe int niy(CDummyDlg* pvb, HWND__* hWnd, uint uMsg, uint wParam, int lParam, int* lResult, uint dwMsgMapID)
	{
		// Handles only message 272 under map ID 0, setting the result to 1 and returning 1 so the
		// message counts as handled. Any other message returns 0 and is left for later handlers.
		if (dwMsgMapID == 0 && uMsg == 272)
		{
			*lResult = 1;
			return 1;
		}
		return 0;
	}

	internal static unsafe void njt(lz* pvb)
	{
		orc((ATL.me*)pvb);
	}

	internal static unsafe void nju(ma* pvb)
	{
		pfg((CRenterixMessageSupport*)pvb);
	}

	/**
	 * <param name="pvb">
	 * <para>void* where CDummyDlg:</para> 
	 * <para>C++ type: CDummyDlg*</para></param>
	 */
	internal static unsafe void njy(CDummyDlg* pvb)
	{
		uint num;
		// The value read sits 12 bytes into the thunk, which starts 8 bytes into the dialog, so 20
		// bytes in all. viu runs only when it is nonzero.
		ATL.CWndProcThunk* pThunk = (ATL.CWndProcThunk*)((nint)pvb + 8);
		num = (uint)(*(int*)((nint)pThunk + 12));
		if (num != 0) viu(num);
	}

	internal static unsafe int nkd(CValvaRenSortTool* pvb)
	{
		return 0;
	}

	internal static unsafe void nke(CValvaRenSortTool* pvb)
	{
	}

	/**
	 * <param name="pvb">
	 * <para>void* where CValvaRenSortTool:</para> 
	 * <para>C++ type: CValvaRenSortTool*</para></param>
	 */
	internal static unsafe void nkf(CValvaRenSortTool* pvb)
	{
	}

	internal static unsafe void nkc(ATL.mf* pvb)
	{
		uint num;
		ATL.CWndProcThunk* pThunk = (ATL.CWndProcThunk*)((nint)pvb + 8);
		// Same layout as njy: the word 20 bytes into the object is passed to viu when nonzero.
		num = (uint)(*(int*)((nint)pThunk + 12));
		if (num != 0) viu(num);
	}

	internal static unsafe int nkj(CValvaRenCopyToClipboard* pvb)
	{
		return 0;
	}

	internal static unsafe void nkl(CValvaRenCopyToClipboard* pvb)
	{
	}

	internal static unsafe void nkk(CValvaRenCopyToClipboard* pvb)
	{
	}

	internal static unsafe void nkq(std.iw* pvb, CConfigSupportHelperBase.CLangTypeImpl* _Val)
	{
		uint num = (uint)(*((int*)pvb + 1));
		// Words 0, 1 and 2 are the first element, the end of the used elements and the end of
		// capacity, with 20-byte elements. This branch handles a value that lies inside the
		// vector's own storage.
		if ((nuint)_Val < num && (uint)(*(int*)pvb) <= (nuint)_Val)
		{
			// The index is taken before oef may reallocate, because reallocation would leave _Val
			// pointing at freed memory.
			nint index = ((nint)_Val - *(int*)pvb) / 20;
			if ((int)num == *((int*)pvb + 2)) oef(pvb, 1u);
			// The source is rebuilt from the possibly new first pointer. For example, _Val at
			// first + 40 gives index 2 and source newFirst + 40.
			CConfigSupportHelperBase.CLangTypeImpl* pSource = (CConfigSupportHelperBase.CLangTypeImpl*)(index * 20 + *(int*)pvb);
			CConfigSupportHelperBase.CLangTypeImpl* pLast = (CConfigSupportHelperBase.CLangTypeImpl*)(*((int*)pvb + 1));
			var flag = false;
			try
			{
				if (pLast != null) pce(pLast, pSource);
				flag = true;
			}
			finally
			{
				// If pce throws, the target slot is passed to delete before the exception
				// propagates, and the end pointer is not advanced.
				if (!flag) delete((void*)pLast, (void*)pLast);
			}
			*((int*)pvb + 1) = *((int*)pvb + 1) + 20;
			return;
		}

		// A value outside the storage is copied directly after any growth.
		if ((int)num == *((int*)pvb + 2)) oef(pvb, 1u);
		CConfigSupportHelperBase.CLangTypeImpl* pEnd = (CConfigSupportHelperBase.CLangTypeImpl*)(*((int*)pvb + 1));
		var flag2 = false;
		try
		{
			if (pEnd != null) pce(pEnd, _Val);
			flag2 = true;
		}
		finally
		{
			if (!flag2) delete((void*)pEnd, (void*)pEnd);
		}
		*((int*)pvb + 1) = *((int*)pvb + 1) + 20;
	}

	internal static unsafe ATL.mx* nkr(ATL.mx* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.jk* nks(ATL.jk* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.ix* nkt(ATL.ix* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.na* nkv(ATL.mz* pvb)
	{
		return (ATL.na*)(*(int*)pvb);
	}

	internal static unsafe void nkx(msclr.interop.details.nc* pvb)
	{
		vin(*(int*)pvb);
	}

	internal static unsafe ATL.ne* nkz(ATL.nd* pvb)
	{
		return (ATL.ne*)(*(int*)pvb);
	}

	internal static unsafe char* nla()
	{
		return null;
	}

	internal static unsafe void nlf(jc* pv)
	{
	}

	internal static unsafe int nlh(jc* pvb)
	{
		return 0;
	}

	internal static unsafe void nln(ni* pvb)
	{
		
	}

	/// <summary>
	/// Stores the host pointer in both words 2 and 3.
	/// </summary>
	internal static unsafe void nlr(nj* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void nms(nk* pvb)
	{
	}

	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe nl* nnb(nl* pvb)
	{
		// Allocates a handle with no target and keeps its pointer-sized value in word 0. nnc must
		// later free it exactly once.
		IntPtr intPtr = (nint)GCHandle.Alloc(null);
		*(int*)pvb = (int)intPtr.ToPointer();
		return pvb;
	}

	[SecurityCritical]
	[DebuggerStepThrough]
	internal static unsafe void nnc(nl* pvb)
	{
		IntPtr intPtr = new IntPtr(*(int*)pvb);
		// Rebuilds the handle from word 0, frees it, then zeroes the word.
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)pvb = 0;
	}

	internal static unsafe ATL.nm* nnd(ATL.nm* pvb, ATL.jt* p)
	{
		// A null p is stored without locking. Otherwise the critical section 4 bytes into p is
		// entered, and nne leaves it.
		if ((nint)p != 0)  EnterCriticalSection((_RTL_CRITICAL_SECTION*)((nint)p + 4));
		*(int*)pvb = (int)p;
		return pvb;
	}

	internal static unsafe void nne(ATL.nm* pvb)
	{
		var value = (uint)(*(int*)pvb);
		// Leaves the critical section only when a pointer was stored, which matches the null case
		// in nnd.
		if ((value != 0)) LeaveCriticalSection((_RTL_CRITICAL_SECTION*)(value + 4u));
	}

	internal static unsafe int nnh(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		// A null outer object delegates creation to ofj. With an outer object, a null ppv returns
		// one error code, and otherwise *ppv is cleared and a different code returned, so no
		// object is created.
		if ((nint)pv == 0)
		{
			result = ofj(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nni()
	{
		return null;
	}

	internal static unsafe void nnj(no* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void nnl(no* pvb)
	{
		
	}

	internal static unsafe int nnw(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern as nnh, creating through ofk.
			result = ofk(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nnx()
	{
		return null;
	}

	internal static unsafe void noe(nt* pvb)
	{
	}

	internal static unsafe int nog(nt* pvb)
	{
		return 0;
	}

	internal static unsafe int noh(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofl.
			result = ofl(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* noi()
	{
		return null;
	}

	internal static unsafe void nol(jp* pvb)
	{
	}

	internal static unsafe int non(jp* pvb)
	{
		return 0;
	}
	
	[DebuggerStepThrough]
	[SecuritySafeCritical]
	internal static unsafe nw* nou(nw* pvb)
	{
		// Same handle setup as nnb; nov releases it.
		IntPtr intPtr = (nint)GCHandle.Alloc(null);
		*(int*)pvb = (int)intPtr.ToPointer();
		return pvb;
	}

	[DebuggerStepThrough]
	[SecurityCritical]
	internal static unsafe void nov(nw* pvb)
	{
		IntPtr intPtr = new IntPtr(*(int*)pvb);
		GCHandle gCHandle = (GCHandle)intPtr;
		gCHandle.Free();
		*(int*)pvb = 0;
	}

	internal static unsafe int now(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofm.
			result = ofm(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nox()
	{
		return null;
	}

	internal static unsafe void noy(nx* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void npa(nx* pvb)
	{
	}

	internal static unsafe int npk(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofn.
			result = ofn(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* npl()
	{
		return null;
	}

	internal static unsafe void nps(oa* pvb)
	{
	}

	internal static unsafe int npu(oa* pvb)
	{
		return 0;
	}

	internal static unsafe int npv(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofo.
			result = ofo(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}


    internal static unsafe char* npw()
	{
		return null;
	}

	internal static unsafe int npx(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofp.
			result = ofp(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe ATL.jw* npy(ATL.jw* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe IValvarenSystemCommand* nqa(ATL.oc* pvb)
	{
		return (IValvarenSystemCommand*)(*(int*)pvb);
	}

	internal static unsafe IValvarenSystemCommand** nqb(ATL.oc* pvb)
	{
		return (IValvarenSystemCommand**)pvb;
	}

	internal static unsafe ATL.od* nqc(ATL.oc* pvb)
	{
		return (ATL.od*)(*(int*)pvb);
	}

	[return: MarshalAs(UnmanagedType.U1)]
	internal static unsafe bool nqd(ATL.oc* pvb, IValvarenSystemCommand* pT)
	{
		// True only when the stored pointer and pT are the same address; no interface comparison
		// is made.
		return *(int*)pvb == (nint)pT;
	}

	internal static unsafe char* nqe()
	{
		return null;
	}

	internal static unsafe void nqg(ox* pvb)
	{
	}

	internal static unsafe int nqi(ox* pvb)
	{
		return 0;
	}

	internal static unsafe int nqo(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofq.
			result = ofq(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe ATL.kq* nqp(ATL.kq* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe ATL.kr* nqq(ATL.kr* pvb)
	{
		*(int*)pvb = 0;
		return pvb;
	}

	internal static unsafe char* nqs()
	{
		return null;
	}

	internal static unsafe void nqt(pl* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void nqv(pl* pvb)
	{
	}

	internal static unsafe void nrl(std.pm* pvb)
	{
		oep(pvb);
	}

	internal static unsafe int nrm(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofr.
			result = ofr(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nrn()
	{
		return null;
	}

	internal static unsafe void nru(pq* pvb)
	{
	}

	internal static unsafe int nrw(pq* pvb)
	{
		return 0;
	}

	internal static unsafe int nrx(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofs.
			result = ofs(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nry()
	{
		return null;
	}

	internal static unsafe void nsg(ky* pvb)
	{
	}

	internal static unsafe int nsi(ky* pvb)
	{
		return 0;
	}

	internal static unsafe void nsj(pr* pvb)
	{
	}

	internal static unsafe void nsn(ps* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void ntn(pu* pvb)
	{
	}

	internal static unsafe int ntw(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through oft.
			result = oft(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* ntx()
	{
		return null;
	}

	internal static unsafe void nty(pw* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void nua(pw* pvb)
	{
	}

	internal static unsafe int nuk(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofu.
			result = ofu(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nul()
	{
		return null;
	}

	internal static unsafe void nus(pz* pvb)
	{
	}

	internal static unsafe int nuu(pz* pvb)
	{
		return 0;
	}

	internal static unsafe int nuv(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofv.
			result = ofv(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nuw()
	{
		return null;
	}

	internal static unsafe int nuz(qc* pvb)
	{
		return 0;
	}

	internal static unsafe int nvg(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if ((nint)pv == 0)
		{
			// Same pattern, creating through ofw.
			result = ofw(0, riid, ppv);
		}
		else if ((nint)ppv == 0)
		{
			result = -2147467261;
		}
		else
		{
			*(int*)ppv = 0;
			result = -2147221232;
		}
		return result;
	}

	internal static unsafe char* nvh()
	{
		return null;
	}

	/// <summary>
	/// Like nlr, stores the host pointer in words 2 and 3.
	/// </summary>
	internal static unsafe void nvp(qn* pvb, void* ipHost)
	{
		*((int*)pvb + 2) = (int)ipHost;
		*((int*)pvb + 3) = (int)ipHost;
	}

	internal static unsafe void nvr(qn* pvb)
	{
	}

}
