/*
 * Delivers main messages to registered receivers on the application's WPF dispatcher thread,
 * holding each receiver through a Reference wrapper and pruning entries whose target is no longer
 * alive. AddReceiver and RemoveReceiver maintain that list. Broadcast wraps the payload and lets
 * each receiver with the message's clinical logic id preview it, then freezes it and delivers it
 * to those receivers. AddReceiver, RemoveReceiver, Broadcast and CurrentlyBroadcasting call
 * VerifyAccess first, so they must run on the dispatcher thread. A static Instance is created
 * lazily but can be replaced.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.Logging;

#endregion

namespace Valvaren.Hrs.Framework.Message {
    /// <summary>
    /// Instance:
    /// 	value will either be using the real dispatcher or a Fake Dispatcher.
    /// 	The real one uses the application dispatcher.
    /// </summary>
    public sealed class MessageBroadcaster : IDispatcherObject, IMessageBroadcaster {
        #region Attribute/s

        /// <summary>
        /// Prefix for the timing event name, so a message of type FooMessage is timed as
        /// "Msg:FooMessage".
        /// </summary>
        private const string _TimedMessagePrefix = "Msg:";

        /// <summary>
        /// Backing field for Instance; it stays null until the first read or an explicit
        /// assignment.
        /// </summary>
        private static IMessageBroadcaster _instance;

        private readonly Dispatcher _dispatcher;

        /// <summary>
        /// RemoveDeadReceivers replaces this list wholesale rather than editing it in place.
        /// </summary>
        private IList<Reference<IMessageReceiver>> _receivers = new List<Reference<IMessageReceiver>>();

        /// <summary>
        /// A counter rather than a flag, so a Broadcast started by a receiver keeps
        /// CurrentlyBroadcasting true until the outermost call ends.
        /// </summary>
        private int _currentlyBroadcastingMessageCount;
        #endregion

        #region Constructor/s

        private MessageBroadcaster() {
            // Requires a running WPF Application, since the dispatcher is taken from
            // Application.Current.
            _dispatcher = Application.Current.Dispatcher;
        }

        #endregion

        #region Method/s

        public void AddReceiver(IMessageReceiver receiver) {
            Dispatcher.VerifyAccess();

            // Only live targets are compared, using Equals, so an entry whose target is gone never
            // blocks re-adding.
            bool receiverIsAlreadyInList =
                _receivers.Select(r => r.RefersTo).
                    Where(r => r != null).
                        Where(r => r.Equals(receiver)).
                            Any();

            if (receiverIsAlreadyInList) {
                throw new InvalidOperationException("Unable to add duplicate message reciever.");
            }

            _receivers.Add(new Reference<IMessageReceiver>(receiver));
        }

        public void RemoveReceiver(IMessageReceiver receiver) {
            Dispatcher.VerifyAccess();

            bool hasGarbage = false;

            // Removes at most the first entry whose target is the same instance, then stops
            // scanning.
            for (int i = 0; i < _receivers.Count; i++) {
                IMessageReceiver temp = _receivers[i].RefersTo;

                if (receiver == null) {
                    hasGarbage = true;
                    continue;
                }

                if (temp == receiver) {
                    _receivers.RemoveAt(i);

                    break;
                }
            }

            if (hasGarbage) {
                RemoveDeadReceivers();
            }
        }

        public void Broadcast<TMainMessage>(TMainMessage mainMessage)
            where TMainMessage : class, IMainMessage {
            Dispatcher.VerifyAccess();

            _currentlyBroadcastingMessageCount++;

            try {
                // Snapshot of live targets taken before any receiver is called, so a receiver that
                // adds or removes itself during delivery does not change the list being looped
                // over.
                List<IMessageReceiver> receivers = _receivers.Select(reference => reference.RefersTo).Where(o => o != null).ToList();
                // Any difference in count means at least one Reference no longer yields a target.
                bool potentialGarbage = receivers.Count != _receivers.Count;

                if (receivers.Count > 0) {
                    Guid clinicalLogicId = mainMessage.Source.ViewLinkId.ClinicalLogicId.Value;
                    // Receivers whose ClinicalLogicId differs from the source's id are skipped
                    // entirely.
                    List<IMessageReceiver> receiversWithSameClinicalLogic = receivers.Where(rec => rec.ClinicalLogicId == clinicalLogicId).ToList();
                    using(new AutoNamedEvent(TimedMessagePrefix + mainMessage.GetType().Name)) {
                        Message<TMainMessage> message = new Message<TMainMessage>(mainMessage);

                        // First give every receiver a chance to preview the message.
                        foreach(IMessageReceiver receiver in receiversWithSameClinicalLogic) {
                            receiver.PreviewMessage(message);
                        }

                        // Every PreviewMessage call runs before Freeze and every ReceiveMessage
                        // call after it.
                        message.Freeze();

                        // Once everyone has had a chance to look at it, actually send the message to all of the receivers.
                        foreach(IMessageReceiver receiver in receiversWithSameClinicalLogic) {
                            receiver.ReceiveMessage(message);
                        }
                    }
                }
                // Pruning runs after delivery and only when the snapshot showed a missing target.
                if (potentialGarbage) {
                    RemoveDeadReceivers();
                }
            }
            finally {
                // The finally block keeps the count balanced even when a receiver throws.
                _currentlyBroadcastingMessageCount--;
            }
        }
        #endregion

        #region Propert/ies

        public static IMessageBroadcaster Instance {
            get {
                // Lazily constructed on first read; a value assigned through the setter is
                // returned instead, and assigning null makes the next read create a new
                // broadcaster.
                if (_instance == null) {
                    _instance = new MessageBroadcaster();
                }
                return _instance;
            }
            set {
                _instance = value;
            }
        }

        public static string TimedMessagePrefix {
            get {
                return _TimedMessagePrefix;
            }
        }

        public Dispatcher Dispatcher {
            get {
                return _dispatcher;
            }
        }

        public bool CurrentlyBroadcasting {
            get {
                Dispatcher.VerifyAccess();

                return _currentlyBroadcastingMessageCount > 0;
            }
        }
        #endregion

        private void RemoveDeadReceivers() {
            // Keeps only entries whose IsAlive is true, in their original order.
            _receivers = new List<Reference<IMessageReceiver>>(_receivers.Where(reference => reference.IsAlive));
        }
    }
}
