/*
 * Builds callout text offsets in patient space. A fixed diagonal in view space is scaled by
 * magnitude times pixelsPerMM and mapped through the linear part of viewToPatient.
 */
namespace Valvaren.Hrs.Common.Control.Helpers
{
    using Valvaren.Hrs.DomainObjects.Annotations;

    public static class TextOffset
    {
        /// <summary>
        /// Unit diagonals, about (0.707, 0.707, 0) and its negation, so only their direction
        /// matters.
        /// </summary>
        private static readonly Vector3 _DefaultDownRightCalloutOffsetDirection = new Vector3(20d, 20d, 0d).Normalize();
        private static readonly Vector3 _DefaultUpLeftCalloutOffsetDirection = new Vector3(-20d, -20d, 0d).Normalize();

        /// <summary>
        /// Zero offset: the text sits on its anchor.
        /// </summary>
        public static Vector3 GetTextOffset()
        {
            return new Vector3();
        }

        /// <summary>
        /// This int-magnitude overload always uses the +x,+y diagonal.
        /// </summary>
        public static Vector3 GetTextOffset(Matrix44 viewToPatient, int magnitude, double pixelsPerMM)
        {
            return GetDefaultDownRightOffset(viewToPatient, magnitude, pixelsPerMM);
        }

        /// <summary>
        /// Above uses the negative diagonal; Below and Right use the positive one. Any other value
        /// gives a zero offset.
        /// </summary>
        public static Vector3 GetTextOffset(Matrix44 viewToPatient, MeasurementPosition measurementPosition, double magnitude, double pixelsPerMM)
        {
            switch (measurementPosition)
            {
                case MeasurementPosition.Above:
                    return GetDefaultUpLeftOffset(viewToPatient, magnitude, pixelsPerMM);
                case MeasurementPosition.Below:
                case MeasurementPosition.Right:
                    return GetDefaultDownRightOffset(viewToPatient, magnitude, pixelsPerMM);
                default:
                    return new Vector3();
            }
        }

        public static Vector3 GetTextOffset(Matrix44 viewToPatient, ArrowHeadPosition arrowheadPosition, double magnitude, double pixelsPerMM)
        {
            // As ArrowAnnotationGraphic attaches the callout: a head at the start (or at both ends)
            // puts the text down-right of the anchor, a head at the end puts it up-left.
            switch (arrowheadPosition)
            {
                case ArrowHeadPosition.Both:
                case ArrowHeadPosition.Start:
                    return GetDefaultDownRightOffset(viewToPatient, magnitude, pixelsPerMM);
                case ArrowHeadPosition.End:
                    return GetDefaultUpLeftOffset(viewToPatient, magnitude, pixelsPerMM);
                default:
                    return new Vector3();
            }
        }

        /// <summary>
        /// Example: magnitude 10 and pixelsPerMM 2 give a view vector of length 20, about (14.14,
        /// 14.14, 0). Transform33 applies no translation, since this is an offset.
        /// </summary>
        private static Vector3 GetDefaultDownRightOffset(Matrix44 viewToPatient, double magnitude, double pixelsPerMM)
        {
            Vector3 calloutOffsetInView = _DefaultDownRightCalloutOffsetDirection.ScalarMultiply(magnitude*pixelsPerMM);
            Vector3 calloutOffset = viewToPatient.Transform33(calloutOffsetInView);
            return calloutOffset;
        }

        private static Vector3 GetDefaultUpLeftOffset(Matrix44 viewToPatient, double magnitude, double pixelsPerMM)
        {
            Vector3 calloutOffsetInView = _DefaultUpLeftCalloutOffsetDirection.ScalarMultiply(magnitude * pixelsPerMM);
            Vector3 calloutOffset = viewToPatient.Transform33(calloutOffsetInView);
            return calloutOffset;
        }
    }
}
