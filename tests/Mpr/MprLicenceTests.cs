using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.Serialization;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.Mpr
{
    public class MprLicenceTests
    {
        private sealed class RecordingBroadcaster : IMessageBroadcaster
        {
            public readonly List<IMainMessage> Messages = new List<IMainMessage>();
            public void Broadcast<TMainMessage>(TMainMessage mainMessage) where TMainMessage : class, IMainMessage { Messages.Add(mainMessage); }
            public void AddReceiver(IMessageReceiver receiver) { }
            public void RemoveReceiver(IMessageReceiver receiver) { }
            public bool CurrentlyBroadcasting { get { return false; } }
        }

        [Fact]
        public void WithoutAnMprLicenceResetOrientationChangesNothing()
        {
            // The licence is read from the application context's feature checks; the context is
            // made without its constructor, whose settings hold WPF commands that don't load
            // under Mono (as in the 005 tests).
            var application = FormatterServices.GetUninitializedObject(typeof(ContextApplication));
            var instance = typeof(ContextApplication).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic);
            instance.SetValue(null, new WeakReference(application));
            try
            {
                Assert.False(ApplicationServices.Instance.Licenses.HasMprLicense);
            }
            finally
            {
                instance.SetValue(null, new WeakReference(null));
            }
            GC.KeepAlive(application);

            var broadcaster = new RecordingBroadcaster();
            MessageBroadcaster.Instance = broadcaster;
            try
            {
                var overlay = new MprOrientationOverlay(new ReadWriteState<ViewLinkId>(), new ReadWriteState<bool>(true), new MprHandlerTests.Frame());
                overlay.MessageSourceCreator = () => (MessageSource)FormatterServices.GetUninitializedObject(typeof(MessageSource));

                // The tool is taken, but no reset is sent.
                Assert.NotNull(overlay.OnImperativeEvent(CommonTools.ResetOrientation));
                Assert.Empty(broadcaster.Messages);
            }
            finally
            {
                MessageBroadcaster.Instance = null;
            }
        }
    }
}
