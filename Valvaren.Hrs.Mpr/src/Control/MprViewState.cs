/*
 * Holds a snapshot of one MPR view's geometry, zoom, pan, lookup table, slab and projection
 * settings, fixed when it is constructed.
 */
using System;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.Mpr.Control
{
    public class MprViewState : IViewState
    {
        public MprViewState(Vector3 pointOfInterest,
                            Matrix44 patientRotation,
                            Orientation primaryOrientation,
                            Boolean viewHasBeenShownOrHasMatchedAnatomyOfShownView,
                            Double zoomImageMMToViewMM,
                            Zoom zoom,
                            Vector3 pan,
                            Double imageRotation,
                            Vector3 invariantViewpoint,
                            Boolean triangulated,
                            Lut lut,
                            Double slabThickness,
                            ProjectionMode projectionMode,
                            CrosshairLength? modeRequestedCrosshairLength)
        {
            // Only the lookup table is checked; the other arguments are value types or are stored
            // as given.
            if(lut == null)
            {
                throw new ArgumentNullException("lut");
            }

            PointOfInterest = pointOfInterest;
            PatientRotation = patientRotation;
            PrimaryOrientation = primaryOrientation;
            ViewHasBeenShownOrHasMatchedAnatomyOfShownView = viewHasBeenShownOrHasMatchedAnatomyOfShownView;
            ZoomImageMMToViewMM = zoomImageMMToViewMM;
            // The Zoom argument is not kept whole. Its factor and mode are stored as
            // ZoomModeToMonitorPixels and ZoomMode, so a reader needs both to rebuild it.
            ZoomModeToMonitorPixels = zoom.Factor;
            ZoomMode = zoom.Mode;
                        
            Pan = pan;
            ImageRotation = imageRotation;
            InvariantViewpoint = invariantViewpoint;
            Triangulated = triangulated;
            Lut = lut;
            SlabThickness = slabThickness;
            ProjectionMode = projectionMode;
            // The crosshair length is nullable and stored as given, so a snapshot may carry no
            // requested length.
            CrosshairLength = modeRequestedCrosshairLength;
        }

        /// <summary>
        /// Setters are private and only the constructor assigns them, so a snapshot does not change
        /// after it is built.
        /// </summary>
        public Vector3 PointOfInterest { get; private set; }
        public Matrix44 PatientRotation { get; private set; }
        public Orientation PrimaryOrientation { get; private set; }
        public Boolean ViewHasBeenShownOrHasMatchedAnatomyOfShownView { get; private set; }
        public Double ZoomImageMMToViewMM { get; private set; }
        public Double ZoomModeToMonitorPixels { get; private set; }
        public ZoomMode ZoomMode { get; private set; }

        public Vector3 Pan { get; private set; }
        public Double ImageRotation { get; private set; }
        public Vector3 InvariantViewpoint { get; private set; }
        public Boolean Triangulated { get; private set; }
        public Lut Lut { get; private set; }
        public Double SlabThickness { get; private set; }
        public ProjectionMode ProjectionMode { get; private set; }

        public CrosshairLength? CrosshairLength { get; private set; }
    }
}
