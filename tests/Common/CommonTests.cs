/*
 * Tests pieces of 019's view layer that run without WPF: the image-pan overlay's drag handling and
 * the pan messages it broadcasts, the check that rejects mixing Spr with other view types, the
 * demographics text helpers, the derived scroll positions of a volume, and the localized resource
 * texts.
 */
using System;
using System.Linq;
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
        /// <summary>
        /// A mouse event at (x, y) with no modifier keys and 0 as its last argument.
        /// </summary>
        private static InputEvent Mouse(EventType type, double x, double y)
        {
            return new InputEvent(type, new Vector2(x, y), ModifierKeys.None, 0);
        }

        [Fact]
        public void ADragOfTheCataloguesPanToolPansTheImageFromTheClickPoint()
        {
            using (var broadcaster = new RecordingBroadcaster())
            {
                // GetUninitializedObject makes a MessageSource without running its constructor;
                // the overlay only gets it through MessageSourceCreator, and the assertions read
                // only the pan values.
                var source = (MessageSource)FormatterServices.GetUninitializedObject(typeof(MessageSource));
                // The expected pans below fit the start (5,5) plus twice each move from the click
                // point: (5,5)+2·(3,4)=(11,13), then (11,13)+2·(1,0)=(13,13).
                var overlay = new ImagePanOverlay(new ReadWriteState<Vector3>(new Vector3(5, 5, 0)), new ReadWriteState<double>(2.0),
                    new ReadWriteState<double>(0.0), new ReadWriteState<Matrix44>(Matrix44.Identity));
                overlay.MessageSourceCreator = () => source;

                // Only the ImagePan tool is answered: for Zoom, both the hit test and the mouse
                // event give null.
                Assert.NotNull(overlay.OnHitTest(CommonTools.ImagePan, Mouse(EventType.MouseDown, 10, 10)));
                Assert.Null(overlay.OnHitTest(CommonTools.Zoom, Mouse(EventType.MouseDown, 10, 10)));
                Assert.Null(overlay.OnMouseEvent(CommonTools.Zoom, Mouse(EventType.MouseDown, 10, 10)));

                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDown, 10, 10));
                var feedback = overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 13, 14));
                // The feedback moves the cursor back to the MouseDown point (10,10).
                Assert.Equal(new Vector2(10, 10), feedback.NewCursorPosition);
                // The cursor went back to the click point, so the next move counts from there.
                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 11, 10));
                overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseUp, 11, 10));

                // Only the two drags broadcast messages; MouseDown and MouseUp add none.
                Assert.Equal(2, broadcaster.Messages.Count);
                Assert.Equal(new Vector2(11, 13), ((SetImagePanMessage)broadcaster.Messages[0]).ImagePan);
                Assert.Equal(new Vector2(13, 13), ((SetImagePanMessage)broadcaster.Messages[1]).ImagePan);
                // After MouseUp, a drag with no new MouseDown gives no feedback.
                Assert.Null(overlay.OnMouseEvent(CommonTools.ImagePan, Mouse(EventType.MouseDrag, 20, 20)));
            }
        }

        [Fact]
        public void ASprViewCannotShareItsVolumeRulesWithOtherViewTypes()
        {
            // Spr listed together with MprAxial is refused, and the error message is expected to
            // contain "(AX)".
            var error = Assert.Throws<ArgumentException>(() =>
                VolumePropertiesAndServicesFactory.CreateForViewTypes(new[] { ViewTypes.Spr, ViewTypes.MprAxial, ViewTypes.MprAxial }, volume => null));
            Assert.Contains("(AX)", error.Message);
        }

        [Fact]
        public void ADemographicsTextLosesOnlyItsTrailingNewline()
        {
            // The helper is private and static, so it is reached by reflection; strip wraps the
            // text in a StringBuilder and returns the method's result as a string.
            var remove = typeof(DerivedDemographics).GetMethod("RemoveTrailingNewLineCharacters", BindingFlags.Static | BindingFlags.NonPublic);
            Func<string, string> strip = text => (string)remove.Invoke(null, new object[] { new StringBuilder(text) });

            // Only a newline at the very end is removed; a newline inside the text stays, and text
            // without one comes back unchanged.
            Assert.Equal("W: 400 L: 40", strip("W: 400 L: 40" + Environment.NewLine));
            Assert.Equal("CT" + Environment.NewLine + "A", strip("CT" + Environment.NewLine + "A"));
            Assert.Equal("A", strip("A"));
        }

        [Fact]
        public void ADemographicsGivesItsBottomCentreTextAtThatPosition()
        {
            var demographics = new Demographics("TL", "TR", "BL", "Not for diagnosis", "BR");
            // The fourth constructor argument is the one returned for Bottom_Center.
            Assert.Equal("Not for diagnosis", demographics.GetText(TextOverlaysPosition.Bottom_Center));
        }

        [Fact]
        public void ScrollPositionsFollowTheVolumeAfterTheIntersectionLeftIt()
        {
            // A volume 10 mm deep along z, scrolled in 2 mm steps through z = 5.
            var intersection = new ReadWriteState<Vector3>(new Vector3(5, 5, 5));
            var bounds = new ReadWriteState<Bounds3>(new Bounds3(0, 0, 0, 10, 10, 10));
            // With z = 5 in [0,10] and a step of 2, the steps reach 3 and 1 below and 7 and 9
            // above, and the volume's ends 0 and 10 are added, giving 0,1,3,5,7,9,10.
            var positions = new DerivedScrollPositions(intersection, new ReadWriteState<double>(2.0), bounds,
                new ReadWriteState<Vector3>(new Vector3(0, 0, 1)), new ReadWriteState<Matrix44>(Matrix44.Identity));
            Assert.Equal(new double[] { 0, 1, 3, 5, 7, 9, 10 }, positions.Value.Select(p => p.Z));

            // The volume shrinks to 4 mm, which leaves the intersection outside it: no positions.
            bounds.Value = new Bounds3(0, 0, 0, 10, 10, 4);
            // With the volume cut to 0..4 along z, the intersection at z = 5 lies outside it, so
            // no positions are given.
            Assert.Empty(positions.Value);

            // Back inside on z = 3, a position of the first list: the positions are those of the 4 mm volume.
            intersection.Value = new Vector3(5, 5, 3);
            // From z = 3 the steps give 1 and 3; 5 lies past 4, so the ends 0 and 4 close the list
            // at 0,1,3,4.
            Assert.Equal(new double[] { 0, 1, 3, 4 }, positions.Value.Select(p => p.Z));
        }

        [Fact]
        public void TheMeasurementUnitTextsComeFromTheShippedResources()
        {
            Assert.Equal("mm", Localized.DistanceUnitsMm);
            Assert.Equal("cm", Localized.DistanceUnitsCm);
            Assert.Equal("L5-S1", Localized.DiscSpineLabelL5_S1);
            // The format string is expected to take the window as its first argument and the level
            // as its second.
            Assert.Equal("W: 400 L: 40", string.Format(Localized.WindowLevelFormat, 400, 40));
        }
    }
}
