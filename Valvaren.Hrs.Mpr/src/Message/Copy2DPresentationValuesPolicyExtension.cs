/*
 * Policy extension bundling a view's 2D presentation values: two flips, a view rotation in
 * degrees, a point of interest in patient space, a Lut and a zoom. It passes
 * PolicyId.Copy2DPresentationValues to the base constructor, so every instance is tied to that
 * policy.
 */
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;
namespace Valvaren.Hrs.Mpr.Message
{
    public class Copy2DPresentationValuesPolicyExtension : PolicyMessageExtension
    {
        /// <summary>
        /// This constructor checks none of its own arguments, so a null Lut is stored as is. Values
        /// cannot change after construction because the setters are private.
        /// </summary>
        public Copy2DPresentationValuesPolicyExtension(
            MessageSource source,
            bool flipHorizontal,
            bool flipVertical,
            double viewRotationInDegrees,
            Vector3 pointOfInterestInPatientSpace,
            Lut lut,
            Zoom zoomModeAndScaleFactorFromModeToMonitorPixels)
            : base(source, PolicyId.Copy2DPresentationValues)
        {
            FlipHorizontal = flipHorizontal;
            FlipVertical = flipVertical;
            // The rotation is expected in degrees, as the parameter name states. The constructor
            // does not range-check it, so values such as 450 or -90 are stored unchanged.
            ViewRotationInDegrees = viewRotationInDegrees;
            PointOfInterestInPatientSpace = pointOfInterestInPatientSpace;
            Lut = lut;
            ZoomModeAndScaleFactorFromModeToMonitorPixels = zoomModeAndScaleFactorFromModeToMonitorPixels;
        }

        public bool FlipHorizontal { get; private set; }
        public bool FlipVertical { get; private set; }
        public double ViewRotationInDegrees { get; private set; }
        public Vector3 PointOfInterestInPatientSpace { get; private set; }
        public Lut Lut { get; private set; }
        public Zoom ZoomModeAndScaleFactorFromModeToMonitorPixels { get; private set; }
    }
}
