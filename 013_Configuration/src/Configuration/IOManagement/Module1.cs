/*
 * Static helpers that work on native objects through raw pointers and fixed byte offsets, with
 * pointers stored as 32-bit integers. Most routines manage COM strings: building, appending,
 * copying, assigning and freeing them with the Sys*String API, and filling VARIANTs from them.
 * Other routines work on objects with std-style names: strings, stream buffers and vectors whose
 * storage is released together with the strings held in their elements. Many wrappers keep one
 * pointer in their first slot, so their constructors write zero there and their accessors return
 * either that value or its address. Allocation and copy failures are passed as negative codes to
 * kty.
 */
using Configuration.RenterixStartupManager;
using Valvaren.Hrs.Core;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace Configuration.IOManagement
{
#pragma warning disable 1591

    internal partial class Module1
    {
        //===============================================================================================

        internal unsafe static int nlg(ATL.CComBSTR* bstr, char* lpsz, int nLen)
        {
            
            // Appends nLen characters from lpsz to the string held in bstr by building a new
            // buffer. A null lpsz returns 0 and leaves bstr unchanged.
            if (lpsz != null)
            {
                char* buffer;
                uint oldLength, newLength, appendBytes;
                ulong oldBytes64, newBytes64;
                uint current = (uint)(*(int*)bstr);
                // Work happens only when bstr is empty or nLen is nonzero. Appending zero
                // characters to an existing string returns 0 with no allocation. An empty bstr
                // still receives a newly allocated zero-length string.
                if (current == 0u || nLen != 0)
                {
                    // A negative count is rejected before it can be turned into an unsigned
                    // length.
                    if (nLen < 0)
                    {
                        return -2147024809;
                    }

                    oldLength = SysStringLen(current);
                    // Guards the unsigned sum against wrapping. With oldLength 10 and nLen 5 the
                    // new length is 15; a sum past uint.MaxValue returns a failure code instead.
                    if (uint.MaxValue - oldLength >= (uint)nLen)
                    {
                        newLength = oldLength + (uint)nLen;
                    }
                    else
                    {
                        return -2147024362;
                    }

                    // The byte size is computed in 64 bits so that doubling the character count
                    // cannot wrap. A length of 2147483648 characters gives 4294967296 bytes, which
                    // is over uint.MaxValue and is rejected.
                    newBytes64 = newLength * 2ul;
                    void* source;
                    uint oldBytes, newBytes;
                    if (newBytes64 <= 4294967295uL)
                    {
                        newBytes = (uint)newBytes64;
                    }
                    else
                    {
                        return -2147024362;
                    }

                    // The old byte count gets the same 64-bit check, because memcpy_s below takes
                    // a 32-bit size.
                    oldBytes64 = oldLength * 2ul;
                    if (oldBytes64 <= 4294967295uL)
                    {
                        oldBytes = (uint)oldBytes64;
                    }
                    else
                    {
                        return -2147024362;
                    }

                    // Passing null asks for an uninitialised buffer of newLength characters, which
                    // both copies below then fill.
                    buffer = SysAllocStringLen(null, newLength);
                    if (buffer == null)
                    {
                        return -2147024882;
                    }

                    // The old content is copied only when the current string has at least one
                    // character. An empty or null string skips straight to the append.
                    if (SysStringLen(*(int*)bstr) > 0u)
                    {
                        source = (void*)*(int*)bstr;
                        // Results 0 and 80 are both accepted as success. Each other result passes
                        // one or more codes to kty, in the order shown.
                        switch (memcpy_s(buffer, newBytes, source, oldBytes))
                        {
                            case 0:
                            case 80:
                                break;
                            case 12:
                                kty(-2147024882);
                                kty(-2147024809);
                                kty(-2147467259);
                                break;
                            case 22:
                            case 34:
                                kty(-2147024809);
                                kty(-2147467259);
                                break;
                            default:
                                kty(-2147467259);
                                break;
                        }
                    }

                    // nLen is known to be non-negative here, so the product gives the byte count
                    // of the appended characters.
                    appendBytes = (uint)(nLen * 2);
                    // buffer + oldLength is char pointer arithmetic, so the new characters start
                    // right after the old ones. With oldLength 3 they start at byte 6.
                    switch (memcpy_s(buffer + oldLength, appendBytes, lpsz, appendBytes))
                    {
                        case 0:
                        case 80:
                            break;
                        case 12:
                            kty(-2147024882);
                            kty(-2147024809);
                            break;
                        case 22:
                        case 34:
                            kty(-2147024809);
                            break;
                        default:
                            kty(-2147467259);
                            return 0;
                    }

                    *(short*)(buffer + newLength) = 0;
                    // The terminator has been written one character past newLength. Only then is
                    // the old string freed and the new pointer stored, so bstr never points at
                    // freed memory.
                    SysFreeString(*(int*)bstr);
                    *(int*)bstr = (int)buffer;
                    return 0;
                }
            }

            return 0;
        }


        //===============================================================================================
        
        internal unsafe static ATL.CComBSTR* naw(ATL.CComBSTR* bstr, char* pszSrc)
        {

            // Measures the length of the zero-terminated wide string so that nlg gets an explicit
            // count. A null source counts as 0.
            int num;
            if (pszSrc == null)
            {
                num = 0;
            }
            else
            {
                char* ptr = pszSrc;
                // The scan advances until it reaches the zero character. For three characters
                // followed by zero, ptr stops three characters in and num is 3.
                if (*(short*)pszSrc != 0)
                {
                    do
                    {
                        ptr++;
                    }
                    while (*(short*)ptr != 0);
                }
                num = (int)(ptr - pszSrc);
            }
            // Any negative result from nlg goes to kty. The wrapper is returned so that calls can
            // be chained.
            int num2 = Module1.nlg(bstr, pszSrc, num);
            if (num2 < 0)
            {
                kty(num2);
            }
            return bstr;
        }

        //===============================================================================================

        internal unsafe static void nlo(CConfigSupportHelperBase* helper)
        {
            // Views the pointer-sized field at byte 4 of helper as its own object, and calls nln
            // with 0 only when that field is nonzero.
            CConfigSupportHelperBase* ptr = (CConfigSupportHelperBase*)((byte*)helper + 4);
            if (*(int*)ptr != 0)
            {
                nln((ATL.ahy*)ptr, 0);
            }
        }

        //===============================================================================================

        internal unsafe static ATL.acc* msi(ATL.acc* instance)
        {
            *(int*) instance = 0;
            // Constructor-style helper: zeroes the single pointer slot and returns the same
            // address. The next several methods of the same shape follow this pattern.
            return instance;
        }

        //===============================================================================================

        internal unsafe static ATL.nm* nlx(ATL.nm* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================

        internal unsafe static ATL.aic* nmb(ATL.aic* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.nl* nmg(ATL.nl* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================

        internal unsafe static IValvaRenSalSession** nmk(ATL.afq* instance)
        {
            // Returns the address of the stored interface pointer, for use as an out parameter.
            // nml below returns the pointer itself.
            return (IValvaRenSalSession**) instance;
        }

        //===============================================================================================

        internal unsafe static IValvaRenSalSession* nml(ATL.afq* instance)
        {
            // Reads the interface pointer held in the first slot without changing any reference
            // count.
            return *(IValvaRenSalSession**) instance;
        }

        //===============================================================================================
        
        internal unsafe static IMcKDOStudy** nmr(ATL.pf* instance)
        {
            // Address-of accessor, paired with npf below, which returns the stored value.
            return (IMcKDOStudy**) instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.afo* nms(ATL.afo* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.CComBSTR* mrt(ATL.CComBSTR* bstr, sbyte* pSrc)
        {
            // Assignment from a narrow string: the held string is freed first, then A2WBSTR
            // converts the whole zero-terminated source, since -1 means the length is found by
            // scanning.
            SysFreeString(*(int*) bstr);
            char* ptr = A2WBSTR(pSrc, -1);
            *(int*) bstr = (int)ptr;
            // A null result counts as failure only for a non-null source. A null source
            // legitimately leaves the slot null.
            if (ptr == null && pSrc != null)
            {
                kty(-2147024882);
            }
            return bstr;
        }

        //===============================================================================================

        internal unsafe static ATL.aie* nmv(ATL.pk* instance)
        {
            return *(ATL.aie**) instance;
        }

        //===============================================================================================

        internal unsafe static uint nmw()
        {
            // Returns the constant 3 whatever the state.
            return 3u;
        }

        //===============================================================================================

        internal unsafe static ATL.CComBSTR* ndc(ATL.CComBSTR* bstr, sbyte* pSrc)
        {
            // Constructor from a narrow string. The slot is treated as uninitialised, so nothing
            // is freed before it is overwritten.
            if (pSrc != null)
            {
                char* ptr = A2WBSTR(pSrc, -1);
                *(int*) bstr = (int)ptr;
                if (ptr == null)
                {
                    kty(-2147024882);
                }
            }
            else
            {
                *(int*) bstr = 0;
            }
            return bstr;
        }
        
        //===============================================================================================

        internal unsafe static char* nnd(ATL.CComBSTR* bstr)
        {
            // Returns the raw string pointer held by the wrapper, which may be null. nne returns
            // the address of that slot instead.
            return *(char**) bstr;
        }

        //===============================================================================================

        internal unsafe static char** nne(ATL.CComBSTR* bstr)
        {
            return (char**) bstr;
        }

        //===============================================================================================

        internal unsafe static ATL.aig* nnf(ATL.pc* instance)
        {
            return *(ATL.aig**) instance;
        }

        //===============================================================================================

        internal unsafe static IRenterixGEEnumX** nng(ATL.pc* instance)
        {
            return (IRenterixGEEnumX**) instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.afz* nni(ATL.afz* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.aif* nnl(ATL.aif* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================

        internal unsafe static ATL.aih* nno(ATL.ags* instance)
        {
            return *(ATL.aih**) instance;
        }

        //===============================================================================================
        
        internal unsafe static IRenterixPEPresentationElement* nnp(ATL.ags* instance)
        {
            return *(IRenterixPEPresentationElement**) instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.xf* nnn(ATL.xf* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.xn* nnt(ATL.xn* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================

        internal unsafe static IUnknown** nnw(ATL.abm* instance)
        {
            return (IUnknown**) instance;
        }

        //===============================================================================================

        internal unsafe static int noe(util.invalid_argumenth* error)
        {
            // Reads the 32-bit value stored at byte 4 of the error object.
            return *(int*)((byte*)error + 4);
        }

        //===============================================================================================

        internal unsafe static sbyte* nof(util.invalid_argumenth* error)
        {
            // Views the error as std.exception and forwards to sfc. noz does the same for the
            // runtime_errorh type.
            return sfc((std.exception*)error);
        }

        //===============================================================================================

        internal unsafe static void noi(std.invalid_argument* error)
        {
            // These single-call helpers forward to sfb on the std.exception view of each error
            // type.
            sfb((std.exception*)error);
        }

        //===============================================================================================

        internal unsafe static void nok(std.logic_error* error)
        {
            sfb((std.exception*)error);
        }

        //===============================================================================================

        internal unsafe static std.kk* njf(std.kk* str, sbyte* _Ptr)
        {
            *(int*)((byte*)str + 16) = 0;
            *(int*)((byte*)str + 20) = 0;
            // Zeroes the 32-bit fields at bytes 16 and 20, calls nos with false, and then passes
            // the text to nop. _Ptr is read before any check, so it must not be null.
            nos(str, false, 0u);
            uint num;
            // Measures the zero-terminated byte string. "abc" leaves ptr three bytes past _Ptr, so
            // num is 3.
            if (*_Ptr == 0)
            {
                num = 0u;
            }
            else
            {
                sbyte* ptr = _Ptr;
                do
                {
                    ptr++;
                }
                while (*ptr != 0);
                num = (uint)(int)(ptr - _Ptr);
            }
            nop(str, _Ptr, num);
            return str;
        }

        //===============================================================================================

        internal unsafe static void nou(std.kk* str)
        {
            // Calls nos with true and 0, whereas the constructor njf calls it with false.
            nos(str, true, 0u);
        }

        //===============================================================================================

        internal unsafe static int noy(util.runtime_errorh* error)
        {
            return *(int*)((byte*)error + 4);
        }

        //===============================================================================================

        internal unsafe static sbyte* noz(util.runtime_errorh* error)
        {
            return sfc((std.exception*)error);
        }

        //===============================================================================================

        internal unsafe static void npb(std.runtime_error* error)
        {
            sfb((std.exception*)error);
        }

        //===============================================================================================
        
        internal unsafe static IMcKDOStudy* npf(ATL.pf* instance)
        {
            return *(IMcKDOStudy**) instance;
        }

        //===============================================================================================
        
        internal unsafe static ATL.aij* npg(ATL.pf* instance)
        {
            return *(ATL.aij**) instance;
        }

        //===============================================================================================

        internal unsafe static char* nph(ATL.CComBSTR* bstr)
        {
            // Makes a new copy of the held string. A null slot gives null.
            uint num = (uint)(*(int*) bstr);
            if (num == 0u)
            {
                return null;
            }
            if (num != 0)
            {
                // Copying by byte length keeps the source's full stored length, including any
                // embedded zero characters.
                return SysAllocStringByteLen(*(int*) bstr, SysStringByteLen(num));
            }
            return SysAllocStringByteLen(0, 0u);
        }

        //===============================================================================================

        internal unsafe static ATL.CComBSTR* slq(ATL.CComBSTR* bstr, ATL.CComBSTR* src)
        {
            // Assignment from another wrapper. When both already hold the same pointer nothing is
            // done, so assigning a wrapper to itself does not free the string it is about to copy.
            uint num = (uint)(*(int*) bstr);
            if ((int)num != *(int*)src)
            {
                SysFreeString(num);
                char* ptr = nph(src);
                *(int*) bstr = (int)ptr;
                // A null copy is an error only when the source held a string. Copying an empty
                // wrapper correctly leaves null.
                if (*(int*) src != 0 && ptr == null)
                {
                    kty(-2147024882);
                }
            }
            return bstr;
        }

        //===============================================================================================

        internal unsafe static ATL.CComBSTR* mrt(ATL.CComBSTR* bstr, char* pSrc)
        {
            // Assignment from a wide string. It is a no-op when the pointer is already the held
            // one, which avoids freeing the source before it is copied.
            uint num = (uint)(*(int*) bstr);
            if ((uint)pSrc != num)
            {
                SysFreeString(num);
                if (pSrc != null)
                {
                    // SysAllocString copies up to the source's zero character.
                    char* ptr = SysAllocString(pSrc);
                    *(int*) bstr = (int)ptr;
                    if (ptr == null)
                    {
                        kty(-2147024882);
                    }
                }
                else
                {
                    *(int*) bstr = 0;
                }
            }
            return bstr;
        }

        //===============================================================================================

        internal unsafe static void npi(ATL.CComBSTR* bstr)
        {
            // Frees the held string but leaves the slot unchanged, so the wrapper must not be used
            // afterwards.
            SysFreeString(*(int*) bstr);
        }

        //===============================================================================================
        
        internal unsafe static ATL.CComBSTR* ndc(ATL.CComBSTR* bstr)
        {
            *(int*) bstr = 0;
            // Default constructor: starts with no string.
            return bstr;
        }

        //===============================================================================================
        
        internal unsafe static ATL.pe* lnp(ATL.pe* instance)
        {
            *(IMcKDOStudy**) instance = default(IMcKDOStudy*);
            return instance;
        }

        //===============================================================================================

        internal unsafe static ATL.ju* nny(ATL.ju* instance)
        {
            *(int*) instance = 0;
            return instance;
        }

        //===============================================================================================

        internal unsafe static std.az* kuj(std.az* str)
        {
            *(int*)((byte*)str + 16) = 0;
            *(int*)((byte*)str + 20) = 0;
            // Same field setup as njf, but it only calls kuh with false and never copies any text.
            kuh(str, false, 0u);
            return str;
        }

        //===============================================================================================

        internal unsafe static void npw(aiz* instance)
        {
            neb((CRenterixMessageSupport*)instance);
        }

        //===============================================================================================

        [return: MarshalAs(UnmanagedType.U1)]
        internal unsafe static bool nqp(IMcKDOStudy* piDOStudy)
        {
            // Treats the study as usable unless nqo reports a post-processing failure, stale data,
            // or both together.
            StudyOpenStatusEnum num = nqo(piDOStudy);
            if (num != StudyOpenStatusEnum.STUDY_OPEN_POSTPROCESSING_FAILED && num != StudyOpenStatusEnum.STUDY_OPEN_STALE_DATA && num != StudyOpenStatusEnum.STUDY_OPEN_STALE_DATA_POSTPROCESS_FAILED)
            {
                return true;
            }
            return false;
        }

        //===============================================================================================

        internal unsafe static void nqu(std.ajc* stream)
        {
            // The sub-object at byte 104 gets nte and then sfz; both calls use the same pointer.
            std.ajc* ptr = (std.ajc*)((byte*)stream + 104);
            nte(ptr);
            sfz((std.xs*)ptr);
        }

        //===============================================================================================
        
        internal unsafe static char* nsm()
        {
            // Always returns null.
            return null;
        }

        //===============================================================================================
        
        internal unsafe static void nsn(ajk* site, void* ipHost)
        {
            *(int*)((byte*)site + 8) = (int)ipHost;
            *(int*)((byte*)site + 12) = (int)ipHost;
        }

        //===============================================================================================
        
        internal unsafe static void nsp(ajk* site)
        {
        }

        //===============================================================================================

        internal unsafe static void nta(std.ajn* vector)
        {
            // Forwards to ntv, which releases the vector's storage.
            ntv(vector);
        }

        //===============================================================================================
        
        internal unsafe static int ntb(void* pv, _GUID* riid, void** ppv)
        {
            int result;
            // Creation entry point. With no outer object (pv null), creation goes to nua.
            if (pv == null)
            {
                result = nua(0, riid, ppv);
            }
            else if (ppv == null)
            {
                // Both remaining branches refuse a non-null pv. A missing out pointer returns one
                // failure code. Otherwise *ppv is cleared first so the caller never sees a stale
                // value, and a different failure code is returned.
                result = -2147467261;
            }
            else
            {
                *(int*)ppv = 0;
                result = -2147221232;
            }
            return result;
        }

        //===============================================================================================

        internal unsafe static void ntc(util.ajo* instance)
        {
            ntw(instance);
        }

        //===============================================================================================

        internal unsafe static int nti(std.ajp* buffer, int _Meta)
        {
            // Puts a character back into the buffer. This needs a current position (sfx) past the
            // start (sfe), plus one of three cases: _Meta is -1, _Meta's low byte equals the byte
            // just before the position, or bit 2 of the flags at byte 60 is clear.
            if (sfx((std.qc*)buffer) != null && sfx((std.qc*)buffer) > sfe((std.qc*)buffer) && (-1 == _Meta || (sbyte)_Meta == *((sbyte*)sfx((std.qc*)buffer) - 1) || (*(int*)((byte*)buffer + 60) & 2) == 0))
            {
                // sfr with -1 moves the current position back one byte. For _Meta 65 with a
                // preceding byte of 65, the byte is rewritten as 65 and 65 is returned.
                sfr((std.qc*)buffer, -1);
                if (-1 != _Meta)
                {
                    *(sbyte*)sfx((std.qc*)buffer) = (sbyte)_Meta;
                }
                int result;
                // Putting back -1 reports 0, so the caller does not read the result as failure.
                // Any other accepted value is returned as given.
                if (_Meta == -1)
                {
                    result = 0;
                }
                else
                {
                    result = _Meta;
                }
                return result;
            }
            return -1;
        }

        //===============================================================================================

        internal unsafe static int ntj(std.ajp* buffer)
        {
            // Returns the byte at the current position without advancing it, or -1 when nothing
            // can be read.
            if (sfx((std.qc*)buffer) == null)
            {
                return -1;
            }
            if (sfx((std.qc*)buffer) < sfg((std.qc*)buffer))
            {
                // The byte is widened as unsigned, so a stored 0xFF returns 255 and cannot be
                // confused with -1.
                return (byte)(*(sbyte*)sfx((std.qc*)buffer));
            }
            // At the read limit, more data may still exist in the area that sft points to. This is
            // tried only when bit 4 of the flags is clear, and only when either sft or the mark at
            // byte 56 lies beyond the current position.
            if ((*(int*)((byte*)buffer + 60) & 4) == 0 && sft((std.qc*)buffer) != null && (sft((std.qc*)buffer) > sfx((std.qc*)buffer) || (uint)(*(int*)((byte*)buffer + 56)) > (uint)sfx((std.qc*)buffer)))
            {
                // The mark at byte 56 keeps the highest position seen. It is raised to sft first,
                // so the extended read area covers everything written so far.
                if ((uint)(*(int*)((byte*)buffer + 56)) < (uint)sft((std.qc*)buffer))
                {
                    *(int*)((byte*)buffer + 56) = (int)sft((std.qc*)buffer);
                }
                // The read area is reset to run from the same start and current position up to the
                // mark, and then the byte is read as in the fast path.
                sfh((std.qc*)buffer, sfe((std.qc*)buffer), sfx((std.qc*)buffer), (sbyte*)*(int*)((byte*)buffer + 56));
                return (byte)(*(sbyte*)sfx((std.qc*)buffer));
            }
            return -1;
        }

        //===============================================================================================

        internal unsafe static void ntr(ajk* site)
        {
        }

        //===============================================================================================
        
        internal unsafe static uint nts(std.az* str, char* _Ptr, uint _Off, uint _Count)
        {
            // Searches the string for _Count characters at _Ptr, starting at offset _Off. It
            // returns the match offset, or uint.MaxValue when there is none. An empty pattern
            // matches at _Off whenever _Off is within the length.
            if (_Count == 0u && _Off <= (uint)(*(int*)((byte*)str + 16)))
            {
                return _Off;
            }
            // The length is at byte 16. The value at byte 20 selects the storage: 8 or more means
            // the characters are at the pointer stored at byte 0, otherwise they are inline
            // starting at byte 0.
            uint num = (uint)(*(int*)((byte*)str + 16));
            if (_Off < num)
            {
                uint num2 = num - _Off;
                if (_Count <= num2)
                {
                    // Counts the start positions where the whole pattern still fits. With length
                    // 10, _Off 2 and _Count 3, num2 becomes 8 − 3 + 1 = 6, so starts 2 through 7
                    // are tried.
                    num2 = 1u - _Count + num2;
                    char* ptr;
                    if (8u <= (uint)(*(int*)((byte*)str + 20)))
                    {
                        ptr = *(char**)str;
                    }
                    else
                    {
                        ptr = (char*)str;
                    }
                    char* ptr2 = ptr + _Off;
                    while (num2 != 0u)
                    {
                        uint num3 = num2;
                        char* ptr3 = ptr2;
                        ushort num4 = *(ushort*)_Ptr;
                        // Scans ahead for the pattern's first character. If it is not found within
                        // the remaining start positions, the pattern is not in the string.
                        while (*(ushort*)ptr3 != num4)
                        {
                            ptr3++;
                            num3--;
                            if (num3 == 0u)
                            {
                                return uint.MaxValue;
                            }
                        }
                        if (ptr3 == null)
                        {
                            break;
                        }
                        // ktx compares all _Count characters. On a match, the offset from the
                        // start of the data is returned.
                        if (ktx(ptr3, _Ptr, _Count) == 0)
                        {
                            return (uint)(int)(ptr3 - ptr);
                        }
                        // On a false match, the remaining count drops by the characters skipped
                        // plus one, and the search resumes just after the candidate. With num2 6
                        // and a candidate 2 characters in, 3 positions are left.
                        num2 = (uint)(int)(-1 - (ptr3 - ptr2) + (int)num2);
                        ptr2 = ptr3 + 1;
                    }
                }
            }
            return uint.MaxValue;
        }

        //===============================================================================================

        internal unsafe static void ntv(std.ajn* vector)
        {
            // A null first pointer means there is no storage, so nothing is freed.
            if (*(int*)vector != 0)
            {
                sfa((std._Container_base0*)vector);
                // Each element's string is freed before the storage block is deleted. Afterwards
                // the three pointers at bytes 0, 4 and 8 are zeroed, so a second call does
                // nothing.
                nub(vector, *(tagSChangeStudyInfo**)vector, *(tagSChangeStudyInfo**)((byte*)vector + 4));
                delete(*(int*)vector);
                *(int*)vector = 0;
                *(int*)((byte*)vector + 4) = 0;
                *(int*)((byte*)vector + 8) = 0;
            }
        }

        //===============================================================================================

        internal unsafe static void ntz(std.ajp* buffer)
        {
            // The storage is deleted only when bit 1 of the flags at byte 60 is set.
            if ((*(int*)((byte*)buffer + 60) & 1) != 0)
            {
                if (sft((std.qc*)buffer) != null)
                {
                    sfi((std.qc*)buffer);
                }
                else
                {
                    sfg((std.qc*)buffer);
                }
                sfe((std.qc*)buffer);
                delete((void*)sfe((std.qc*)buffer));
            }
            // Whatever that bit says, both pointer areas are cleared, the mark at byte 56 is
            // zeroed, and bit 1 is cleared so the storage cannot be deleted twice.
            sfh((std.qc*)buffer, null, null, null);
            sfj((std.qc*)buffer, null, null);
            *(int*)((byte*)buffer + 56) = 0;
            *(int*)((byte*)buffer + 60) = *(int*)((byte*)buffer + 60) & -2;
        }

        //===============================================================================================

        internal unsafe static void nub(std.ajn* vector, tagSChangeStudyInfo* _First, tagSChangeStudyInfo* _Last)
        {
            // Elements are 8 bytes apart, and only the string at byte 4 of each is freed. The
            // range from _First up to _Last is half-open, so an empty range frees nothing.
            tagSChangeStudyInfo* i = _First;
            if (i != _Last)
            {
                do
                {
                    SysFreeString(*(int*)((byte*)i + 4));
                    i = (tagSChangeStudyInfo*)((byte*)i + 8);
                }
                while (i != _Last);
            }
        }

        //===============================================================================================

        internal unsafe static int nuc(std.ajp* buffer, int _Mode)
        {
            // Maps mode bits to flag bits. A clear bit 1 adds 4, a clear bit 2 adds 2, bit 8 adds
            // 8 and bit 4 adds 16. For example, _Mode 1 gives 2, _Mode 3 gives 0 and _Mode 0 gives
            // 6.
            int num = 0;
            if ((_Mode & 1) == 0)
            {
                num = 4;
            }
            if ((_Mode & 2) == 0)
            {
                num |= 2;
            }
            if ((_Mode & 8) != 0)
            {
                num |= 8;
            }
            if ((_Mode & 4) != 0)
            {
                num |= 16;
            }
            return num;
        }

        //===============================================================================================
        
        internal unsafe static uint nuf(ajs* instance)
        {
            *(int*)((byte*)instance + 32) += 1;
            // Increments the counter at byte 32 and returns the new value, so the first call on a
            // zeroed counter returns 1.
            return (uint)(*(int*)((byte*)instance + 32));
        }

        //===============================================================================================

        internal unsafe static void nup(tagSChangeStudyInfo* info)
        {
            // Frees only the string at byte 4 of one element, like a single step of nub.
            SysFreeString(*(int*)((byte*)info + 4));
        }

        //===============================================================================================

        internal unsafe static void nvc(util.ajh* instance)
        {
            nvb(instance);
        }

        //===============================================================================================
        
        internal unsafe static ATL.CComVariant* nvd(ATL.CComVariant* variant, ATL.CComBSTR* bstrSrc)
        {
            // Any previous content is cleared first. If the clear fails, the code goes to kty
            // before the variant is changed any further.
            int num = VariantClear((tagVARIANT*)variant);
            if (num < 0)
            {
                kty(num);
            }
            *(short*)variant = 8;
            // Type tag 8 is written before copying. If the copy fails for a source that holds a
            // string, the variant is rewritten to tag 10 with the failure code at byte 8, so it
            // never keeps a tag that points at nothing.
            char* ptr = nph(bstrSrc);
            *(int*)((byte*)variant + 8) = (int)ptr;
            if (ptr == null && *(int*) bstrSrc != 0)
            {
                *(short*)variant = 10;
                *(int*)((byte*)variant + 8) = -2147024882;
                kty(-2147024882);
            }
            return variant;
        }

        //===============================================================================================
        
        internal unsafe static void nve(ATL.CComVariant* variant, tagVARIANT* pSrc)
        {
            // If the copy fails, the destination records tag 10 and the failure code rather than
            // being left in an unknown state, and the code also goes to kty.
            int num = VariantCopy((tagVARIANT*)variant, pSrc);
            if (num < 0)
            {
                *(short*)variant = 10;
                *(int*)((byte*)variant + 8) = num;
                kty(num);
            }
        }

        //===============================================================================================
        
        internal unsafe static void nvg(ATL.CComVariant* variant)
        {
            // Ignores the result of the clear.
            VariantClear((tagVARIANT*)variant);
        }

        //===============================================================================================

        internal unsafe static ATL.CComVariant* nvd(ATL.CComVariant* variant, char* lpszSrc)
        {
            // Skipped when the variant already has tag 8 and holds this exact pointer. Otherwise
            // clearing it would free the very string being assigned.
            if (*(ushort*)variant != 8 || *(int*)((byte*)variant + 8) != (int)lpszSrc)
            {
                int num = VariantClear((tagVARIANT*)variant);
                if (num < 0)
                {
                    kty(num);
                }
                *(short*)variant = 8;
                char* ptr = SysAllocString(lpszSrc);
                *(int*)((byte*)variant + 8) = (int)ptr;
                // A null result counts as failure only for a non-null source. A null source ends
                // with tag 8 and a null string.
                if (ptr == null && lpszSrc != null)
                {
                    *(short*)variant = 10;
                    *(int*)((byte*)variant + 8) = -2147024882;
                    kty(-2147024882);
                }
            }
            return variant;
        }

        //===============================================================================================

        internal unsafe static ATL.aid* nvq(ATL.aid* instance)
        {
            *(IMcKDOStudy**) instance = default(IMcKDOStudy*);
            // Stores a null interface pointer in the first slot and returns the same address.
            return instance;
        }

        //===============================================================================================

        internal unsafe static void nvt()
        {
            // Hands the address of the static function nvu to _atexit_m. The three helpers below
            // do the same for nvy, nwc and nwg.
            _atexit_m((delegate*<void>)(&nvu));
        }

        //===============================================================================================
        
        internal unsafe static void nvx()
        {
            _atexit_m((delegate*<void>)(&nvy));
        }

        //===============================================================================================

        internal unsafe static void nwb()
        {
            _atexit_m((delegate*<void>)(&nwc));
        }

        //===============================================================================================

        internal unsafe static void nwf()
        {
            _atexit_m((delegate*<void>)(&nwg));
        }

        //===============================================================================================
        
        internal unsafe static void nxe(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor)
        {
            *(int*)((byte*)monitor + 8) = 0;
        }

        //===============================================================================================

        internal unsafe static void nxf(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor)
        {
        }

        //===============================================================================================

        internal unsafe static void nxg(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor)
        {
        }

        //===============================================================================================
        
        internal unsafe static uint nxi(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor)
        {
            // Always returns 1 and does not touch the monitor. nxj does the same.
            return 1u;
        }

        //===============================================================================================
        
        internal unsafe static uint nxj(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor)
        {
            return 1u;
        }

        //===============================================================================================
        
        internal unsafe static int nxk(CValvaRenPatientIDToolbarController.CActiveStudyMonitor* monitor, _GUID* riid, void** ppv)
        {
            // Always returns the same failure code and never writes through ppv.
            return -2147418113;
        }

        //===============================================================================================

        internal unsafe static CValvaRenPatientIDToolbarController.SHMIWebTools* nxo(CValvaRenPatientIDToolbarController.SHMIWebTools* tools)
        {
            *(sbyte*) tools = 0;
            *(sbyte*)((byte*) tools + 1) = 0;
            *(sbyte*)((byte*) tools + 2) = 0;
            *(sbyte*)((byte*) tools + 3) = 0;
            *(sbyte*)((byte*) tools + 4) = 0;
            *(sbyte*)((byte*) tools + 5) = 0;
            *(sbyte*)((byte*) tools + 6) = 0;
            // Bytes 0 through 6 have each been set to zero one at a time before the pointer is
            // returned.
            return tools;
        }

        //===============================================================================================

        internal unsafe static void nxp(akl* instance)
        {
            // Views the object as CRenterixMessageSupport and forwards it to neb, as npw does.
            neb((CRenterixMessageSupport*)instance);
        }

        //===============================================================================================

        internal unsafe static void nyd(akv* instance)
        {
            nye((akw*)instance);
        }

        //===============================================================================================
        
        internal unsafe static void nyf(akx* instance)
        {
        }

        //===============================================================================================

        internal unsafe static void nyj(std.afk* vector, CConfigSupportHelperBase.CLangTypeImpl* _Val)
        {
            // Appends a copy of _Val to a vector of 20-byte elements. The code first checks
            // whether _Val points into the vector's own storage, which runs from the pointer at
            // byte 0 up to the end pointer at byte 4.
            uint num = (uint)(*(int*)((byte*)vector + 4));
            bool isInside = (uint)_Val < num && (uint)(*(int*)vector) <= (uint)_Val;
            if (isInside)
            {
                // The index is recorded because growing the storage may move it. If _Val is at
                // 1040 and the storage starts at 1000, the index is 2. Storage moved to 5000 then
                // gives a source at 5040.
                int index = ((int)_Val - *(int*)vector) / 20;
                // The end pointer equals the capacity pointer at byte 8 when the storage is full,
                // and obl is then asked to make room for one more element.
                if ((int)num == *(int*)((byte*)vector + 8))
                {
                    obl(vector, 1u);
                }
                CConfigSupportHelperBase.CLangTypeImpl* relocated = (CConfigSupportHelperBase.CLangTypeImpl*)(index * 20 + *(int*)vector);
                CConfigSupportHelperBase.CLangTypeImpl* dest = *(CConfigSupportHelperBase.CLangTypeImpl**)((byte*)vector + 4);
                bool constructed = false;
                try
                {
                    if (dest != null)
                    {
                        // odj copy-constructs the new element in place at the old end. The end
                        // pointer then moves forward by one 20-byte element.
                        odj(dest, relocated);
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(dest, dest);
                    }
                }
                *(int*)((byte*)vector + 4) += 20;
            }
            else
            {
                // When _Val lies outside the storage, its address stays valid after any growth and
                // is used directly.
                if ((int)num == *(int*)((byte*)vector + 8))
                {
                    obl(vector, 1u);
                }
                CConfigSupportHelperBase.CLangTypeImpl* dest = *(CConfigSupportHelperBase.CLangTypeImpl**)((byte*)vector + 4);
                bool constructed = false;
                try
                {
                    if (dest != null)
                    {
                        odj(dest, _Val);
                    }
                    constructed = true;
                }
                finally
                {
                    if (!constructed)
                    {
                        delete(dest, dest);
                    }
                }
                *(int*)((byte*)vector + 4) += 20;
            }
        }

        //===============================================================================================

        internal unsafe static char* nyk()
        {
            // Always returns null, as nsm and nym do.
            return null;
        }

        //===============================================================================================

        internal unsafe static int nyl(void* pv, _GUID* riid, void** ppv)
        {
            int result;
            if (pv == null)
            {
                // Same shape as ntb, but creation is forwarded to obq when there is no outer
                // object.
                result = obq(0, riid, ppv);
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

        //===============================================================================================

        internal unsafe static char* nym()
        {
            return null;
        }

        //===============================================================================================

        internal unsafe static void nyn(akx* site, void* ipHost)
        {
            *(int*)((byte*)site + 8) = (int)ipHost;
            *(int*)((byte*)site + 12) = (int)ipHost;
        }

        //===============================================================================================

        internal unsafe static void nyp(akx* site)
        {
        }

        //===============================================================================================

        internal unsafe static void nyz(akw* instance)
        {
        }

        //===============================================================================================

        internal unsafe static void nzt(akz* instance)
        {
        }

        //===============================================================================================

        internal unsafe static void oah(ala* instance)
        {
        }

        //===============================================================================================
        
        internal unsafe static ATL.akt* oaq(ATL.akt* instance)
        {
            *(int*) instance = 0;
            // Zeroes the single slot and returns the same address.
            return instance;
        }

        //===============================================================================================

        internal unsafe static void oas(std.alb* vector)
        {
            // Forwards to obp.
            obp(vector);
        }

        //===============================================================================================

        internal unsafe static int oat(void* pv, _GUID* riid, void** ppv)
        {
            int result;
            if (pv == null)
            {
                // Same shape as ntb, but creation is forwarded to obr.
                result = obr(0, riid, ppv);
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

        //===============================================================================================

        internal unsafe static void oax(CValvaRenPatientIDToolbarController.CDPRootEvents* events)
        {
            // Each of these events helpers views its object as another type and forwards it to one
            // cleanup call: nye, obi or obk.
            nye((akw*)events);
        }

        //===============================================================================================

        internal unsafe static void oaz(CValvaRenPatientIDToolbarController.CActiveStudyContextEvents* events)
        {
            nye((akw*)events);
        }

        //===============================================================================================

        internal unsafe static void obb(CValvaRenPatientIDToolbarController.CActiveDPEvents* events)
        {
            nye((akw*)events);
        }

        //===============================================================================================

        internal unsafe static void obd(CValvaRenPatientIDToolbarController.CActivePatientResultEvents* events)
        {
            obi((akz*)events);
        }

        //===============================================================================================

        internal unsafe static void obf(CValvaRenPatientIDToolbarController.CRepositoryEvents* events)
        {
            nye((akw*)events);
        }

        //===============================================================================================

        internal unsafe static void obh(CValvaRenPatientIDToolbarController.CPatientEvents* events)
        {
            obk((ala*)events);
        }

        //===============================================================================================

        internal unsafe static void obp(std.alb* vector)
        {
            // Releases the storage and zeroes the three pointers. Unlike ntv, it frees nothing
            // inside the elements.
            if (*(int*)vector != 0)
            {
                sfa((std._Container_base0*)vector);
                delete(*(int*)vector);
                *(int*)vector = 0;
                *(int*)((byte*)vector + 4) = 0;
                *(int*)((byte*)vector + 8) = 0;
            }
        }

        //===============================================================================================
        
        [SpecialName]
        internal unsafe static CConfigSupportHelperBase.CLangTypeImpl* odj(CConfigSupportHelperBase.CLangTypeImpl* target, CConfigSupportHelperBase.CLangTypeImpl* source)
        {
            *(int*) target = *(int*) source;
            *(int*)((byte*)target + 4) = (int)SysAllocString((char*)*(int*)((byte*)source + 4));
            *(int*)((byte*)target + 8) = (int)SysAllocString((char*)*(int*)((byte*)source + 8));
            *(int*)((byte*)target + 12) = (int)SysAllocString((char*)*(int*)((byte*)source + 12));
            *(int*)((byte*)target + 16) = *(int*)((byte*)source + 16);
            // The fields at bytes 0 and 16 have been copied by value, and the three strings at
            // bytes 4, 8 and 12 each got a separate SysAllocString copy. The target therefore owns
            // its own strings and can be freed on its own.
            return target;
        }

        //===============================================================================================

        internal unsafe static char* odp(char* psz)
        {
            // Returns the position of the last code unit 46 that has no code unit 92 after it. If
            // there is none, it returns the position of the terminating zero. A null input gives
            // null.
            if (psz == null)
            {
                return null;
            }
            char* ptr = null;
            ushort num = *(ushort*) psz;
            if (num != 0)
            {
                do
                {
                    switch (num)
                    {
                        // A 92 cancels any earlier 46. For units 97, 46, 98, 92, 99 the candidate
                        // is set and then cleared, so the terminator at index 5 is returned. For
                        // 97, 92, 98, 46, 99 the result is index 3.
                        case 92:
                            ptr = null;
                            break;
                        default:
                            if (num == 46)
                            {
                                ptr = psz;
                            }
                            break;
                    }
                    // CharNextW moves forward by whole characters rather than single code units.
                    psz = CharNextW(psz);
                    num = *(ushort*) psz;
                }
                while (num != 0);
                if (ptr != null)
                {
                    return ptr;
                }
            }
            return psz;
        }
    }
}
