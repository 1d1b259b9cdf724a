/*
 * Lazily creates one process-wide bridge that copies the menu providers and tool id exposed by the
 * command-router interop. The constructor reads CommandRouterInteropProvider.CommandRouterInterop
 * once and fills two dictionaries keyed by provider Id, so later lookups go by Guid rather than by
 * enumeration order. Instance uses double-checked locking on a static lock object, so concurrent
 * first callers build only one bridge.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Media.Effects;
using System.Windows.Media.Media3D;
using System.Windows.Media.TextFormatting;

using Valvaren.Hrs;
using Valvaren.Hrs.Input;

internal class ManagedMenuBridge
{
    public static ManagedMenuBridge Instance()
    {
        // The unlocked check skips the lock once the bridge exists; the second check inside the
        // lock stops two threads that both saw null from each building a bridge.
        if (null == _managedMenuBridge)
        {
            lock (_syncLock)
            {
                if (null == _managedMenuBridge)
                {
                    _managedMenuBridge = new ManagedMenuBridge();
                }
            }
        }

        return _managedMenuBridge;
    }

    private ManagedMenuBridge()
    {
        _toolBarProviders = new Dictionary<Guid, IMenuProvider>();
        _contextMenuProviders = new Dictionary<Guid, KeyValuePair<IMenuProvider, bool>>();

        ICommandRouterInterop commandRouterInterop = CommandRouterInteropProvider.CommandRouterInterop;

        foreach (IMenuProvider menuProvider in commandRouterInterop.ToolBarMenuProviders)
        {
            Guid menuProviderId = menuProvider.Id;
            // Indexer assignment rather than Add, so two providers with the same Id do not throw:
            // the one enumerated last replaces the earlier one.
            _toolBarProviders[menuProviderId] = menuProvider;
        }

        foreach (KeyValuePair<IMenuProvider, bool> menuProvider in commandRouterInterop.ContextMenuProviders)
        {
            Guid menuProviderId = menuProvider.Key.Id;
            // The whole pair is stored, so the bool that comes with each context-menu provider
            // stays next to it under the provider's Id.
            _contextMenuProviders[menuProviderId] = menuProvider;
        }

        Guid toolId = commandRouterInterop.ToolId;
        _toolId = toolId;
    }

    private static readonly object _syncLock = new object();

    private Dictionary<Guid, KeyValuePair<IMenuProvider, bool>>           _contextMenuProviders;
    private Dictionary<Guid, IMenuProvider>                               _toolBarProviders;
    private static ManagedMenuBridge                                      _managedMenuBridge;
    private Guid                                                          _toolId;
}
