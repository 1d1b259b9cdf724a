using System.Windows.Threading;
using DO;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Xunit;

namespace Tests.DomainObjects
{
    [Collection("DomainObjects")]
    public class FrameOfReferenceTests
    {
        /// <summary>The server's frame as an image of it hands it to 022.</summary>
        private static unsafe IFrameOfReference MadeUpFrame(string uid)
        {
            return FrameOfReference.FromComPtr(SAL.ComObject.Pointer<IMcKDOFrameOfReference>(new FrameOfReferenceObject { Uid = uid }));
        }

        [Fact]
        public void AHubRegisteredToEachOtherFrameInTurnSharesOneContextWithThem()
        {
            IFrameOfReference hub = MadeUpFrame("1.2.7301"), b = MadeUpFrame("1.2.7302"), c = MadeUpFrame("1.2.7303");
            Matrix44 toB = Matrix44.Translate(new Vector3(10, 0, 0)), toC = Matrix44.Translate(new Vector3(0, 20, 0));

            // As 019's RegistrationMutator.RegisterAll does it: the hub to each other frame, before
            // any update runs.
            hub.Register(b, toB);
            hub.Register(c, toC);
            var frame = new DispatcherFrame();
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, new DispatcherOperationCallback(f => { ((DispatcherFrame)f).Continue = false; return null; }), frame);
            Dispatcher.PushFrame(frame);

            // b to c goes through the hub: back by (10, 0, 0), then on by (0, 20, 0).
            Assert.True(hub.IsRegisteredTo(b));
            Assert.True(b.IsRegisteredTo(c));
            Assert.True(c.IsRegisteredTo(b));
            Assert.True(b.GetTransformTo(c).Equals(Matrix44.Translate(new Vector3(-10, 20, 0)), 1e-9));
        }
    }
}
