// Stands in for 021's native event sinks and receivers (the presentation-element, repository,
// linker, selection and sequence-identifier sinks under their several recovered names) and the
// native functions that make and advise them: a sink keeps its managed target (gcroot) and its
// advise on the source object, and passes the source's events on to the target's interface.
using System;
using System.Collections.ObjectModel;
using System.Runtime.InteropServices;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>What every sink holds: the managed target and the advise (an undo) on its source.</summary>
    internal struct ElementSinkHeader
    {
        public IntPtr Target;
        public IntPtr Advise;
    }

    internal struct NativeElementEventSinkEx { public ElementSinkHeader Header; }
    internal struct NativeElementEventSink { public ElementSinkHeader Header; }
    internal struct CMcKDPRepositoryEventReceiver { public ElementSinkHeader Header; }
    internal struct CMcKDPLinkerExplicitEventReceiver { public ElementSinkHeader Header; }

    /// <summary>021's native functions under their short names (kept apart from the other parts').</summary>
    internal static unsafe class Module1
    {
        internal static ElementSinkHeader* NewSink()
        {
            ElementSinkHeader* sink = (ElementSinkHeader*)Marshal.AllocHGlobal(sizeof(ElementSinkHeader));
            *sink = default(ElementSinkHeader);
            return sink;
        }

        /// <summary>Points the sink at its target and keeps how to undo its advise.</summary>
        internal static void Advise(ElementSinkHeader* sink, object target, System.Action unadvise)
        {
            sink->Target = GCHandle.ToIntPtr(GCHandle.Alloc(target));
            sink->Advise = GCHandle.ToIntPtr(GCHandle.Alloc(unadvise));
        }

        internal static void DeleteSink(ElementSinkHeader* sink)
        {
            if (sink == null)
            {
                return;
            }
            if (sink->Advise != IntPtr.Zero)
            {
                GCHandle advise = GCHandle.FromIntPtr(sink->Advise);
                ((System.Action)advise.Target)();
                advise.Free();
            }
            if (sink->Target != IntPtr.Zero)
            {
                GCHandle.FromIntPtr(sink->Target).Free();
            }
            Marshal.FreeHGlobal(new IntPtr(sink));
        }

        internal static T ServerOf<T>(void* pointer) where T : class
        {
            if (pointer == null)
            {
                return null;
            }
            T server = SAL.ComObject.Server<T>(pointer);
            SAL.ComObject.Release(pointer);
            return server;
        }

        /// <summary>Advises an element's sink: its child and add-on events go to the target.</summary>
        internal static void AdviseElement(ElementSinkHeader* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            HRS.PresentationElement element = ServerOf<HRS.PresentationElement>(source.GetInterface());
            System.Action<HRS.PresentationElement> added = child => WithPointer(child, p => target.ChildAdded(p));
            System.Action<HRS.PresentationElement> removed = child => WithPointer(child, p => target.ChildRemoved(p));
            System.Action<HRS.PresentationElement, HRS.PresentationElement> replaced = (oldChild, newChild) =>
                WithPointer(oldChild, o => WithPointer(newChild, n => target.ChildReplaced(o, n)));
            System.Action<Guid, HRS.PresentationElement> bound = (role, addon) => WithAddonInfo(role, addon, info => target.AddonBound(info));
            System.Action<Guid, HRS.PresentationElement> unbound = (role, addon) => WithAddonInfo(role, addon, info => target.AddonUnbound(info));
            element.ChildAdded += added;
            element.ChildRemoved += removed;
            element.ChildReplaced += replaced;
            element.AddonBound += bound;
            element.AddonUnbound += unbound;
            Advise(sink, target, () =>
            {
                element.ChildAdded -= added;
                element.ChildRemoved -= removed;
                element.ChildReplaced -= replaced;
                element.AddonBound -= bound;
                element.AddonUnbound -= unbound;
            });
            target.Advised();
        }

        internal delegate void ElementCall(HRS.IRenterixPEPresentationElement* element);
        internal delegate void AddonCall(HRS.IRenterixPEAddonEventInfo* info);

        private static void WithPointer(HRS.PresentationElement element, ElementCall call)
        {
            HRS.IRenterixPEPresentationElement* pointer = element == null ? null : HRS.IRenterixPEPresentationElement.Pointer(element);
            try
            {
                call(pointer);
            }
            finally
            {
                SAL.ComObject.Release(pointer);
            }
        }

        private static void WithAddonInfo(Guid role, HRS.PresentationElement addon, AddonCall call)
        {
            WithPointer(addon, pointer =>
            {
                HRS.IRenterixPEAddonEventInfo info;
                info.Role = role;
                info.Addon = pointer;
                call(&info);
            });
        }

        /// <summary>The host's root presentation element, held.</summary>
        internal static msclr.com.SequenceViewport GetPresentationRoot()
        {
            HRS.IRenterixPEPresentationElement* root = HRS.IRenterixPEPresentationElement.Pointer(HRS.PresentationElement.Root);
            msclr.com.SequenceViewport node = new msclr.com.SequenceViewport(root);
            SAL.ComObject.Release(root);
            return node;
        }

        internal static NativeEventHandler* apv()
        {
            return (NativeEventHandler*)NewSink();
        }

        internal static void apw(NativeEventSink* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            AdviseElement(&sink->Header, target, source);
        }

        internal static EventHandlerPointer* bfw()
        {
            return (EventHandlerPointer*)NewSink();
        }

        internal static void bfx(EventSinkPointer* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            AdviseElement(&sink->Header, target, source);
        }
    }
}

