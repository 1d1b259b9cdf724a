using Valvaren.Hrs;
using Valvaren.Hrs.Common.Control;
using Xunit;

namespace Tests.Views
{
    public class CrosshairLengthTests
    {
        // A crosshair arm runs from the intersection (0,0) to the view edge (100,0); 2 pixels a mm.
        private static readonly Line2 Arm = new Line2(new Vector2(0, 0), new Vector2(100, 0));

        [Fact]
        public void TheToolsCrosshairLengthsShortenTheArmFromTheIntersection()
        {
            // The oblique drag hides the crosshair: nothing of the arm is left.
            var hidden = IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(Arm, CrosshairLength.Invisible, 2);
            Assert.Equal(0, hidden.Direction.Magnitude());

            // Both crosshairs dragged: the whole arm; one of them: the arm less its 10 mm gap at the intersection.
            Assert.Equal(Arm, IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(Arm, CrosshairLength.Normal, 2));
            Assert.Equal(new Line2(new Vector2(20, 0), new Vector2(100, 0)), IntersectionLineHelpers.AdjustLineLengthForCrosshairLength(Arm, CrosshairLength.Long, 2));
        }
    }
}
