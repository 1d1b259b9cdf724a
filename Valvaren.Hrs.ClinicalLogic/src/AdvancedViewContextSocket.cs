/*
 * Holds at most one view context at a time and keeps what belongs to it in step: the view control,
 * its registration under the context's id, its loopback and external message receivers, and the
 * group's shared volume and sequence. Plug and PlugAsViewType choose the view type and then go
 * through PlugContext, which unplugs the current context before setting up the next. Unplug and
 * Dispose tear this down through DisposeViewControl. PropertyChanged reports ViewContext and
 * ViewType changes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// A socket of an advanced socket group: plugging a view context sets the context up for the
    /// socket's view type, creates its view control (with its message receivers) and asks the
    /// group for the view initialization policy; unplugging disposes the view control.
    /// </summary>
    internal sealed class AdvancedViewContextSocket<TViewContext> : IPluggableViewContextSocket<TViewContext>, IDisposable
        where TViewContext : class, IViewContext
    {
        readonly string _name;
        readonly string _description;
        readonly ViewLinkId _viewLinkId;
        readonly ILinkedViewsMutator _linkedViewsMutator;
        readonly IPrimaryState<IVolume3d> _groupVolume;
        readonly IPrimaryState<ISequence> _groupSequence;
        readonly IEnumerable<ViewType> _supportedViewTypes;
        readonly Func<TViewContext, ViewType> _viewTypeFromContext;
        readonly Action<TViewContext, ViewType> _initializeViewContext;
        readonly Func<TViewContext, PluggedViewControl> _createViewControl;

        /// <summary>
        /// Starts as the socket's view type and keeps its last value after an unplug.
        /// </summary>
        ViewType _viewType;
        TViewContext _viewContext;
        PluggedViewControl _pluggedViewControl;
        MessageReceiver _loopbackMessageReceiver;
        MessageReceiver _externalMessageReceiver;

        public AdvancedViewContextSocket(
            string name,
            string description,
            ViewLinkId viewLinkId,
            ILinkedViewsMutator linkedViewsMutator,
            IPrimaryState<IVolume3d> groupVolume,
            IPrimaryState<ISequence> groupSequence,
            IEnumerable<ViewType> supportedViewTypes,
            Func<TViewContext, ViewType> viewTypeFromContext,
            ViewType socketViewType,
            Action<TViewContext, ViewType> initializeViewContext,
            Func<TViewContext, PluggedViewControl> createViewControl)
        {
            _name = name;
            _description = description;
            _viewLinkId = viewLinkId;
            _linkedViewsMutator = linkedViewsMutator;
            _groupVolume = groupVolume;
            _groupSequence = groupSequence;
            _supportedViewTypes = supportedViewTypes;
            _viewTypeFromContext = viewTypeFromContext;
            _viewType = socketViewType;
            _initializeViewContext = initializeViewContext;
            _createViewControl = createViewControl;
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public string Name
        {
            get { return _name; }
        }

        public string Description
        {
            get { return _description; }
        }

        public Type ContextType
        {
            get { return typeof(TViewContext); }
        }

        public IViewContext ViewContext
        {
            get { return _viewContext; }
        }

        public TViewContext SpecificViewContext
        {
            get { return _viewContext; }
        }

        public ViewType ViewType
        {
            get { return _viewType; }
        }

        public IEnumerable<ViewType> SupportedViewTypes
        {
            get { return _supportedViewTypes; }
        }

        public ViewLinkId ViewLinkId
        {
            get { return _viewLinkId; }
        }

        public void PlugAsViewType(ViewType viewType, TViewContext viewContext)
        {
            // A null context leaves the view type unchanged and only unplugs the current context.
            if (viewContext != null)
            {
                _viewType = viewType;
            }

            PlugContext(viewContext);
        }

        /// <summary>
        /// Plugs the context as the view type it shows now.
        /// </summary>
        public void Plug(TViewContext context)
        {
            if (context != null)
            {
                _viewType = _viewTypeFromContext(context);
            }

            PlugContext(context);
        }

        /// <summary>
        /// A context already plugged is unplugged first; a null context only unplugs.
        /// </summary>
        void PlugContext(TViewContext context)
        {
            if (_viewContext != null)
            {
                // The reference check in Unplug passes here, so even plugging the same context
                // again disposes its view control and removes it from the linked views before
                // setting it up anew.
                Unplug(_viewContext);
            }

            if (context == null)
            {
                return;
            }

            // Runs before the context is stored or its view control created.
            _initializeViewContext(context, _viewType);

            // The group's volume and sequence are those of the first view plugged.
            var common = context as IContextCommon;
            // Only the volume is checked; the sequence is written together with it, and a context
            // that is not IContextCommon leaves both unset.
            if (common != null && _groupVolume.Value == null)
            {
                _groupVolume.Value = common.Volume3d.Value;
                _groupSequence.Value = common.Sequence.Value;
            }

            _viewContext = context;
            _pluggedViewControl = _createViewControl(context);
            PluggedViewControls.Register(context.Id, _pluggedViewControl);
            _loopbackMessageReceiver = _pluggedViewControl.CreateAndAttachLoopbackMessageReceiver();
            _externalMessageReceiver = _pluggedViewControl.CreateAndAttachExternalMessageReceiver();
            OnPropertyChanged("ViewContext");
            // ViewType is raised on every plug, even when it did not change.
            OnPropertyChanged("ViewType");

            RequestAndApplyViewInitializationPolicy();
        }

        public void Unplug(TViewContext context)
        {
            // Unplugging a context other than the plugged one does nothing.
            if (context == null || !ReferenceEquals(context, _viewContext))
            {
                return;
            }

            // This runs while _viewContext is still set, because DisposeViewControl unregisters
            // the view control under _viewContext.Id.
            DisposeViewControl();
            if (_linkedViewsMutator != null)
            {
                _linkedViewsMutator.RemoveFromLinkedViews(context);
            }

            _viewContext = null;
            // Only ViewContext is raised; the view type keeps its value for the next plug.
            OnPropertyChanged("ViewContext");
        }

        public void DetachExternalViewMessageHandlers()
        {
            if (_externalMessageReceiver != null)
            {
                _externalMessageReceiver.Dispose();
                _externalMessageReceiver = null;
            }
        }

        /// <summary>
        /// Sends the view's initialize message (the group previews it and adds its policy, which the
        /// view applies), then attaches the view's handlers of other views' messages again.
        /// </summary>
        public void RequestAndApplyViewInitializationPolicy()
        {
            if (_pluggedViewControl == null)
            {
                return;
            }

            // Broadcast before the external receiver is reattached.
            MessageBroadcaster.Instance.Broadcast(new ViewInitializeMessage(_pluggedViewControl.CreateViewMessageSource()));

            // Reattaches only after DetachExternalViewMessageHandlers, so repeated calls never
            // attach a second receiver.
            if (_externalMessageReceiver == null)
            {
                _externalMessageReceiver = _pluggedViewControl.CreateAndAttachExternalMessageReceiver();
            }
        }

        public VolumePropertiesAndServices GetExistingVolumePropertiesAndServices()
        {
            return _pluggedViewControl == null ? null : _pluggedViewControl.VolumePropertiesAndServices;
        }

        public void Dispose()
        {
            // Dispose leaves _viewContext set, does not remove it from the linked views and raises
            // no PropertyChanged.
            DisposeViewControl();
        }

        void DisposeViewControl()
        {
            DetachExternalViewMessageHandlers();
            if (_loopbackMessageReceiver != null)
            {
                _loopbackMessageReceiver.Dispose();
                _loopbackMessageReceiver = null;
            }

            if (_pluggedViewControl != null)
            {
                if (_viewContext != null)
                {
                    PluggedViewControls.Unregister(_viewContext.Id, _pluggedViewControl);
                }
                _pluggedViewControl.Dispose();
                _pluggedViewControl = null;
            }
        }

        void OnPropertyChanged(string propertyName)
        {
            // The local copy means a handler removed after the null check is still a valid
            // delegate to call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
    }
}
