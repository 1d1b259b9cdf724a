/*
 * Connects a native user-preferences dialog, reached through a raw CUserPreferencesW pointer, to
 * managed property-page presenters kept by integer index and a WPF page hosted in an HwndSource.
 * Each public Try…OnUIThread method returns false until a non-null dialog pointer is set;
 * otherwise it boxes its arguments into an object array and runs a matching private overload
 * synchronously on the application thread, which unpacks them and acts on the presenter at that
 * index. WindowHook turns the page's messages into managed focus moves, rescaling, or messages
 * posted back to the panel container. Presenter changes and saves post a set-active message to the
 * dialog based on the dirty state. _elementWithFocus holds the element focused when focus entered
 * the page, and HandleTab compares against it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using System.Windows.Markup;
using System.Windows.Input;
using System.ComponentModel;
using System.Windows.Interop;
using System.Runtime.InteropServices;
using Valvaren.Hrs.UI;
using Valvaren.Hrs.Input;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.UILogic;
using Valvaren.Hrs.Core;

internal partial class PropertyPagePresenterHelper
{
    /// <summary>
    /// Starts with no dialog pointer, so the Try methods that check _pDialogBox return false until
    /// TrySetDialogBoxPointer is given a non-null pointer.
    /// </summary>
    public unsafe PropertyPagePresenterHelper()
    {
        _pDialogBox = null;
        _propertyPagePresenters = new Dictionary<int, IPropertyPagePresenter>();
    }

    /// <summary>
    /// Unlike the Try methods, this one does not check _pDialogBox. The index is boxed into a
    /// one-element array because FunctionInvoke takes object[], and synchronous mode keeps the
    /// caller waiting until AddManagedProviders has run.
    /// </summary>
    public void
    AddManagedProvidersOnUIThread(int index)
    {
        object[] args = new object[1];
        args[0] = index;

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(AddManagedProviders);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, args);
    }

    /// <summary>
    /// Stores the pointer even when it is null, so passing null turns the Try methods off again;
    /// the result tells the caller whether they will now proceed.
    /// </summary>
    public unsafe bool
    TrySetDialogBoxPointer(CUserPreferencesW* pDialogBox)
    {
        _pDialogBox = pDialogBox;
        return pDialogBox != null;
    }

    public unsafe bool
    TryAddManagedEntryOnUIThread()
    {
        if (null == _pDialogBox)
        {
            return false;
        }

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(AddManagedEntry);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, null);

        return true;
    }

    private void
    AddManagedProviders(object[] args)
    {
        int index = (int)args[0];
        AddManagedProviders(index);
    }

    private void
    AddManagedEntry(object[] args)
    {
        AddManagedEntry();
    }

    /// <summary>
    /// The array order is what OpenManagedPanel(object[]) unpacks: the location string at 0, the
    /// boxed index at 1.
    /// </summary>
    public unsafe bool
    TryOpenManagedPanelOnUIThread(string factoryConfigLocation, int index)
    {
        if (null == _pDialogBox)
        {
            return false;
        }

        object[] args = new object[2];
        args[0] = factoryConfigLocation;
        args[1] = index;

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(OpenManagedPanel);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, args);

        return true;
    }

    private void
    OpenManagedPanel(object[] args)
    {
        string factoryConfigLocation = (string)args[0];
        int index = (int)args[1];
        OpenManagedPanel(factoryConfigLocation, index);
    }

    public unsafe bool
    TryCloseManagedPanelOnUIThread(int index)
    {
        if (null == _pDialogBox)
        {
            return false;
        }

        object[] args = new object[1];
        args[0] = index;

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(CloseManagedPanel);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, args);

        return true;
    }

    /// <summary>
    /// Settles unsaved changes first, then removes the hook before destroying the hosted window,
    /// then clears the cached focus element and unsubscribes. The dictionary indexer throws
    /// KeyNotFoundException for an index with no presenter. The presenter itself stays in the
    /// dictionary.
    /// </summary>
    private unsafe void
    CloseManagedPanel(int index)
    {
        IPropertyPagePresenter propertyPagePresenter = _propertyPagePresenters[index];

        if (propertyPagePresenter.IsDirty)
        {
            // A nonzero value from the dialog means save on close, so a dirty page is saved; zero
            // discards it. A page that is not dirty is neither saved nor discarded.
            if (0 != _pDialogBox->get_SaveSettingOnDialogClose())
            {
                propertyPagePresenter.SaveChanges();
            }
            else
            {
                propertyPagePresenter.DiscardChanges();
            }
        }

        _managedPropertyPageSource.RemoveHook(_hWndSourceHook);
        _hWndSourceHook = null;

        IntPtr hwnd = _managedPropertyPageSource.Handle;
        DestroyWindow(hwnd);
        _elementWithFocus = null;

        // Removing a newly built delegate works because delegate equality compares target and
        // method, so it matches the handler that was added for this same instance.
        propertyPagePresenter.PropertyChanged -= new PropertyChangedEventHandler(PropertyChanged);
    }

    private void
    CloseManagedPanel(object[] args)
    {
        int index = (int)args[0];
        CloseManagedPanel(index);
    }

    public unsafe bool
    TrySaveManagedPanelChangesOnUIThread(int index)
    {
        if (null == _pDialogBox)
        {
            return false;
        }

        object[] args = new object[1];
        args[0] = index;

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(SaveManagedPanelChanges);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, args);

        return true;
    }

    /// <summary>
    /// After SaveChanges, set-active is posted with wParam 0 only if the presenter now reports
    /// clean; if it is still dirty, nothing is posted. The null check covers a null value stored at
    /// the index, while a missing index throws at the lookup.
    /// </summary>
    private void
    SaveManagedPanelChanges(int index)
    {
        IPropertyPagePresenter propertyPagePresenter = _propertyPagePresenters[index];

        if (null != propertyPagePresenter)
        {
            propertyPagePresenter.SaveChanges();

            if (!(propertyPagePresenter.IsDirty))
            {
                PostMessageToDialogBox(USER_PREFS_DIALOG_SET_ACTIVE, new IntPtr(0), new IntPtr(0));
            }
        }
    }

    private void
    SaveManagedPanelChanges(object[] args)
    {
        int index = (int)args[0];
        SaveManagedPanelChanges(index);
    }

    public unsafe bool
    TryDiscardManagedPanelChangesOnUIThread(int index)
    {
        if (null == _pDialogBox)
        {
            return false;
        }

        object[] args = new object[1];
        args[0] = index;

        ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(DiscardManagedPanelChanges);
        ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, args);

        return true;
    }

    public bool
    TryHideManagedPanelOnUIThread(int index)
    {
        return true;
    }

    private void
    DiscardManagedPanelChanges(int index)
    {
        _propertyPagePresenters[index].DiscardChanges();
    }

    /// <summary>
    /// Does the lookup and discard itself instead of calling the int overload; both behave the
    /// same.
    /// </summary>
    private void
    DiscardManagedPanelChanges(object[] args)
    {
        int index = (int)args[0];
        _propertyPagePresenters[index].DiscardChanges();
    }

    /// <summary>
    /// Reacts only to the names MprSettings and SprSettings, compared case-insensitively with the
    /// invariant culture, so "mprsettings" also matches. For a dirty presenter it posts set-active
    /// with wParam 1, the counterpart of the 0 posted after a save that leaves it clean.
    /// </summary>
    private void
    PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
        IPropertyPagePresenter propertyPagePresenter = (IPropertyPagePresenter)sender;
        if (propertyPagePresenter == null)
            return;

        if (0 == String.Compare(e.PropertyName, "MprSettings", StringComparison.InvariantCultureIgnoreCase)
            || 0 == String.Compare(e.PropertyName, "SprSettings", StringComparison.InvariantCultureIgnoreCase))
        {
            if (true == propertyPagePresenter.IsDirty)
            {
                PostMessageToDialogBox(USER_PREFS_DIALOG_SET_ACTIVE, new IntPtr(1), new IntPtr(0));
            }
        }
    }

    private void
    PostSetActiveButtonMessageToDialogBox(int bActivate)
    {
        PostMessageToDialogBox(USER_PREFS_DIALOG_SET_ACTIVE, new IntPtr(bActivate), new IntPtr(0));
    }

    /// <summary>
    /// Next maps to FOCUS_NEXT_ITEM and every other direction to FOCUS_PREVIOUS_ITEM.
    /// </summary>
    private void
    PostTabFromManagedPanelMessageToDialogBox(FocusNavigationDirection focusNavigationDirection)
    {
        tab_EValvaRenTabFromManagedPanelItem tbFromManagedPanelItem = FocusNavigationDirection.Next == focusNavigationDirection ? tab_EValvaRenTabFromManagedPanelItem.FOCUS_NEXT_ITEM : tab_EValvaRenTabFromManagedPanelItem.FOCUS_PREVIOUS_ITEM;
        PostMessageToPanelContainer(USER_PREFS_DIALOG_TAB_FROM_MANAGED_PANEL, new IntPtr((int)tbFromManagedPanelItem), new IntPtr(0));
    }

    /// <summary>
    /// Always returns IntPtr.Zero; only the handled flag differs, telling HwndSource whether to
    /// stop further processing of the message.
    /// </summary>
    private IntPtr
    WindowHook(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
    {
        switch (msg)
        {
        case USER_PREFS_DIALOG_PANEL_TAB_AT_EDGE:
            // wParam 0 (VK_TAB_FIRST_ELEMENT) enters the page at its first element; any other
            // value enters at its last.
            if (VK_TAB_FIRST_ELEMENT == wParam.ToInt32())
            {
                HandleTab(FocusNavigationDirection.First);
            }
            else
            {
                HandleTab(FocusNavigationDirection.Last);
            }
            handled = true;
            break;

        case WM_KEYDOWN:
            if (VK_ESCAPE == wParam.ToInt32())
            {
                // Escape is forwarded to the container with its original wParam and lParam, and
                // handled stays false so the key is still processed normally.
                PostMessageToPanelContainer(USER_PREFS_DIALOG_CANCEL, wParam, lParam);

                handled = false;
            }
            else if (VK_TAB == wParam.ToInt32())
            {
                // GetKeyState returns a negative value while the key is held down, so Shift+Tab
                // moves to the previous element.
                if (GetKeyState(VK_SHIFT) < 0)
                {
                    HandleTab(FocusNavigationDirection.Previous);
                }
                else
                {
                    HandleTab(FocusNavigationDirection.Next);
                }
                handled = true;
            }
            break;

        case USER_PREFS_DIALOG_REORIENT:
            HandleScaleChildWindow();
            handled = true;
            break;
        }

        return IntPtr.Zero;
    }

    /// <summary>
    /// First/Last first tabs into the hosted source, then moves from the focused element to the
    /// requested end and records it. Next/Previous does nothing when nothing is focused. If
    /// MoveFocus fails, focus has left the page, so the container is told to move to its next or
    /// previous item. If focus lands back on the recorded entry element, the page has been cycled
    /// through, and the container is told the same.
    /// </summary>
    private void HandleTab(FocusNavigationDirection focusNavigationDirection)
    {
        TraversalRequest traversalRequest = new TraversalRequest(focusNavigationDirection);

        switch (focusNavigationDirection)
        {
        case FocusNavigationDirection.First:
        case FocusNavigationDirection.Last:
            {
                ((IKeyboardInputSink)(_managedPropertyPageSource)).TabInto(traversalRequest);
                UIElement element = (UIElement)Keyboard.FocusedElement;

                if (null != element)
                {
                    element.MoveFocus(traversalRequest);
                }

                _elementWithFocus = (UIElement)Keyboard.FocusedElement;
            }
            break;

        case FocusNavigationDirection.Next:
        case FocusNavigationDirection.Previous:
            {
                UIElement element = (UIElement)Keyboard.FocusedElement;
                if (null == element)
                {
                    break;
                }

                if (!(element.MoveFocus(traversalRequest)))
                {
                    tab_EValvaRenTabFromManagedPanelItem tabFromManagedPanelItem = FocusNavigationDirection.Next == focusNavigationDirection ? tab_EValvaRenTabFromManagedPanelItem.FOCUS_NEXT_ITEM : tab_EValvaRenTabFromManagedPanelItem.FOCUS_PREVIOUS_ITEM;
                    PostMessageToPanelContainer(USER_PREFS_DIALOG_TAB_FROM_MANAGED_PANEL, new IntPtr((int)tabFromManagedPanelItem), new IntPtr(0));
                    break;
                }

                UIElement elementAfterMoveFocus = (UIElement)Keyboard.FocusedElement;

                if (elementAfterMoveFocus.Equals(_elementWithFocus))
                {
                    tab_EValvaRenTabFromManagedPanelItem tabFromManagedPanelItem = FocusNavigationDirection.Next == focusNavigationDirection ? tab_EValvaRenTabFromManagedPanelItem.FOCUS_NEXT_ITEM : tab_EValvaRenTabFromManagedPanelItem.FOCUS_PREVIOUS_ITEM;
                    PostMessageToPanelContainer(USER_PREFS_DIALOG_TAB_FROM_MANAGED_PANEL, new IntPtr((int)tabFromManagedPanelItem), new IntPtr(0));
                }
            }
            break;
        }
    }

    /// <summary>
    /// Scales only when the root visual is a FrameworkElement; any other root is left as it is.
    /// </summary>
    private void
    HandleScaleChildWindow()
    {
        FrameworkElement frameworkElement = _managedPropertyPageSource.RootVisual as FrameworkElement;

        if (null != frameworkElement)
        {
            ScalingHelper helper = new ScalingHelper();
            helper.Scale(frameworkElement);
        }
    }

    /// <summary>
    /// With a focused element, moves from it to the first element; with none, tabs into the source
    /// and then moves to the first element. Either way the result is recorded for HandleTab's cycle
    /// check.
    /// </summary>
    public void
    SetFocusToFirstFocusableElement()
    {
        UIElement element = (UIElement)Keyboard.FocusedElement;
        TraversalRequest traversalRequest = new TraversalRequest(FocusNavigationDirection.First);

        if (null != element)
        {
            element.MoveFocus(traversalRequest);
        }
        else
        {
            ((IKeyboardInputSink)(_managedPropertyPageSource)).TabInto(traversalRequest);

            UIElement firstElement = (UIElement)Keyboard.FocusedElement;
            if (null != firstElement)
            {
                firstElement.MoveFocus(traversalRequest);
            }
        }

        _elementWithFocus = (UIElement)Keyboard.FocusedElement;
    }

    public virtual UIElement PropertyPage
    {
        get
        {
            return (UIElement)_managedPropertyPageSource.RootVisual;
        }
    }

    /// <summary>
    /// A null args array leaves both strings null, and they are passed on as null.
    /// </summary>
    private void ShowValvarenLogoDialogOnUIThread(object[] args)
    {
        string ufdPkgsVersion = null, pationUDINumber = null;
        if (null != args)
        {
            ufdPkgsVersion = (string)(args[0]);
            pationUDINumber = (string)(args[1]);
        }
        ValvarenLogoCreator.ShowValvarenLogoDialog(ufdPkgsVersion, pationUDINumber);
    }

    /// <summary>
    /// Copies the null-terminated native strings into managed strings before dispatching, so the
    /// UI-thread call does not read the native buffers; a null pointer becomes a null string.
    /// </summary>
    public unsafe void ShowValvarenLogoDialog(char* bstrVers, char* bstrUDINumber)
    {
        string ufdPkgsVersion = (null != bstrVers) ? new string(bstrVers) : null;
        string pationUDINumber = (null != bstrUDINumber) ? new string(bstrUDINumber) : null;

        object[] functionParam = new object[2];
        if (null != functionParam)
        {
            functionParam[0] = ufdPkgsVersion;
            functionParam[1] = pationUDINumber;

            ApplicationThread.FunctionInvoke f = new ApplicationThread.FunctionInvoke(ShowValvarenLogoDialogOnUIThread);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, f, functionParam);
        }
    }

    /// <summary>
    /// Does nothing and returns false unless both pointers are non-null. Otherwise it stores parent
    /// in _parent, runs ShowPreferenceNotificationOnSTA synchronously, then writes _bDoNotShowAgain
    /// through the output pointer and returns _bDoShowNewPrefrencePanel.
    /// </summary>
    public unsafe bool ShowPreferenceNotification(CValvaRenUserPreferencesDialogController* parent, bool* opDoNotShowAgain)
    {
        if (null != opDoNotShowAgain && null != parent)
        {
            _parent = parent;
            ApplicationThread.FunctionInvoke method = new ApplicationThread.FunctionInvoke(ShowPreferenceNotificationOnSTA);
            ApplicationThread.Execute(ApplicationThread.InvocationMode.Synchronous, DispatcherPriority.Normal, method, null);
            *opDoNotShowAgain = _bDoNotShowAgain;
            return _bDoShowNewPrefrencePanel;
        }
        return false;
    }

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool DestroyWindow(IntPtr hWnd);

    [DllImport("user32.dll")]
    private static extern short GetKeyState(int nVirtKey);

    /// <summary>
    /// Standard Win32 message and virtual-key codes. VK_TAB_FIRST_ELEMENT is the wParam value of an
    /// edge-tab message that asks for the first element.
    /// </summary>
    private const int WM_KEYDOWN = 0x0100;
    private const int VK_TAB = 0x09;
    private const int VK_SHIFT = 0x10;
    private const int VK_ESCAPE = 0x1B;
    private const int VK_TAB_FIRST_ELEMENT = 0;

    /// <summary>
    /// Private message ids. They are posted to the dialog or container and matched in WindowHook,
    /// so each value has to match the one the window on the other side uses.
    /// </summary>
    private const int USER_PREFS_DIALOG_CANCEL = 1746;
    private const int USER_PREFS_DIALOG_REORIENT = 1749;
    private const int USER_PREFS_DIALOG_SET_ACTIVE = 1754;
    private const int USER_PREFS_DIALOG_PANEL_TAB_AT_EDGE = 1755;
    private const int USER_PREFS_DIALOG_TAB_FROM_MANAGED_PANEL = 1756;

    /// <summary>
    /// A null _pDialogBox makes the Try methods return false without dispatching.
    /// </summary>
    private unsafe CUserPreferencesW*                       _pDialogBox;
    private HwndSource                                      _managedPropertyPageSource;
    private HwndSourceHook                                  _hWndSourceHook;
    private UIElement                                       _elementWithFocus;
    /// <summary>
    /// Keyed by panel index; every panel operation looks up its presenter here with the caller's
    /// index.
    /// </summary>
    private Dictionary<int, IPropertyPagePresenter>         _propertyPagePresenters;

    private unsafe CValvaRenUserPreferencesDialogController*     _parent;
    private bool                                            _bDoShowNewPrefrencePanel;
    private bool                                            _bDoNotShowAgain;
}
