using System;
using System.Reflection;
using System.Runtime.Serialization;
using System.Text;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Cache;
using Localized = Valvaren.Hrs.Common.Localized;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.PresentationModel;
using Xunit;

namespace Tests.Common
{
    // 019's view layer under Mono: the annotation classes carry WPF colours and pens, which don't
    // load here, and a derived cache's inputs are watched through WPF's PropertyChangedEventManager,
    // which Mono's WindowsBase does not implement; the jobs are followed through the parts that run.
    public class CommonTests
    {
        private static InputEvent Mouse(EventType type, double x, double y)
        {
            return new InputEvent(type, new Vector2(x, y), ModifierKeys.None, 0);
        }

        [Fact]
        public void ADragOfTheCataloguesPanToolPansTheImageFromTheClickPoint()
        {
            using (var broadcaster = new RecordingBroadcaster())
            {
                var source = (MessageSource)FormatterServices.GetUninitializedObject(typeof(MessageSource));
                var overlay = new ImagePanOverlay(new ReadWriteState<Vector3>(new Vector3(5, 5, 0)), new ReadWriteState<double>(2.0),
                    new ReadWriteState<double>(0.0), new ReadWriteState<Matrix44>(Matrix44.Identity));
                overlay.MessageSourceCreator = () => source;

                Assert.NotNull(overlay.OnHitTest(CommonTools.ImagePan, Mouse(EventType.MouseDown, 10, 10)));
                Assert.Null(overlay.OnHitTest(CommonTools.Zoom, Mouse(EventType.MouseDown, 10, 10)));
                Assert.Null(overlay.OnMouseEvent(CommonTools.Zoom, Mouse(EventType.MouseDown, 10, 10)));

                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDown, 10, 10));
                var feedback = overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 13, 14));
                Assert.Equal(new Vector2(10, 10), feedback.NewCursorPosition);
                // The cursor went back to the click point, so the next move counts from there.
                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 11, 10));
                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseUp, 11, 10));

                Assert.Equal(2, broadcaster.Messages.Count);
                Assert.Equal(new Vector2(11, 13), ((SetImagePanMessage)broadcaster.Messages[0]).ImagePan);
                Assert.Equal(new Vector2(13, 13), ((SetImagePanMessage)broadcaster.Messages[1]).ImagePan);
                Assert.Null(overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 20, 20)));
            }
        }

        [Fact]
        public void ASprViewCannotShareItsVolumeRulesWithOtherViewTypes()
        {
            var error = Assert.Throws<ArgumentException>(() =>
                VolumePropertiesAndServicesFactory.CreateForViewTypes(new[] { ViewTypes.Spr, ViewTypes.MprAxial, ViewTypes.MprAxial }, volume => null));
            Assert.Contains("(AX)", error.Message);
        }

        [Fact]
        public void ADemographicsTextLosesOnlyItsTrailingNewline()
        {
            var remove = typeof(DerivedDemographics).GetMethod("RemoveTrailingNewLineCharacters", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, string> strip = text => (string)remove.Invoke(null, new object[] { new StringBuilder(text) });

            Assert.Equal("W: 400 L: 40", strip("W: 400 L: 40" + Environment.NewLine));
            Assert.Equal("CT" + Environment.NewLine + "A", strip("CT" + Environment.NewLine + "A"));
            Assert.Equal("A", strip("A"));
        }

        [Fact]
        public void TheMeasurementUnitTextsComeFromTheShippedResources()
        {
            Assert.Equal("mm", Localized.DistanceUnitsMm);
            Assert.Equal("cm", Localized.DistanceUnitsCm);
            Assert.Equal("L5-S1", Localized.DiscSpineLabelL5_S1);
            Assert.Equal("W: 400 L: 40", string.Format(Localized.WindowLevelFormat, 400, 40));
        }
    }
}
