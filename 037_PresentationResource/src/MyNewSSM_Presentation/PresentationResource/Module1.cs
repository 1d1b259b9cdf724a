/*
 * Provides static helpers that work on native memory through raw pointers and fixed byte offsets.
 * They cover BSTR allocation, growth and copying, ATL string buffer preparation, and teardown of a
 * vector of 20-byte language records. They also handle a growable array of 48-byte bookmark items,
 * notification loops for CValvaRenCompressionTool, dialog callbacks and COM creation wrappers.
 * Every memmove_s, memcpy_s and wmemcpy_s result is routed through ThrowOnCopyError. Teardown runs
 * ClearLangTypeVector to DestroyLangTypeRange to FreeLangTypeStrings, appending runs
 * AppendStringToBstr to AppendToBstr, and PrepareStringWrite defers to GrowStringBuffer.
 */
namespace MyNewSSM_Presentation.PresentationResource
{
    internal partial class Module1
    {
        /// <summary>
        /// Maps a C runtime copy result to failure reporting. 0 and 80 return without calling ffi,
        /// 12 passes three codes to ffi in turn, 22 and 34 pass two, and any other value passes
        /// one. Callers hand in the direct return of memmove_s, memcpy_s or wmemcpy_s, so a code
        /// other than 0 or 80 means the copy did not complete as requested.
        /// </summary>
        private static void ThrowOnCopyError(int error)
        {
            switch (error)
            {
                case 0:
                case 80:
                    return;
                case 12:
                    ffi(-2147024882);
                    ffi(-2147024809);
                    ffi(-2147467259);
                    return;
                case 22:
                case 34:
                    ffi(-2147024809);
                    ffi(-2147467259);
                    return;
                default:
                    ffi(-2147467259);
                    return;
            }
        }

        internal static unsafe void MoveCompressionPrefInfos(tagSCompressionPrefInfo* pDest, tagSCompressionPrefInfo* pSrc, uint nElements)
        {
            // Elements are 36 bytes each, and the same byte count is given as both destination
            // capacity and copy size, so the destination must hold at least nElements elements; 3
            // elements give 108 bytes. memmove_s allows the two ranges to overlap.
            uint byteCount = nElements * 36u;
            ThrowOnCopyError(memmove_s(pDest, byteCount, pSrc, byteCount));
        }

        internal static unsafe void FreeCompressionMenuItem(CValvaRenCompressionTool.CValvaRenCompressionMenuItem* self)
        {
            // Frees only the BSTR held at byte offset 16 of the menu item; SysFreeString accepts a
            // null pointer, so no check is made first.
            SysFreeString(*(char**)((byte*)self + 16));
        }

        /// <summary>
        /// Frees the three BSTR members at byte offsets 4, 8 and 12 of one record, skipping null
        /// ones. The pointers are not reset afterwards, so each record must pass through here once;
        /// DestroyLangTypeRange calls it once per element.
        /// </summary>
        internal static unsafe void FreeLangTypeStrings(CConfigSupportHelperBase.CLangTypeImpl* self)
        {
            var text = *(char**)((byte*)self + 4);
            if (text != null)
            {
                SysFreeString(text);
            }
            text = *(char**)((byte*)self + 8);
            if (text != null)
            {
                SysFreeString(text);
            }
            text = *(char**)((byte*)self + 12);
            if (text != null)
            {
                SysFreeString(text);
            }
        }

        /// <summary>
        /// Walks the half-open range [_First, _Last) in 20-byte steps and frees each record's
        /// strings; the record memory itself is not released here. The loop stops only on exact
        /// equality, so _Last must lie a whole number of 20-byte steps after _First. An empty range
        /// does nothing, and self is not used.
        /// </summary>
        internal static unsafe void DestroyLangTypeRange(std.ru* self, CConfigSupportHelperBase.CLangTypeImpl* _First, CConfigSupportHelperBase.CLangTypeImpl* _Last)
        {
            var current = _First;
            if (current != _Last)
            {
                do
                {
                    FreeLangTypeStrings(current);
                    current = (CConfigSupportHelperBase.CLangTypeImpl*)((byte*)current + 20);
                }
                while (current != _Last);
            }
        }