namespace Valvaren.Hrs.CliUtils
{
    using Valvaren.Hrs.DisplayProtocolSynchronizer;

    internal struct NativeElementEventsListener { public ElementSinkHeader Header; }
    internal struct NativeRepositoryListener { public ElementSinkHeader Header; }
    internal struct NativeLinkerListener { public ElementSinkHeader Header; }
    internal struct NativeElementListener { public ElementSinkHeader Header; }
    internal struct PresentationElementSink { public ElementSinkHeader Header; }
    internal struct PresentationElementSinkBase { public ElementSinkHeader Header; }
    internal struct PresentationEventSink { public ElementSinkHeader Header; }
    internal struct PresentationEventSinkBase { public ElementSinkHeader Header; }
    internal struct NativeEventHandler { public ElementSinkHeader Header; }
    internal struct NativeEventSink { public ElementSinkHeader Header; }
    internal struct EventHandlerPointer { public ElementSinkHeader Header; }
    internal struct EventSinkPointer { public ElementSinkHeader Header; }
    internal struct CSelectionEventReceiver { public ElementSinkHeader Header; }
    internal struct SelectionEventSink { public ElementSinkHeader Header; }
    internal struct CSequenceIdentifierEventReceiver { public ElementSinkHeader Header; }
    internal struct SequenceIdentifierEventSink { public ElementSinkHeader Header; }

