/*
 * Low-level helpers that read and write 32-bit memory layouts directly, treating each pointer
 * field as a 4-byte int at a fixed offset. One group runs a file-backed stream buffer: its FILE
 * pointer sits at offset 80, its converter at 64, a one-byte putback cell at 68, and the saved get
 * area at 56 and 60. oue sets these fields up, ouh and oug move the get area onto and off the
 * putback cell, and oti uses them to push characters back. String helpers measure zero-terminated
 * wide strings and convert them to multibyte text in a buffer that our moves between a 128-byte
 * inline area and the heap. The remaining methods are container accessors, swaps, COM-style stubs
 * and teardown routines that forward to other members.
 */
using System.Runtime.InteropServices;

partial class Module1
{
	internal unsafe static void osn(COSupport.BatchChangeStudyStatusAudit* textoutputfile)
	{
		oub((std.kj*)textoutputfile);
	}
	internal unsafe static ATL.hy* osq(ATL.hy* returnString, char* pszSrc)
	{
		// Counts the string length by walking 2-byte units up to the first zero unit. For "hi",
		// end moves 4 bytes, and 4 >> 1 gives 2. A null source gives a length of 0, and ouo
		// receives the length without the terminator.
		char* end;
		int length;
		if (pszSrc == null)
		{
			length = 0;
		}
		else
		{
			end = pszSrc;
			if (*(short*)pszSrc != 0)
			{
				do
				{
					end = (char*)((nint)end + 2);
				}
				while (*(short*)end != 0);
			}
			length = (int)((nint)end - (nint)pszSrc >> 1);
		}
		ouo((ATL.su*)returnString, pszSrc, length);
		return returnString;
	}
	internal unsafe static std.kk* ost(std.kk* _List_impl, std.kk* _Right)
	{
		// The guard skips self-assignment, so nos never runs on the object that nje would then
		// read from.
		if ((nint)_List_impl != (nint)_Right)
		{
			nos(_List_impl, true, 0u);
			nje(_List_impl, _Right);
		}
		return _List_impl;
	}
	internal unsafe static void osw(std.jy* _Hash_vector, std.jy* _Right)
	{
		// Swaps the three pointer fields at offsets 0, 4 and 8 one by one. The two objects trade
		// their storage without copying any elements.
		if ((nint)_Hash_vector != (nint)_Right)
		{
			sei((std._Container_base0*)_Hash_vector, (std._Container_base0*)_Right);
			ATL.jx* end;
			ATL.jx* first = (ATL.jx*)*(int*)_Hash_vector;
			*(int*)_Hash_vector = *(int*)_Right;
			*(int*)_Right = (int)first;
			ATL.jx* last;
			last = (ATL.jx*)*(int*)((nint)_Hash_vector + 4);
			*(int*)((nint)_Hash_vector + 4) = *(int*)((nint)_Right + 4);
			*(int*)((nint)_Right + 4) = (int)last;
			end = (ATL.jx*)*(int*)((nint)_Hash_vector + 8);
			*(int*)((nint)_Hash_vector + 8) = *(int*)((nint)_Right + 8);
			*(int*)((nint)_Right + 8) = (int)end;
		}
	}
	internal unsafe static void osz(std.kj* textoutputfile)
	{
		oub(textoutputfile);
	}
	internal unsafe static void otf(std.qa* _Stdstrbase)
	{
		// Offset 80 holds the stream's FILE pointer. Zero means no file is attached, and then
		// locking and unlocking both do nothing.
		uint file = (uint)(*(int*)((nint)_Stdstrbase + 80));
		if (file != 0u)
		{
			_lock_file(file);
		}
	}
	internal unsafe static void otg(std.qa* _Stdstrbase)
	{
		uint file = (uint)(*(int*)((nint)_Stdstrbase + 80));
		if (file != 0u)
		{
			_unlock_file(file);
		}
	}
	/// <summary>
	/// Puts a character back into the stream. It first tries to step back within the current get
	/// area. If that fails, it tries ungetc on the file. As a last resort it stores the character
	/// in the one-byte putback cell. It returns -1 when none of these works.
	/// </summary>
	internal unsafe static int oti(std.qa* _Stdstrbase, int _Meta)
	{
		// Stepping back is possible only when a current read position exists and lies after the
		// start of the get area.
		if (sfx((std.qc*)_Stdstrbase) != null && (uint)(nint)sfe((std.qc*)_Stdstrbase) < (uint)(nint)sfx((std.qc*)_Stdstrbase))
		{
			// Passing -1 means "step back without naming a character". Otherwise the character
			// before the read position must match _Meta. For -1 the method returns 0, not -1, so
			// the caller sees success.
			if (_Meta == -1 || _Meta == (int)*(byte*)((nint)sfx((std.qc*)_Stdstrbase) - 1))
			{
				shz((std.qc*)_Stdstrbase);
				return (_Meta != -1 ? _Meta : 0);
			}
		}
		uint file = (uint)(*(int*)((nint)_Stdstrbase + 80));
		std.qa* putbackBuffer;
		if (file != 0u && _Meta != -1)
		{
			// ungetc is tried only when no converter is stored at offset 64. With a converter, the
			// file's bytes do not map one to one onto buffered characters.
			if (*(int*)((nint)_Stdstrbase + 64) == 0)
			{
				bool pushed = ungetc((byte)_Meta, (_iobuf*)file) != -1;
				if (pushed)
				{
					return _Meta;
				}
			}
			putbackBuffer = (std.qa*)((nint)_Stdstrbase + 68);
			// If the read position is already the putback cell, the cell is in use. A second
			// character cannot be stored there, so the method falls through to -1.
			if ((nint)sfx((std.qc*)_Stdstrbase) != (nint)putbackBuffer)
			{
				*(sbyte*)putbackBuffer = (sbyte)_Meta;
				ouh(_Stdstrbase);
				return _Meta;
			}
		}
		return -1;
	}
	internal unsafe static std.qc* otn(std.qa* _Stdstrbase, sbyte* _Buffer, long _Count)
	{
		// setvbuf is attempted only when a file is attached. Otherwise the method returns null.
		uint file = (uint)(*(int*)((nint)_Stdstrbase + 80));
		if (file != 0u)
		{
			int mode;
			// Mode 4 is chosen only when the buffer is null and the count is zero. Any other
			// combination uses mode 0 with the given buffer and count.
			if (_Buffer == null && (ulong)_Count == 0)
			{
				mode = 4;
			}
			else
			{
				mode = 0;
			}
			if (setvbuf((_iobuf*)file, _Buffer, mode, (uint)_Count) == 0)
			{
				// After a successful setvbuf, the buffer pointers are rebuilt from the same FILE,
				// so they match the file's new buffer.
				oue(_Stdstrbase, (_iobuf*)*(int*)((nint)_Stdstrbase + 80), std.qa._Initfl._Openfl);
				return (std.qc*)_Stdstrbase;
			}
		}
		return null;
	}
	internal unsafe static void otp(std.qa* _Stdstrbase, std.locale* _Loc)
	{
		// Offset 64 records the converter only when it actually converts. A stored 0 lets oti use
		// ungetc directly.
		std.sv* converter = oup(_Loc);
		bool alwaysNoconv = sif((std.codecvt_base*)converter);
		if (alwaysNoconv)
		{
			*(int*)((nint)_Stdstrbase + 64) = 0;
		}
		else
		{
			*(int*)((nint)_Stdstrbase + 64) = (int)converter;
			sic((std.qc*)_Stdstrbase);
		}
	}
	internal unsafe static void otq(ATL.qd* originalFont)
	{
		// The string's data pointer is at offset 0 and its inline buffer starts at offset 4. Only
		// a pointer that has moved off the inline buffer was allocated with calloc or _recalloc by
		// our, so only that one is freed.
		sbyte* buffer = (sbyte*)*(int*)originalFont;
		if ((nint)buffer != (nint)originalFont + 4)
		{
			free((void*)buffer);
		}
	}
	internal unsafe static std.ph* oty(std.pi* _Uset, std.ph* _Pnode, int* _Val)
	{
		ouq(_Uset, _Pnode, false, _Val, ggv);
		return _Pnode;
	}
	internal unsafe static void otz(std.pi* _Uset, std.pi* _Right)
	{
		// Swaps the head pointer at offset 0 and the size at offset 4. The self-swap guard avoids
		// a pointless exchange.
		if ((nint)_Uset != (nint)_Right)
		{
			sei((std._Container_base0*)_Uset, (std._Container_base0*)_Right);
			std.vw* head = (std.vw*)*(int*)_Uset;
			*(int*)_Uset = *(int*)_Right;
			*(int*)_Right = (int)head;
			uint size;
			size = (uint)(*(int*)((nint)_Uset + 4));
			*(int*)((nint)_Uset + 4) = *(int*)((nint)_Right + 4);
			*(int*)((nint)_Right + 4) = (int)size;
		}
	}
	internal unsafe static void oue(std.qa* _Stdstrbase, _iobuf* _File, std.qa._Initfl _Which)
	{
		// Byte 76 records whether the stream was initialised as opened. Byte 69 is zeroed; it is
		// the byte just after the putback cell and serves as the end of the get area that ouh sets
		// up.
		bool opened = _Which == std.qa._Initfl._Openfl;
		*(sbyte*)((nint)_Stdstrbase + 76) = (opened ? (sbyte)1 : (sbyte)0);
		*(sbyte*)((nint)_Stdstrbase + 69) = 0;
		sic((std.qc*)_Stdstrbase);
		// When a file is attached, both the get and the put areas are bound to the FILE's own
		// buffer fields at offsets 8, 0 and 4. Reads and writes then work directly in the file's
		// buffer.
		if (_File != null)
		{
			sic((std.qc*)_Stdstrbase, (sbyte**)((nint)_File + 8), (sbyte**)_File, (int*)((nint)_File + 4), (sbyte**)((nint)_File + 8), (sbyte**)_File, (int*)((nint)_File + 4));
		}
		*(int*)((nint)_Stdstrbase + 80) = (int)_File;
		*(int*)((nint)_Stdstrbase + 72) = ggu;
		*(int*)((nint)_Stdstrbase + 64) = 0;
	}
	internal unsafe static void oug(std.qa* _Stdstrbase)
	{
		// Returns from the one-byte putback cell to the get area saved by ouh. Both the start and
		// the read position go back to the saved start.
		if ((nint)sfe((std.qc*)_Stdstrbase) == (nint)_Stdstrbase + 68)
		{
			int savedStart = *(int*)((nint)_Stdstrbase + 56);
			sfh((std.qc*)_Stdstrbase, (sbyte*)savedStart, (sbyte*)savedStart, (sbyte*)*(int*)((nint)_Stdstrbase + 60));
		}
	}
	internal unsafe static void ouh(std.qa* _Stdstrbase)
	{
		// The original get area is saved only when the stream is not already on the putback cell.
		// Saving it then would overwrite the real area with the putback cell itself.
		if ((nint)sfe((std.qc*)_Stdstrbase) != (nint)_Stdstrbase + 68)
		{
			*(int*)((nint)_Stdstrbase + 56) = (int)sfe((std.qc*)_Stdstrbase);
			*(int*)((nint)_Stdstrbase + 60) = (int)sfg((std.qc*)_Stdstrbase);
		}
		std.qa* putbackBuffer = (std.qa*)((nint)_Stdstrbase + 68);
		// The new get area runs from offset 68 to offset 69, so exactly the one stored character
		// can be read before oug is needed.
		sfh((std.qc*)_Stdstrbase, (sbyte*)putbackBuffer, (sbyte*)putbackBuffer, (sbyte*)((nint)_Stdstrbase + 69));
	}
	internal unsafe static void oui(ATL.qd* converted, char* psz, uint nConvertCodePage)
	{
		if (psz == null)
		{
			*(int*)converted = 0;
		}
		else
		{
			int byteCount;
			int charCount;
			char* end = psz;
			if (*(short*)psz != 0)
			{
				do
				{
					end = (char*)((nint)end + 2);
				}
				while (*(short*)end != 0);
			}
			// The character count includes the terminating zero, so the output is terminated too.
			// The first size guess allows 4 bytes per character: "abc" gives 4 characters and 16
			// bytes, which fits the 128-byte inline buffer at offset 4.
			charCount = (int)((nint)end - (nint)psz >> 1) + 1;
			byteCount = charCount << 2;
			our((sbyte**)converted, byteCount, (sbyte*)((nint)converted + 4), 128);
			if (WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)converted, byteCount, 0, 0) == 0)
			{
				// Only for error 122 does the method ask WideCharToMultiByte for the exact size
				// (by passing a zero-length output), resize, and retry. Any other failure, or a
				// failed retry, is raised through ovr.
				if (GetLastError() == 122u)
				{
					byteCount = WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, 0, 0, 0, 0);
					our((sbyte**)converted, byteCount, (sbyte*)((nint)converted + 4), 128);
					if (WideCharToMultiByte(nConvertCodePage, 0u, psz, charCount, *(int*)converted, byteCount, 0, 0) != 0)
					{
						return;
					}
				}
				ovr();
			}
		}
	}
	internal unsafe static ATL.aof* ouj(ATL.aof* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static ATL.aog* ouk(ATL.aog* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static void our(sbyte** ppBuff, int nLength, sbyte* pszFixedBuffer, int nFixedBufferLength)
	{
		// A null buffer pointer, a negative length or a null fixed buffer each raise the same
		// error through kty before any memory is touched.
		if (ppBuff == null)
		{
			kty(-2147024809);
		}
		if (nLength < 0)
		{
			kty(-2147024809);
		}
		if (pszFixedBuffer == null)
		{
			kty(-2147024809);
		}
		uint current = (uint)(*(int*)ppBuff);
		// The current pointer is not the fixed buffer, so it is a heap block. It is grown in place
		// with _recalloc when the new length exceeds the fixed size. Otherwise it is freed and the
		// pointer returns to the fixed buffer.
		if (!((int)current == (nint)pszFixedBuffer))
		{
			if (nLength > nFixedBufferLength)
			{
				sbyte* resized = (sbyte*)_recalloc((void*)current, (uint)nLength, 1);
				if (resized == null)
				{
					kty(-2147024882);
				}
				*(int*)ppBuff = (int)resized;
			}
			else
			{
				free((void*)current);
				*(int*)ppBuff = (int)pszFixedBuffer;
			}
		}
		else if (nLength > nFixedBufferLength)
		{
			*(int*)ppBuff = (int)calloc((uint)nLength, 1);
		}
		else
		{
			*(int*)ppBuff = (int)pszFixedBuffer;
		}
		// This final check catches a calloc that returned zero. It raises the same error as a
		// failed _recalloc.
		if (*(int*)ppBuff == 0)
		{
			kty(-2147024882);
		}
	}
	internal unsafe static void ova(std.px* _Alnod, std.tp* _Newnode)
	{
		delete((void*)_Newnode);
	}
	internal unsafe static void ovc(std.ank* _Alnod, std.anq* _Newnode)
	{
		delete((void*)_Newnode);
	}
	internal unsafe static int* ovg(int* _First, int* _Last, int* _Val, std.av _Pr8)
	{
		// Linear search for the value in [_First, _Last). It returns the first match, or _Last
		// when no element matches. An empty range returns _First unchanged.
		if ((nint)_First != (nint)_Last)
		{
			int value = *_Val;
			while (*_First != value)
			{
				_First = (int*)((nint)_First + 4);
				if ((nint)_First == (nint)_Last)
				{
					break;
				}
			}
		}
		return _First;
	}
	internal static void ovr()
	{
		// Turns the last Win32 error into an HRESULT-style value before raising it. For example,
		// error 5 becomes 5 | 2147942400, which kty receives as -2147024891. Zero or a value that
		// is already negative as an int is passed through unchanged.
		uint error = GetLastError();
		uint result = error;
		if ((int)result > 0)
		{
			result = error & 65535 | 2147942400;
		}
		kty((int)result);
	}
	internal unsafe static std.at* ovu(std.at* _Val, sbyte* _Parg, std._Container_base0* _Pcont)
	{
		*(int*)_Val = (int)_Parg;
		return _Val;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool njx(uint uID, char** bstrText)
	{
		// The resource image begins with a 16-bit character count, and the characters follow at
		// offset 2. When the image is missing, the output is set to null and the method returns
		// false. It returns true only when SysAllocStringLen succeeds.
		ATL.ATLSTRINGRESOURCEIMAGE* image = njw(uID);
		if (image == null)
		{
			*(int*)bstrText = 0;
			return false;
		}
		char* text = SysAllocStringLen((char*)((nint)image + 2), *(ushort*)image);
		*(int*)bstrText = (int)text;
		return text != null;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool njy(ATL.CComBSTR* outString, uint nID)
	{
		// The existing BSTR is freed and the field cleared before loading, so a failed load leaves
		// null rather than a dangling pointer.
		SysFreeString(*(int*)outString);
		*(int*)outString = 0;
		return njx(nID, (char**)outString);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool owb(ATL.hy* returnString, void* pv)
	{
		bool handled = false;
		// A nonzero value whose upper 16 bits are clear is treated as a resource id. For example,
		// 0x7B becomes id 123. Such a value counts as handled even when nit finds no instance. Any
		// other value returns false and is left for the caller.
		if (pv != null && ((uint)(nint)pv & 4294901760) == 0)
		{
			uint resourceId = (ushort)(nint)pv;
			HINSTANCE__* instance = nit(resourceId, 0);
			if (instance != null)
			{
				niv(returnString, instance, resourceId);
			}
			handled = true;
		}
		return handled;
	}
	internal unsafe static void owr(aoo* textoutputfile)
	{
		neb((CRenterixMessageSupport*)textoutputfile);
	}
	internal static void owv()
	{
		gmg = IID_IValvaRenConfirmationPrefPage;
	}
	internal unsafe static char* oxn()
	{
		return null;
	}
	internal unsafe static void oxo(aor* textoutputfile, void* ipHost)
	{
		*(int*)((nint)textoutputfile + 8) = (int)ipHost;
		*(int*)((nint)textoutputfile + 12) = (int)ipHost;
	}
	internal unsafe static void oxq(aor* textoutputfile)
	{
	}
	internal unsafe static int oyg(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		// A null pv forwards to oyn. A null ppv returns one error code. Otherwise *ppv is cleared
		// before a different error code is returned, so callers never see a stale interface.
		if (pv == null)
		{
			result = oyn(0, riid, ppv);
		}
		else if (ppv == null)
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
	internal unsafe static void oyl(aor* textoutputfile)
	{
	}
	internal unsafe static tagSConfirmationInfo* oyx(tagSConfirmationInfo* target, tagSConfirmationInfo* source)
	{
		*(int*)target = *(int*)source;
		slq((ATL.CComBSTR*)((nint)target + 4), (ATL.CComBSTR*)((nint)source + 4));
		*(int*)((nint)target + 8) = *(int*)((nint)source + 8);
		*(int*)((nint)target + 12) = *(int*)((nint)source + 12);
		*(int*)((nint)target + 16) = *(int*)((nint)source + 16);
		*(int*)((nint)target + 20) = *(int*)((nint)source + 20);
		return target;
	}
	internal unsafe static void ozm()
	{
		// Registers ozn to run at process exit. ozo does the same for ozp.
		_atexit_m((delegate*<void>)(&ozn));
	}
	internal unsafe static void ozo()
	{
		_atexit_m((delegate*<void>)(&ozp));
	}
	internal unsafe static int ozz(CValvaRenContextOfficerDialogController* textoutputfile, int inStudyId, ATL.CComBSTR* wszCaption, ATL.CComBSTR* wszPatientInfo, ATL.CComBSTR* wszStudyInfo, ATL.CComBSTR* wszIndications, ATL.CComBSTR* wszReferringPhysician, ATL.CComBSTR* wszPatientInfo2, ATL.CComBSTR* wszStudyInfoLong, ATL.CComBSTR* wszStudyInfoForMarkStudyAsDlg)
	{
		int result;
		// The result of ohp selects between paz and pay. Both receive the identical argument list.
		if (ohp() != 0)
		{
			result = paz(textoutputfile, inStudyId, wszCaption, wszPatientInfo, wszStudyInfo, wszIndications, wszReferringPhysician, wszPatientInfo2, wszStudyInfoLong, wszStudyInfoForMarkStudyAsDlg);
		}
		else
		{
			result = pay(textoutputfile, inStudyId, wszCaption, wszPatientInfo, wszStudyInfo, wszIndications, wszReferringPhysician, wszPatientInfo2, wszStudyInfoLong, wszStudyInfoForMarkStudyAsDlg);
		}
		return result;
	}
	internal unsafe static int pbb(ATL.CComBSTR* _W)
	{
		// Uppercases the BSTR in place, and only when it holds at least one character. The method
		// returns 0 whether or not it changed anything.
		if (SysStringLen(*(int*)_W) > 0)
		{
			uint length = SysStringLen(*(int*)_W);
			CharUpperBuffW(*(int*)_W, length);
		}
		return 0;
	}
	internal unsafe static void pbf(ATL.CComBSTR* bstrResult)
	{
		SysFreeString(*(int*)bstrResult);
		*(int*)bstrResult = 0;
	}
	internal unsafe static void pbp(apa* textoutputfile)
	{
		neb((CRenterixMessageSupport*)textoutputfile);
	}
	internal static void pbs()
	{
		gvp = IID_IMcKDVStudyListDialogController;
	}
	internal unsafe static void pca(CMcKDVStudyListDialogController* @this, int bShow)
	{
		// The window handle is at offset 32. Showing acts only when the window is hidden, and it
		// also enables the window. Hiding acts only when the window is visible.
		if (bShow != 0)
		{
			if (IsWindowVisible(*(int*)((nint)@this + 32)) == 0)
			{
				ShowWindow(*(int*)((nint)@this + 32), 5);
				EnableWindow(*(int*)((nint)@this + 32), 1);
			}
		}
		else if (IsWindowVisible(*(int*)((nint)@this + 32)) != 0)
		{
			ShowWindow(*(int*)((nint)@this + 32), 0);
		}
	}
	internal unsafe static char* pcd()
	{
		return null;
	}
	internal unsafe static void pce(apc* textoutputfile, void* ipHost)
	{
		*(int*)((nint)textoutputfile + 8) = (int)ipHost;
		*(int*)((nint)textoutputfile + 12) = (int)ipHost;
	}
	internal unsafe static void pcg(apc* textoutputfile)
	{
	}
	internal unsafe static int pcr(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = pcw(0, riid, ppv);
		}
		else if (ppv == null)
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
	internal unsafe static void pcu(apc* textoutputfile)
	{
	}
	internal unsafe static void pee(apj* textoutputfile)
	{
		pip((ATL.apr*)textoutputfile);
	}
	internal unsafe static int peq(CMcKDVStudyListTool* tool, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
	{
		*(int*)opnMappingSize = 0;
		return 1;
	}
	internal unsafe static int pes(CMcKDVStudyListTool* tool)
	{
		return 0;
	}
	internal unsafe static int pet(CMcKDVStudyListTool* tool, byte* opbIsPermanentActive)
	{
		*(sbyte*)opbIsPermanentActive = 1;
		return 0;
	}
	internal unsafe static int pev(CMcKDVStudyListTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
	{
		return 0;
	}
	internal unsafe static int pfa(CMcKDVStudyListTool* tool, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
	{
		*opnCount = 0;
		*(int*)oppstPropertyPagesGUIDArray = 0;
		return 1;
	}
	internal unsafe static int pfn(CMcKDVStudyListTool* tool)
	{
		// Takes pfe's value and falls back to pfd when that is not positive. For example, pfe 0
		// and pfd 3 with hef 2 stores 3 in hef and calls ktk. When the value is unchanged, or both
		// are non-positive, nothing else happens. The method returns 0 in every case.
		int current = pfe(tool);
		if (current <= 0)
		{
			current = pfd(tool);
			if (current <= 0)
			{
				return 0;
			}
		}
		if (current != hef)
		{
			hef = current;
			ktk((CBrowsersArray*)((nint)tool + 416));
		}
		return 0;
	}
	internal unsafe static char* pfp()
	{
		return null;
	}
	internal unsafe static void pfw(apk* textoutputfile)
	{
	}
	internal unsafe static int pfy(apk* textoutputfile)
	{
		return 0;
	}
	internal unsafe static void pfz(apk* textoutputfile)
	{
		// Teardown works on the fields at offsets 48, 44, 52 and 40, in that order. The handle at
		// offset 40 is passed to both mao and mki, and the cursor at offset 60 is destroyed last.
		nea((ATL.td*)((nint)textoutputfile + 48), 0);
		apk* handleField = (apk*)((nint)textoutputfile + 40);
		mao((ATL.kc*)((nint)textoutputfile + 44), *(int*)handleField);
		mki((ATL.xo*)((nint)textoutputfile + 52), (ATL.xn*)handleField);
		DestroyCursor(*(int*)((nint)textoutputfile + 60));
	}
	internal unsafe static void pgc(apu* textoutputfile)
	{
	}
	internal unsafe static void pgg(apv* textoutputfile, void* ipHost)
	{
		*(int*)((nint)textoutputfile + 8) = (int)ipHost;
		*(int*)((nint)textoutputfile + 12) = (int)ipHost;
	}
	internal unsafe static void phg(apw* textoutputfile)
	{
	}
	internal unsafe static int php(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = pif(0, riid, ppv);
		}
		else if (ppv == null)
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
	internal unsafe static void phr(CMcKDVStudyListTool.CDPRootEvents* textoutputfile)
	{
		pia((apu*)textoutputfile);
	}
	internal unsafe static void pht(CMcKDVStudyListTool.CActiveStudyContextEvents* textoutputfile)
	{
		pia((apu*)textoutputfile);
	}
	internal unsafe static void phv(CMcKDVStudyListTool.CActiveDPEvents* textoutputfile)
	{
		pia((apu*)textoutputfile);
	}
	internal unsafe static void phx(CMcKDVStudyListTool.CActiveStageEvents* textoutputfile)
	{
		pia((apu*)textoutputfile);
	}
	internal unsafe static void phz(CMcKDVStudyListTool.CSelectionEvents* textoutputfile)
	{
		pib((apw*)textoutputfile);
	}
	internal unsafe static void pic(apv* textoutputfile)
	{
	}
	internal unsafe static ATL.aqe* pjt(ATL.aqe* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static void plz(CValvaRenOafCsfTool.CActiveStageMonitor* @this)
	{
		*(int*)((nint)@this + 8) = 0;
	}
	internal unsafe static void pma(CValvaRenOafCsfTool.CActiveStageMonitor* @this)
	{
	}
	internal unsafe static void pmb(CValvaRenOafCsfTool.CActiveStageMonitor* @this)
	{
	}
	internal unsafe static uint pmd(CValvaRenOafCsfTool.CActiveStageMonitor* @this)
	{
		return 1;
	}
	internal unsafe static uint pme(CValvaRenOafCsfTool.CActiveStageMonitor* @this)
	{
		return 1;
	}
	internal unsafe static int pmf(CValvaRenOafCsfTool.CActiveStageMonitor* @this, _GUID* A_0, void** A_1)
	{
		return -2147418113;
	}
	internal unsafe static void pml(CValvaRenOafCsfTool.CActiveStudyMonitor* @this)
	{
		*(int*)((nint)@this + 8) = 0;
	}
	internal unsafe static void pmm(CValvaRenOafCsfTool.CActiveStudyMonitor* @this)
	{
	}
	internal unsafe static void pmn(CValvaRenOafCsfTool.CActiveStudyMonitor* @this)
	{
	}
	internal unsafe static uint pmp(CValvaRenOafCsfTool.CActiveStudyMonitor* @this)
	{
		return 1;
	}
	internal unsafe static uint pmq(CValvaRenOafCsfTool.CActiveStudyMonitor* @this)
	{
		return 1;
	}
	internal unsafe static int pmr(CValvaRenOafCsfTool.CActiveStudyMonitor* @this, _GUID* A_0, void** A_1)
	{
		return -2147418113;
	}
	internal unsafe static CValvaRenOafCsfTool.CValvaRenMappingStudyInfo* pmz(CValvaRenOafCsfTool.CValvaRenMappingStudyInfo* target, CValvaRenOafCsfTool.CValvaRenMappingStudyInfo* src)
	{
		// ptq copies the leading part. The old BSTR at offset 8 is freed before a fresh copy of
		// the source's string is stored, so the target owns its own copy.
		ptq((ATL.pe*)target, (ATL.pe*)src);
		*(int*)((nint)target + 4) = *(int*)((nint)src + 4);
		uint existing = (uint)(*(int*)((nint)target + 8));
		if (existing != 0u)
		{
			SysFreeString(existing);
		}
		*(int*)((nint)target + 8) = (int)SysAllocString((char*)*(int*)((nint)src + 8));
		*(int*)((nint)target + 12) = *(int*)((nint)src + 12);
		*(int*)((nint)target + 16) = *(int*)((nint)src + 16);
		return target;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool pnb(CValvaRenOafCsfTool.CMcKGUIDCompare* comparer, _GUID* _Left, _GUID* _Right)
	{
		// Byte-wise lexicographic less-than over the 16 GUID bytes. It returns true at the first
		// byte where the left byte is smaller, and false at the first byte where it is larger. Two
		// identical GUIDs return false after the sixteenth byte. For example, a first byte of 0x10
		// against 0x20 returns true at once.
		uint remaining = 16u;
		_GUID* current = _Right;
		byte left = *(byte*)_Left;
		byte right = *(byte*)_Right;
		if ((uint)left >= (uint)right)
		{
			// Reading through the offset lets one moving pointer walk both GUIDs at once.
			nint offset = (nint)_Left - (nint)_Right;
			do
			{
				if ((uint)left > (uint)right || remaining == 1u)
				{
					return false;
				}
				remaining = remaining - 1u;
				current = (_GUID*)((nint)current + 1);
				left = *(byte*)(offset + (nint)current);
				right = *(byte*)current;
			}
			while ((uint)left >= (uint)right);
		}
		return true;
	}
	internal unsafe static void pnc(art* textoutputfile)
	{
		qic((ATL.ask*)textoutputfile);
	}
	internal unsafe static ATL.ask* pnx(ATL.ask* _Value)
	{
		ATL.CComDynamicUnkArray* array = (ATL.CComDynamicUnkArray*)((nint)_Value + 4);
		*(int*)((nint)array + 4) = 0;
		*(int*)array = 0;
		return _Value;
	}
	internal unsafe static void pnz(asl* textoutputfile)
	{
		poa((asm*)textoutputfile);
	}
	internal unsafe static void pob(asn* textoutputfile)
	{
	}
	internal unsafe static void pou(std.asr* textoutputfile)
	{
		kuh((std.az*)textoutputfile, true, 0u);
	}
	internal unsafe static int ppc(CValvaRenOafCsfTool* @this)
	{
		return 0;
	}
	internal unsafe static int ppd(CValvaRenOafCsfTool* @this)
	{
		return 0;
	}
	internal unsafe static int ppk(CValvaRenOafCsfTool* @this, int* opnCount, _GUID** oppstPropertyPagesGUIDArray)
	{
		*opnCount = 0;
		*(int*)oppstPropertyPagesGUIDArray = 0;
		return 1;
	}
	internal unsafe static int ppr(CValvaRenOafCsfTool* @this, IRenterixSCStudyContext* oldContext, IRenterixSCStudyContext* newContext)
	{
		return -2147467263;
	}
	internal unsafe static void pqc(CValvaRenOafCsfTool.SValvaRenNameAndAppGuid* textoutputfile)
	{
		SysFreeString(*(int*)((nint)textoutputfile + 16));
	}
	internal unsafe static void pqd(std.asz* textoutputfile)
	{
		CValvaRenOafCsfTool.SValvaRenNameAndAppGuid* entry = (CValvaRenOafCsfTool.SValvaRenNameAndAppGuid*)((nint)textoutputfile + 16);
		SysFreeString(*(int*)((nint)entry + 16));
	}
	internal unsafe static int pqn(CValvaRenOafCsfTool* @this, ICSFCtx* ipCurrentCtx)
	{
		return pqo(@this, ipCurrentCtx, true);
	}
	internal unsafe static void psy(CValvaRenOafCsfTool.S_OAFServiceMessageInfo* textoutputfile)
	{
		uint bstr;
		_bstr_t* field = (_bstr_t*)((nint)textoutputfile + 4);
		// The string is released through kul only when present, and the field is nulled so a
		// second call does nothing.
		bstr = (uint)(*(int*)field);
		if (bstr != 0u)
		{
			kul(bstr);
			*(int*)field = 0;
		}
	}
	internal unsafe static char* ptt()
	{
		return null;
	}
	internal unsafe static void puc(aru* textoutputfile)
	{
	}
	internal unsafe static void pue(aru* textoutputfile)
	{
		nea((ATL.td*)((nint)textoutputfile + 48), 0);
		aru* handleField = (aru*)((nint)textoutputfile + 40);
		mao((ATL.kc*)((nint)textoutputfile + 44), *(int*)handleField);
		mki((ATL.xo*)((nint)textoutputfile + 52), (ATL.xn*)handleField);
		DestroyCursor(*(int*)((nint)textoutputfile + 60));
	}
	internal unsafe static void pur(asn* textoutputfile, void* ipHost)
	{
		*(int*)((nint)textoutputfile + 8) = (int)ipHost;
		*(int*)((nint)textoutputfile + 12) = (int)ipHost;
	}
	internal unsafe static void put(asn* textoutputfile)
	{
	}
	internal unsafe static int pux(ATL.att* @this, uint* pctinfo)
	{
		// A null output pointer returns an error. Otherwise the count is always reported as 1.
		if (pctinfo == null)
		{
			return -2147467261;
		}
		*(int*)pctinfo = 1;
		return 0;
	}
	internal unsafe static void pvd(asm* textoutputfile)
	{
	}
	internal unsafe static void pwg(arb* textoutputfile)
	{
	}
	internal unsafe static void pwt(are* textoutputfile)
	{
	}
	internal unsafe static std.atv* pxf(std.atv* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)((nint)_Val + 8) = 0;
		return _Val;
	}
	internal unsafe static void pxg(std.atv* @this)
	{
		qcm(@this);
	}
	internal unsafe static std.aqk* pxh(std.atv* @this, std.aqk* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static std.aqk* pxi(std.atv* @this, std.aqk* _Result)
	{
		*(int*)_Result = *(int*)((nint)@this + 4);
		return _Result;
	}
	internal unsafe static void pxk(std.atv* @this)
	{
		// Elements in [first, last) are destroyed by qck, then last is set to first. Capacity is
		// left as it is.
		sfa((std._Container_base0*)@this);
		qck(@this, *(int*)@this, *(int*)((nint)@this + 4));
		*(int*)((nint)@this + 4) = *(int*)@this;
	}
	internal unsafe static void pxm(std.ast* @this)
	{
		qco(@this);
	}
	internal unsafe static std.atw* pxn(std.ast* @this, std.atw* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static std.atw* pxo(std.ast* @this, std.atw* _Result)
	{
		*(int*)_Result = *(int*)((nint)@this + 4);
		return _Result;
	}
	internal unsafe static uint pxp(std.ast* @this)
	{
		// The element count is the byte span divided by 4. Here elements are 4 bytes wide; pxv
		// divides by 16 for 16-byte elements.
		return (uint)(*(int*)((nint)@this + 4) - *(int*)@this >> 2);
	}
	internal unsafe static std.asf* pxr(std.asf* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)_Val = qhp((std.awi*)_Val);
		return _Val;
	}
	internal unsafe static void pxu(std.atd* @this)
	{
		qcu(@this);
	}
	internal unsafe static uint pxv(std.atd* @this)
	{
		return (uint)(*(int*)((nint)@this + 4) - *(int*)@this >> 4);
	}
	internal unsafe static std.asg* pxx(std.asg* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)_Val = qhq((std.awn*)_Val);
		return _Val;
	}
	internal unsafe static std.aqm* pxz(std.aua* @this, std.aqm* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static std.ash* pyd(std.ash* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)_Val = qhr((std.awp*)_Val);
		return _Val;
	}
	internal unsafe static std.aud* pyf(std.auc* @this, std.aud* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static void pyi(std.atg* @this)
	{
		qdb(@this);
	}
	internal unsafe static void pyl(std.atg* @this)
	{
		sfa((std._Container_base0*)@this);
		*(int*)((nint)@this + 4) = *(int*)@this;
	}
	internal unsafe static std.aug* pyn(std.auf* @this, std.aug* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static ATL.asc* pyt(ATL.asc* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static ATL.asd* pyx(ATL.asd* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static ATL.ase* pza(ATL.ase* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static std.asi* pzd(std.asi* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)_Val = qht((std.axa*)_Val);
		return _Val;
	}
	internal unsafe static std.asj* pzf(std.asj* _Val)
	{
		*(int*)_Val = 0;
		*(int*)((nint)_Val + 4) = 0;
		*(int*)_Val = qhu((std.axc*)_Val);
		return _Val;
	}
	internal unsafe static void pzh(std.atp* @this)
	{
		qdl(@this);
	}
	internal unsafe static std.aur* pzi(std.atp* @this, std.aur* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static std.aur* pzj(std.atp* @this, std.aur* _Result)
	{
		*(int*)_Result = *(int*)((nint)@this + 4);
		return _Result;
	}
	internal unsafe static uint pzk(std.atp* @this)
	{
		// Each element occupies 2652 bytes. A span of 5304 bytes gives a count of 2.
		return (uint)((*(int*)((nint)@this + 4) - *(int*)@this) / 2652);
	}
	internal unsafe static ATL.aso* pzm(ATL.aso* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static int pzo(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = qee(0, riid, ppv);
		}
		else if (ppv == null)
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
	internal unsafe static MSXML.IXMLDOMNodeList* pzq(qu* @this)
	{
		// Returns the held interface pointer. When it is null, the method raises an error through
		// _com_issue_error instead of returning.
		uint list = (uint)(*(int*)@this);
		if (list == 0u)
		{
			_com_issue_error(-2147467261);
		}
		return (MSXML.IXMLDOMNodeList*)list;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool pzr(qu* @this, int @null)
	{
		// Only a literal zero may be compared against. Any other argument raises an error, and for
		// zero the method reports whether the held pointer is null.
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return *(int*)@this == 0;
	}
	internal unsafe static ATL.asp* pzy(ATL.asp* _Value)
	{
		*(int*)_Value = 0;
		return _Value;
	}
	internal unsafe static std.ava* qac(std.asw* textoutputfile, std.ava* _Result, ATL.CComBSTR* _Val)
	{
		// Forwards to qit with a false flag and ila, and hands back the _Result that qit filled
		// in.
		qit((std.avb*)textoutputfile, _Result, false, _Val, ila);
		return _Result;
	}
	internal unsafe static std.arp* qae(std.avb* @this, std.arp* _Result)
	{
		*(int*)_Result = *(int*)@this;
		return _Result;
	}
	internal unsafe static ATL.CComBSTR* qaf(std.arp* @this)
	{
		// The stored value starts 16 bytes into the node that the iterator points at.
		return (ATL.CComBSTR*)(*(int*)@this + 16);
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool qah(std.arp* @this, std.arp* _Right)
	{
		// Two iterators differ exactly when their node pointers differ. qak applies the same rule.
		return *(int*)@this != *(int*)_Right;
	}
	internal unsafe static CValvaRenOafCsfTool.CValvaRenMappingStudyInfo* qai(std.aqk* @this)
	{
		return (CValvaRenOafCsfTool.CValvaRenMappingStudyInfo*)*(int*)@this;
	}
	[return: MarshalAs(UnmanagedType.U1)]
	internal unsafe static bool qak(std.avc* @this, std.avc* _Right)
	{
		return *(int*)@this != *(int*)_Right;
	}
	internal unsafe static void qal(util.avg* textoutputfile)
	{
		qdy(textoutputfile);
	}
}
