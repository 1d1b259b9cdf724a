/*
 * Wraps an existing display protocol context and serves its states through cached wrappers. The Id
 * is copied once, and each state of the input is passed to a cached read-only or read-write
 * wrapper that this object exposes in its place. Property-change notifications from the input are
 * forwarded to this object's subscribers through a weak listener, with this object as the sender.
 * Dispatcher access and data-contract extension data are not supported and throw. The constructor
 * does all of the wiring, so no later call is needed before use.
 */
#region namespaces
using System;
using System.ComponentModel;
using System.Runtime.Serialization;
using System.Windows.Threading;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using ViewPlane = Valvaren.Hrs.DomainObjects.PatientSpacePlane;
#endregion

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    ///     Inherit IDisplayProtocolContext input and provide requested value from cache
    /// </summary>
    public class CachedDisplayProtocolContext : IDisplayProtocolContext
    {
        /// <summary>
        /// Holds the forwarding delegate for as long as this object lives, so the instance given to
        /// the weak listener collection is also referenced strongly here; a delegate referenced
        /// nowhere else could be collected, and forwarding would then stop.
        /// </summary>
        readonly EventHandler<PropertyChangedEventArgs> _inputChanged;
        readonly WeakPropertyChangedEventListeners _eventListeners = new WeakPropertyChangedEventListeners();

        /// <summary>
        ///     Create a cached DisplayProtocolContext from an existing one
        /// </summary>
        /// <param name="displayProtocolContext"></param>
        public CachedDisplayProtocolContext(IDisplayProtocolContext displayProtocolContext)
        {
            // Checked before any member of the input is read, so a null input fails with a named
            // argument rather than a NullReferenceException at the first state access.
            if (displayProtocolContext == null)
            {
                throw new ArgumentNullException("displayProtocolContext");
            }

            // A Guid is a value type, so this copy stays fixed even if the input were later to
            // report a different Id.
            Id = displayProtocolContext.Id;
            // The wrapper kinds mirror the interface property types: seven states get read-only
            // wrappers and five (LinkedViews, ScrollToPointLocation, LinkedScrollLocation,
            // CrossReferencePlanes, DoNotAskMeAgainApplyRegistration) get read-write wrappers.
            IsVisible = new CachedReadOnlyState<bool>(displayProtocolContext.IsVisible);
            IsPointedAt = new CachedReadOnlyState<bool>(displayProtocolContext.IsPointedAt);
            Relevance = new CachedReadOnlyState<Relevance>(displayProtocolContext.Relevance);
            LinkedViews = new CachedReadWriteState<LinkedViewsCollection>(displayProtocolContext.LinkedViews);
            FramesOfReference = new CachedReadOnlyState<ImmutableCollection<IFrameOfReference>>(displayProtocolContext.FramesOfReference);
            ScrollToPointLocation = new CachedReadWriteState<PatientSpaceLocation>(displayProtocolContext.ScrollToPointLocation);
            LinkedScrollLocation = new CachedReadWriteState<ViewPlane>(displayProtocolContext.LinkedScrollLocation);
            LinkedScrollThresholdAngle = new CachedReadOnlyState<double>(displayProtocolContext.LinkedScrollThresholdAngle);
            ShowCrossReferenceLines = new CachedReadOnlyState<CrossReferenceLinesToShow>(displayProtocolContext.ShowCrossReferenceLines);
            CrossReferenceThresholdAngle = new CachedReadOnlyState<double>(displayProtocolContext.CrossReferenceThresholdAngle);
            CrossReferencePlanes = new CachedReadWriteState<ImmutableCollection<ViewPlane>>(displayProtocolContext.CrossReferencePlanes);
            DoNotAskMeAgainApplyRegistration = new CachedReadWriteState<bool>(displayProtocolContext.DoNotAskMeAgainApplyRegistration);

            // Assigned before registration so that the instance handed to AddListener is the same
            // one kept alive by the field.
            _inputChanged = OnInputNotified;
            // From here on, every PropertyChanged raised by the input reaches OnInputNotified
            // while this object is alive.
            _eventListeners.AddListener(displayProtocolContext, _inputChanged);
        }

        #region IDisplayProtocolContext Members

        /// <see cref="INotifyPropertyChanged.PropertyChanged"/>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <see cref="IDisplayProtocolContext.Id"/>
        public Guid Id { get; private set; }

        /// <see cref="IDisplayProtocolContext.IsVisible"/>
        public IReadOnlyState<bool> IsVisible { get; private set; }

        /// <see cref="IDisplayProtocolContext.IsPointedAt"/>
        public IReadOnlyState<bool> IsPointedAt { get; private set; }

        /// <see cref="IDisplayProtocolContext.Relevance"/>
        public IReadOnlyState<Relevance> Relevance { get; private set; }

        /// <see cref="IDisplayProtocolContext.LinkedViews"/>
        public IReadWriteState<LinkedViewsCollection> LinkedViews { get; private set; }

        /// <see cref="IDisplayProtocolContext.FramesOfReference"/>
        public IReadOnlyState<ImmutableCollection<IFrameOfReference>> FramesOfReference { get; private set; }

        /// <see cref="IDisplayProtocolContext.ScrollToPointLocation"/>
        public IReadWriteState<PatientSpaceLocation> ScrollToPointLocation { get; private set; }

        /// <see cref="IDisplayProtocolContext.LinkedScrollLocation"/>
        public IReadWriteState<ViewPlane> LinkedScrollLocation { get; private set; }

        /// <see cref="IDisplayProtocolContext.LinkedScrollThresholdAngle"/>
        public IReadOnlyState<double> LinkedScrollThresholdAngle { get; private set; }

        /// <see cref="IDisplayProtocolContext.ShowCrossReferenceLines"/>
        public IReadOnlyState<CrossReferenceLinesToShow> ShowCrossReferenceLines { get; private set; }

        /// <see cref="IDisplayProtocolContext.CrossReferenceThresholdAngle"/>
        public IReadOnlyState<double> CrossReferenceThresholdAngle { get; private set; }

        /// <see cref="IDisplayProtocolContext.CrossReferencePlanes"/>
        public IReadWriteState<ImmutableCollection<ViewPlane>> CrossReferencePlanes { get; private set; }

        /// <see cref="IDisplayProtocolContext.DoNotAskMeAgainApplyRegistration"/>
        public IReadWriteState<bool> DoNotAskMeAgainApplyRegistration { get; private set; }
        #endregion

        #region IDispatcherObject
        /// <see cref="IDispatcherObject.Dispatcher"/>
        public Dispatcher Dispatcher { get { throw new NotSupportedException("The Dispatcher is not supported."); } }
        #endregion 

        #region IExtensibleDataObject
        /// <see cref="IExtensibleDataObject.ExtensionData"/>
        public ExtensionDataObject ExtensionData
        {
            // Both accessors throw, so any data-contract serializer that touches ExtensionData
            // fails on this type.
            get { throw new NotSupportedException("Serialization is not supported."); }
            set { throw new NotSupportedException("Serialization is not supported."); }
        }
        #endregion // IExtensibleDataObject

        /// <summary>
        /// Re-raises the input's notification with the same event arguments, so subscribers see the
        /// original property name but receive this object as sender, not the wrapped context.
        /// </summary>
        void OnInputNotified(object sender, PropertyChangedEventArgs e)
        {
            EventHelper.RaiseEvent(PropertyChanged, this, e);
        }
    }
}