        /// <summary>
        /// Returns p unchanged; self is ignored.
        /// </summary>
        internal static unsafe std.rv* ReturnIterator(std.rt* self, std.rv* p)
        {
            return p;
        }

        /// <summary>
        /// Reads the vector as three pointers at offsets 0, 4 and 8, with the first two passed as
        /// the live range. A null first pointer means there is nothing to do, so clearing an empty
        /// or already cleared vector is a no-op.
        /// </summary>
        internal static unsafe void ClearLangTypeVector(std.ru* self)
        {
            if (*(void**)self != null)
            {
                // ijy is called with the vector before any element is touched.
                ijy((std._Container_base0*)self);
                DestroyLangTypeRange(self, *(CConfigSupportHelperBase.CLangTypeImpl**)self, *(CConfigSupportHelperBase.CLangTypeImpl**)((byte*)self + 4));
                // Storage is released only after every element's strings are freed. All three
                // pointers are then nulled, so a second clear takes the early exit.
                delete(*(void**)self);
                *(void**)self = null;
                *(void**)((byte*)self + 4) = null;
                *(void**)((byte*)self + 8) = null;
            }
        }

        /// <summary>
        /// Teardown is exactly a clear; after it returns, the three pointers are null.
        /// </summary>
        internal static unsafe void DestroyLangTypeVector(std.ru* self)
        {
            ClearLangTypeVector(self);
        }

        /// <summary>
        /// Stores _Parg as the iterator's only value and returns self; _Pvector is not recorded.
        /// </summary>
        internal static unsafe std.rw* InitLangTypeIterator(std.rw* self, CConfigSupportHelperBase.CLangTypeImpl* _Parg, std._Container_base0* _Pvector)
        {
            *(CConfigSupportHelperBase.CLangTypeImpl**)self = _Parg;
            return self;
        }

        /// <summary>
        /// Returns the character count without the terminator; SysStringLen gives 0 for a null
        /// BSTR.
        /// </summary>
        internal static unsafe uint GetBstrLength(ATL.CComBSTR* self)
        {
            return SysStringLen(*(char**)self);
        }

        /// <summary>
        /// Appends nLen characters from lpsz by allocating a new BSTR of the combined length,
        /// copying old and new text into it, terminating it, and only then freeing the old string.
        /// Any early failure therefore leaves the existing string intact. Returns 0 on success or a
        /// negative code. Example: old length 5 and nLen 3 give newLength 8 and newBytes 16. Ten
        /// bytes of old text fill buffer[0..4], six bytes of new text fill buffer[5..7], and
        /// buffer[8] is set to 0.
        /// </summary>
        internal static unsafe int AppendToBstr(ATL.CComBSTR* self, char* lpsz, int nLen)
        {
            // A null source counts as nothing to append and reports success without touching self.
            if (lpsz == null)
            {
                return 0;
            }
            var current = *(char**)self;
            // Appending zero characters to an existing string does nothing. With a null current
            // string the code continues and replaces it with a new empty BSTR.
            if (current != null && nLen == 0)
            {
                return 0;
            }
            if (nLen < 0)
            {
                return -2147024809;
            }
            uint oldLength = SysStringLen(current);
            // Rejects a combined length that would wrap a 32-bit count, for example oldLength
            // 4294967290 with nLen 10.
            if (uint.MaxValue - oldLength < (uint)nLen)
            {
                return -2147024362;
            }
            uint newLength = oldLength + (uint)nLen;
            ulong newBytes = newLength * 2ul;
            // Each character is two bytes, and both byte totals must fit the uint sizes passed to
            // memcpy_s.
            if (newBytes > uint.MaxValue)
            {
                return -2147024362;
            }
            ulong oldBytes = oldLength * 2ul;
            if (oldBytes > uint.MaxValue)
            {
                return -2147024362;
            }
            // SysAllocStringLen with a null source reserves newLength characters plus the
            // terminator without copying anything, so both parts are copied below.
            char* buffer = SysAllocStringLen(null, newLength);
            if (buffer == null)
            {
                return -2147024882;
            }
            // Reads the length again from self; a null or empty current string is skipped because
            // it has nothing to copy.
            if (SysStringLen(*(char**)self) > 0u)
            {
                ThrowOnCopyError(memcpy_s(buffer, (uint)newBytes, *(char**)self, (uint)oldBytes));
            }
            uint appendBytes = (uint)(nLen * 2);
            // buffer + oldLength is a char pointer, so the new text starts right after the old
            // characters.
            ThrowOnCopyError(memcpy_s(buffer + oldLength, appendBytes, lpsz, appendBytes));
            buffer[newLength] = '\0';
            // The old string is freed only once the new one is complete, and self then takes
            // ownership of buffer.
            SysFreeString(*(char**)self);
            *(char**)self = buffer;
            return 0;
        }