    /// <summary>021's native sink functions as its listeners call them.</summary>
    internal static unsafe class NativeMethods
    {
        public static NativeElementEventSinkEx* CreateElementEventSinkEx() { return (NativeElementEventSinkEx*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static NativeElementEventSink* CreateElementEventSink() { return (NativeElementEventSink*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static CMcKDPRepositoryEventReceiver* CreateRepositoryEventReceiver() { return (CMcKDPRepositoryEventReceiver*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static CMcKDPLinkerExplicitEventReceiver* CreateLinkerExplicitEventReceiver() { return (CMcKDPLinkerExplicitEventReceiver*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static CSelectionEventReceiver* CreateSelectionEventReceiver() { return (CSelectionEventReceiver*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static CSequenceIdentifierEventReceiver* CreateSequenceIdentifierEventReceiver() { return (CSequenceIdentifierEventReceiver*)DisplayProtocolSynchronizer.Module1.NewSink(); }

        public static void InitializeElementEventsListener(NativeElementEventsListener* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            DisplayProtocolSynchronizer.Module1.AdviseElement(&sink->Header, target, source);
        }

        public static void InitializeElementListener(NativeElementListener* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            DisplayProtocolSynchronizer.Module1.AdviseElement(&sink->Header, target, source);
        }

        /// <summary>The repository's child events (its studies) go to the target's Repository_ members.</summary>
        public static void InitializeRepositoryListener(NativeRepositoryListener* sink, IRepositoryEvents target, msclr.com.SequenceViewport source)
        {
            HRS.PresentationElement repository = DisplayProtocolSynchronizer.Module1.ServerOf<HRS.PresentationElement>(source.GetInterface());
            System.Action<HRS.PresentationElement> added = study => Call(study, p => target.Repository_ChildAdded(p));
            System.Action<HRS.PresentationElement> removed = study => Call(study, p => target.Repository_ChildRemoved(p));
            System.Action<HRS.PresentationElement, HRS.PresentationElement> replaced = (oldStudy, newStudy) =>
                Call(oldStudy, o => Call(newStudy, n => target.Repository_ChildReplaced(o, n)));
            repository.ChildAdded += added;
            repository.ChildRemoved += removed;
            repository.ChildReplaced += replaced;
            DisplayProtocolSynchronizer.Module1.Advise(&sink->Header, target, () =>
            {
                repository.ChildAdded -= added;
                repository.ChildRemoved -= removed;
                repository.ChildReplaced -= replaced;
            });
        }

        private static void Call(HRS.PresentationElement element, DisplayProtocolSynchronizer.Module1.ElementCall call)
        {
            HRS.IRenterixPEPresentationElement* pointer = HRS.IRenterixPEPresentationElement.Pointer(element);
            try { call(pointer); } finally { SAL.ComObject.Release(pointer); }
        }

        /// <summary>The linker's scroll requests go to the target.</summary>
        public static void InitializeLinkerListener(NativeLinkerListener* sink, ILinkerExplicitEvents target, msclr.com.ComPointer source)
        {
            LINK.Linker linker = DisplayProtocolSynchronizer.Module1.ServerOf<LINK.Linker>(source.GetInterface());
            System.Action<string, ValueType> scroll = target.PerformScrollToPoint;
            System.Action<string, string, ValueType> mprScroll = target.PerformMPRScroll;
            linker.ScrollToPoint += scroll;
            linker.MprScroll += mprScroll;
            DisplayProtocolSynchronizer.Module1.Advise(&sink->Header, target, () =>
            {
                linker.ScrollToPoint -= scroll;
                linker.MprScroll -= mprScroll;
            });
        }

        /// <summary>The selection control's events go to the target with the elements as held viewports.</summary>
        public static void StartSelectionEventSink(SelectionEventSink* sink, ISelectionEvents target, msclr.com.SelectionControlPtr source)
        {
            DPControl.SelectionControl control = DisplayProtocolSynchronizer.Module1.ServerOf<DPControl.SelectionControl>(source.GetInterface());
            System.Action<int, HRS.PresentationElement, HRS.PresentationElement[], uint> handler = (kind, active, selected, version) =>
            {
                if (kind == 4)
                {
                    target.SelectionCleared(version);
                    return;
                }
                msclr.com.SequenceViewport activeViewport = Viewport(active);
                Collection<msclr.com.SequenceViewport> viewports = new Collection<msclr.com.SequenceViewport>();
                foreach (HRS.PresentationElement element in selected)
                {
                    viewports.Add(Viewport(element));
                }
                switch (kind)
                {
                    case 0: target.ActiveChanged(activeViewport, viewports, version); break;
                    case 1: target.SelectionAdded(activeViewport, viewports, version); break;
                    case 2: target.SelectionRemoved(activeViewport, viewports, version); break;
                    case 3: target.ActiveRemoved(activeViewport, viewports, version); break;
                    default: target.SelectionChanged(activeViewport, viewports, version); break;
                }
            };
            control.SelectionEvent += handler;
            DisplayProtocolSynchronizer.Module1.Advise(&sink->Header, target, () => control.SelectionEvent -= handler);
        }

        private static msclr.com.SequenceViewport Viewport(HRS.PresentationElement element)
        {
            if (element == null)
            {
                return new msclr.com.SequenceViewport();
            }
            HRS.IRenterixPEPresentationElement* pointer = HRS.IRenterixPEPresentationElement.Pointer(element);
            msclr.com.SequenceViewport viewport = new msclr.com.SequenceViewport(pointer);
            SAL.ComObject.Release(pointer);
            return viewport;
        }

        /// <summary>The identifier's description changes go to the target.</summary>
        public static void StartSequenceIdentifierEventSink(SequenceIdentifierEventSink* sink, ISequenceIdentifierEvents target, msclr.com.SequenceIdentifierPtr source)
        {
            SE.SequenceIdentifier identifier = DisplayProtocolSynchronizer.Module1.ServerOf<SE.SequenceIdentifier>(source.GetInterface());
            System.Action<string> handler = description =>
            {
                ATL.CComBSTR bstr = new ATL.CComBSTR(description);
                try { target.SequenceDescriptionChanged(&bstr); } finally { bstr.Empty(); }
            };
            identifier.DescriptionChanged += handler;
            DisplayProtocolSynchronizer.Module1.Advise(&sink->Header, target, () => identifier.DescriptionChanged -= handler);
        }
    }

    /// <summary>The presentation sinks of the element listeners that name them so.</summary>
    internal static unsafe class NativeEventSinks
    {
        public static PresentationElementSink* CreatePresentationElementSink() { return (PresentationElementSink*)DisplayProtocolSynchronizer.Module1.NewSink(); }
        public static PresentationEventSink* CreatePresentationEventSink() { return (PresentationEventSink*)DisplayProtocolSynchronizer.Module1.NewSink(); }

        public static void StartPresentationElementSink(PresentationElementSinkBase* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            DisplayProtocolSynchronizer.Module1.AdviseElement(&sink->Header, target, source);
        }

        public static void StartPresentationEventSink(PresentationEventSinkBase* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            DisplayProtocolSynchronizer.Module1.AdviseElement(&sink->Header, target, source);
        }
    }
}
