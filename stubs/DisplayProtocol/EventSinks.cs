// Stands in for 021's native event sinks and receivers (the presentation-element, repository,
// linker, selection and sequence-identifier sinks under their several recovered names) and the
// native functions that make and advise them: a sink keeps its managed target (gcroot) and its
// advise on the source object, and passes the source's events on to the target's interface.
using System;
using System.Collections.ObjectModel;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    /// <summary>021's name for the sink header, as its listeners cast a sink to free it.</summary>
    internal struct ElementSinkHeader { }

    internal struct NativeElementEventSinkEx { }
    internal struct NativeElementEventSink { }
    internal struct CMcKDPRepositoryEventReceiver { }
    internal struct CMcKDPLinkerExplicitEventReceiver { }

    /// <summary>021's native functions under their short names (kept apart from the other parts').</summary>
    internal static unsafe class Module1
    {
        /// <summary>Unadvises the sink, lets go of its target and frees it.</summary>
        internal static void DeleteSink(ElementSinkHeader* sink)
        {
            NativeSinks.DeleteSink((SinkHeader*)sink);
        }

        /// <summary>
        /// Advises an element's sink: its child and add-on events go to the target, a child's
        /// activation, the element's move and its showing on a monitor to a target that takes them.
        /// </summary>
        internal static void AdviseElement(SinkHeader* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            HRS.PresentationElement element = NativeSinks.ServerOf<HRS.PresentationElement>(source.GetInterface());
            System.Action<HRS.PresentationElement> added = child => WithPointer(child, p => target.ChildAdded(p));
            System.Action<HRS.PresentationElement> removed = child => WithPointer(child, p => target.ChildRemoved(p));
            System.Action<HRS.PresentationElement, HRS.PresentationElement> replaced = (oldChild, newChild) =>
                WithPointer(oldChild, o => WithPointer(newChild, n => target.ChildReplaced(o, n)));
            System.Action<Guid, HRS.PresentationElement> bound = (role, addon) => WithAddonInfo(addon, info => target.AddonBound(info));
            System.Action<Guid, HRS.PresentationElement> unbound = (role, addon) => WithAddonInfo(addon, info => target.AddonUnbound(info));
            System.Action<Guid, bool> activated = (id, active) => (target as IChildActivationEvents)?.ChildActivated(id, active);
            System.Action<int> moved = index => (target as IElementMoveEvents)?.Moved(index);
            System.Action<bool, Guid> visibility = (visible, monitor) => (target as IElementVisibilityEvents)?.VisibilityChanged(visible, monitor);
            element.ChildAdded += added;
            element.ChildRemoved += removed;
            element.ChildReplaced += replaced;
            element.AddonBound += bound;
            element.AddonUnbound += unbound;
            element.ChildActivated += activated;
            element.Moved += moved;
            element.VisibilityChanged += visibility;
            NativeSinks.Advise(sink, target, () =>
            {
                element.ChildAdded -= added;
                element.ChildRemoved -= removed;
                element.ChildReplaced -= replaced;
                element.AddonBound -= bound;
                element.AddonUnbound -= unbound;
                element.ChildActivated -= activated;
                element.Moved -= moved;
                element.VisibilityChanged -= visibility;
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

        private static void WithAddonInfo(HRS.PresentationElement addon, AddonCall call)
        {
            WithPointer(addon, pointer =>
            {
                HRS.IRenterixPEAddonEventInfo info;
                info.Addon = pointer;
                call(&info);
            });
        }

        /// <summary>The host's root presentation element, held.</summary>
        internal static msclr.com.SequenceViewport GetPresentationRoot()
        {
            return Viewport(HRS.PresentationElement.Root);
        }

        /// <summary>The element as a held viewport; an empty one for no element.</summary>
        internal static msclr.com.SequenceViewport Viewport(HRS.PresentationElement element)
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

        internal static NativeEventHandler* apv()
        {
            return (NativeEventHandler*)NativeSinks.NewSink();
        }

        internal static void apw(NativeEventSink* sink, IPresentationElementEvents target, msclr.com.SequenceViewport source)
        {
            AdviseElement(&sink->Header, target, source);
        }

        internal static EventHandlerPointer* bfw()
        {
            return (EventHandlerPointer*)NativeSinks.NewSink();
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

    internal struct NativeElementEventsListener { public SinkHeader Header; }
    internal struct NativeRepositoryListener { public SinkHeader Header; }
    internal struct NativeLinkerListener { public SinkHeader Header; }
    internal struct NativeElementListener { public SinkHeader Header; }
    internal struct PresentationElementSink { }
    internal struct PresentationElementSinkBase { public SinkHeader Header; }
    internal struct PresentationEventSink { }
    internal struct PresentationEventSinkBase { public SinkHeader Header; }
    internal struct NativeEventHandler { }
    internal struct NativeEventSink { public SinkHeader Header; }
    internal struct EventHandlerPointer { }
    internal struct EventSinkPointer { public SinkHeader Header; }
    internal struct CSelectionEventReceiver { }
    internal struct SelectionEventSink { public SinkHeader Header; }
    internal struct CSequenceIdentifierEventReceiver { }
    internal struct SequenceIdentifierEventSink { public SinkHeader Header; }

    /// <summary>021's native sink functions as its listeners call them.</summary>
    internal static unsafe class NativeMethods
    {
        public static NativeElementEventSinkEx* CreateElementEventSinkEx() { return (NativeElementEventSinkEx*)NativeSinks.NewSink(); }
        public static NativeElementEventSink* CreateElementEventSink() { return (NativeElementEventSink*)NativeSinks.NewSink(); }
        public static CMcKDPRepositoryEventReceiver* CreateRepositoryEventReceiver() { return (CMcKDPRepositoryEventReceiver*)NativeSinks.NewSink(); }
        public static CMcKDPLinkerExplicitEventReceiver* CreateLinkerExplicitEventReceiver() { return (CMcKDPLinkerExplicitEventReceiver*)NativeSinks.NewSink(); }
        public static CSelectionEventReceiver* CreateSelectionEventReceiver() { return (CSelectionEventReceiver*)NativeSinks.NewSink(); }
        public static CSequenceIdentifierEventReceiver* CreateSequenceIdentifierEventReceiver() { return (CSequenceIdentifierEventReceiver*)NativeSinks.NewSink(); }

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
            HRS.PresentationElement repository = NativeSinks.ServerOf<HRS.PresentationElement>(source.GetInterface());
            System.Action<HRS.PresentationElement> added = study => Call(study, p => target.Repository_ChildAdded(p));
            System.Action<HRS.PresentationElement> removed = study => Call(study, p => target.Repository_ChildRemoved(p));
            System.Action<HRS.PresentationElement, HRS.PresentationElement> replaced = (oldStudy, newStudy) =>
                Call(oldStudy, o => Call(newStudy, n => target.Repository_ChildReplaced(o, n)));
            repository.ChildAdded += added;
            repository.ChildRemoved += removed;
            repository.ChildReplaced += replaced;
            NativeSinks.Advise(&sink->Header, target, () =>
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
            LINK.Linker linker = NativeSinks.ServerOf<LINK.Linker>(source.GetInterface());
            System.Action<string, ValueType> scroll = target.PerformScrollToPoint;
            System.Action<string, string, ValueType> mprScroll = target.PerformMPRScroll;
            linker.ScrollToPoint += scroll;
            linker.MprScroll += mprScroll;
            NativeSinks.Advise(&sink->Header, target, () =>
            {
                linker.ScrollToPoint -= scroll;
                linker.MprScroll -= mprScroll;
            });
        }

        /// <summary>The selection control's events go to the target with the elements as held viewports.</summary>
        public static void StartSelectionEventSink(SelectionEventSink* sink, ISelectionEvents target, msclr.com.SelectionControlPtr source)
        {
            DPControl.SelectionControl control = NativeSinks.ServerOf<DPControl.SelectionControl>(source.GetInterface());
            System.Action<int, HRS.PresentationElement, HRS.PresentationElement[], uint> handler = (kind, active, selected, version) =>
            {
                if (kind == 4)
                {
                    target.SelectionCleared(version);
                    return;
                }
                msclr.com.SequenceViewport activeViewport = DisplayProtocolSynchronizer.Module1.Viewport(active);
                Collection<msclr.com.SequenceViewport> viewports = new Collection<msclr.com.SequenceViewport>();
                foreach (HRS.PresentationElement element in selected)
                {
                    viewports.Add(DisplayProtocolSynchronizer.Module1.Viewport(element));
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
            NativeSinks.Advise(&sink->Header, target, () => control.SelectionEvent -= handler);
        }

        /// <summary>The identifier's description changes go to the target.</summary>
        public static void StartSequenceIdentifierEventSink(SequenceIdentifierEventSink* sink, ISequenceIdentifierEvents target, msclr.com.SequenceIdentifierPtr source)
        {
            SE.SequenceIdentifier identifier = NativeSinks.ServerOf<SE.SequenceIdentifier>(source.GetInterface());
            System.Action<string> handler = description =>
            {
                ATL.CComBSTR bstr = new ATL.CComBSTR(description);
                try { target.SequenceDescriptionChanged(&bstr); } finally { bstr.Empty(); }
            };
            identifier.DescriptionChanged += handler;
            NativeSinks.Advise(&sink->Header, target, () => identifier.DescriptionChanged -= handler);
        }
    }

    /// <summary>The presentation sinks of the element listeners that name them so.</summary>
    internal static unsafe class NativeEventSinks
    {
        public static PresentationElementSink* CreatePresentationElementSink() { return (PresentationElementSink*)NativeSinks.NewSink(); }
        public static PresentationEventSink* CreatePresentationEventSink() { return (PresentationEventSink*)NativeSinks.NewSink(); }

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
