/*
 * Wraps an IViewContextSocket and exposes bindable state about it: its display name, whether a
 * view context is plugged in, whether that context has a display area, and the context's sequence
 * description and whether its sequence value is null. The constructor stores the socket, runs Init
 * once, and reruns Init whenever the socket raises PropertyChanged. Init refreshes every property
 * from the socket and moves a PropertyChanged subscription onto the socket's current view context.
 * That subscription then updates the display-area and sequence properties as the context changes.
 * The backing-field setters raise PropertyChanged only when the new value differs from the stored
 * one.
 */
#region Using Directives

using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;

#endregion

namespace Valvaren.Hrs.UILogic.Presenters
{
    /// <summary>
    /// Presenter class for object passed to SocketInfo view.
    /// </summary>
    public class SocketInfo : INotifyPropertyChanged {
	    #region Members

        private bool _viewContextPluggedIn;
        private bool _sequenceIsNull;
        private string _sequenceDescription;
        private bool _onDisplayArea;
        private string _name;
        /// <summary>
        /// The view context that currently has Init's handler attached, or null when no
        /// subscription exists; Init compares it by reference to detect a context switch.
        /// </summary>
        private object _subscribedContext;
        /// <summary>
        /// Closure that detaches the handler from _subscribedContext; Init calls it before a switch
        /// so the old context stops driving this presenter.
        /// </summary>
        private System.Action _unsubscribeContext;

	    #endregion

        public SocketInfo(IViewContextSocket socket) 
        {
            Socket = socket;
            Init();

            // Any socket property change reruns Init, whatever the property name, so plugging in,
            // swapping or removing a view context is picked up.
            socket.PropertyChanged += (s, e) => Init();
        }

        #region Properties

        /// <summary>
        /// Gets state of the view context plugged-in.
        /// </summary>
        public bool ViewContextPluggedIn
        {
            get { return _viewContextPluggedIn; }
            private set { if (value != _viewContextPluggedIn) { _viewContextPluggedIn = value; NotifyPropertyChanged("ViewContextPluggedIn"); } }
        }

        /// <summary>
        /// Gets state of the sequence object.
        /// </summary>
        public bool SequenceIsNull
        {
            get { return _sequenceIsNull; }
            private set { if (value != _sequenceIsNull) { _sequenceIsNull = value; NotifyPropertyChanged("SequenceIsNull"); } }
        }

        /// <summary>
        /// Gets the Sequence Description.
        /// </summary>
        public string SequenceDescription
        {
            get { return _sequenceDescription; }
            set { if (value != _sequenceDescription) { _sequenceDescription = value; NotifyPropertyChanged("SequenceDescription"); } }
        }

        /// <summary>
        /// Gets state of the display area object.
        /// </summary>
        public bool OnDisplayArea
        {
            get { return _onDisplayArea; }
            private set { if (value != _onDisplayArea) { _onDisplayArea = value; NotifyPropertyChanged("OnDisplayArea"); } }
        }

        /// <summary>
        /// Gets the socket name.
        /// </summary>
        public string Name
        {
            get
            {
                // Checks the tags in a fixed order and replaces only the first one found. For
                // example, "AX1" returns the localized axial text followed by "1". The stored raw
                // name is kept unchanged, and the Name notification fires only when that raw value
                // changes.
                if (_name.Contains("AX"))
                {
                    return _name.Replace("AX", Localized._axialCommandText);
                }
                if (_name.Contains("COR"))
                {
                    return _name.Replace("COR", Localized._coronalCommandText);
                }
                if (_name.Contains("SAG"))
                {
                    return _name.Replace("SAG", Localized._sagittalCommandText);
                }
                if (_name.Contains("VR"))
                {
                    return _name.Replace("VR", Localized._vrColorCommandText);
                }
                if (_name.Contains("MIP"))
                {
                    return _name.Replace("MIP", Localized._vrMipCommandText);
                }
                return _name;
            }
            private set { if (value != _name) { _name = value; NotifyPropertyChanged("Name"); } }
        }

        public IViewContextSocket Socket
        {
            get;
            private set;
        }

        #endregion

        /// <summary>
        /// Notifies all bound observers why some property has changed.
        /// This will in turn trigger bound UI updates
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        private void Init()
        {
            Name = Socket.Name;

            var context = Socket.ViewContext;
            ViewContextPluggedIn = context != null;

            // A different context, including a change to or from null, drops the old subscription
            // and clears both fields. Clearing them lets the block below attach the handler to the
            // new context.
            if (!ReferenceEquals(context, _subscribedContext))
            {
                if (_unsubscribeContext != null)
                {
                    _unsubscribeContext();
                }
                _unsubscribeContext = null;
                _subscribedContext = null;
            }

            if (context != null)
            {
                OnDisplayArea = context.DisplayArea != null;

                var cs = context as IContextSequence;
                // A context that is not an IContextSequence leaves SequenceDescription and
                // SequenceIsNull at whatever values they already held.
                if (cs != null)
                {
                    SequenceDescription = cs.SequenceDescription;
                    SequenceIsNull = cs.Sequence.Value == null;
                }

                // A new handler is built on every Init call, but it is attached only when no
                // subscription exists. This keeps repeated Init calls for the same context from
                // stacking handlers.
                PropertyChangedEventHandler handler = (s, e) =>
                {
                    if (e.PropertyName == "DisplayArea")
                    {
                        OnDisplayArea = context.DisplayArea != null;
                        return;
                    }
                    // SequenceIsNull is recomputed only alongside a SequenceDescription change on
                    // the context, not on any other property change.
                    if (e.PropertyName == "SequenceDescription")
                    {
                        IContextSequence contextSequence = context as IContextSequence;

                        if (contextSequence != null)
                        {
                            SequenceDescription = contextSequence.SequenceDescription;
                            SequenceIsNull = contextSequence.Sequence.Value == null;
                        }
                        else
                        {
                            SequenceDescription = string.Empty;
                            SequenceIsNull = true;
                        }
                    }
                };

                if (_subscribedContext == null)
                {
                    context.PropertyChanged += handler;
                    _unsubscribeContext = () => context.PropertyChanged -= handler;
                    _subscribedContext = context;
                }
            }
            else
            {
                // With no context plugged in, the display and sequence state fall back to empty
                // defaults.
                OnDisplayArea = false;
                SequenceDescription = string.Empty;
                SequenceIsNull = true;
            }
        }

        /// <summary>
        /// Notifies observers of property changes.
        /// </summary>
        /// <param name="name">The property name.</param>
        private void NotifyPropertyChanged(string name)
        {
            PropertyChanged.RaiseEvent(this, new PropertyChangedEventArgs(name));
        }
    }
}