        /// <summary>
        /// Measures pszSrc up to its terminating zero and appends that many characters through
        /// AppendToBstr. A null pszSrc gives length 0, which AppendToBstr treats as nothing to do.
        /// A negative result is passed to ffi, and self is returned for chaining.
        /// </summary>
        internal static unsafe ATL.CComBSTR* AppendStringToBstr(ATL.CComBSTR* self, char* pszSrc)
        {
            int length;
            if (pszSrc == null)
            {
                length = 0;
            }
            else
            {
                var end = pszSrc;
                while (*end != '\0')
                {
                    end++;
                }
                length = (int)(end - pszSrc);
            }
            int hr = AppendToBstr(self, pszSrc, length);
            if (hr < 0)
            {
                ffi(hr);
            }
            return self;
        }

        /// <summary>
        /// Replaces the held BSTR with a fresh copy of pSrc. Assigning the pointer already held
        /// does nothing, so the string is never freed before being copied. A null pSrc leaves self
        /// null. If SysAllocString returns null, the failure code goes to ffi and self stays null.
        /// </summary>
        internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* self, char* pSrc)
        {
            var current = *(char**)self;
            if (pSrc != current)
            {
                SysFreeString(current);
                if (pSrc != null)
                {
                    char* copy = SysAllocString(pSrc);
                    *(char**)self = copy;
                    if (copy != null)
                    {
                        return self;
                    }
                    ffi(-2147024882);
                }
                *(char**)self = null;
            }
            return self;
        }

        /// <summary>
        /// The shift groups ids in blocks of sixteen, and the block searched is (id &gt;&gt; 4) +
        /// 1; id 37 gives block 3. FindResourceW is called with resource type 6. A missing block
        /// returns null before gcc is reached; otherwise gcc gets the found resource and the full
        /// id.
        /// </summary>
        internal static unsafe ATL.ATLSTRINGRESOURCEIMAGE* FindStringResourceImage(HINSTANCE__* hInstance, uint id)
        {
            var resource = FindResourceW(hInstance, (ushort)((id >> 4) + 1u), 6);
            if (resource == null)
            {
                return null;
            }
            return gcc(hInstance, resource, id);
        }

        /// <summary>
        /// Makes sure the buffer behind self can hold nLength characters. The CStringData header
        /// sits 16 bytes before the character pointer and is read as ints at offsets 4 (current
        /// length), 8 (allocated length) and 12 (share count). nLength is first raised to at least
        /// the current length, so existing text is never cut. A shared buffer goes to gce, and an
        /// unshared but too small one goes to gcf with a grown size.
        /// </summary>
        internal static unsafe void GrowStringBuffer(ATL.oc* self, int nLength)
        {
            var data = (ATL.CStringData*)((byte*)*(char**)self - 16);
            int dataLength = *(int*)((byte*)data + 4);
            nLength = dataLength <= nLength ? nLength : dataLength;
            if (*(int*)((byte*)data + 12) > 1)
            {
                gce(self, nLength);
                return;
            }
            int allocLength = *(int*)((byte*)data + 8);
            if (allocLength < nLength)
            {
                // Growth adds half again up to 1073741824 allocated characters and 1048576 above
                // that, but never falls below the request. Allocated 100 with 120 requested gives
                // 150; with 200 requested it gives 200.
                int newLength = allocLength > 1073741824 ? allocLength + 1048576 : allocLength / 2 + allocLength;
                if (newLength < nLength)
                {
                    newLength = nLength;
                }
                gcf(self, newLength);
            }
        }

