/*
 * Registers a window's native handle with UIHelpers according to its HrsWindowMode, driven by the
 * window's own events. Modeless windows register as modeless once their handle exists and
 * unregister on Closing. PseudoModal windows register as modal while visible and unregister when
 * hidden or closing. The _registeredAsModal flag records the last modal state sent, so
 * RegisterAsModal forwards only real changes.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using Valvaren.Hrs.UIIntegration;

namespace Valvaren.Hrs.UI
{
    public class HrsWindowModeInterop
    {
        private bool _registeredAsModal;

        public HrsWindowModeInterop(Window window, HrsWindowMode hrsWindowMode)
        {
            // The handlers must be attached before SourceInitialized can fire, so a window that is
            // already initialized is rejected.
            if (window.IsInitialized)
            {
                throw new InvalidOperationException(
                    "HrsWindowModeInterop created before window initialization. Should be created only before initialization");
            }

            window.ShowInTaskbar = false;
            window.SourceInitialized += delegate
                {
                    // Only Modeless windows act here; PseudoModal registration follows visibility
                    // instead.
                    if (hrsWindowMode != HrsWindowMode.Modeless)
                    {
                        return;
                    }

                    var windowInterop = new WindowInteropHelper(window);
                    UIHelpers.RegisterWindowAsModless(windowInterop.Handle, true);
                };

            window.Closing += (s, e) =>
                {
                    var windowInterop = new WindowInteropHelper(window);
                    if (hrsWindowMode == HrsWindowMode.Modeless)
                    {
                        UIHelpers.RegisterWindowAsModless(windowInterop.Handle, false);
                    }
                    else if (hrsWindowMode == HrsWindowMode.PseudoModal)
                    {
                        RegisterAsModal(windowInterop.Handle, false);
                    }
                };

            window.IsVisibleChanged += (s, e) =>
                {
                    if (hrsWindowMode != HrsWindowMode.PseudoModal)
                    {
                        return;
                    }

                    var windowInterop = new WindowInteropHelper(window);
                    // Hiding then closing a PseudoModal window sends one unregister: hiding passes
                    // false, and the Closing call finds the flag already false.
                    RegisterAsModal(windowInterop.Handle, window.IsVisible);
                }; 
        }

        private void RegisterAsModal(nint handle, bool bRegister)
        {
            if ((bRegister && _registeredAsModal) || (!bRegister && !_registeredAsModal))
            {
                return;
            }

            _registeredAsModal = bRegister;
            UIHelpers.RegisterWindowAsModal(handle, _registeredAsModal);
        }
    }
}
