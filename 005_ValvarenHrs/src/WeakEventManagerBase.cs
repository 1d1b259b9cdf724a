/*
 * Base for WPF weak event managers, each keyed by its own type. CurrentManager creates one
 * TManager on first use and registers it, AddListener and RemoveListener route through that
 * instance, and WPF's StartListening and StopListening calls are forwarded to the subclass's
 * ConnectHandler and DisconnectHandler.
 */
using System;
using System.Windows;

namespace Valvaren.Hrs
{
    public abstract class WeakEventManagerBase<TManager, TSource> : WeakEventManager
        where TManager : WeakEventManagerBase<TManager, TSource>, new()
        where TSource: class
    {
        protected override sealed void StartListening(object source)
        {
            // A source that is not a TSource arrives here as null.
            ConnectHandler(source as TSource);
        }

        protected override sealed void StopListening(object source)
        {
            DisconnectHandler(source as TSource);
        }

        /// <summary>
        /// Get the Singleton for this manager
        /// </summary>
        public static TManager CurrentManager
        {
            get
            {
                Type managerType = typeof(TManager);
                TManager manager = GetCurrentManager(managerType) as TManager;
                // The first access creates the manager and stores it with SetCurrentManager, so
                // later accesses get the same instance.
                if (manager == null)
                {
                    manager = new TManager();
                    SetCurrentManager(managerType, manager);
                }
                return manager;
            }
        }

        /// <summary>
        /// Goes through CurrentManager so the manager exists before WPF records the listener.
        /// </summary>
        public static void AddListener(TSource source, IWeakEventListener listener)
        {
            TManager m = CurrentManager;
            m.ProtectedAddListener(source, listener);
        }

        public static void RemoveListener(TSource source, IWeakEventListener listener)
        {
            TManager m = CurrentManager;
            m.ProtectedRemoveListener(source, listener);
        }

        protected abstract void ConnectHandler(TSource source);
        protected abstract void DisconnectHandler(TSource source);
    }
}
