internal partial class Module1
{
	/// <summary>
	/// Adjusts self by 8 bytes before forwarding, so gxz receives the
	/// CPresentationElementImplNOENUM part at that offset; emq and emr use the same +8 shift, and
	/// each returns the callee's result code unchanged.
	/// </summary>
	internal unsafe static int emp(CRenterixDPRepository* self, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gxz((CPresentationElementImplNOENUM*)((nint)self + 8), ipClone, ipResourceRepository);
	}

	internal unsafe static int emq(CRenterixDPRepository* self, IRenterixPEPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
	{
		return gxe((CPresentationElementImplNOENUM*)((nint)self + 8), ipContext, iRiid, oppResult);
	}

	internal unsafe static int emr(CRenterixDPRepository* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return gxf((CPresentationElementImplNOENUM*)((nint)self + 8), ipTarget, opbIsEqual);
	}

	/// <summary>
	/// These three forwarders move self back by 580 bytes instead of forward, so here self is
	/// expected to point 580 bytes into the object whose implementation part gxh, gye and gyd work
	/// on.
	/// </summary>
	internal unsafe static int emu(CRenterixDPRepository* self, _GUID* opObjectID)
	{
		return gxh((CPresentationElementImplNOENUM*)((nint)self - 580), opObjectID);
	}

	internal unsafe static int emv(CRenterixDPRepository* self, _GUID* irObjectID)
	{
		return gye((CPresentationElementImplNOENUM*)((nint)self - 580), irObjectID);
	}

	internal unsafe static int emx(CRenterixDPRepository* self, short* opnVersion)
	{
		return gyd((CPresentationElementImplNOENUM*)((nint)self - 580), opnVersion);
	}

	/// <summary>
	/// No offset is applied here or in emz and ena: self itself is reinterpreted as the
	/// implementation object for the persistence calls.
	/// </summary>
	internal unsafe static int emy(CRenterixDPRepository* self, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
	{
		return gyg((CPresentationElementImplNOENUM*)self, ipPersistEngine, inVersion, iePersistMode);
	}

	internal unsafe static int emz(CRenterixDPRepository* self, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
	{
		return gyh((CPresentationElementImplNOENUM*)self, ipPersistEngine, iePersistMode);
	}

	internal unsafe static int ena(CRenterixDPRepository* self, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
	{
		return gyf((CPresentationElementImplNOENUM*)self, riid, oppPersistObject, iePersistMode);
	}

	/// <summary>
	/// Always returns null.
	/// </summary>
	internal unsafe static char* enl()
	{
		return null;
	}

	/// <summary>
	/// A null pv passes the request on to enw with a null first argument. A non-null pv is refused:
	/// a null ppv yields E_POINTER, otherwise *ppv is cleared and CLASS_E_NOAGGREGATION is
	/// returned, so the caller is not left holding an old pointer value.
	/// </summary>
	internal unsafe static int ent(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = enw(null, riid, ppv);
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

	/// <summary>
	/// Reinterprets self as CRenterixDPRepository and passes it to eny unchanged.
	/// </summary>
	internal unsafe static void enx(tv* self)
	{
		eny((CRenterixDPRepository*)self);
	}

	/// <summary>
	/// Resets the event info: each of the fields at offsets 40, 44 and 48 is passed to exc with 0,
	/// then the int at 52 is set to -1 and the int at 56 to 0.
	/// </summary>
	internal unsafe static void erk(CRenterixPEChildEventInfo* self)
	{
		exc((ft*)((nint)self + 40), 0);
		exc((ft*)((nint)self + 44), 0);
		exc((ft*)((nint)self + 48), 0);
		*(int*)((nint)self + 52) = -1;
		*(int*)((nint)self + 56) = 0;
	}

	/// <summary>
	/// Reads the int held at the start of the AutoHoldEvents value and hands it to erx.
	/// </summary>
	internal unsafe static void ery(CPresentationElementImplNOENUM.AutoHoldEvents* self)
	{
		erx(*(int*)self);
	}

	/// <summary>
	/// The image viewport forwarders shift self by 4 bytes for esc, esd and ese but by 8 bytes for
	/// esf through esl, so each group reaches its implementation part at a different offset.
	/// </summary>
	internal unsafe static int esc(CRenterixDPImageViewport* self, _GUID* iRiid, IUnknown** oppClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gya((CPresentationElementImplNOENUM*)((nint)self + 4), iRiid, oppClone, ipResourceRepository);
	}

	internal unsafe static int esd(CRenterixDPImageViewport* self, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gxw((CPresentationElementImplNOENUM*)((nint)self + 4), ipClone, ipResourceRepository);
	}

	internal unsafe static int ese(CRenterixDPImageViewport* self, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gxz((CPresentationElementImplNOENUM*)((nint)self + 4), ipClone, ipResourceRepository);
	}

	internal unsafe static int esf(CRenterixDPImageViewport* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return gxf((CPresentationElementImplNOENUM*)((nint)self + 8), ipTarget, opbIsEqual);
	}

	internal unsafe static int esg(CRenterixDPImageViewport* self, _GUID* opGUID)
	{
		return gxh((CPresentationElementImplNOENUM*)((nint)self + 8), opGUID);
	}

	internal unsafe static int esj(CRenterixDPImageViewport* self, _GUID* iRiid, IUnknown** oppParent)
	{
		return gxm((CPresentationElementImplNOENUM*)((nint)self + 8), iRiid, oppParent);
	}

	internal unsafe static int esk(CRenterixDPImageViewport* self, IRenterixPEPresentationElement* ipReplacement)
	{
		return gxq((CPresentationElementImplNOENUM*)((nint)self + 8), ipReplacement);
	}

	internal unsafe static int esl(CRenterixDPImageViewport* self, _FILETIME* opCreationTime)
	{
		return gyq((CPresentationElementImplNOENUM*)((nint)self + 8), opCreationTime);
	}

	/// <summary>
	/// Returns 0 and writes nothing through A_0 or A_1, so both keep whatever the caller stored
	/// there.
	/// </summary>
	internal unsafe static int esp(CRenterixDPImageViewport* self, IRenterixPECloningSupport*** A_0, uint* A_1)
	{
		return 0;
	}

	/// <summary>
	/// Like esp, returns 0 and leaves both outputs untouched.
	/// </summary>
	internal unsafe static int esq(CRenterixDPImageViewport* self, CPresentationElementImplNOENUM.SAddonInfo** A_0, uint* A_1)
	{
		return 0;
	}

	/// <summary>
	/// Stores ipHost in the pointer field at offset 4; the method itself makes no call on ipHost.
	/// </summary>
	internal unsafe static void esx(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self, void* ipHost)
	{
		*(void**)((nint)self + 4) = ipHost;
	}

	/// <summary>
	/// This method and the next two do nothing.
	/// </summary>
	internal unsafe static void esy(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
	}

	internal unsafe static void eta(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
	}

	internal unsafe static void etb(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
	}

	/// <summary>
	/// Returns 0 and does no other work.
	/// </summary>
	internal unsafe static int etc(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
		return 0;
	}

	/// <summary>
	/// Returns the constant 1 on every call; no counter is read or changed, and ete behaves the
	/// same way.
	/// </summary>
	internal unsafe static uint etd(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
		return 1u;
	}

	internal unsafe static uint ete(CRenterixDPSequenceViewport.CPEIDummyEmbObj* self)
	{
		return 1u;
	}

	/// <summary>
	/// The sequence viewport forwarders from here to etq shift self by 8 bytes before calling the
	/// shared implementation and return its result directly.
	/// </summary>
	internal unsafe static int etf(CRenterixDPSequenceViewport* self, _GUID* opGUID)
	{
		return gxh((CPresentationElementImplNOENUM*)((nint)self + 8), opGUID);
	}

	internal unsafe static int etg(CRenterixDPSequenceViewport* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppResult)
	{
		return gxl((CPresentationElementImplNOENUM*)((nint)self + 8), iRole, iRiid, oppResult);
	}

	internal unsafe static int eth(CRenterixDPSequenceViewport* self, _GUID* iRole, _GUID* iRiid, IUnknown** oppAddon, uint* opFlags)
	{
		return gxi((CPresentationElementImplNOENUM*)((nint)self + 8), iRole, iRiid, oppAddon, opFlags);
	}

	internal unsafe static int etj(CRenterixDPSequenceViewport* self, _GUID* iRiid, IUnknown** oppParent)
	{
		return gxm((CPresentationElementImplNOENUM*)((nint)self + 8), iRiid, oppParent);
	}

	internal unsafe static int etk(CRenterixDPSequenceViewport* self, IRenterixPEPresentationElement* ipReplacement)
	{
		return gxq((CPresentationElementImplNOENUM*)((nint)self + 8), ipReplacement);
	}

	internal unsafe static int etl(CRenterixDPSequenceViewport* self, _FILETIME* opCreationTime)
	{
		return gyq((CPresentationElementImplNOENUM*)((nint)self + 8), opCreationTime);
	}

	internal unsafe static int etm(CRenterixDPSequenceViewport* self, _GUID* iRiid, IUnknown** oppClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gya((CPresentationElementImplNOENUM*)((nint)self + 8), iRiid, oppClone, ipResourceRepository);
	}

	internal unsafe static int etn(CRenterixDPSequenceViewport* self, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gxw((CPresentationElementImplNOENUM*)((nint)self + 8), ipClone, ipResourceRepository);
	}

	internal unsafe static int eto(CRenterixDPSequenceViewport* self, IRenterixPEPresentationElement* ipClone, IRenterixPEPresentationElement* ipResourceRepository)
	{
		return gxz((CPresentationElementImplNOENUM*)((nint)self + 8), ipClone, ipResourceRepository);
	}

	internal unsafe static int etp(CRenterixDPSequenceViewport* self, IRenterixPEPresentationElement* ipContext, _GUID* iRiid, IUnknown** oppResult)
	{
		return gxe((CPresentationElementImplNOENUM*)((nint)self + 8), ipContext, iRiid, oppResult);
	}

	internal unsafe static int etq(CRenterixDPSequenceViewport* self, IRenterixPEPresentationElement* ipTarget, byte* opbIsEqual)
	{
		return gxf((CPresentationElementImplNOENUM*)((nint)self + 8), ipTarget, opbIsEqual);
	}

	/// <summary>
	/// etr, ets and etu move self back by 584 bytes, four more than the repository's 580, so the
	/// implementation part sits at a different distance in this type.
	/// </summary>
	internal unsafe static int etr(CRenterixDPSequenceViewport* self, _GUID* opObjectID)
	{
		return gxh((CPresentationElementImplNOENUM*)((nint)self - 584), opObjectID);
	}

	internal unsafe static int ets(CRenterixDPSequenceViewport* self, _GUID* irObjectID)
	{
		return gye((CPresentationElementImplNOENUM*)((nint)self - 584), irObjectID);
	}

	internal unsafe static int etu(CRenterixDPSequenceViewport* self, short* opnVersion)
	{
		return gyd((CPresentationElementImplNOENUM*)((nint)self - 584), opnVersion);
	}

	/// <summary>
	/// As with emy, the persistence calls etv, etw and etx pass self with no shift.
	/// </summary>
	internal unsafe static int etv(CRenterixDPSequenceViewport* self, IValvaRenPersistEngine* ipPersistEngine, short inVersion, tagEPersistMode iePersistMode)
	{
		return gyg((CPresentationElementImplNOENUM*)self, ipPersistEngine, inVersion, iePersistMode);
	}

	internal unsafe static int etw(CRenterixDPSequenceViewport* self, IValvaRenPersistEngine* ipPersistEngine, tagEPersistMode iePersistMode)
	{
		return gyh((CPresentationElementImplNOENUM*)self, ipPersistEngine, iePersistMode);
	}

	internal unsafe static int etx(CRenterixDPSequenceViewport* self, _GUID* riid, IUnknown** oppPersistObject, tagEPersistMode iePersistMode)
	{
		return gyf((CPresentationElementImplNOENUM*)self, riid, oppPersistObject, iePersistMode);
	}

	/// <summary>
	/// Returns true when x orders before y. The strings stored 4 bytes into each identity are
	/// compared byte by byte as signed chars, stopping at the first difference or at a terminator;
	/// only when they match is the int at offset 0 compared.
	/// </summary>
	internal unsafe static bool euc(CRenterixDPSequenceViewport.CImgIdentCompare* self, _SValvaRenImageFrameIdentityTAG* x, _SValvaRenImageFrameIdentityTAG* y)
	{
		sbyte* left = (sbyte*)((nint)x + 4);
		sbyte* right = (sbyte*)((nint)y + 4);
		// Example: "ab" against "ac" stops at the second byte with order -1, giving true; equal
		// names with ints 3 and 5 give -1 and true, while 5 and 3 give 0 and false.
		int order = 0;
		while (true)
		{
			// Bytes are read as sbyte, so values 0x80 and above are negative and sort before plain
			// ASCII characters.
			if (*left < *right)
			{
				order = -1;
				break;
			}
			if (*left > *right)
			{
				order = 1;
				break;
			}
			// Both bytes are equal at this point, so a zero in x is also a zero in y and both
			// strings end together.
			if (*left == 0)
			{
				break;
			}
			left++;
			right++;
		}
		// The int tiebreak only ever yields -1 or 0, since the result only separates less-than
		// from everything else.
		if (order == 0)
		{
			order = (*(int*)x < *(int*)y) ? -1 : 0;
		}
		return order < 0;
	}

	/// <summary>
	/// Orders two GUIDs by their 16 raw bytes in memory order, read as unsigned values, with the
	/// first differing byte deciding; returns true only when left is strictly less, so equal GUIDs
	/// give false.
	/// </summary>
	internal unsafe static bool eur(_GUID* left, _GUID* right)
	{
		byte* leftBytes = (byte*)left;
		byte* rightBytes = (byte*)right;
		for (int index = 0; index < 16; index++)
		{
			// Example: first bytes 0x01 and 0x02 return true at index 0; if all 16 bytes match,
			// the loop ends and false is returned.
			if (leftBytes[index] < rightBytes[index])
			{
				return true;
			}
			if (leftBytes[index] > rightBytes[index])
			{
				return false;
			}
		}
		return false;
	}

	/// <summary>
	/// Zeroes only the int at offset 20 and returns the same pointer, leaving every other field as
	/// it was.
	/// </summary>
	internal unsafe static CRenterixDPSequenceViewport.SValvaRenAddonInfo* evq(CRenterixDPSequenceViewport.SValvaRenAddonInfo* self)
	{
		*(int*)((nint)self + 20) = 0;
		return self;
	}

	/// <summary>
	/// The CPropertyScope handed to evt lies 16 bytes into the value.
	/// </summary>
	internal unsafe static void evu(std.vo* self)
	{
		evt((CRenterixDPSequenceViewport.CPropertyScope*)((nint)self + 16));
	}

	/// <summary>
	/// Sets the byte flag at offset 688 to 1 and reports 0 (S_OK); evx clears the same flag.
	/// </summary>
	internal unsafe static int evw(CRenterixDPSequenceViewport* self)
	{
		*(sbyte*)((nint)self + 688) = 1;
		return 0;
	}

	internal unsafe static int evx(CRenterixDPSequenceViewport* self)
	{
		*(sbyte*)((nint)self + 688) = 0;
		return 0;
	}

	/// <summary>
	/// Stores a null pointer first, then raises E_POINTER through _com_issue_error if the argument
	/// is non-zero, so only a literal zero is accepted.
	/// </summary>
	internal unsafe static ft* exa(ft* self, int @null)
	{
		*(int*)self = 0;
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return self;
	}

	/// <summary>
	/// Always returns null.
	/// </summary>
	internal unsafe static char* exk()
	{
		return null;
	}

	internal unsafe static void exl(std.vy* self)
	{
		fbs(self);
	}

	/// <summary>
	/// The vector holds three 4-byte pointers: first at offset 0, last at 4 and end of storage at
	/// 8. Capacity is (end - first) &gt;&gt; 2; for example, first 0x1000 and end 0x1010 give 4
	/// slots.
	/// </summary>
	internal unsafe static uint exm(std.vy* self)
	{
		return (uint)((*(int*)((nint)self + 8) - *(int*)self) >> 2);
	}

	/// <summary>
	/// Size is (last - first) &gt;&gt; 2; first 0x1000 and last 0x100C give 3 elements.
	/// </summary>
	internal unsafe static uint exn(std.vy* self)
	{
		return (uint)((*(int*)((nint)self + 4) - *(int*)self) >> 2);
	}

	/// <summary>
	/// Appends *_Val at the end, growing storage through fbr when last has reached end of storage.
	/// </summary>
	internal unsafe static void exo(std.vy* self, CBoundChild** _Val)
	{
		uint end = (uint)(*(int*)((nint)self + 4));
		// _Val may point at an element of this same vector. Its position is saved as an index
		// before fbr can move the storage, and the source is then recomputed from the new first
		// pointer, so the copied value is still the intended one.
		bool insideVector = (nuint)_Val < end && (uint)(*(int*)self) <= (nuint)_Val;
		if (insideVector)
		{
			// Example: first 0x2000 and _Val 0x2008 give index 2; if the storage moves to 0x3000,
			// the value is read from 0x3008.
			nint index = ((nint)_Val - *(int*)self) >> 2;
			if ((int)end == *(int*)((nint)self + 8))
			{
				fbr(self, 1u);
			}
			CBoundChild** source = (CBoundChild**)(index * 4 + *(int*)self);
			CBoundChild** slot = *(CBoundChild***)((nint)self + 4);
			bool constructed = false;
			try
			{
				if (slot != null)
				{
					*slot = *source;
				}
				constructed = true;
			}
			finally
			{
				if (!constructed)
				{
					delete((void*)slot, (void*)slot);
				}
			}
			*(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
		}
		else
		{
			// Here _Val lies outside the vector, so it stays valid across growth and is read
			// directly after fbr.
			if ((int)end == *(int*)((nint)self + 8))
			{
				fbr(self, 1u);
			}
			CBoundChild** slot = *(CBoundChild***)((nint)self + 4);
			if (slot != null)
			{
				*slot = *_Val;
			}
			*(int*)((nint)self + 4) = *(int*)((nint)self + 4) + 4;
		}
	}

	/// <summary>
	/// Empties the vector without freeing it: after hfu, last is reset to first, so size becomes 0
	/// and capacity is kept.
	/// </summary>
	internal unsafe static void exq(std.vy* self)
	{
		hfu((std._Container_base0*)self);
		*(int*)((nint)self + 4) = *(int*)self;
	}

	/// <summary>
	/// Copies the container's first word into the iterator and returns that same iterator; ezi, faf
	/// and faq work the same way for their types.
	/// </summary>
	internal unsafe static std.wc* eyc(std.wb* self, std.wc* iterator)
	{
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	/// <summary>
	/// Returns the held interface pointer; a null one raises E_POINTER through _com_issue_error
	/// instead of being returned, so callers can use the result directly. ezq and faj follow the
	/// same rule.
	/// </summary>
	internal unsafe static IMcKDOSequence* eyj(wf* self)
	{
		IMcKDOSequence* sequence = *(IMcKDOSequence**)self;
		if (sequence == null)
		{
			_com_issue_error(-2147467261);
		}
		return sequence;
	}

	/// <summary>
	/// The same host pointer is written to both offset 8 and offset 12.
	/// </summary>
	internal unsafe static void eym(wh* self, void* ipHost)
	{
		*(void**)((nint)self + 8) = ipHost;
		*(void**)((nint)self + 12) = ipHost;
	}

	/// <summary>
	/// Does nothing.
	/// </summary>
	internal unsafe static void eyo(wh* self)
	{
	}

	internal unsafe static std.wm* ezi(std.wk* self, std.wm* iterator)
	{
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	internal unsafe static void ezn(std.wn* self)
	{
		fck(self);
	}

	/// <summary>
	/// Same shape as ent, but a null pv passes the request on to fdn.
	/// </summary>
	internal unsafe static int ezo(void* pv, _GUID* riid, void** ppv)
	{
		int result;
		if (pv == null)
		{
			result = fdn(null, riid, ppv);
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

	internal unsafe static IRenterixGEEnumX* ezq(wq* self)
	{
		IRenterixGEEnumX* enumerator = *(IRenterixGEEnumX**)self;
		if (enumerator == null)
		{
			_com_issue_error(-2147467261);
		}
		return enumerator;
	}

	internal unsafe static std.wv* faf(std.wu* self, std.wv* iterator)
	{
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	internal unsafe static IRenterixDPImageViewport* faj(wz* self)
	{
		IRenterixDPImageViewport* viewport = *(IRenterixDPImageViewport**)self;
		if (viewport == null)
		{
			_com_issue_error(-2147467261);
		}
		return viewport;
	}

	internal unsafe static void fak(std.xa* self)
	{
		fcv(self);
	}

	internal unsafe static void fam(util.xb* self)
	{
		fcw(self);
	}

	internal unsafe static void fan(util.xc* self)
	{
		fcx(self);
	}

	internal unsafe static std.xf* faq(std.xe* self, std.xf* iterator)
	{
		*(int*)iterator = *(int*)self;
		return iterator;
	}

	internal unsafe static void fau(util.xh* self)
	{
		fdf(self);
	}

	/// <summary>
	/// Frees the block whose pointer is held at the start of the object; fbb, fbg, fbh and fbl
	/// through fbn do the same for their types.
	/// </summary>
	internal unsafe static void fba(std.xl* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void fbb(std.xm* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// Does nothing, and neither does fbf.
	/// </summary>
	internal unsafe static void fbd(CRenterixDPSequenceViewport.CSequenceSink* self)
	{
	}

	internal unsafe static void fbf(CRenterixDPSequenceViewport.CSequenceRefSink* self)
	{
	}

	internal unsafe static void fbg(std.xn* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void fbh(std.xo* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// Reinterprets self as CRenterixDPSequenceViewport and passes it to esw.
	/// </summary>
	internal unsafe static void fbk(xp* self)
	{
		esw((CRenterixDPSequenceViewport*)self);
	}

	internal unsafe static void fbl(std.xq* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void fbm(std.xr* self)
	{
		delete(*(void**)self);
	}

	internal unsafe static void fbn(std.xs* self)
	{
		delete(*(void**)self);
	}

	/// <summary>
	/// Sets the first word to zero and returns self; fcd does the same.
	/// </summary>
	internal unsafe static ATL.ek* dqh(ATL.ek* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Releases the storage only when first is non-null: hfu runs before the block is deleted, then
	/// all three pointers are zeroed, so size and capacity read as 0 and a second call does
	/// nothing.
	/// </summary>
	internal unsafe static void fbs(std.vy* self)
	{
		if (*(int*)self != 0)
		{
			hfu((std._Container_base0*)self);
			delete(*(void**)self);
			*(int*)self = 0;
			*(int*)((nint)self + 4) = 0;
			*(int*)((nint)self + 8) = 0;
		}
	}

	/// <summary>
	/// Frees the tree nodes below _Rootnode. A non-zero byte at offset 13 marks the terminating
	/// node, which is never freed. The subtree at offset 8 is freed by recursion, while the loop
	/// walks on through the node at offset 0, so recursion depth follows only one side.
	/// </summary>
	internal unsafe static void fcb(std.wi* self, std.ym* _Rootnode)
	{
		std.ym* next = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				fcb(self, *(std.ym**)((nint)next + 8));
				next = *(std.ym**)next;
				std.wx* value = (std.wx*)((nint)_Rootnode + 16);
				// Before each node is deleted, the CPropertyScope 16 bytes into its value at
				// offset 16 is passed to evt, so every stored value is torn down with its node.
				evt((CRenterixDPSequenceViewport.CPropertyScope*)((nint)value + 16));
				delete((void*)_Rootnode);
				_Rootnode = next;
			}
			while (*(sbyte*)((nint)next + 13) == 0);
		}
	}

	internal unsafe static ATL.vm* fcd(ATL.vm* self)
	{
		*(int*)self = 0;
		return self;
	}

	/// <summary>
	/// Clears the head pointer and the count, then stores the head node built by fft, so both
	/// fields are defined while fft runs. fcz, fdg, fdq, fdt, fdy and fei repeat this with their
	/// own head builders.
	/// </summary>
	internal unsafe static std.wk* fce(std.wk* self, std.ya* _Parg, std.yp* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = fft((std.yr*)self);
		return self;
	}

	/// <summary>
	/// Two iterators are equal when their node pointers at offset 0 match; fcp, fcq, fcy and fde
	/// compare the same way.
	/// </summary>
	internal unsafe static bool fcm(std.uy* self, std.uy* _Right)
	{
		return *(int*)self == *(int*)_Right;
	}

	internal unsafe static bool fcp(std.vb* self, std.vb* _Right)
	{
		return *(int*)self == *(int*)_Right;
	}

	internal unsafe static bool fcq(std.va* self, std.va* _Right)
	{
		return *(int*)self == *(int*)_Right;
	}

	/// <summary>
	/// Frees the block at offset 4 with CoTaskMemFree and zeroes the field, so a second call finds
	/// null and does nothing.
	/// </summary>
	internal unsafe static void fcx(util.xc* self)
	{
		void* memory = *(void**)((nint)self + 4);
		if (memory != null)
		{
			CoTaskMemFree(memory);
			*(int*)((nint)self + 4) = 0;
		}
	}

	internal unsafe static bool fcy(std.ut* self, std.ut* _Right)
	{
		return *(int*)self == *(int*)_Right;
	}

	internal unsafe static std.xe* fcz(std.xe* self, std.zh* _Parg, std.zi* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffx((std.zk*)self);
		return self;
	}

	/// <summary>
	/// Same tree teardown as fcb, without the evt call per value; fdh, ffm and ffn repeat it for
	/// their node types.
	/// </summary>
	internal unsafe static void fda(std.xe* self, std.zj* _Rootnode)
	{
		std.zj* next = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				fda(self, *(std.zj**)((nint)next + 8));
				next = *(std.zj**)next;
				delete((void*)_Rootnode);
				_Rootnode = next;
			}
			while (*(sbyte*)((nint)next + 13) == 0);
		}
	}

	internal unsafe static bool fde(std.uu* self, std.uu* _Right)
	{
		return *(int*)self == *(int*)_Right;
	}

	internal unsafe static std.xi* fdg(std.xi* self, std.zh* _Parg, std.zn* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffy((std.zp*)self);
		return self;
	}

	internal unsafe static void fdh(std.xi* self, std.zo* _Rootnode)
	{
		std.zo* next = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				fdh(self, *(std.zo**)((nint)next + 8));
				next = *(std.zo**)next;
				delete((void*)_Rootnode);
				_Rootnode = next;
			}
			while (*(sbyte*)((nint)next + 13) == 0);
		}
	}

	internal unsafe static std.xl* fdq(std.xl* self, CRenterixDPSequenceViewport.CAdaptIUnknownCompare* __unnamed000, std.yc* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffq((std.ye*)self);
		return self;
	}

	/// <summary>
	/// Deletes a single node; fdu, fdz, feb, fem and fep do the same.
	/// </summary>
	internal unsafe static void fdr(std.ye* self, std.yd* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static std.xm* fdt(std.xm* self, CRenterixDPSequenceViewport.CImgIdentCompare* __unnamed000, std.yf* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffr((std.yh*)self);
		return self;
	}

	internal unsafe static void fdu(std.yh* self, std.yg* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static std.xn* fdy(std.xn* self, std.yj* __unnamed000, std.yk* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffs((std.yn*)self);
		return self;
	}

	internal unsafe static void fdz(std.yn* self, std.ym* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static void feb(std.yr* self, std.yq* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static std.xq* fei(std.xq* self, std.ya* __unnamed000, std.yy* _Al)
	{
		*(int*)self = 0;
		*(int*)((nint)self + 4) = 0;
		*(void**)self = ffv((std.za*)self);
		return self;
	}

	internal unsafe static void fem(std.zk* self, std.zj* _Pnode)
	{
		delete((void*)_Pnode);
	}

	internal unsafe static void fep(std.zp* self, std.zo* _Pnode)
	{
		delete((void*)_Pnode);
	}

	/// <summary>
	/// Capacity of this vector type: end of storage at offset 8, minus first, shifted right by 2.
	/// </summary>
	internal unsafe static uint ffb(std.wn* self)
	{
		return (uint)((*(int*)((nint)self + 8) - *(int*)self) >> 2);
	}

	/// <summary>
	/// Builds an iterator from the node pointer alone and does not store _Plist; the same holds for
	/// ffd through ffj.
	/// </summary>
	internal unsafe static std.yw* ffc(std.yw* self, std.yd* _Pnode, std.yv* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.yx* ffd(std.yx* self, std.yg* _Pnode, std.yi* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.zc* fff(std.zc* self, std.yz* _Pnode, std.zb* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.zd* ffg(std.zd* self, std.ym* _Pnode, std.yo* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.zg* ffh(std.zg* self, std.yq* _Pnode, std.yt* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.zm* ffi(std.zm* self, std.zj* _Pnode, std.zl* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static std.zs* ffj(std.zs* self, std.zo* _Pnode, std.zq* _Plist)
	{
		*(void**)self = _Pnode;
		return self;
	}

	internal unsafe static void ffm(std.wd* self, std.yg* _Rootnode)
	{
		std.yg* next = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				ffm(self, *(std.yg**)((nint)next + 8));
				next = *(std.yg**)next;
				delete((void*)_Rootnode);
				_Rootnode = next;
			}
			while (*(sbyte*)((nint)next + 13) == 0);
		}
	}

	internal unsafe static void ffn(std.wu* self, std.yz* _Rootnode)
	{
		std.yz* next = _Rootnode;
		if (*(sbyte*)((nint)_Rootnode + 13) == 0)
		{
			do
			{
				ffn(self, *(std.yz**)((nint)next + 8));
				next = *(std.yz**)next;
				delete((void*)_Rootnode);
				_Rootnode = next;
			}
			while (*(sbyte*)((nint)next + 13) == 0);
		}
	}

	/// <summary>
	/// Every flag update happens under the critical section at offset 4. Mode 0 clears both flags,
	/// at 97 and 98. eIM_OnlyToolBar sets 97 only when the int at 92 differs from the
	/// int at iIt. Any other mode clears 97 and leaves 98 as it was. iIt is read only in the
	/// eIM_OnlyToolBar mode.
	/// </summary>
	internal unsafe static void fgc(vl* self, EInvalidationMode ieMode, void* iIt)
	{
		vl* lockSection = (vl*)((nint)self + 4);
		EnterCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
		// No branch returns early, so the critical section entered above is always left at the
		// end.
		if (ieMode == 0)
		{
			*(sbyte*)((nint)self + 98) = 0;
			*(sbyte*)((nint)self + 97) = 0;
		}
		else if (ieMode == EInvalidationMode.eIM_OnlyToolBar)
		{
			*(sbyte*)((nint)self + 97) = (*(int*)((nint)self + 92) != *(int*)iIt) ? (sbyte)1 : (sbyte)0;
		}
		else
		{
			*(sbyte*)((nint)self + 97) = 0;
		}
		LeaveCriticalSection((_RTL_CRITICAL_SECTION*)lockSection);
	}

	/// <summary>
	/// Returns true when p names a different object. Identical raw pointers count as the same at
	/// once; otherwise dxq decides, with 0 meaning the same. Example: equal addresses give false
	/// without calling dxq.
	/// </summary>
	internal unsafe static bool fgo(mb* self, IUnknown* p)
	{
		bool isSame;
		if ((nint)(nuint)(*(uint*)self) == (nint)p)
		{
			isSame = true;
		}
		else
		{
			isSame = dxq(self, p) == 0;
		}
		return !isSame;
	}

	/// <summary>
	/// Raises E_POINTER if the first argument is non-zero, so only a literal zero is accepted; then
	/// reports whether p holds a non-null pointer.
	/// </summary>
	internal unsafe static bool fgy(int @null, ft* p)
	{
		if (@null != 0)
		{
			_com_issue_error(-2147467261);
		}
		return *(int*)p != 0;
	}

	internal unsafe static std.yd* fhg(uint _Count, std.yd* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 178956970u)
			{
				memory = @new(_Count * 24u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.yd*)memory;
	}

	/// <summary>
	/// Same as fhg for 176-byte nodes: 24403223 × 176 = 4294967248 is the largest such product
	/// below 2^32.
	/// </summary>
	internal unsafe static std.yg* fhh(uint _Count, std.yg* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 24403223u)
			{
				memory = @new(_Count * 176u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.yg*)memory;
	}

	/// <summary>
	/// 60-byte nodes: 71582788 × 60 = 4294967280, the largest fitting product.
	/// </summary>
	internal unsafe static std.ym* fhi(uint _Count, std.ym* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 71582788u)
			{
				memory = @new(_Count * 60u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.ym*)memory;
	}

	/// <summary>
	/// 28-byte nodes: 153391689 × 28 = 4294967292, the largest fitting product.
	/// </summary>
	internal unsafe static std.yq* fhj(uint _Count, std.yq* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 153391689u)
			{
				memory = @new(_Count * 28u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.yq*)memory;
	}

	/// <summary>
	/// Identical to fhg: 24-byte nodes with the same limit.
	/// </summary>
	internal unsafe static std.yz* fhk(uint _Count, std.yz* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 178956970u)
			{
				memory = @new(_Count * 24u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.yz*)memory;
	}

	/// <summary>
	/// 32-byte nodes: 134217727 × 32 = 4294967264; fhm uses the same size and limit.
	/// </summary>
	internal unsafe static std.zj* fhl(uint _Count, std.zj* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 134217727u)
			{
				memory = @new(_Count * 32u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.zj*)memory;
	}

	internal unsafe static std.zo* fhm(uint _Count, std.zo* __unnamed001)
	{
		void* memory = null;
		if (_Count != 0u)
		{
			if (_Count <= 134217727u)
			{
				memory = @new(_Count * 32u);
			}
			if (memory == null)
			{
				hgd();
				return null;
			}
		}
		return (std.zo*)memory;
	}

	/// <summary>
	/// Deletes _Newnode directly; the following method does the same for its node type.
	/// </summary>
	internal unsafe static void fis(std.wd* self, std.yg* _Newnode)
	{
		delete((void*)_Newnode);
	}

	internal unsafe static void fix(std.wu* self, std.yz* _Newnode)
	{
		delete((void*)_Newnode);
	}

	/// <summary>
	/// Moves the pointers in [_First, _Last) to _Dest with memmove, so overlapping ranges are
	/// copied correctly, and returns the position just past the last one written. Example: three
	/// elements are 12 bytes, so the result is _Dest + 3.
	/// </summary>
	internal unsafe static CBoundChild** fjr(CBoundChild** _First, CBoundChild** _Last, CBoundChild** _Dest, std.yb* _Al)
	{
		uint byteCount = (uint)(int)((((nint)_Last - (nint)_First) >> 2) * 4);
		return (CBoundChild**)((nint)memmove((void*)_Dest, (void*)_First, byteCount) + (int)byteCount);
	}

	/// <summary>
	/// Writes *_Val into _Count consecutive slots starting at _Dest and returns the slot after the
	/// last one; a count of 0 returns _Dest unchanged.
	/// </summary>
	internal unsafe static CBoundChild** fjs(CBoundChild** _Dest, uint _Count, CBoundChild** _Val)
	{
		if (_Count > 0u)
		{
			do
			{
				*_Dest = *_Val;
				_Count--;
				_Dest = (CBoundChild**)((nint)_Dest + 4);
			}
			while (_Count > 0u);
		}
		return _Dest;
	}
}
