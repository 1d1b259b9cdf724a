using System;
using System.Collections.Generic;
using Valvaren.Hrs.Framework.Message;

namespace Tests
{
    /// <summary>
    /// MessageBroadcaster.Instance while a test runs (the program's broadcaster needs a WPF
    /// Application): keeps what is broadcast and the receivers added; Dispose leaves no instance.
    /// </summary>
    internal sealed class RecordingBroadcaster : IMessageBroadcaster, IDisposable
    {
        public readonly List<IMainMessage> Messages = new List<IMainMessage>();
        public readonly List<IMessageReceiver> Receivers = new List<IMessageReceiver>();

        public RecordingBroadcaster()
        {
            MessageBroadcaster.Instance = this;
        }

        public void Broadcast<TMainMessage>(TMainMessage mainMessage) where TMainMessage : class, IMainMessage { Messages.Add(mainMessage); }
        public void AddReceiver(IMessageReceiver receiver) { Receivers.Add(receiver); }
        public void RemoveReceiver(IMessageReceiver receiver) { Receivers.Remove(receiver); }
        public bool CurrentlyBroadcasting { get { return false; } }

        public void Dispose()
        {
            MessageBroadcaster.Instance = null;
        }
    }
}
