internal partial class Module1 {
    /// <summary>
    /// Releases a buffer whose start pointer is the object's first word. vjd runs before the memory
    /// is freed. All three words (start and the two after it) are then zeroed, so a second call
    /// finds a zero first word and does nothing.
    /// </summary>
    internal static unsafe void shm(std.asr* self) {
        if (*(int*)self != 0) {
            vjd((std._Container_base0*)self);
            delete(*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }
    
    /// <summary>
    /// Stores the _Parg pointer as the object's only word and ignores _Pvector, so the result is
    /// just a wrapped pointer.
    /// </summary>
    internal static unsafe std.asm* sht(std.asm* self, MagicGlassDlgContainer** _Parg, std._Container_base0* _Pvector) {
        *(int*)self = (int)_Parg;
        return self;
    }
    
    internal static unsafe MagicGlassDlgContainer** sif(MagicGlassDlgContainer** _First, MagicGlassDlgContainer** _Last, MagicGlassDlgContainer** _Dest, std.tm* __unnamed003, MagicGlassDlgContainer** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005) {
        // The pointer gap is shifted right by 2 to count 4-byte elements, then multiplied back to
        // bytes. For _First 0x1000 and _Last 0x100C that gives 3 elements and 12 bytes; an empty
        // range copies 0 bytes.
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        // memmove tolerates overlapping source and destination. The return value is _Dest advanced
        // by the copied byte count, marking the end of the written range.
        return (MagicGlassDlgContainer**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }
    
    internal static unsafe void sjm(asw* self) {
        snr((ATL.oz*)self);
    }
    
    /// <summary>
    /// Zeroes the two words at offsets 4 and 8 of self, leaving the embedded array empty, and
    /// returns self for chaining.
    /// </summary>
    internal static unsafe ATL.oz* sjs(ATL.oz* self) {
        ATL.CComDynamicUnkArray* unkArray = (ATL.CComDynamicUnkArray*)((nint)self + 4);
        *(int*)((nint)unkArray + 4) = 0;
        *(int*)unkArray = 0;
        return self;
    }
    
    /// <summary>
    /// Clears the three ints at offsets 424, 428 and 432 and reports 0.
    /// </summary>
    internal static unsafe int sju(CValvaRenMagicGlassTool* self) {
        *(int*)((nint)self + 424) = 0;
        *(int*)((nint)self + 428) = 0;
        *(int*)((nint)self + 432) = 0;
        return 0;
    }
    
    /// <summary>
    /// Hands back an empty list: count 0 and a null array pointer. Returns 1 rather than 0, which
    /// still passes an hr &gt;= 0 success test like the one in StringCchCopyW.
    /// </summary>
    internal static unsafe int sjy(CValvaRenMagicGlassTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray) {
        *(int*)opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;
        return 1;
    }
    
    /// <summary>
    /// Only the size is written. oppMapEntry is left untouched, so callers must check the zero
    /// count before reading the entry pointer.
    /// </summary>
    internal static unsafe int ska(CValvaRenMagicGlassTool* self, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry) {
        *(int*)opnMappingSize = 0;
        return 0;
    }
    
    internal static unsafe int skb(CValvaRenMagicGlassTool* self, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo) {
        return 0;
    }
    
    /// <summary>
    /// Writes 0 to the flag, whereas ssd writes 1 for its tool.
    /// </summary>
    internal static unsafe int ske(CValvaRenMagicGlassTool* self, byte* opbIsPermanentActive) {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }
    
    /// <summary>
    /// Tears down the object in a fixed order; ssq and svu repeat the same steps. pff is called on
    /// the part at 48, then oeh gets the handle value stored at 40, then orp receives the address
    /// of that same slot. Last, the cursor handle at 60 is destroyed.
    /// </summary>
    internal static unsafe void sks(ox* self) {
        pff((ATL.ry*)((nint)self + 48), 0);
        ox* handleSlot = (ox*)((nint)self + 40);
        // The slot value is read here before orp gets the slot's address, so oeh sees it as it was
        // before orp runs.
        oeh((ATL.jk*)((nint)self + 44), *(int*)handleSlot);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)handleSlot);
        DestroyCursor(*(int*)((nint)self + 60));
    }
        
    /// <summary>
    /// Empty body; the argument is ignored. skw, smb, sna, spt, sqo, swp, swq and tck all have
    /// empty bodies.
    /// </summary>
    internal static unsafe void skw(pb* self) {

    }
    
    /// <summary>
    /// The same host pointer is written to both offset 8 and offset 12.
    /// </summary>
    internal static unsafe void sla(pc* self, void* ipHost) {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }
            
    internal static unsafe void smb(pd* self) {

    }
    
    internal static unsafe void smk(std.asx* self) {
        sng(self);
    }

    internal static unsafe void sml(std.rm* self) {
        delete(*(int*)self);
    }
    
    /// <summary>
    /// Each of these event wrappers casts self and forwards it: smo, smq, sms and smu go to smy,
    /// and smw goes to smz.
    /// </summary>
    internal static unsafe void smo(CValvaRenMagicGlassTool.CDPRootEvents* self) {
        smy((pb*)self);
    }
    
    internal static unsafe void smq(CValvaRenMagicGlassTool.CActiveStudyContextEvents* self) {
        smy((pb*)self);
    }
    
    internal static unsafe void sms(CValvaRenMagicGlassTool.CActiveDPEvents* self) {
        smy((pb*)self);
    }
    
    internal static unsafe void smu(CValvaRenMagicGlassTool.CActiveStageEvents* self) {
        smy((pb*)self);
    }
    
    internal static unsafe void smw(CValvaRenMagicGlassTool.CSelectionEvents* self) {
        smz((pd*)self);
    }
    
    internal static unsafe void sna(pc* self) {

    }
    
    /// <summary>
    /// Both words are zeroed before snq runs, because snq receives self and would otherwise see
    /// undefined fields. snq's result then becomes the first word. tcb follows the same pattern
    /// with tci.
    /// </summary>
    internal static unsafe std.oq* snb(std.oq* self, std.sa* _Parg, std.sb* _Al) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)snq((std.sd*)self);
        return self;
    }
    
    /// <summary>
    /// Two iterators are equal when their first words, the stored node pointers, match.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool snd(std.ip* self, std.ip* _Right) {
        return *(int*)self == *(int*)_Right;
    }
    
    /// <summary>
    /// Same release sequence as shm: vjd runs, the buffer is deleted, and the three words are reset
    /// so the object reads as empty.
    /// </summary>
    internal static unsafe void sng(std.asx* self) {
        if (*(int*)self != 0) {
            vjd((std._Container_base0*)self);
            delete(*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }
    
    internal static unsafe void sni(std.sd* self, std.sc* _Pnode) {
        delete((void*)_Pnode);
    }
    
    internal static unsafe std.tl* snl(std.tl* self, std.sc* _Pnode, std.se* _Plist) {
        *(int*)self = (int)_Pnode;
        return self;
    }
    
    /// <summary>
    /// Frees a node and everything hanging from it. A nonzero byte at offset 13 marks a stop node,
    /// which is never deleted. The function recurses along the offset-8 links and loops along the
    /// offset-0 links, so recursion depth grows with only one direction.
    /// </summary>
    internal static unsafe void snn(std.oq* self, std.sc* _Rootnode) {
        std.sc* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0) {
            do {
                snn(self, (std.sc*)(*(int*)((nint)node + 8)));
                // The next node is read from offset 0 before the current node is deleted, because
                // that field cannot be read after delete.
                node = (std.sc*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }
        
    /// <summary>
    /// Converts a random-access tag into a forward-iterator tag and passes it to the four-argument
    /// overload, which the tag type selects.
    /// </summary>
    internal static unsafe void snv(std.asx* self, uint* _First, uint* _Last) {
        std.forward_iterator_tag iteratorTag;
        std.random_access_iterator_tag randomAccessTag;
        iteratorTag = randomAccessTag;
        snv(self, _First, _Last, iteratorTag);
    }
            
    internal static unsafe void sox(asy* self) {
        pfg((CRenterixMessageSupport*)self);
    }
        
    /// <summary>
    /// Fills the seven ints with fixed defaults: 2, 0, 10, 0, 1, 0, 0.
    /// </summary>
    internal static unsafe SValvaRenQuadrantZoomConfig* spb(SValvaRenQuadrantZoomConfig* self) {
        *(int*)self = 2;
        *(int*)((nint)self + 4) = 0;
        *(int*)((nint)self + 8) = 10;
        *(int*)((nint)self + 12) = 0;
        *(int*)((nint)self + 16) = 1;
        *(int*)((nint)self + 20) = 0;
        *(int*)((nint)self + 24) = 0;
        return self;
    }
    
    /// <summary>
    /// Caches the interface id in a static field; srp and sur do the same for their own ids.
    /// </summary>
    internal static void spc() {
        jcd = IID_IMcKMGZoomPropertyPage;
    }
    
    /// <summary>
    /// Always returns a null string pointer.
    /// </summary>
    internal static unsafe char* spq() {
        return null;
    }

    /// <summary>
    /// Same as sla: one host pointer is stored at offsets 8 and 12.
    /// </summary>
    internal static unsafe void spr(atb* self, void* ipHost) {
        *(int*)((nint)self + 8) = (int)ipHost;
        *(int*)((nint)self + 12) = (int)ipHost;
    }
            
    internal static unsafe void spt(atb* self) {

    } 

    /// <summary>
    /// Only a null pv leads to sqq. Every non-null pv fails: with either of two negative codes,
    /// depending on whether ppv is null.
    /// </summary>
    internal static unsafe int sqj(void* pv, _GUID* riid, void** ppv) {
        int result;
        if (pv == null) {
            result = sqq(null, riid, ppv);
        } else if (ppv == null) {
            // A null output pointer gets this negative code, and nothing is written.
            result = -2147467261;
        } else {
            *(int*)ppv = 0;
            // *ppv is cleared before the failure code is returned, so the caller never holds a
            // stale pointer.
            result = -2147221232;
        }
        
        return result;
    }
        
    internal static unsafe void sqo(atb* self) {

    } 
    
    /// <summary>
    /// Fills eight ints with fixed defaults: 1, 1, 0, 1, 1, 1, 10, 1.
    /// </summary>
    internal static unsafe SMGZoomConfigInfo* srm(SMGZoomConfigInfo* self) {
        *(int*)self = 1;
        *(int*)((nint)self + 4) = 1;
        *(int*)((nint)self + 8) = 0;
        *(int*)((nint)self + 12) = 1;
        *(int*)((nint)self + 16) = 1;
        *(int*)((nint)self + 20) = 1;
        *(int*)((nint)self + 24) = 10;
        *(int*)((nint)self + 28) = 1;
        return self;
    }
    
    /// <summary>
    /// Rejects a zero size and any size above 2147483647 with a negative code. Valid sizes go on to
    /// sro with a limit of 2147483646.
    /// </summary>
    internal static unsafe int StringCchCopyW(char* pszDest, uint cchDest, char* pszSrc) {
        int hr = 0;
        // cchDest 0 fails and nothing is written, since there is no room even for the terminator.
        // cchDest 3000000000 also fails, but the next branch writes an empty string.
        if (cchDest == 0u || cchDest > 2147483647u) {
            hr = -2147024809;
        }
        
        int result = hr;
        if (hr >= 0) {
            // sro receives a null third argument, and its result becomes the return value.
            result = sro(pszDest, cchDest, null, pszSrc, 2147483646u);
        } else if (cchDest > 0u) {
            *(short*)pszDest = 0;
        }
        
        return result;
    }
    
    /// <summary>
    /// Checks only the size: 0 or anything above cchMax gives a negative code, otherwise 0. pszDest
    /// is never touched.
    /// </summary>
    internal static unsafe int srn(char* pszDest, uint cchDest, uint cchMax) {
        int result = 0;
        if (cchDest == 0u || cchDest > cchMax) {
            result = -2147024809;
        }
        
        return result;
    }
    
    internal static void srp() {
        jeg = IID_IValvaRenOrientationTool;
    }
    
    internal static unsafe void srr(ati* self) {
        sss((ATL.po*)self);
    } 
         
    internal static unsafe int srw(CValvaRenOrientationTool* self) {
        return 0;
    }
    
    internal static unsafe int ssa(CValvaRenOrientationTool* self, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry) {
        *(int*)opnMappingSize = 0;
        return 0;
    }
    
    internal static unsafe int ssb(CValvaRenOrientationTool* self) {
        return 0;
    }
    
    internal static unsafe int ssc(CValvaRenOrientationTool* self) {
        return 0;
    }
    
    /// <summary>
    /// Reports the flag as set (1), unlike ske and suy, which write 0.
    /// </summary>
    internal static unsafe int ssd(CValvaRenOrientationTool* self, byte* opbIsPermanentActive) {
        *(sbyte*)opbIsPermanentActive = 1;
        return 0;
    }
    
    /// <summary>
    /// Like ssj and sve: a zero count, a null array pointer and a return value of 1.
    /// </summary>
    internal static unsafe int ssi(CValvaRenOrientationTool* self, int* opnCount, _GUID** oppstControllersGUIDArray) {
        *(int*)opnCount = 0;
        *(int*)oppstControllersGUIDArray = 0;
        return 1;
    }
    
    internal static unsafe int ssj(CValvaRenOrientationTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray) {
        *(int*)opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;
        return 1;
    }
    
    /// <summary>
    /// Same teardown order as sks: the part at 48, the handle at 40 passed to oeh and then orp, and
    /// finally the cursor at 60.
    /// </summary>
    internal static unsafe void ssq(pq* self) {
        pff((ATL.ry*)((nint)self + 48), 0);
        pq* handleSlot = (pq*)((nint)self + 40);
        oeh((ATL.jk*)((nint)self + 44), *(int*)handleSlot);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)handleSlot);
        DestroyCursor(*(int*)((nint)self + 60));
    }
    
    /// <summary>
    /// Treats the untyped object as the dialog controller and passes the action and parameter
    /// straight to stv. Always reports 1, whatever stv did.
    /// </summary>
    internal static unsafe int sts(tagEPPAlgorithmsAction ieAction, void* ipUnknownObject, int inParam) {
        stv((CMcKPPAlgorithmsDialogController*)ipUnknownObject, ieAction, inParam);
        return 1;
    }
    
    internal static void sur() {
        jjh = IID_IMcKPPAlgorithmsTool;
    } 
         
    internal static unsafe int suv(CMcKPPAlgorithmsTool* self, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry) {
        *(int*)opnMappingSize = 0;
        return 0;
    }
    
    /// <summary>
    /// Clears the int at offset 396 before svn runs.
    /// </summary>
    internal static unsafe int sux(CMcKPPAlgorithmsTool* self) {
        *(int*)((nint)self + 396) = 0;
        // svn is given the address 24 bytes before self, so self is taken as pointing 24 bytes
        // into the object that svn expects.
        svn((CMcKPPAlgorithmsTool*)((nint)self - 24));
        return 0;
    }
    
    internal static unsafe int suy(CMcKPPAlgorithmsTool* self, byte* opbIsPermanentActive) {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }
    
    internal static unsafe int sva(CMcKPPAlgorithmsTool* self, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo) {
        return 0;
    }
        
    internal static unsafe int sve(CMcKPPAlgorithmsTool* self, int* opnCount, _GUID** oppstPropertyPagesGUIDArray) {
        *(int*)opnCount = 0;
        *(int*)oppstPropertyPagesGUIDArray = 0;
        return 1;
    }
    
    /// <summary>
    /// Measures a null-terminated UTF-16 string and passes it with its length to rbk. A null source
    /// counts as length 0. svx does the same without the cast.
    /// </summary>
    internal static unsafe ATL.hh* qzf(ATL.hh* self, char* pszSrc) {
        char* cursor;
        int length;
        if (pszSrc == null) {
            length = 0;
        } else {
            cursor = pszSrc;
            if (*(short*)pszSrc != 0) {
                do {
                    cursor = (char*)((nint)cursor + 2);
                } while (*(short*)cursor != 0);
            }
            
            // The byte distance is halved to get characters. For "abc" the cursor moves 3 times,
            // so 6 bytes become a length of 3.
            length = (int)((nint)cursor - (nint)pszSrc >> 1);
        }
        
        rbk((ATL.mh*)self, pszSrc, length);
        return self;
    }
    
    internal static unsafe void svu(ky* self) {
        pff((ATL.ry*)((nint)self + 48), 0);
        ky* handleSlot = (ky*)((nint)self + 40);
        oeh((ATL.jk*)((nint)self + 44), *(int*)handleSlot);
        orp((ATL.mx*)((nint)self + 52), (ATL.vx*)handleSlot);
        DestroyCursor(*(int*)((nint)self + 60));
    }
        
    /// <summary>
    /// Same length scan as qzf, passed to rbk on self directly.
    /// </summary>
    internal static unsafe ATL.mh* svx(ATL.mh* self, char* pszSrc) {
        char* cursor;
        int length;
        if (pszSrc == null) {
            length = 0;
        } else {
            cursor = pszSrc;
            if (*(short*)pszSrc != 0) {
                do {
                    cursor = (char*)((nint)cursor + 2);
                } while (*(short*)cursor != 0);
            }
            
            length = (int)((nint)cursor - (nint)pszSrc >> 1);
        }
        
        rbk(self, pszSrc, length);
        return self;
    }
        
    /// <summary>
    /// Returns 1 only when all four doubles lie in [0, 1] and both spans are positive. Later fields
    /// are not read once an earlier one fails, and a NaN fails every comparison.
    /// </summary>
    internal static unsafe int swm(CMcKQZEModeBase* self, tagSRenterixIPRect* irRect) {
        double bottom, top, right, left;
        int result = 0;
        left = *(double*)((void*)irRect);
        if (left >= 0d && left <= 1d) {
            right = *(double*)((nint)((void*)irRect) + 8);
            if (right >= 0d && right <= 1d) {
                top = *(double*)((nint)((void*)irRect) + 16);
                if (top >= 0d && top <= 1d) {
                    bottom = *(double*)((nint)((void*)irRect) + 24);
                    // The width and height checks reject empty rectangles. Left 0.2 with right 0.2
                    // gives width 0 and a result of 0, while left 0.2, right 0.6, top 0.1, bottom
                    // 0.5 gives 1.
                    if (bottom >= 0d && bottom <= 1d && right - left > 0d && bottom - top > 0d) {
                        result = 1;
                    }
                }
            }
        }
        
        return result;
    }
        
    internal static unsafe void swp(CMcKQZEModeZoomToFit* self, tagRowsAndColumns* A_0) {

    }
        
    internal static unsafe void swq(CMcKQZEModeZoomToFit* self, tagRowsAndColumns* A_0) {

    }
        
    /// <summary>
    /// Sets the kind at offset 40 to 1 and the factor at offset 32 to 1.0; the incoming zoom data
    /// is not read.
    /// </summary>
    internal static unsafe void swt(CMcKQZEModeZoomHundredPercent* self, _SRenterixDPZoomTAG* A_0) {
        *(int*)((nint)self + 40) = 1;
        *(double*)((nint)self + 32) = 1;
    }
        
    /// <summary>
    /// Copies the two ints at offsets 216 and 220 out to the caller's struct; sxd is the exact
    /// reverse.
    /// </summary>
    internal static unsafe void sxc(CMcKQZEModeZoomHundredPercent* self, tagRowsAndColumns* quadrantCenters) {
        *(int*)((void*)quadrantCenters) = *(int*)((nint)self + 216);
        *(int*)((nint)((void*)quadrantCenters) + 4) = *(int*)((nint)self + 220);
    }
        
    internal static unsafe void sxd(CMcKQZEModeZoomHundredPercent* self, tagRowsAndColumns* quadrantCenters) {
        *(int*)((nint)self + 216) = *(int*)((void*)quadrantCenters);
        *(int*)((nint)self + 220) = *(int*)((nint)((void*)quadrantCenters) + 4);
    }
        
    /// <summary>
    /// Copies the double at the start of zoomInfo into offset 32, and the int at offset 8 into
    /// offset 40.
    /// </summary>
    internal static unsafe void sxq(CMcKQZEModeZoomToFit* self, _SRenterixDPZoomTAG* zoomInfo) {
        *(double*)((nint)self + 32) = *(double*)((void*)zoomInfo);
        int zoomKind = *(int*)((nint)((void*)zoomInfo) + 8);
        // The comparison only skips writing an equal value; either way offset 40 ends up holding
        // zoomKind.
        if (*(int*)((nint)self + 40) != zoomKind) {
            *(int*)((nint)self + 40) = zoomKind;
        }
    }
        
    /// <summary>
    /// Tests whether the first rectangle lies inside the second, using swm's field order (left,
    /// right, top, bottom). Edges that touch still count as inside.
    /// </summary>
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool sxw(CMcKQZEModeBase* self, tagSRenterixIPRect* irRect1, tagSRenterixIPRect* irRect2) {
        // Rect1 left 0.3, right 0.7, top 0.2, bottom 0.6 lies inside 0, 1, 0, 1 and gives true. A
        // rect1 right of 1.1 gives false.
        if (*(double*)((void*)irRect1) >= *(double*)((void*)irRect2) && *(double*)((nint)((void*)irRect1) + 8) <= *(double*)((nint)((void*)irRect2) + 8) && *(double*)((nint)((void*)irRect1) + 16) >= *(double*)((nint)((void*)irRect2) + 16) && *(double*)((nint)((void*)irRect1) + 24) <= *(double*)((nint)((void*)irRect2) + 24)) {
            return true;
        }
        
        return false;
    }
        
    /// <summary>
    /// Returns 0 without calling syt when the viewport is null or the word at offset 32 is zero.
    /// Otherwise it returns 1 exactly when syt's result is nonzero.
    /// </summary>
    internal static unsafe int syq(CValvaRenQuadrantZoomExtension* self, IRenterixDPImageViewport* ipDPImageViewport) {
        if (ipDPImageViewport != null && *(int*)((nint)self + 32) != 0) {
            int result;
            if ((nint)syt(self, ipDPImageViewport) == 0) {
                result = 0;
            } else {
                result = 1;
            }
            
            return result;
        }
        
        return 0;
    }
    
    internal static unsafe void taz(std.atc* self) {
        tbn(self);
    }
        
    /// <summary>
    /// Unlike tbn, this keeps the buffer. After vjd it moves the offset-4 word back to the start
    /// pointer, which empties the contents but not the allocation.
    /// </summary>
    internal static unsafe void tbb(std.atc* self) {
        vjd((std._Container_base0*)self);
        *(int*)((nint)self + 4) = *(int*)self;
    }
        
    /// <summary>
    /// Deletes the pointer held in the first word but does not zero it. sml, tbj and tbk do the
    /// same, so the object must not be used afterward.
    /// </summary>
    internal static unsafe void tbf(std.aug* self) {
        delete(*(int*)self);
    }
        
    [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
    internal static unsafe bool tbg(std.atv* self, std.atv* _Right) {
        return *(int*)self == *(int*)_Right;
    }
        
    internal static unsafe void tbh(std.auk* self) {
        tbt(self);
    }
        
    internal static unsafe void tbj(std.aul* self) {
        delete(*(int*)self);
    }
        
    internal static unsafe void tbk(std.aum* self) {
        delete(*(int*)self);
    }
    
    /// <summary>
    /// Same release sequence as sng and tbt: a zero start pointer means there is nothing to do,
    /// otherwise the buffer is freed and all three words are reset.
    /// </summary>
    internal static unsafe void tbn(std.atc* self) {
        if (*(int*)self != 0) {
            vjd((std._Container_base0*)self);
            delete(*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }
    
    /// <summary>
    /// Same node-freeing walk as snn: recurse along offset-8 links, loop along offset-0 links, and
    /// stop at nodes whose byte at offset 13 is set. tce repeats it for its own node type.
    /// </summary>
    internal static unsafe void tbo(std.atd* self, std.aus* _Rootnode) {
        std.aus* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0) {
            do {
                tbo(self, (std.aus*)(*(int*)((nint)node + 8)));
                node = (std.aus*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }
    
    internal static unsafe void tbt(std.auk* self) {
        if (*(int*)self != 0) {
            vjd((std._Container_base0*)self);
            delete(*(int*)self);
            *(int*)self = 0;
            *(int*)((nint)self + 4) = 0;
            *(int*)((nint)self + 8) = 0;
        }
    }
        
    /// <summary>
    /// Zeroes both words first so that tci sees defined fields, then stores tci's result as the
    /// first word.
    /// </summary>
    internal static unsafe std.auo* tcb(std.auo* self, std.aur* _Al) {
        *(int*)self = 0;
        *(int*)((nint)self + 4) = 0;
        *(int*)self = (int)tci((std.aut*)self);
        return self;
    }
        
    /// <summary>
    /// Wraps the node pointer and ignores the list argument; tcd does the same for its own node
    /// type.
    /// </summary>
    internal static unsafe std.auw* tcc(std.auw* self, std.aup* _Pnode, std.auv* _Plist) {
        *(int*)self = (int)_Pnode;
        return self;
    }
        
    internal static unsafe std.aux* tcd(std.aux* self, std.aus* _Pnode, std.auu* _Plist) {
        *(int*)self = (int)_Pnode;
        return self;
    }
        
    /// <summary>
    /// The offset-0 link is saved before each delete, as in snn, because the freed node cannot be
    /// read afterward.
    /// </summary>
    internal static unsafe void tce(std.aud* self, std.aup* _Rootnode) {
        std.aup* node = _Rootnode;
        if (*(sbyte*)((nint)_Rootnode + 13) == 0) {
            do {
                tce(self, (std.aup*)(*(int*)((nint)node + 8)));
                node = (std.aup*)(*(int*)node);
                delete((void*)_Rootnode);
                _Rootnode = node;
            } while (*(sbyte*)((nint)node + 13) == 0);
        }
    }
        
    internal static unsafe void tck(std.auz* self, std.aup** _Ptr) {

    }

    /// <summary>
    /// Same copy as sif for a different element type: the element count times 4 gives the bytes to
    /// move, and the return points just past the copied range.
    /// </summary>
    internal static unsafe SQuadrant** tdd(SQuadrant** _First, SQuadrant** _Last, SQuadrant** _Dest, std.ate* __unnamed003, SQuadrant** __unnamed004, std._Scalar_ptr_iterator_tag __unnamed005) {
        uint byteCount = (uint)(int)(((nint)_Last - (nint)_First >> 2) * 4);
        return (SQuadrant**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
    }
        
    /// <summary>
    /// Frees the string at offset 4 and then nulls the slot, so calling this again passes null
    /// instead of freeing the same string twice.
    /// </summary>
    internal static unsafe void tdk(StudyIdentifier* self) {
        SysFreeString(*(int*)((nint)self + 4));
        *(int*)((nint)((void*)self) + 4) = 0;
    }
        
    /// <summary>
    /// Uppercases the string in place, using SysStringLen for its length. An empty or zero-length
    /// string is left alone. Always returns 0.
    /// </summary>
    internal static unsafe int tdl(ATL.CComBSTR* self) {
        if (SysStringLen(*(int*)((void*)self)) > 0u) {
            uint length = SysStringLen(*(int*)((void*)self));
            CharUpperBuffW(*(int*)((void*)self), length);
        }
        
        return 0;
    }
}
