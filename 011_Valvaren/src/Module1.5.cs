/*
 * Unsafe helpers that read and write native objects at fixed byte offsets rather than through
 * declared fields. The first group gets and sets an ActiveX host window's ambient properties:
 * values sit at offsets 128 to 156, several booleans share one bit-flag word at offset 124, and
 * most setters then call FireAmbientPropertyChange on the same object seen 76 bytes earlier. A
 * preferences dialog controller sends each panel index to a native panel when it is below the
 * count at offset 148, otherwise to a managed presenter held through a GCHandle slot at offset
 * 136, and keeps the current index at offset 156. The rest are growable native arrays,
 * interface-query fallbacks, fixed replies for several tools, error_code comparisons, orientation
 * checks and module-load throws.
 */
using System.Diagnostics;
using System.Runtime.InteropServices;
using System.Security;

internal partial class Module1
{
    /// <summary>
    /// Getters in this group share one pattern: a null output pointer returns the fixed failure
    /// code before anything is read; otherwise the stored 32-bit value is copied out and 0 is
    /// returned. Here the value comes from offset 128.
    /// </summary>
    internal static unsafe int GetBackColor(ATL.CAxHostWindow* host, uint* pclrBackground)
    {
        if (pclrBackground == null)
        {
            return -2147467261;
        }

        *(int*)pclrBackground = *(int*)((nint)host + 128);
        return 0;
    }