        /// <summary>
        /// Returns a writable pointer for at least nLength characters; a negative length sends an
        /// error code to ffi.
        /// </summary>
        internal static unsafe char* PrepareStringWrite(ATL.oc* self, int nLength)
        {
            if (nLength < 0)
            {
                ffi(-2147024809);
            }
            var data = (ATL.CStringData*)((byte*)*(char**)self - 16);
            // Combines two tests in one sign check. (1 - share count) is negative when the buffer
            // is shared, and (allocated - nLength) is negative when it is too small, so the OR is
            // negative if either holds. Share count 2 gives -1; share count 1, allocated 10 and
            // nLength 12 give 0 | -2 = -2.
            if (((1 - *(int*)((byte*)data + 12)) | (*(int*)((byte*)data + 8) - nLength)) < 0)
            {
                GrowStringBuffer(self, nLength);
            }
            // Reads the pointer from self after any growth step rather than reusing an earlier
            // value.
            return *(char**)self;
        }

        /// <summary>
        /// Copies nSrcLength characters into a destination of nDestLength characters. A source
        /// length of -1 means the string is measured and its terminator copied too, so "abc" gives
        /// 4.
        /// </summary>
        internal static unsafe void CopyChars(char* pszDest, int nDestLength, char* pszSrc, int nSrcLength)
        {
            if (nSrcLength == -1)
            {
                int length;
                if (pszSrc == null)
                {
                    length = 0;
                }
                else
                {
                    var end = pszSrc;
                    while (*end != '\0')
                    {
                        end++;
                    }
                    length = (int)(end - pszSrc);
                }
                nSrcLength = length + 1;
            }
            // wmemcpy_s counts in characters, not bytes, so both lengths are passed as character
            // counts.
            ThrowOnCopyError(wmemcpy_s(pszDest, (uint)nDestLength, pszSrc, (uint)nSrcLength));
        }

        internal static unsafe void DestroyString(ATL.lx* self)
        {
            fpg((ATL.oc*)self);
        }

        /// <summary>
        /// Takes the value returned by fpb and passes it with self to fpe, then returns self.
        /// </summary>
        internal static unsafe ATL.lx* CreateString(ATL.lx* self)
        {
            var pMgr = fpb();
            fpe((ATL.oc*)self, pMgr);
            return self;
        }

        /// <summary>
        /// Builds the BSTR from pSrc. A null input leaves self null; otherwise a copy is made, and
        /// a null result sends an error code to ffi.
        /// </summary>
        internal static unsafe ATL.CComBSTR* CreateBstr(ATL.CComBSTR* self, char* pSrc)
        {
            if (pSrc == null)
            {
                *(char**)self = null;
            }
            else
            {
                char* copy = SysAllocString(pSrc);
                *(char**)self = copy;
                if (copy == null)
                {
                    ffi(-2147024882);
                }
            }
            return self;
        }

        /// <summary>
        /// Each of these three handlers ignores self and returns 0.
        /// </summary>
        internal static unsafe int CompressionToolHandlerA(CValvaRenCompressionTool* self)
        {
            return 0;
        }

        internal static unsafe int CompressionToolHandlerB(CValvaRenCompressionTool* self)
        {
            return 0;
        }

        internal static unsafe int CompressionToolHandlerC(CValvaRenCompressionTool* self)
        {
            return 0;
        }

