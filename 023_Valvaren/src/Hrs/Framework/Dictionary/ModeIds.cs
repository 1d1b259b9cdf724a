/*
 * Exposes the fixed input-mode identifiers as static properties, each built from a dotted string
 * key. Every getter constructs a new ModeId on each read, so no instance is cached or shared
 * between callers.
 */
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.Framework.Dictionary
{
    /// <summary>
    /// This class, ModeIds, is the master dictionary of all of the available ModeIds in the HRS Framework.
    /// </summary>
    public static class ModeIds
    {
        /// <summary>
        /// Default is the only key here outside the Annotation branch of the dotted names.
        /// </summary>
        public static ModeId Default
        {
            get { return new ModeId("Input.ModeId.Default"); }
        }

        /// <summary>
        /// Root annotation key: every mode below it extends this string by exactly one more dotted
        /// segment, for example Annotation.Distance.
        /// </summary>
        public static ModeId Annotation
        {
            get { return new ModeId("Input.ModeId.Annotation"); }
        }

        public static ModeId DistanceAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Distance"); }
        }

        public static ModeId EllipseAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Ellipse"); }
        }

        /// <summary>
        /// Separate key from EllipseAnnotation, differing only in its last segment.
        /// </summary>
        public static ModeId EllipseRoiAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.EllipseRoi"); }
        }

        public static ModeId ArrowAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Arrow"); }
        }

        public static ModeId TextAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Text"); }
        }

        public static ModeId AngleAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Angle"); }
        }

        public static ModeId CobbAngleAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.CobbAngle"); }
        }

        public static ModeId PointAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.Point"); }
        }

        /// <summary>
        /// These keys sit under the Annotation prefix, even though the property names do not say
        /// Annotation.
        /// </summary>
        public static ModeId VertebraeSpineLabel
        {
            get { return new ModeId("Input.ModeId.Annotation.VertebraeSpineLabel"); }
        }

        public static ModeId DiscSpineLabel
        {
            get { return new ModeId("Input.ModeId.Annotation.DiscSpineLabel"); }
        }

        public static ModeId EraseAnnotation
        {
            get { return new ModeId("Input.ModeId.Annotation.EraseAnnotation"); }
        }

        public static ModeId SculptTool
        {
            get { return new ModeId("Input.ModeId.Annotation.SculptTool"); }
        }
    }
}
