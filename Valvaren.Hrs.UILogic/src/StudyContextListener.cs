/*
 * Keeps a DisplayProtocolListener for a study context's current display protocol, replaces it when
 * the DisplayProtocol property changes, and terminates itself when the context's Root becomes
 * null. View host lookups pass through to the protocol listener, or return an empty list when
 * there is none.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.UILogic
{
    public class StudyContextListener
    {
        private StudyContext _studyContext;
        private DisplayProtocolListener _displayProtocolListener;

        public StudyContextListener(StudyContext studyContext)
        {
            if (studyContext == null)
            {
                throw new ArgumentNullException("studyContext");
            }

            _studyContext = studyContext;
            if (_studyContext.DisplayProtocol != null)
            {
                _displayProtocolListener = new DisplayProtocolListener(_studyContext.DisplayProtocol);
            }

            // Subscribed last, so the handler only reacts to changes made after the initial
            // protocol listener exists.
            _studyContext.PropertyChanged += Update;
        }

        /// <summary>
        /// Unsubscribes from the study context whether or not a protocol listener exists, and
        /// terminates the protocol listener if there is one.
        /// </summary>
        public void Terminate()
        {
            _studyContext.PropertyChanged -= Update;
            if (_displayProtocolListener != null)
            {
                _displayProtocolListener.Terminate();
                _displayProtocolListener = null;
            }
        }

        public IEnumerable<IPresenterViewHost> GetViewHostsByViewContext(IViewContext viewContext)
        {
            if (_displayProtocolListener == null)
            {
                // Returns an empty list, not null, so callers can enumerate without a check.
                return new List<IPresenterViewHost>();
            }

            return _displayProtocolListener.GetViewHostsByViewContext(viewContext);
        }

        private void Update(object sender, PropertyChangedEventArgs e)
        {
            // The old listener is terminated and cleared, so a null protocol leaves no listener.
            if (e.PropertyName == "DisplayProtocol")
            {
                if (_displayProtocolListener != null)
                {
                    _displayProtocolListener.Terminate();
                    _displayProtocolListener = null;
                }

                if (_studyContext.DisplayProtocol != null)
                {
                    _displayProtocolListener = new DisplayProtocolListener(_studyContext.DisplayProtocol);
                }
            }
            else if (e.PropertyName == "Root")
            {
                // When Root becomes null, the listener calls its own Terminate from inside the
                // event handler, which unsubscribes it and releases the protocol listener.
                if (_studyContext.Root == null)
                {
                    Terminate();
                }
            }
        }
    }
}