        /// <summary>
        /// Walks inCount notifications of 32 bytes each, reading the first 8 bytes as a kind. Kind
        /// -2 calls gdp for that entry. Kind -1 ends the walk at once when the byte at offset 521
        /// of self is zero, leaving later entries unread. Kinds [-2, -1, -2] with that byte zero
        /// give one gdp call. Every path returns 0, and ipTrigger is unused.
        /// </summary>
        internal static unsafe int HandleResetNotifications(CValvaRenCompressionTool* self, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
        {
            uint index = 0u;
            if (0u < inCount)
            {
                var notification = ipNotification;
                do
                {
                    long kind = *(long*)notification;
                    if (kind != -2L)
                    {
                        if (kind == -1L && *((byte*)self + 521) == 0)
                        {
                            return 0;
                        }
                    }
                    else
                    {
                        gdp(self);
                    }
                    index++;
                    notification = (_SRenterixPBNotification*)((byte*)notification + 32);
                }
                while (index < inCount);
            }
            return 0;
        }

        /// <summary>
        /// Only checks each entry for the early-exit case (kind -1 while the byte at offset 521 is
        /// zero). No entry has any other effect, and 0 is returned either way.
        /// </summary>
        internal static unsafe int HandleNotificationsA(CValvaRenCompressionTool* self, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
        {
            uint index = 0u;
            if (0u < inCount)
            {
                var notification = ipNotification;
                do
                {
                    if (*(long*)notification == -1L && *((byte*)self + 521) == 0)
                    {
                        return 0;
                    }
                    index++;
                    notification = (_SRenterixPBNotification*)((byte*)notification + 32);
                }
                while (index < inCount);
            }
            return 0;
        }

        /// <summary>
        /// Same walk as HandleNotificationsA, with no effect on any entry.
        /// </summary>
        internal static unsafe int HandleNotificationsB(CValvaRenCompressionTool* self, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
        {
            uint index = 0u;
            if (0u < inCount)
            {
                var notification = ipNotification;
                do
                {
                    if (*(long*)notification == -1L && *((byte*)self + 521) == 0)
                    {
                        return 0;
                    }
                    index++;
                    notification = (_SRenterixPBNotification*)((byte*)notification + 32);
                }
                while (index < inCount);
            }
            return 0;
        }

        /// <summary>
        /// Calls gdp once for each entry whose kind is 1, 2, 4, 8, 16 or 32, or is -1 while the
        /// byte at offset 521 of self is non-zero. A -1 with that byte zero ends the walk. Combined
        /// kinds are not matched: kinds [1, 3, 8] give two gdp calls, because 3 is not in the list.
        /// </summary>
        internal static unsafe int HandleChangeNotifications(CValvaRenCompressionTool* self, uint inCount, _SRenterixPBNotification* ipNotification, IUnknown* ipTrigger)
        {
            uint index = 0u;
            if (0u < inCount)
            {
                var notification = ipNotification;
                do
                {
                    long kind = *(long*)notification;
                    bool update;
                    if (kind == -1L)
                    {
                        if (*((byte*)self + 521) == 0)
                        {
                            return 0;
                        }
                        update = true;
                    }
                    else
                    {
                        update = kind == 1L || kind == 2L || kind == 4L || kind == 8L || kind == 16L || kind == 32L;
                    }
                    if (update)
                    {
                        gdp(self);
                    }
                    index++;
                    notification = (_SRenterixPBNotification*)((byte*)notification + 32);
                }
                while (index < inCount);
            }
            return 0;
        }

        /// <summary>
        /// Sets the first pointer-sized slot to null and returns self; the other InitializeEmpty
        /// overloads do the same for their types.
        /// </summary>
        internal static unsafe ATL.sg* InitializeEmpty(ATL.sg* self)
        {
            *(void**)self = null;
            return self;
        }

        /// <summary>
        /// Releases members in a fixed order. ezh gets offset 48 with 0, euv gets offset 44 with
        /// the pointer value stored at offset 40, ewy gets offset 52 with the address of offset 40,
        /// and DestroyCursor gets the handle at offset 60 last. The value at 40 is read for euv
        /// before ewy is given its address.
        /// </summary>
        internal static unsafe void ReleasePrintDialogResources(pg* self)
        {
            ezh((ATL.dy*)((byte*)self + 48), 0);
            var member = (pg*)((byte*)self + 40);
            euv((ATL.cq*)((byte*)self + 44), *(void**)member);
            ewy((ATL.ea*)((byte*)self + 52), (ATL.ej*)member);
            DestroyCursor(*(void**)((byte*)self + 60));
        }

        internal static unsafe void DestroyBookmarkList(util.so* self)
        {
            gen(self);
        }

        internal static unsafe ATL.sj* InitializeEmpty(ATL.sj* self)
        {
            *(void**)self = null;
            return self;
        }

        internal static unsafe ATL.sk* InitializeEmpty(ATL.sk* self)
        {
            *(void**)self = null;
            return self;
        }

        /// <summary>
        /// Copies from another BSTR holder. Equal pointers, including two nulls, do nothing. fph
        /// produces the copy, and failure is reported only when src held a string and the copy came
        /// back null; a null copy of a null source is not reported.
        /// </summary>
        internal static unsafe ATL.CComBSTR* AssignBstr(ATL.CComBSTR* self, ATL.CComBSTR* src)
        {
            var current = *(char**)self;
            if (current != *(char**)src)
            {
                SysFreeString(current);
                char* copy = fph(src);
                *(char**)self = copy;
                if (*(char**)src != null && copy == null)
                {
                    ffi(-2147024882);
                }
            }
            return self;
        }

        /// <summary>
        /// Upper-cases the string in place with CharUpperBuffW over its full stored length, so
        /// characters after an embedded zero are covered too. An empty or null string is skipped,
        /// and the result is 0 in all cases.
        /// </summary>
        internal static unsafe int ToUpperBstr(ATL.CComBSTR* self)
        {
            if (SysStringLen(*(char**)self) > 0u)
            {
                uint length = SysStringLen(*(char**)self);
                CharUpperBuffW(*(char**)self, length);
            }
            return 0;
        }

        internal static unsafe ATL.ss* InitializeEmpty(ATL.ss* self)
        {
            *(void**)self = null;
            return self;
        }

        internal static unsafe ATL.oj* InitializeEmpty(ATL.oj* self)
        {
            *(void**)self = null;
            return self;
        }

        internal static unsafe ATL.su* InitializeEmpty(ATL.su* self)
        {
            *(void**)self = null;
            return self;
        }

        internal static unsafe void DestroyMessageSupport(sw* self)
        {
            gcn((CRenterixMessageSupport*)self);
        }

        /// <summary>
        /// Casts ipUnknownObject to the print dialog controller and passes the pressed item to gfz.
        /// opEndDialog is left unwritten, and the result is 1.
        /// </summary>
        internal static unsafe int OnCustomPrintNotification(tagECustomPrintNotifications iePressedDlgItem, int* opEndDialog, void* ipUnknownObject)
        {
            gfz((CValvaRenCustomPrintDialogController*)ipUnknownObject, iePressedDlgItem);
            return 1;
        }

        internal static unsafe char* GetNullTextA()
        {
            return null;
        }

        /// <summary>
        /// Stores the same host pointer in both slots at offsets 8 and 12; the pointer is assigned,
        /// with no call made on it.
        /// </summary>
        internal static unsafe void SetHost(sy* self, void* ipHost)
        {
            *(void**)((byte*)self + 8) = ipHost;
            *(void**)((byte*)self + 12) = ipHost;
        }

        /// <summary>
        /// Empty; DetachHost and DestroyHost for sy, tv and ty do nothing.
        /// </summary>
        internal static unsafe void DetachHost(sy* self)
        {
        }

        /// <summary>
        /// A null pv delegates creation to ggv, and a non-null pv is refused. With a null ppv the
        /// refusal returns one failure code; otherwise *ppv is cleared and a different failure code
        /// is returned, so the caller never reads a stale pointer.
        /// </summary>
        internal static unsafe int CreateInstanceA(void* pv, _GUID* riid, void** ppv)
        {
            int hr;
            if (pv == null)
            {
                hr = ggv(null, riid, ppv);
            }
            else if (ppv == null)
            {
                hr = -2147467261;
            }
            else
            {
                *ppv = null;
                hr = -2147221232;
            }
            return hr;
        }

        internal static unsafe void DestroyHost(sy* self)
        {
        }

        /// <summary>
        /// Increments the int count at offset 32 and returns the new value, so 3 becomes 4 and 4 is
        /// returned.
        /// </summary>
        internal static unsafe uint AddReference(tb* self)
        {
            *(int*)((byte*)self + 32) = *(int*)((byte*)self + 32) + 1;
            return (uint)*(int*)((byte*)self + 32);
        }

        internal static unsafe void DestroyMessageSupport(tl* self)
        {
            gcn((CRenterixMessageSupport*)self);
        }

        internal static unsafe void DestroyMessageSupport(to* self)
        {
            gcn((CRenterixMessageSupport*)self);
        }

        /// <summary>
        /// Sets *opEndDialog to 0 before giw, so it stays 0 unless giw writes another value; the
        /// result is 1.
        /// </summary>
        internal static unsafe int OnGeneralDialogItem(tagEGeneralDlgItem iePressedDlgItem, int* opEndDialog, void* ipUnknownObject)
        {
            *opEndDialog = 0;
            giw(cjv, iePressedDlgItem, opEndDialog);
            return 1;
        }

        /// <summary>
        /// Frees an attribute block and what it owns: BSTRs at offsets 16, 20, 24 and 48, and the
        /// buffer at offset 44 only when the int at offset 40 is positive. The block is freed last
        /// because its fields are read until then. It must come from the COM task allocator, since
        /// CoTaskMemFree releases it. A null pointer returns at once, and self is unused.
        /// </summary>
        internal static unsafe void FreeBookmarkAttributes(CValvaRenLoadBookmarkDialogController* self, tagBookmarkAttributes* pBookmarkAttr)
        {
            if (pBookmarkAttr == null)
            {
                return;
            }
            var attributes = (byte*)pBookmarkAttr;
            var text = *(char**)(attributes + 16);
            if (text != null)
            {
                SysFreeString(text);
            }
            text = *(char**)(attributes + 20);
            if (text != null)
            {
                SysFreeString(text);
            }
            text = *(char**)(attributes + 24);
            if (text != null)
            {
                SysFreeString(text);
            }
            if (*(int*)(attributes + 40) > 0)
            {
                var data = *(void**)(attributes + 44);
                if (data != null)
                {
                    CoTaskMemFree(data);
                }
            }
            text = *(char**)(attributes + 48);
            if (text != null)
            {
                SysFreeString(text);
            }
            CoTaskMemFree(pBookmarkAttr);
        }

        internal static unsafe char* GetNullTextB()
        {
            return null;
        }

        internal static unsafe void SetHost(tv* self, void* ipHost)
        {
            *(void**)((byte*)self + 8) = ipHost;
            *(void**)((byte*)self + 12) = ipHost;
        }

        internal static unsafe void DetachHost(tv* self)
        {
        }

        /// <summary>
        /// Appends t to an array laid out as data pointer (offset 0), count (4) and capacity (8),
        /// with 48-byte elements. Returns 1 on success. Returns 0 when the capacity cannot grow or
        /// the reallocation fails, leaving the array unchanged.
        /// </summary>
        internal static unsafe int AddBookmarkItem(ATL.tw* self, tagSBookmarkLoadSavedItem* t)
        {
            var size = (int*)((byte*)self + 4);
            var allocSize = (int*)((byte*)self + 8);
            int count = *size;
            int capacity = *allocSize;
            if (count == capacity)
            {
                var data = *(byte**)self;
                // When the array is full, t must not point into the current buffer, because
                // _recalloc may move the block and leave t dangling; such a call sends an error
                // code to ffi.
                if (!((byte*)t < data) && !((byte*)t >= data + capacity * 48))
                {
                    ffi(-2147467259);
                }
                int newCapacity;
                if (capacity == 0)
                {
                    newCapacity = 1;
                }
                else
                {
                    // Capacity doubles from the count, so 4 becomes 8, while an empty array starts
                    // at 1. Any capacity up to 44739242 keeps newCapacity * 48 at most 2147483616,
                    // within int range.
                    newCapacity = count << 1;
                    if (newCapacity < 0 || (uint)newCapacity > 44739242u)
                    {
                        return 0;
                    }
                }
                // _recalloc keeps the old contents and zeroes the added tail. The capacity and
                // pointer are updated only after it succeeds.
                var newData = (tagSBookmarkLoadSavedItem*)_recalloc(data, (uint)newCapacity, 48u);
                if (newData == null)
                {
                    return 0;
                }
                *allocSize = newCapacity;
                *(tagSBookmarkLoadSavedItem**)self = newData;
            }
            int index = *size;
            var slot = (tagSBookmarkLoadSavedItem*)(*(byte**)self + index * 48);
            bool constructed = false;
            // If gms does not complete, gmx is called on the slot in the finally block and the
            // count is never raised, so a failed element is not counted.
            try
            {
                if (slot != null)
                {
                    gms(slot, t);
                }
                constructed = true;
            }
            finally
            {
                if (!constructed)
                {
                    gmx(slot, *(byte**)self + index * 48);
                }
            }
            *size = *size + 1;
            return 1;
        }

        /// <summary>
        /// Calls gjh on each 48-byte element, frees the buffer with free, and clears the pointer.
        /// Count and capacity are reset to 0 even when the pointer was already null.
        /// </summary>
        internal static unsafe void RemoveAllBookmarkItems(ATL.tw* self)
        {
            if (*(void**)self != null)
            {
                int index = 0;
                if (0 < *(int*)((byte*)self + 4))
                {
                    int offset = 0;
                    do
                    {
                        gjh((tagSBookmarkLoadSavedItem*)(*(byte**)self + offset));
                        index++;
                        offset += 48;
                    }
                    while (index < *(int*)((byte*)self + 4));
                }
                free(*(void**)self);
                *(void**)self = null;
            }
            *(int*)((byte*)self + 4) = 0;
            *(int*)((byte*)self + 8) = 0;
        }

        /// <summary>
        /// Clears the held pointer, then lets gkl create the object into it. Any failing result
        /// except one specific code goes to _com_issue_error. Success and that one code both return
        /// self with whatever gkl left in it. The dp, dm and om overloads follow the same pattern
        /// with glt, glv and glw.
        /// </summary>
        internal static unsafe cy* CreateComPointer(cy* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
        {
            *(void**)self = null;
            int hr = gkl(self, clsid, pOuter, dwClsContext);
            if (hr < 0 && hr != -2147467262)
            {
                _com_issue_error(hr);
            }
            return self;
        }

        /// <summary>
        /// Same shape as CreateInstanceA but delegates to gma; CreateInstanceC does the same with
        /// gmb.
        /// </summary>
        internal static unsafe int CreateInstanceB(void* pv, _GUID* riid, void** ppv)
        {
            int hr;
            if (pv == null)
            {
                hr = gma(null, riid, ppv);
            }
            else if (ppv == null)
            {
                hr = -2147467261;
            }
            else
            {
                *ppv = null;
                hr = -2147221232;
            }
            return hr;
        }

        internal static unsafe char* GetNullTextC()
        {
            return null;
        }

        internal static unsafe void SetHost(ty* self, void* ipHost)
        {
            *(void**)((byte*)self + 8) = ipHost;
            *(void**)((byte*)self + 12) = ipHost;
        }

        internal static unsafe void DetachHost(ty* self)
        {
        }

        internal static unsafe int CreateInstanceC(void* pv, _GUID* riid, void** ppv)
        {
            int hr;
            if (pv == null)
            {
                hr = gmb(null, riid, ppv);
            }
            else if (ppv == null)
            {
                hr = -2147467261;
            }
            else
            {
                *ppv = null;
                hr = -2147221232;
            }
            return hr;
        }

        internal static unsafe dp* CreateComPointer(dp* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
        {
            *(void**)self = null;
            int hr = glt(self, clsid, pOuter, dwClsContext);
            if (hr < 0 && hr != -2147467262)
            {
                _com_issue_error(hr);
            }
            return self;
        }

        internal static unsafe dm* CreateComPointer(dm* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
        {
            *(void**)self = null;
            int hr = glv(self, clsid, pOuter, dwClsContext);
            if (hr < 0 && hr != -2147467262)
            {
                _com_issue_error(hr);
            }
            return self;
        }

        internal static unsafe om* CreateComPointer(om* self, _GUID* clsid, IUnknown* pOuter, uint dwClsContext)
        {
            *(void**)self = null;
            int hr = glw(self, clsid, pOuter, dwClsContext);
            if (hr < 0 && hr != -2147467262)
            {
                _com_issue_error(hr);
            }
            return self;
        }

        internal static unsafe void DestroyHost(tv* self)
        {
        }

        internal static unsafe void DestroyHost(ty* self)
        {
        }

        /// <summary>
        /// Returns the character pointer for writing without changing the size. A shared buffer
        /// (share count above 1) is first passed to gce with the current length, and the pointer is
        /// read from self after that call.
        /// </summary>
        internal static unsafe char* GetStringBuffer(ATL.oc* self)
        {
            var data = (ATL.CStringData*)((byte*)*(char**)self - 16);
            if (*(int*)((byte*)data + 12) > 1)
            {
                gce(self, *(int*)((byte*)data + 4));
            }
            return *(char**)self;
        }

        internal static unsafe ATL.ts* InitializeEmpty(ATL.ts* self)
        {
            *(void**)self = null;
            return self;
        }
    }
}