    /// <summary>
    /// Stores the color at offset 132, the slot GetForeColor reads, then calls
    /// FireAmbientPropertyChange with -704. That call receives host moved back by 76 bytes, so host
    /// must point 76 bytes into the object the notification works on.
    /// </summary>
    internal static unsafe int SetForeColor(ATL.CAxHostWindow* host, uint clrForeground)
    {
        *(int*)((nint)host + 132) = (int)clrForeground;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -704);
        return 0;
    }

    /// <summary>
    /// Reads the offset-132 slot that SetForeColor writes.
    /// </summary>
    internal static unsafe int GetForeColor(ATL.CAxHostWindow* host, uint* pclrForeground)
    {
        if (pclrForeground == null)
        {
            return -2147467261;
        }

        *(int*)pclrForeground = *(int*)((nint)host + 132);
        return 0;
    }

    /// <summary>
    /// Stores the locale at offset 136 unchecked, so any 32-bit value is kept as given, then
    /// notifies with -705.
    /// </summary>
    internal static unsafe int SetLocaleId(ATL.CAxHostWindow* host, uint lcidLocaleID)
    {
        *(int*)((nint)host + 136) = (int)lcidLocaleID;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -705);
        return 0;
    }

    /// <summary>
    /// Returns the offset-136 value written by SetLocaleId.
    /// </summary>
    internal static unsafe int GetLocaleId(ATL.CAxHostWindow* host, uint* plcidLocaleID)
    {
        if (plcidLocaleID == null)
        {
            return -2147467261;
        }

        *(int*)plcidLocaleID = *(int*)((nint)host + 136);
        return 0;
    }

    /// <summary>
    /// Copies only bit 0 of bUserMode into bit 1 of the flag word at offset 124 and leaves every
    /// other bit alone: x ^ (((b &lt;&lt; 1) ^ x) &amp; 2) replaces just that bit. With x = 5 and b
    /// = -1 the masked term is 2, giving 7; with x = 7 and b = 0 it is 2 again, giving 5. An even
    /// value such as 2 therefore clears the bit, as 0 does.
    /// </summary>
    internal static unsafe int SetUserMode(ATL.CAxHostWindow* host, short bUserMode)
    {
        *(int*)((nint)host + 124) = *(int*)((nint)host + 124) ^ ((bUserMode << 1) ^ *(int*)((nint)host + 124)) & 2;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -709);
        return 0;
    }

    /// <summary>
    /// Reports bit 1 of the flag word as -1 when set and 0 when clear: value starts at -1, and
    /// ~(-1) turns it into 0.
    /// </summary>
    internal static unsafe int GetUserMode(ATL.CAxHostWindow* host, short* pbUserMode)
    {
        if (pbUserMode == null)
        {
            return -2147467261;
        }

        int value = -1;
        if ((*(int*)((nint)host + 124) & 2) == 0)
        {
            value = ~value;
        }

        short result = (short)value;
        *pbUserMode = result;
        return 0;
    }

    /// <summary>
    /// Same single-bit replacement as SetUserMode, on bit 2 (mask 4), with notification -713. Only
    /// bit 0 of bDisplayAsDefault counts.
    /// </summary>
    internal static unsafe int SetDisplayAsDefault(ATL.CAxHostWindow* host, short bDisplayAsDefault)
    {
        *(int*)((nint)host + 124) = *(int*)((nint)host + 124) ^ ((bDisplayAsDefault << 2) ^ *(int*)((nint)host + 124)) & 4;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -713);
        return 0;
    }

    /// <summary>
    /// Reads bit 2 (mask 4) and reports it as -1 or 0, as GetUserMode does.
    /// </summary>
    internal static unsafe int GetDisplayAsDefault(ATL.CAxHostWindow* host, short* pbDisplayAsDefault)
    {
        if (pbDisplayAsDefault == null)
        {
            return -2147467261;
        }

        int value = -1;
        if ((*(int*)((nint)host + 124) & 4) == 0)
        {
            value = ~value;
        }

        short result = (short)value;
        *pbDisplayAsDefault = result;
        return 0;
    }

    /// <summary>
    /// Hands the font to AssignFont with the holder at offset 140, then notifies with -703. How the
    /// font reference is kept is up to AssignFont.
    /// </summary>
    internal static unsafe int SetFont(ATL.CAxHostWindow* host, IFontDisp* pFont)
    {
        AssignFont((ATL.FontHolder*)((nint)host + 140), pFont);
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -703);
        return 0;
    }

    /// <summary>
    /// Works on bit 3 (mask 8) of the flag word and notifies with -706. The bit rule is the one
    /// traced at SetUserMode.
    /// </summary>
    internal static unsafe int SetMessageReflect(ATL.CAxHostWindow* host, short bMessageReflect)
    {
        *(int*)((nint)host + 124) = *(int*)((nint)host + 124) ^ ((bMessageReflect << 3) ^ *(int*)((nint)host + 124)) & 8;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -706);
        return 0;
    }

    /// <summary>
    /// Reads bit 3 (mask 8) and reports it as -1 or 0.
    /// </summary>
    internal static unsafe int GetMessageReflect(ATL.CAxHostWindow* host, short* pbMessageReflect)
    {
        if (pbMessageReflect == null)
        {
            return -2147467261;
        }

        int value = -1;
        if ((*(int*)((nint)host + 124) & 8) == 0)
        {
            value = ~value;
        }

        short result = (short)value;
        *pbMessageReflect = result;
        return 0;
    }

    /// <summary>
    /// Always writes 0 to the output and returns 0. No host state is read.
    /// </summary>
    internal static unsafe int GetShowGrabHandles(ATL.CAxHostWindow* host, short* pbShowGrabHandles)
    {
        *pbShowGrabHandles = 0;
        return 0;
    }

    /// <summary>
    /// Always reports 0 after the usual null check. No host state is read.
    /// </summary>
    internal static unsafe int GetShowHatching(ATL.CAxHostWindow* host, short* pbShowHatching)
    {
        if (pbShowHatching == null)
        {
            return -2147467261;
        }

        *pbShowHatching = 0;
        return 0;
    }

    /// <summary>
    /// Keeps the doc-host flags at offset 148, then notifies with -1 rather than with a
    /// property-specific number.
    /// </summary>
    internal static unsafe int SetDocHostFlags(ATL.CAxHostWindow* host, uint dwDocHostFlags)
    {
        *(int*)((nint)host + 148) = (int)dwDocHostFlags;
        FireAmbientPropertyChange((ATL.CAxHostWindow*)((nint)host - 76), -1);
        return 0;
    }

    /// <summary>
    /// Reads back the offset-148 flags.
    /// </summary>
    internal static unsafe int GetDocHostFlags(ATL.CAxHostWindow* host, uint* pdwDocHostFlags)
    {
        if (pdwDocHostFlags == null)
        {
            return -2147467261;
        }

        *(int*)pdwDocHostFlags = *(int*)((nint)host + 148);
        return 0;
    }

    /// <summary>
    /// Stores the double-click flags at offset 152 and, unlike SetDocHostFlags, raises no
    /// notification.
    /// </summary>
    internal static unsafe int SetDocHostDoubleClickFlags(ATL.CAxHostWindow* host, uint dwDocHostDoubleClickFlags)
    {
        *(int*)((nint)host + 152) = (int)dwDocHostDoubleClickFlags;
        return 0;
    }

    /// <summary>
    /// Reads back the offset-152 value.
    /// </summary>
    internal static unsafe int GetDocHostDoubleClickFlags(ATL.CAxHostWindow* host, uint* pdwDocHostDoubleClickFlags)
    {
        if (pdwDocHostDoubleClickFlags == null)
        {
            return -2147467261;
        }

        *(int*)pdwDocHostDoubleClickFlags = *(int*)((nint)host + 152);
        return 0;
    }

    /// <summary>
    /// Works on bit 5 (mask 32) of the flag word. This setter and SetAllowShowUI raise no
    /// notification.
    /// </summary>
    internal static unsafe int SetAllowContextMenu(ATL.CAxHostWindow* host, short bAllowContextMenu)
    {
        *(int*)((nint)host + 124) = *(int*)((nint)host + 124) ^ ((bAllowContextMenu << 5) ^ *(int*)((nint)host + 124)) & 32;
        return 0;
    }

    /// <summary>
    /// Reads bit 5 (mask 0x20, the same 32) and reports it as -1 or 0.
    /// </summary>
    internal static unsafe int GetAllowContextMenu(ATL.CAxHostWindow* host, short* pbAllowContextMenu)
    {
        if (pbAllowContextMenu == null)
        {
            return -2147467261;
        }

        int value = -1;
        if ((*(int*)((nint)host + 124) & 0x20) == 0)
        {
            value = ~value;
        }

        short result = (short)value;
        *pbAllowContextMenu = result;
        return 0;
    }

    /// <summary>
    /// Works on bit 6 (mask 64). As traced at SetUserMode, only bit 0 of bAllowShowUI is kept.
    /// </summary>
    internal static unsafe int SetAllowShowUI(ATL.CAxHostWindow* host, short bAllowShowUI)
    {
        *(int*)((nint)host + 124) = *(int*)((nint)host + 124) ^ ((bAllowShowUI << 6) ^ *(int*)((nint)host + 124)) & 64;
        return 0;
    }

    /// <summary>
    /// Reads bit 6 (mask 0x40) and reports it as -1 or 0.
    /// </summary>
    internal static unsafe int GetAllowShowUI(ATL.CAxHostWindow* host, short* pbAllowShowUI)
    {
        if (pbAllowShowUI == null)
        {
            return -2147467261;
        }

        int value = -1;
        if ((*(int*)((nint)host + 124) & 0x40) == 0)
        {
            value = ~value;
        }

        short result = (short)value;
        *pbAllowShowUI = result;
        return 0;
    }

    /// <summary>
    /// Passes the string to AssignBstr with the holder at offset 156. No notification follows.
    /// </summary>
    internal static unsafe int SetOptionKeyPath(ATL.CAxHostWindow* host, char* bstrOptionKeyPath)
    {
        AssignBstr((ATL.CComBSTR*)((nint)host + 156), bstrOptionKeyPath);
        return 0;
    }

    /// <summary>
    /// Hands out a fresh SysAllocString copy of the stored text, not the stored pointer. The caller
    /// owns that copy and the host keeps its own.
    /// </summary>
    internal static unsafe int GetOptionKeyPath(ATL.CAxHostWindow* host, char** pbstrOptionKeyPath)
    {
        if (pbstrOptionKeyPath == null)
        {
            return -2147467261;
        }

        char* pB = (char*)*(int*)((nint)host + 156);
        *(int*)pbstrOptionKeyPath = (int)SysAllocString(pB);
        return 0;
    }

    /// <summary>
    /// Gives pDispatch to AssignDispatch with the holder at offset 8, and raises no notification.
    /// </summary>
    internal static unsafe int SetExternalDispatch(ATL.CAxHostWindow* host, IDispatch* pDispatch)
    {
        AssignDispatch((ATL.DispatchHolder*)((nint)host + 8), pDispatch);
        return 0;
    }

    /// <summary>
    /// Adds one to the count at offset 4 and returns the value read back afterwards, so a count of
    /// 2 becomes 3 and 3 is returned.
    /// </summary>
    internal static unsafe uint IncrementRefCount(ATL.RefCounted* counter)
    {
        *(int*)((nint)counter + 4) = *(int*)((nint)counter + 4) + 1;
        return (uint)(*(int*)((nint)counter + 4));
    }

    /// <summary>
    /// Reads the value at offset 12 and passes it to ReleaseThunk only when it is non-zero, so a
    /// zero value releases nothing.
    /// </summary>
    internal static unsafe void ReleaseWindowProc(ATL.CWndProcThunk* thunk)
    {
        uint procThunk = (uint)(*(int*)((nint)thunk + 12));
        if (procThunk != 0)
        {
            ReleaseThunk(procThunk);
        }
    }

    /// <summary>
    /// The thunk object sits 8 bytes into window, so the value tested is at window offset 20. Zero
    /// means nothing is released.
    /// </summary>
    internal static unsafe void ReleaseThunkAtOffset8(ATL.ThunkedWindow* window)
    {
        uint procThunk;
        ATL.CWndProcThunk* cpst = (ATL.CWndProcThunk*)((nint)window + 8);
        procThunk = (uint)(*(int*)((nint)cpst + 12));
        if (procThunk != 0)
        {
            ReleaseThunk(procThunk);
        }
    }

    /// <summary>
    /// Same layout and rule as ReleaseThunkAtOffset8, applied to the nested window type.
    /// </summary>
    internal static unsafe void ReleaseNestedThunk(ATL.NestedThunkedWindow* window)
    {
        uint procThunk;
        ATL.CWndProcThunk* cpst = (ATL.CWndProcThunk*)((nint)window + 8);
        procThunk = (uint)(*(int*)((nint)cpst + 12));
        if (procThunk != 0)
        {
            ReleaseThunk(procThunk);
        }
    }

    /// <summary>
    /// Treats the base pointer as the host window itself, so the base must start at the same
    /// address.
    /// </summary>
    internal static unsafe void DestroyHostWindow(ATL.HostWindowBase* window)
    {
        DestroyAxHostWindow((ATL.CAxHostWindow*)window);
    }

    /// <summary>
    /// Does nothing. AppendChar calls it only when writing the new element did not finish.
    /// </summary>
    internal static unsafe void DestroyCharSlot(void* slot, ushort* element)
    {
    }

    /// <summary>
    /// Appends one 16-bit character to an array laid out as data pointer at offset 0, element count
    /// at 4 and capacity at 8. When the count equals the capacity the block grows: an empty array
    /// goes to 1 slot, otherwise the count doubles, so 4 of 4 becomes 8. Returns 1 after storing
    /// and counting the element. Returns 0, with the array unchanged, when growth would pass the
    /// cap or allocation fails.
    /// </summary>
    internal static unsafe int AppendChar(ATL.CharBuffer* buffer, ushort* t)
    {
        int newCapacity;
        ATL.CharBuffer.Wrapper* element;
        uint data;
        int capacity;
        ATL.CharBuffer* sizeField;
        int index;
        ushort* newData;
        int size;
        ATL.CharBuffer* capacityField = (ATL.CharBuffer*)((nint)buffer + 8);
        sizeField = (ATL.CharBuffer*)((nint)buffer + 4);
        size = *(int*)sizeField;
        capacity = *(int*)capacityField;
        if (size == capacity)
        {
            data = (uint)(*(int*)buffer);
            // Growing can move the block, so t must not point inside it. With data at 1000 and
            // capacity 4 the guarded range is 1000 to 1007; t at 1004 throws here instead of being
            // read after _recalloc has moved the data.
            if (!((uint)t < data) && !((uint)t >= (uint)(capacity * 2 + (int)data)))
            {
                ThrowHResult(-2147467259);
            }

            if (capacity == 0)
            {
                newCapacity = 1;
            }
            else
            {
                newCapacity = size << 1;
                // The cap keeps the byte size newCapacity * 2 within a positive 32-bit int
                // (1073741823 * 2 = 2147483646). A negative result from the shift is caught by the
                // first test.
                if (newCapacity < 0 || (uint)newCapacity > 1073741823u)
                {
                    return 0;
                }
            }

            // _recalloc keeps the existing characters and zero-fills the added slots. On failure
            // it returns null and the old block stays valid, which is why capacity and data are
            // updated only after this check.
            newData = (ushort*)_recalloc(data, (uint)newCapacity, 2u);
            if (newData == null)
            {
                return 0;
            }

            *(int*)capacityField = newCapacity;
            *(int*)buffer = (int)newData;
        }

        index = *(int*)sizeField;
        // The element goes at data + count * 2, the first unused slot. data is read again here
        // because the growth path may have replaced it; the count is unchanged by growth.
        element = (ATL.CharBuffer.Wrapper*)(index * 2 + *(int*)buffer);
        bool constructed = false;
        try
        {
            if (element != null)
            {
                *(ushort*)element = *t;
            }

            // constructed stays false only if the write above throws, for example when *t cannot
            // be read. In that case the finally block calls DestroyCharSlot on the slot, and the
            // exception skips the count increment.
            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                DestroyCharSlot(element, (ushort*)(*(int*)buffer + index * 2));
            }
        }

        *(int*)sizeField += 1;
        return 1;
    }

    /// <summary>
    /// Treats the holder as the message-support object itself and hands it to
    /// DestroyMessageSupport.
    /// </summary>
    internal static unsafe void ReleaseMessageSupport(MessageSupportHolder* holder)
    {
        DestroyMessageSupport((CRenterixMessageSupport*)holder);
    }

    internal static void InitPreferencesDialogIid()
    {
        PreferencesDialogIid = IID_IValvaRenUserPreferencesDialogController;
    }

    /// <summary>
    /// Acts only when visibility has to change. Showing calls ShowWindow with 5 and then
    /// EnableWindow with 1 on the window handle at offset 32; hiding calls ShowWindow with 0. A
    /// visible window is not shown or enabled again, and a hidden window with bShow = 0 gets no
    /// call.
    /// </summary>
    internal static unsafe void ShowDialogWindow(CValvaRenUserPreferencesDialogController* controller, int bShow)
    {
        if (bShow != 0)
        {
            if (IsWindowVisible(*(int*)((nint)controller + 32)) == 0)
            {
                ShowWindow(*(int*)((nint)controller + 32), 5);
                EnableWindow(*(int*)((nint)controller + 32), 1);
            }
        }
        else if (IsWindowVisible(*(int*)((nint)controller + 32)) != 0)
        {
            ShowWindow(*(int*)((nint)controller + 32), 0);
        }
    }

    /// <summary>
    /// Indices at or above the count at offset 148 go to the managed presenter, smaller
    /// non-negative indices are native, and a negative index closes nothing. With a count of 3,
    /// index 4 goes to the presenter, 1 goes to CloseNativePanel and -1 goes to neither. In every
    /// branch the current index at 156 becomes -1, the field at 168 is cleared and the window at
    /// offset 28 is refreshed.
    /// </summary>
    internal static unsafe void ClosePanelAt(CValvaRenUserPreferencesDialogController* controller, int index)
    {
        if (index >= *(int*)((nint)controller + 148))
        {
            GetHandleTarget((PresenterHandle*)((nint)controller + 136)).TryCloseManagedPanelOnUIThread(index);
        }
        else if (index >= 0)
        {
            CloseNativePanel(controller, index);
        }

        *(int*)((nint)controller + 156) = -1;
        *(int*)((nint)controller + 168) = 0;
        RefreshDialogWindow(*(int*)((nint)controller + 28), 0);
    }

    /// <summary>
    /// When no panel is current (-1) the requested panel is opened directly. Otherwise, unless
    /// bIgnore is set, the switch is skipped when the same index is requested or when
    /// CanSwitchToPanel refuses.
    /// </summary>
    internal static unsafe void ActivatePanel(CValvaRenUserPreferencesDialogController* controller, int index,
        [MarshalAs(UnmanagedType.U1)] bool bIgnore)
    {
        int currentIndex = *(int*)((nint)controller + 156);
        if (currentIndex != -1 && !bIgnore && (index == currentIndex || !CanSwitchToPanel(controller, index)))
        {
            return;
        }

        // Closes whatever is current first. When nothing is current, -1 takes ClosePanelAt's
        // negative branch, which still resets the fields and refreshes, so a switch refreshes the
        // window twice.
        ClosePanelAt(controller, *(int*)((nint)controller + 156));
        if (index >= *(int*)((nint)controller + 148))
        {
            PropertyPagePresenterHelper propertyPagePresenterHelper =
                GetHandleTarget((PresenterHandle*)((nint)controller + 136));

            // Builds the page-list path from the folder of the assembly that called ActivatePanel,
            // as GetCallingAssembly reports it. If the call to ActivatePanel moves into another
            // assembly, a different folder is used.
            string pagesPath = System.IO.Path.GetDirectoryName(System.Reflection.Assembly
                .GetCallingAssembly().Location) +
                           "\\PropertyPages.xml";

            propertyPagePresenterHelper.TryOpenManagedPanelOnUIThread(pagesPath, index);
        }
        else if (index >= 0)
        {
            OpenNativePanel(controller, index);
        }

        *(int*)((nint)controller + 156) = index;
        *(int*)((nint)controller + 168) = 0;
        // The new index is recorded even when it is negative. Only -1 counts as "no panel" in the
        // early-return test, so any other negative value takes the switch checks on the next call.
        RefreshDialogWindow(*(int*)((nint)controller + 28), 0);
    }

    /// <summary>
    /// Returns HideNativePanel's result for a native index. Managed and negative indices return 0
    /// whatever the presenter does.
    /// </summary>
    internal static unsafe int HidePanel(CValvaRenUserPreferencesDialogController* controller, int index)
    {
        int result = 0;
        if (index >= *(int*)((nint)controller + 148))
        {
            GetHandleTarget((PresenterHandle*)((nint)controller + 136)).TryHideManagedPanelOnUIThread(index);
        }
        else if (index >= 0)
        {
            result = HideNativePanel(controller, index);
        }

        return result;
    }

    /// <summary>
    /// Discards changes only when the current panel is managed. A native index, or -1 when the
    /// count at 148 is not negative, falls below the count and is ignored.
    /// </summary>
    internal static unsafe void DiscardPanelChanges(CValvaRenUserPreferencesDialogController* controller)
    {
        int currentIndex = *(int*)((nint)controller + 156);
        if (currentIndex >= *(int*)((nint)controller + 148))
        {
            GetHandleTarget((PresenterHandle*)((nint)controller + 136)).TryDiscardManagedPanelChangesOnUIThread(currentIndex);
        }
    }

    /// <summary>
    /// Mirrors DiscardPanelChanges: saves only when the current panel is managed.
    /// </summary>
    internal static unsafe void SavePanelChanges(CValvaRenUserPreferencesDialogController* controller)
    {
        int currentIndex = *(int*)((nint)controller + 156);
        if (currentIndex >= *(int*)((nint)controller + 148))
        {
            GetHandleTarget((PresenterHandle*)((nint)controller + 136)).TrySaveManagedPanelChangesOnUIThread(currentIndex);
        }
    }

    internal static unsafe char* GetEmptyText()
    {
        return null;
    }

    /// <summary>
    /// Stores the same host pointer, as a 32-bit value, in both slots at offsets 8 and 12.
    /// </summary>
    internal static unsafe void SetHostPointers(PreferencesHostBinding* binding, void* ipHost)
    {

        *(int*)((nint)binding + 8) = (int)ipHost;
        *(int*)((nint)binding + 12) = (int)ipHost;

    }

    internal static unsafe void DisposeHostBinding(PreferencesHostBinding* binding)
    {
    }

    /// <summary>
    /// Creates a GCHandle with no target and stores it in the slot's first 32 bits. SetHandleTarget
    /// supplies the presenter later, and FreeHandle has to run once to release the handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecuritySafeCritical]
    internal static unsafe PresenterHandle* AllocateHandle(PresenterHandle* handle)
    {
        System.IntPtr intPtr = (nint)GCHandle.Alloc(null);
        *(int*)handle = (int)intPtr.ToPointer();
        return handle;
    }

    /// <summary>
    /// Frees the GCHandle and zeroes the slot, so a later GetHandleTarget fails on the zero value
    /// rather than using a freed handle.
    /// </summary>
    [DebuggerStepThrough]
    [SecurityCritical]
    internal static unsafe void FreeHandle(PresenterHandle* handle)
    {
        nint handleValue = new System.IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)handleValue;
        gCHandle.Free();
        *(int*)handle = 0;
    }

    /// <summary>
    /// Points the existing handle at t. AllocateHandle must have run on this slot first.
    /// </summary>
    [SecurityCritical]
    [DebuggerStepThrough]
    internal static unsafe PresenterHandle* SetHandleTarget(PresenterHandle* handle, PropertyPagePresenterHelper t)
    {
        nint handleValue = new System.IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)handleValue;
        gCHandle.Target = t;
        return handle;
    }

    /// <summary>
    /// Every presenter call above goes through here: the stored value is turned back into a
    /// GCHandle and its target is cast. The target is null until SetHandleTarget runs, so a
    /// presenter call before then throws NullReferenceException.
    /// </summary>
    [SecuritySafeCritical]
    internal static unsafe PropertyPagePresenterHelper GetHandleTarget(PresenterHandle* handle)
    {
        nint handleValue = new System.IntPtr(*(int*)handle);
        GCHandle gCHandle = (GCHandle)handleValue;
        return (PropertyPagePresenterHelper)gCHandle.Target;
    }

    /// <summary>
    /// Same growth and insertion rules as AppendChar, but each element is a 4-byte panel pointer.
    /// The overlap check therefore covers data to data + capacity * 4, and the cap of 536870911
    /// keeps newCapacity * 4 within 2147483644 bytes. The pointer value is copied; the panel it
    /// points to is not.
    /// </summary>
    internal static unsafe int AppendPanelPointer(ATL.PanelPointerList* list, CShortPanel** t)
    {
        int newCapacity;
        ATL.PanelPointerList.Wrapper* element;
        uint data;
        int capacity;
        ATL.PanelPointerList* sizeField;
        int index;
        CShortPanel** newData;
        int size;
        ATL.PanelPointerList* capacityField = (ATL.PanelPointerList*)((nint)list + 8);
        sizeField = (ATL.PanelPointerList*)((nint)list + 4);
        size = *(int*)sizeField;
        capacity = *(int*)capacityField;
        if (size == capacity)
        {
            data = (uint)(*(int*)list);
            if (!((uint)t < data) && !((uint)t >= (uint)(capacity * 4 + (int)data)))
            {
                ThrowHResult(-2147467259);
            }

            if (capacity == 0)
            {
                newCapacity = 1;
            }
            else
            {
                newCapacity = size << 1;
                if (newCapacity < 0 || (uint)newCapacity > 536870911u)
                {
                    return 0;
                }
            }

            newData = (CShortPanel**)_recalloc(data, (uint)newCapacity, 4u);
            if (newData == null)
            {
                return 0;
            }

            *(int*)capacityField = newCapacity;
            *(int*)list = (int)newData;
        }

        index = *(int*)sizeField;
        element = (ATL.PanelPointerList.Wrapper*)(index * 4 + *(int*)list);
        bool constructed = false;
        try
        {
            if (element != null)
            {
                *(int*)element = *(int*)t;
            }

            constructed = true;
        }
        finally
        {
            if (!constructed)
            {
                // DestroyPanelSlot does nothing, so after a failed copy the slot stays as it was
                // and is not counted.
                DestroyPanelSlot(element, (CShortPanel**)(*(int*)list + index * 4));
            }
        }

        *(int*)sizeField += 1;
        return 1;
    }

    /// <summary>
    /// When pv is null, the request goes to QueryPreferencesHostInterface with 0 in its place.
    /// Otherwise a null ppv gets the code the getters above return for a null output, and a usable
    /// ppv is cleared before the other failure code is returned. For a non-null pv no interface is
    /// ever handed out.
    /// </summary>
    internal static unsafe int TryQueryInterface(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = QueryPreferencesHostInterface(0, riid, ppv);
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

    internal static unsafe void ClearHostBinding(PreferencesHostBinding* binding)
    {
    }

    /// <summary>
    /// Just forwards to FreePanelList.
    /// </summary>
    internal static unsafe void ClearPanelList(ATL.PanelPointerList* list)
    {
        FreePanelList(list);
    }

    internal static unsafe void DestroyPanelSlot(void* slot, CShortPanel** element)
    {
    }

    /// <summary>
    /// Frees the data block only when one exists, then zeroes the count and capacity so the list
    /// reads as empty. A second call finds data at 0 and only writes the zeros again. The panels
    /// the pointers refer to are not freed here.
    /// </summary>
    internal static unsafe void FreePanelList(ATL.PanelPointerList* list)
    {
        uint data = (uint)(*(int*)list);
        if (data != 0)
        {
            free(data);
            *(int*)list = 0;
        }

        *(int*)((nint)list + 4) = 0;
        *(int*)((nint)list + 8) = 0;
    }

    /// <summary>
    /// True only when the category pointer at offset 4 of the code is category and the value at
    /// offset 0 equals _Errval. The same number under another category does not match.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsErrorCode(std.error_category* category, std.error_code* _Code, int _Errval)
    {
        int matches;
        if ((byte)(((nint)category == *(int*)((nint)_Code + 4)) ? 1 : 0) != 0 && *(int*)_Code == _Errval)
        {
            matches = 1;
        }
        else
        {
            matches = 0;
        }

        return (byte)matches != 0;
    }

    /// <summary>
    /// Compares both fields, the category at offset 4 first and then the value at offset 0. Two
    /// conditions match only when both fields are equal.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool IsSameCondition(std.error_condition* condition, std.error_condition* _Right)
    {
        int matches;
        if ((byte)((*(int*)((nint)condition + 4) == *(int*)((nint)_Right + 4)) ? 1 : 0) != 0 && *(int*)condition == *(int*)_Right)
        {
            matches = 1;
        }
        else
        {
            matches = 0;
        }

        return (byte)matches != 0;
    }

    /// <summary>
    /// Writes the value at offset 0 and the category pointer at offset 4, the layout IsErrorCode
    /// and IsSameCondition read. Returns condition for chaining.
    /// </summary>
    internal static unsafe std.error_condition* MakeErrorCondition(std.error_category* category, std.error_condition* condition, int _Errval)
    {
        *(int*)condition = _Errval;
        *(int*)((nint)condition + 4) = (int)category;
        return condition;
    }

    internal static void InitShortcutsPageIid()
    {
        ShortcutsPageIid = IID_IValvaRenUserShortcutsPropertyPage;
    }

    /// <summary>
    /// Subtracts one from eventType and sorts the result. eventType 1, 2 and 6 are always handled;
    /// 3, 4 and 5 are handled only for virtualKey 1 to 6 except 3; any other eventType is not
    /// handled. The unsigned test virtualKey - 1 &lt;= 5 also rejects 0, which wraps to a large
    /// value. So eventType 4 gives true with virtualKey 2 and false with 3 or 0.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static unsafe bool ShouldHandleKeyEvent(CValvaRenUserShortcutsPropertyPage* page, __MIDL___MIDL_itf_GenericTool_0000_0000_0001 eventType,
        uint virtualKey)
    {
        bool result = false;
        switch ((int)eventType - 1)
        {
            case 0:
            case 1:
            case 5:
                result = true;
                break;
            case 2:
            case 3:
            case 4:
                if (virtualKey - 1 <= 5)
                {
                    bool handled;
                    // result is still false at this point, so virtualKey 3 yields false.
                    if (virtualKey == 3)
                    {
                        handled = result;
                    }
                    else
                    {
                        handled = true;
                    }

                    result = handled;
                }

                break;
        }

        return result;
    }

    /// <summary>
    /// Returns 0 without acting when there is no page object or the item is neither copy direction,
    /// and returns 1 after one copy has run. Only the site-to-user copy receives ipUserLoginName,
    /// and opEndDialog is never written.
    /// </summary>
    internal static unsafe int HandleShortcutPressed(tagEShortcutPanelCopyShortcuts iePressedDlgItem, char* ipUserLoginName,
        int* opEndDialog, void* ipUnknownObject)
    {
        if (ipUnknownObject == null)
        {
            return 0;
        }

        switch (iePressedDlgItem)
        {
            case tagEShortcutPanelCopyShortcuts.C_ESCPSiteToUser:
                CopySiteShortcutsToUser((CValvaRenUserShortcutsPropertyPage*)ipUnknownObject, ipUserLoginName);
                break;
            case tagEShortcutPanelCopyShortcuts.C_ESCPUserToSite:
                CopyUserShortcutsToSite((CValvaRenUserShortcutsPropertyPage*)ipUnknownObject);
                break;
            default:
                return 0;
        }

        return 1;
    }

    internal static unsafe char* GetEmptyUserText()
    {
        return null;
    }

    /// <summary>
    /// Stores ipHost in both slots at offsets 8 and 12, as SetHostPointers does for the preferences
    /// binding.
    /// </summary>
    internal static unsafe void SetShortcutHost(ShortcutHostBinding* binding, void* ipHost)
    {

        *(int*)((nint)binding + 8) = (int)ipHost;
        *(int*)((nint)binding + 12) = (int)ipHost;

    }

    internal static unsafe void ClearShortcutHost(ShortcutHostBinding* binding)
    {
    }

    /// <summary>
    /// Same rule as TryQueryInterface, with the shortcuts host query used when pv is null.
    /// </summary>
    internal static unsafe int TryQueryShortcutInterface(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = QueryShortcutsHostInterface(0, riid, ppv);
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

    internal static unsafe void DisposeShortcutHost(ShortcutHostBinding* binding)
    {
    }

    /// <summary>
    /// Rejects counts above int.MaxValue before the cast to int, which would otherwise turn
    /// 2147483648 into a negative length. A count of 0 gives an empty string.
    /// </summary>
    internal static unsafe System.String CreateStringFromChars(char* _src, uint _count)
    {
        if (_count > int.MaxValue)
        {
            throw new System.ArgumentOutOfRangeException("Size of string exceeds INT_MAX.");
        }

        return new System.String(_src, 0, (int)_count);
    }

    internal static unsafe int GetSiteToolStatus(CValvarenSiteShortcutsTool* tool)
    {
        return 0;
    }

    internal static unsafe void InitSiteShortcutsTool(CValvarenSiteShortcutsTool* tool)
    {
    }

    internal static unsafe void ResetSiteShortcutsTool(CValvarenSiteShortcutsTool* tool)
    {
    }

    internal static unsafe void DestroySiteShortcutsBase(SiteShortcutsBase* window)
    {
        DestroySiteShortcutsWindowBase((ATL.SiteShortcutsWindowBase*)window);
    }

    internal static void InitSiteToolIid()
    {
        SiteToolIid = IID_IValvarenSiteShortcutsTool;
    }

    /// <summary>
    /// Reports zero mappings and leaves oppMapEntry unwritten.
    /// </summary>
    internal static unsafe int GetSiteMappingCount(CValvarenSiteShortcutsTool* tool, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *(int*)opnMappingSize = 0;
        return 0;
    }

    internal static unsafe int IsSiteToolActive(CValvarenSiteShortcutsTool* tool)
    {
        return 0;
    }

    /// <summary>
    /// Writes 0, so the site tool reports not permanently active.
    /// </summary>
    internal static unsafe int IsSiteToolPermanent(CValvarenSiteShortcutsTool* tool, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }

    internal static unsafe int GetSiteToolMenu(CValvarenSiteShortcutsTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        return 0;
    }

    /// <summary>
    /// Reports no controllers and a null array, yet returns 1, unlike the 0 most members here
    /// return.
    /// </summary>
    internal static unsafe int GetSiteControllerGuids(CValvarenSiteShortcutsTool* tool, int* opnCount, _GUID** oppstControllersGUIDArray)
    {
        *opnCount = 0;
        *(int*)oppstControllersGUIDArray = 0;
        return 1;
    }

    internal static unsafe char* GetEmptyShortcutText()
    {
        return null;
    }

    internal static unsafe void DisposeShortcutWindowState(ShortcutWindowState* state)
    {
    }

    internal static unsafe int GetShortcutWindowStatus(ShortcutWindowState* state)
    {
        return 0;
    }

    /// <summary>
    /// Releases in a fixed order: resets the handle slot at 48 to zero, releases the handle at 44
    /// using the owner value at 40, releases the resource slot at 52 against the same owner, then
    /// destroys the cursor at 60. The preferences and user-shortcuts versions below use the same
    /// offsets and order.
    /// </summary>
    internal static unsafe void ReleaseShortcutResources(ShortcutWindowState* state)
    {
        ResetHandleSlot((ATL.HandleSlot*)((nint)state + 48), (nint)0);
        ShortcutWindowState* owner = (ShortcutWindowState*)((nint)state + 40);
        ReleaseOwnedHandle((ATL.OwnedHandle*)((nint)state + 44), *(int*)owner);
        ReleaseResourceSlot((ATL.ResourceSlot*)((nint)state + 52), (ATL.ResourceOwner*)owner);
        DestroyCursor(*(int*)((nint)state + 60));
    }

    /// <summary>
    /// Same query rule as TryQueryInterface, with the shortcut window query used when pv is null.
    /// </summary>
    internal static unsafe int TryQueryShortcutWindow(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = QueryShortcutWindowInterface(0, riid, ppv);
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
    /// Registers ExitHandlerA through _atexit_m so it runs at module shutdown; RegisterExitHandlerB
    /// does the same for ExitHandlerB.
    /// </summary>
    internal static unsafe void RegisterExitHandlerA()
    {
        _atexit_m(&ExitHandlerA);
    }

    internal static unsafe void RegisterExitHandlerB()
    {
        _atexit_m(&ExitHandlerB);
    }

    internal static unsafe int GetPreferencesToolStatus(CValvaRenUserPreferencesTool* tool)
    {
        return 0;
    }

    internal static unsafe void ResetPreferencesTool(CValvaRenUserPreferencesTool* tool)
    {
    }

    internal static unsafe void DisposePreferencesTool(CValvaRenUserPreferencesTool* tool)
    {
    }

    internal static unsafe void DestroyPreferencesBase(PreferencesBase* window)
    {
        DestroyPreferencesWindowBase((ATL.PreferencesWindowBase*)window);
    }

    internal static void InitPreferencesToolIid()
    {
        PreferencesToolIid = IID_IValvaRenUserPreferencesTool;
    }

    internal static unsafe int GetPreferencesToolFlags(CValvaRenUserPreferencesTool* tool)
    {
        return 0;
    }

    /// <summary>
    /// Writes 1, so this tool reports permanently active, unlike the site and user shortcut tools,
    /// which write 0.
    /// </summary>
    internal static unsafe int IsPreferencesPermanent(CValvaRenUserPreferencesTool* tool, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 1;
        return 0;
    }

    internal static unsafe int GetPreferencesToolMenu(CValvaRenUserPreferencesTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        return 0;
    }

    /// <summary>
    /// The character pointer is preceded by a 16-byte header. When the header value at offset 12 is
    /// above 1, ForkStringBuffer is called with the header field at offset 4 before a pointer is
    /// returned. text is read again afterwards, so any new buffer the fork installs is what the
    /// caller gets.
    /// </summary>
    internal static unsafe char* GetStringBuffer2(ATL.StringBuffer* text)
    {
        ATL.CStringData* stringData = (ATL.CStringData*)((nint)(*(int*)text) - 16);
        if ((byte)((*(int*)((nint)stringData + 12) > 1) ? 1 : 0) != 0)
        {
            ForkStringBuffer(text, *(int*)((nint)stringData + 4));
        }

        return (char*)*(int*)text;
    }

    internal static unsafe char* GetEmptyBstr()
    {
        return null;
    }

    internal static unsafe void ResetPreferencesWindow(PreferencesWindowState* state)
    {
    }

    internal static unsafe int GetPreferencesWindowStatus(PreferencesWindowState* state)
    {
        return 0;
    }

    /// <summary>
    /// Same release order and offsets as ReleaseShortcutResources.
    /// </summary>
    internal static unsafe void ReleasePreferencesResources(PreferencesWindowState* state)
    {
        ResetHandleSlot((ATL.HandleSlot*)((nint)state + 48), (nint)0);
        PreferencesWindowState* owner = (PreferencesWindowState*)((nint)state + 40);
        ReleaseOwnedHandle((ATL.OwnedHandle*)((nint)state + 44), *(int*)owner);
        ReleaseResourceSlot((ATL.ResourceSlot*)((nint)state + 52), (ATL.ResourceOwner*)owner);
        DestroyCursor(*(int*)((nint)state + 60));
    }

    /// <summary>
    /// Same query rule as TryQueryInterface, with the preferences window query used when pv is
    /// null.
    /// </summary>
    internal static unsafe int TryQueryPreferencesInterface(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = QueryPreferencesWindowInterface(0, riid, ppv);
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

    internal static unsafe int GetUserShortcutsStatus(CValvarenUserShortcutsTool* tool)
    {
        return 0;
    }

    internal static unsafe void ResetUserShortcutsTool(CValvarenUserShortcutsTool* tool)
    {
    }

    internal static unsafe void DisposeUserShortcutsTool(CValvarenUserShortcutsTool* tool)
    {
    }

    internal static void InitUserShortcutsIid()
    {
        UserShortcutsIid = IID_IValvarenUserShortcutsTool;
    }

    /// <summary>
    /// Reports zero mappings and returns 0, like GetSiteMappingCount.
    /// </summary>
    internal static unsafe int GetUserMappingCount(CValvarenUserShortcutsTool* tool, uint* opnMappingSize, tagSValvaRenMappingEntry** oppMapEntry)
    {
        *(int*)opnMappingSize = 0;
        return 0;
    }

    internal static unsafe int IsUserShortcutsActive(CValvarenUserShortcutsTool* tool)
    {
        return 0;
    }

    /// <summary>
    /// Writes 0, like the site tool.
    /// </summary>
    internal static unsafe int IsUserShortcutsPermanent(CValvarenUserShortcutsTool* tool, byte* opbIsPermanentActive)
    {
        *(sbyte*)opbIsPermanentActive = 0;
        return 0;
    }

    internal static unsafe int GetUserShortcutsMenu(CValvarenUserShortcutsTool* tool, IUnknown* ipInterfaceCommand, SValvaRenMenuInfo** ppstToolMenuInfo)
    {
        return 0;
    }

    /// <summary>
    /// Returns 1 with no controllers and a null array, like GetSiteControllerGuids.
    /// </summary>
    internal static unsafe int GetUserControllerGuids(CValvarenUserShortcutsTool* tool, int* opnCount, _GUID** oppstControllersGUIDArray)
    {
        *opnCount = 0;
        *(int*)oppstControllersGUIDArray = 0;
        return 1;
    }

    internal static unsafe char* GetEmptyTextKey()
    {
        return null;
    }

    internal static unsafe void ResetUserShortcutsWindow(UserShortcutsWindowState* state)
    {
    }

    internal static unsafe int GetUserShortcutsWindowStatus(UserShortcutsWindowState* state)
    {
        return 0;
    }

    /// <summary>
    /// Same release order and offsets as ReleaseShortcutResources.
    /// </summary>
    internal static unsafe void ReleaseUserShortcutsResources(UserShortcutsWindowState* state)
    {
        ResetHandleSlot((ATL.HandleSlot*)((nint)state + 48), (nint)0);
        UserShortcutsWindowState* owner = (UserShortcutsWindowState*)((nint)state + 40);
        ReleaseOwnedHandle((ATL.OwnedHandle*)((nint)state + 44), *(int*)owner);
        ReleaseResourceSlot((ATL.ResourceSlot*)((nint)state + 52), (ATL.ResourceOwner*)owner);
        DestroyCursor(*(int*)((nint)state + 60));
    }

    /// <summary>
    /// Same query rule, with the user-shortcuts window query used when pv is null.
    /// </summary>
    internal static unsafe int TryQueryUserShortcutsInterface(void* pv, _GUID* riid, void** ppv)
    {
        int result;
        if (pv == null)
        {
            result = QueryUserShortcutsWindowInterface(0, riid, ppv);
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
    /// Tries the known axis layouts in a fixed order and returns the first match; identity is
    /// tested between C and D. Every test uses the matrix == operator, and a matrix that none of
    /// them accepts yields Unknown.
    /// </summary>
    internal static tagEDPEVROrientationOptions ClassifyOrientation(Valvaren.Hrs.Matrix44 orientation)
    {
        if (IsOrientationBasisA(orientation))
        {
            return tagEDPEVROrientationOptions.C_EDPEVROrientationTopToBottomRightFront;
        }

        if (IsOrientationBasisB(orientation))
        {
            return tagEDPEVROrientationOptions.C_EDPEVROOrientationTopToBottomLeftBack;
        }

        if (IsOrientationBasisC(orientation))
        {
            return tagEDPEVROrientationOptions.C_EDPEVROOrientationTopToBottomRearRight;
        }

        if (orientation == Valvaren.Hrs.Matrix44.Identity)
        {
            return tagEDPEVROrientationOptions.C_EDPEVROrientationTopToBottomFrontLeft;
        }

        if (IsOrientationBasisD(orientation))
        {
            return tagEDPEVROrientationOptions.C_EDPEVROOrientationTopToBottomRearLeft;
        }

        tagEDPEVROrientationOptions result;
        if (!IsOrientationBasisE(orientation))
        {
            result = tagEDPEVROrientationOptions.C_EDPEVROrientationUnknown;
        }
        else
        {
            result = tagEDPEVROrientationOptions.C_EDPEVROrientationTopToBottomFrontRight;
        }

        return result;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOrientationBasisA(Valvaren.Hrs.Matrix44 orientation)
    {
        Valvaren.Hrs.Matrix44 expected;
        Valvaren.Hrs.Vector3 xAxis, yAxis;
        Valvaren.Hrs.Vector3 zAxis = new(0.0, 0.0 - 1.0, 0.0);
        yAxis = new Valvaren.Hrs.Vector3(0.0, 0.0, 1.0);
        xAxis = new Valvaren.Hrs.Vector3(1.0, 0.0, 0.0);
        // The expected matrix comes from three signed unit axes given to LinearCombination in x,
        // y, z order; here they are x = (1,0,0), y = (0,0,1), z = (0,-1,0).
        expected = Valvaren.Hrs.Matrix44.LinearCombination(xAxis, yAxis, zAxis);
        return orientation == expected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOrientationBasisB(Valvaren.Hrs.Matrix44 orientation)
    {
        Valvaren.Hrs.Matrix44 expected;
        Valvaren.Hrs.Vector3 xAxis, yAxis;
        Valvaren.Hrs.Vector3 zAxis = new(0.0, 0.0 - 1.0, 0.0);
        yAxis = new Valvaren.Hrs.Vector3(0.0, 0.0, 0.0 - 1.0);
        xAxis = new Valvaren.Hrs.Vector3(0.0 - 1.0, 0.0, 0.0);
        // Layout B takes A's axes with x and y negated and keeps z = (0,-1,0).
        expected = Valvaren.Hrs.Matrix44.LinearCombination(xAxis, yAxis, zAxis);
        return orientation == expected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOrientationBasisC(Valvaren.Hrs.Matrix44 orientation)
    {
        Valvaren.Hrs.Matrix44 expected;
        Valvaren.Hrs.Vector3 xAxis, yAxis;
        Valvaren.Hrs.Vector3 zAxis = new(0.0, 0.0, 0.0 - 1.0);
        yAxis = new Valvaren.Hrs.Vector3(0.0, 0.0 - 1.0, 0.0);
        xAxis = new Valvaren.Hrs.Vector3(1.0, 0.0, 0.0);
        // Layout C keeps A's x but uses (0,-1,0) for y and (0,0,-1) for z.
        expected = Valvaren.Hrs.Matrix44.LinearCombination(xAxis, yAxis, zAxis);
        return orientation == expected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOrientationBasisD(Valvaren.Hrs.Matrix44 orientation)
    {
        Valvaren.Hrs.Matrix44 expected;
        Valvaren.Hrs.Vector3 xAxis, yAxis;
        Valvaren.Hrs.Vector3 zAxis = new(0.0, 0.0 - 1.0, 0.0);
        yAxis = new Valvaren.Hrs.Vector3(0.0 - 1.0, 0.0, 0.0);
        xAxis = new Valvaren.Hrs.Vector3(0.0, 0.0, 1.0);
        // Layout D shares A's z. E below shares it too and negates both of D's x and y.
        expected = Valvaren.Hrs.Matrix44.LinearCombination(xAxis, yAxis, zAxis);
        return orientation == expected;
    }

    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsOrientationBasisE(Valvaren.Hrs.Matrix44 orientation)
    {
        Valvaren.Hrs.Matrix44 expected;
        Valvaren.Hrs.Vector3 xAxis, yAxis;
        Valvaren.Hrs.Vector3 zAxis = new(0.0, 0.0 - 1.0, 0.0);
        yAxis = new Valvaren.Hrs.Vector3(1.0, 0.0, 0.0);
        xAxis = new Valvaren.Hrs.Vector3(0.0, 0.0, 0.0 - 1.0);
        expected = Valvaren.Hrs.Matrix44.LinearCombination(xAxis, yAxis, zAxis);
        return orientation == expected;
    }

    /// <summary>
    /// A reason of uint.MaxValue means none is recorded yet, and that counts as normal. A recorded
    /// reason is normal only when it is neither 1 nor 0, so 2 gives true and 1 or 0 give false.
    /// </summary>
    [return: MarshalAs(UnmanagedType.U1)]
    internal static bool IsNativeLoadReasonNormal()
    {
        int reasonKnown;
        if (__native_dllmain_reason == uint.MaxValue)
        {
            reasonKnown = 0;
        }
        else
        {
            reasonKnown = 1;
        }

        if ((byte)reasonKnown == 0)
        {
            return true;
        }

        int isNormal;
        if ((byte)((__native_dllmain_reason == 1) ? 1 : 0) == 0 && (byte)((__native_dllmain_reason == 0) ? 1 : 0) == 0)
        {
            isNormal = 1;
        }
        else
        {
            isNormal = 0;
        }

        return (byte)isNormal != 0;
    }

    /// <summary>
    /// Always throws, passing a fixed message and both exceptions to the new exception.
    /// </summary>
    internal static void ThrowNestedModuleLoadException(System.Exception innerException, System.Exception nestedException)
    {
        throw new d.ModuleLoadExceptionHandlerException("A nested exception occurred after the primary exception that caused the C++ module to fail to load.\n", innerException, nestedException);
    }

    /// <summary>
    /// Both overloads always throw a ModuleLoadException with the given message; the second also
    /// carries innerException.
    /// </summary>
    internal static void ThrowModuleLoadException(string errorMessage)
    {
        throw new d.ModuleLoadException(errorMessage);
    }

    internal static void ThrowModuleLoadException(string errorMessage, System.Exception innerException)
    {
        throw new d.ModuleLoadException(errorMessage, innerException);
    }
}
