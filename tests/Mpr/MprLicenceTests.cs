using System;
using System.Reflection;
using System.Runtime.Serialization;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.Mpr
{
    public class MprLicenceTests
    {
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
                using (var broadcaster = new RecordingBroadcaster())
                {
                    var overlay = new MprOrientationOverlay(new ReadWriteState<ViewLinkId>(), new ReadWriteState<bool>(true), new MprHandlerTests.Frame());
                    overlay.MessageSourceCreator = () => (MessageSource)FormatterServices.GetUninitializedObject(typeof(MessageSource));
                    Assert.NotNull(overlay.OnImperativeEvent(CommonTools.ResetOrientation));
                    Assert.Empty(broadcaster.Messages);
                }
            }
            finally
            {
                instance.SetValue(null, new WeakReference(null));
            }
            GC.KeepAlive(application);
        }
    }
}
