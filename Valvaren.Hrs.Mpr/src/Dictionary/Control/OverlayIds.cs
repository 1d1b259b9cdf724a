/*
 * Holds one Guid per overlay kind as a static readonly field. Each value comes from Guid.NewGuid
 * when the class is initialised, so the ids differ from one process run to the next and mean
 * nothing outside the current run. Within a run, each field keeps its value, and the fields are
 * distinct from one another in practice. Code that identifies overlays compares against these
 * fields rather than against fixed literals.
 */
using System;

namespace Valvaren.Hrs.Mpr.Dictionary.Control
{
    public static class OverlayIds
    {
        /// <summary>
        /// A fresh random value is created on every run, like every other field in this class.
        /// </summary>
        public static readonly Guid Prototyping1 = Guid.NewGuid();
        public static readonly Guid SlabThickness = Guid.NewGuid();
        public static readonly Guid ImagePan = Guid.NewGuid();
        public static readonly Guid Zoom = Guid.NewGuid();
        public static readonly Guid Intersection = Guid.NewGuid();
        public static readonly Guid Oblique = Guid.NewGuid();
        public static readonly Guid Scroll = Guid.NewGuid();
        public static readonly Guid ViewCenterRotate = Guid.NewGuid();
        public static readonly Guid RockingMpr = Guid.NewGuid();
        public static readonly Guid AlignMpr = Guid.NewGuid();
        public static readonly Guid Demographics = Guid.NewGuid();
        public static readonly Guid OrientationTextOverlay = Guid.NewGuid();
        public static readonly Guid ScaleIndicatorOverlay = Guid.NewGuid();
        public static readonly Guid OrientationGraphicOverlay = Guid.NewGuid();
        public static readonly Guid Annotation = Guid.NewGuid();
        public static readonly Guid Triangulate = Guid.NewGuid();
        public static readonly Guid Registration = Guid.NewGuid();
        public static readonly Guid Linked = Guid.NewGuid();
        public static readonly Guid CrossReferenceLines = Guid.NewGuid();
        public static readonly Guid MprOrientation = Guid.NewGuid();
        public static readonly Guid SurveyOverlay = Guid.NewGuid();
        public static readonly Guid FlipRotateOverlay = Guid.NewGuid();
        public static readonly Guid FlagOverlay = Guid.NewGuid();
        public static readonly Guid ProjectionModeOverlay = Guid.NewGuid();
        public static readonly Guid ClippedVolumeBounds = Guid.NewGuid();
        public static readonly Guid DefaultCursorOverlay = Guid.NewGuid();
        public static readonly Guid MgNavigationAidOverlay = Guid.NewGuid();
        public static readonly Guid MgLateralityAndProjectionLabelOverlay = Guid.NewGuid();
    }
}
