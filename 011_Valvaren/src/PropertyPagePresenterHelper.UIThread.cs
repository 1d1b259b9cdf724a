using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.ComponentModel;
using System.Runtime.InteropServices;
using Spring.Context.Support;
using Valvaren.Hrs.UILogic;

/// <summary>
/// The UI-thread halves that the dialog's calls lead to: the managed pages' presenters, their
/// entries in the dialog, the page window of an opened panel, the new-preference notice, and the
/// messages posted back to the native dialog.
/// </summary>
internal partial class PropertyPagePresenterHelper
{
    /// <summary>
    /// The managed pages follow the native ones: the MPR page's presenter at index, the SPR page's
    /// after it. The presenters are the ones 029's UIFactory names by their interfaces.
    /// </summary>
    private void
    AddManagedProviders(int index)
    {
        _propertyPagePresenters[index] = UIFactory.Get<IPresenterMprSettings>();
        _propertyPagePresenters[index + 1] = UIFactory.Get<IPresenterSprSettings>();
    }

    /// <summary>
    /// Gives the dialog one entry for each managed page, in index order, named by its presenter.
    /// </summary>
    private unsafe void
    AddManagedEntry()
    {
        foreach (KeyValuePair<int, IPropertyPagePresenter> propertyPagePresenter in _propertyPagePresenters.OrderBy(entry => entry.Key))
        {
            fixed (char* pName = propertyPagePresenter.Value.Name)
            {
                _pDialogBox->AddManagedPanelEntry(pName, propertyPagePresenter.Key);
            }
        }
    }

    /// <summary>
    /// Builds the page of the presenter at index from the object definitions in
    /// factoryConfigLocation: its id is the presenter's class name, and the presenter is given to it
    /// as "PropertyPagePresenter". The page is hosted in a child window that fills the dialog's
    /// panel container; WindowHook gets its messages until the panel is closed.
    /// </summary>
    private unsafe void
    OpenManagedPanel(string factoryConfigLocation, int index)
    {
        IPropertyPagePresenter propertyPagePresenter = _propertyPagePresenters[index];

        StaticApplicationContext presenterContext = new StaticApplicationContext();
        presenterContext.ObjectFactory.RegisterSingleton("PropertyPagePresenter", propertyPagePresenter);
        XmlApplicationContext propertyPages = new XmlApplicationContext(true, presenterContext, factoryConfigLocation);
        UIElement propertyPage = (UIElement)propertyPages.GetObject(propertyPagePresenter.GetType().Name);

        IntPtr hwndPanelContainer = new IntPtr(_pDialogBox->get_PanelContainerWindow());
        RECT client;
        GetClientRect(hwndPanelContainer, out client);

        HwndSourceParameters parameters = new HwndSourceParameters("ManagedPropertyPage", client.Right - client.Left, client.Bottom - client.Top);
        parameters.ParentWindow = hwndPanelContainer;
        parameters.WindowStyle = WS_CHILD | WS_VISIBLE;
        _managedPropertyPageSource = new HwndSource(parameters);
        _managedPropertyPageSource.RootVisual = propertyPage;

        _hWndSourceHook = new HwndSourceHook(WindowHook);
        _managedPropertyPageSource.AddHook(_hWndSourceHook);

        propertyPagePresenter.PropertyChanged += new PropertyChangedEventHandler(PropertyChanged);

        HandleScaleChildWindow();
    }

    /// <summary>
    /// Shows the new-preference notice with the dialog's texts and keeps the answers for
    /// ShowPreferenceNotification, which reads them once this returns.
    /// </summary>
    private unsafe void
    ShowPreferenceNotificationOnSTA(object[] args)
    {
        bool doNotShowAgain;
        _bDoShowNewPrefrencePanel = ShowNewPreferenceHandler.ShowWarningDialog(
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_CAPTION)),
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_MESSAGE1)),
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_MESSAGE2)),
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_CHECKBOX)),
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_OK)),
            new string(Module1.GetPreferenceNotificationText(_parent, PREFERENCE_NOTIFICATION_CANCEL)),
            out doNotShowAgain);
        _bDoNotShowAgain = doNotShowAgain;
    }

    private unsafe void
    PostMessageToDialogBox(int msg, IntPtr wParam, IntPtr lParam)
    {
        PostMessage(new IntPtr(_pDialogBox->get_DialogWindow()), msg, wParam, lParam);
    }

    private unsafe void
    PostMessageToPanelContainer(int msg, IntPtr wParam, IntPtr lParam)
    {
        PostMessage(new IntPtr(_pDialogBox->get_PanelContainerWindow()), msg, wParam, lParam);
    }

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool PostMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

    [DllImport("user32.dll")]
    [return: MarshalAs(UnmanagedType.Bool)]
    private static extern bool GetClientRect(IntPtr hWnd, out RECT lpRect);

    [StructLayout(LayoutKind.Sequential)]
    private struct RECT
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;
    }

    private const int WS_CHILD = 0x40000000;
    private const int WS_VISIBLE = 0x10000000;

    /// <summary>
    /// The texts of the new-preference notice, by the number the dialog controller knows them by.
    /// </summary>
    private const int PREFERENCE_NOTIFICATION_CAPTION = 0;
    private const int PREFERENCE_NOTIFICATION_MESSAGE1 = 1;
    private const int PREFERENCE_NOTIFICATION_MESSAGE2 = 2;
    private const int PREFERENCE_NOTIFICATION_CHECKBOX = 3;
    private const int PREFERENCE_NOTIFICATION_OK = 4;
    private const int PREFERENCE_NOTIFICATION_CANCEL = 5;
}
