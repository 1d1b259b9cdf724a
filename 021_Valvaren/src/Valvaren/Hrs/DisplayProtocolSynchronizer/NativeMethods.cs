/*
 * Declares the internal callback interfaces through which the display protocol synchronizer is
 * told about changes: viewport positions, explicit scroll requests, sequence descriptions, added,
 * removed or replaced presentation elements and addons, studies in a repository, selection and
 * sequence references. Each interface groups the notifications of one source, so an implementer
 * can take only the ones it needs. Several methods receive raw pointers to native COM-style
 * objects or an ATL CComBSTR and are therefore declared unsafe. The selection callbacks share one
 * shape: the active viewport, the full viewport collection and a version number.
 */
using System;
using System.Runtime.InteropServices;
using msclr.com;

namespace Valvaren.Hrs.DisplayProtocolSynchronizer
{
    internal interface IViewportPositionEvents
    {
        void ViewportPositionChanged(UInt32 tabIndex, DPTypes._SRenterixDPViewportPositionTAG viewportposition);
    }

    internal interface ILinkerExplicitEvents
    {
        /// <summary>
        /// The target is typed as ValueType, so any boxed struct can arrive here and the
        /// implementer must cast it to the type it expects.
        /// </summary>
        void PerformScrollToPoint(string id, ValueType target);

        void PerformMPRScroll(string forId, string Label, ValueType targetPlane);
    }

    internal interface ISequenceIdentifierEvents
    {
        unsafe void SequenceDescriptionChanged(ATL.CComBSTR* description);
    }

    internal interface IPresentationElementEvents
    {
        unsafe void ChildRemoved(HRS.IRenterixPEPresentationElement* element);

        unsafe void ChildAdded(HRS.IRenterixPEPresentationElement* element);

        /// <summary>
        /// Both the outgoing and the incoming element are passed, so a listener can swap one for
        /// the other in a single step instead of handling a removal and an addition.
        /// </summary>
        unsafe void ChildReplaced(HRS.IRenterixPEPresentationElement* oldElement,
                                  HRS.IRenterixPEPresentationElement* newElement);

        // Addon(s) have been bound.
        unsafe void AddonBound(HRS.IRenterixPEAddonEventInfo* addonEventInfo);

        // An addon has been unbound.
        unsafe void AddonUnbound(HRS.IRenterixPEAddonEventInfo* element);

        // An addon has been replaced.
        unsafe void AddonReplaced(HRS.IRenterixPEAddonEventInfo* element);

        void Advised();
    }

    internal interface IRepositoryEvents
    {
        unsafe void Repository_ChildAdded(HRS.IRenterixPEPresentationElement* study);

        unsafe void Repository_ChildRemoved(HRS.IRenterixPEPresentationElement* study);

        unsafe void Repository_ChildReplaced(HRS.IRenterixPEPresentationElement* oldStudy,
                                             HRS.IRenterixPEPresentationElement* newStudy);
    }

    internal interface ISelectionEvents
    {
        void ActiveChanged(SequenceViewport newActiveSequenceViewport,
                           System.Collections.ObjectModel.Collection<SequenceViewport> sequenceViewports,
                           UInt32 version);

        void SelectionAdded(SequenceViewport newActiveSequenceViewport,
                            System.Collections.ObjectModel.Collection<SequenceViewport> sequenceViewports,
                            UInt32 version);

        void SelectionRemoved(SequenceViewport newActiveSequenceViewport,
                              System.Collections.ObjectModel.Collection<SequenceViewport> sequenceViewports,
                              UInt32 version);

        void ActiveRemoved(SequenceViewport newActiveSequenceViewport,
                           System.Collections.ObjectModel.Collection<SequenceViewport> sequenceViewports,
                           UInt32 version);

        /// <summary>
        /// Unlike the other selection callbacks, this one carries only the version, since no
        /// viewports remain selected.
        /// </summary>
        void SelectionCleared(UInt32 version);

        void SelectionChanged(SequenceViewport newActiveSequenceViewport,
                              System.Collections.ObjectModel.Collection<SequenceViewport> sequenceViewports,
                              UInt32 version);
    }

    internal interface ISequenceRefEvents
    {
        /// <summary>
        /// MarshalAs U1 marshals the flag as a single byte, not as the default four-byte Win32
        /// BOOL.
        /// </summary>
        void SequenceChanged(Int64 studyId,
                             Guid sequenceId,
                             [MarshalAs(UnmanagedType.U1)]
                            Boolean applyDefaultLut);
    }
}
