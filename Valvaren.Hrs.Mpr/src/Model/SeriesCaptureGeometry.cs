using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Linq;
using Valvaren.Hrs.Common.SeriesCapture;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.CollectionUtils;
using Valvaren.Hrs.Framework.Tools;
using log4net;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;

namespace Valvaren.Hrs.Mpr.Model
{
    /// <summary>
    /// Encapsulates the capture geometry for a set of sequential slice planes
    /// that pass through an oblique volume of interest in a volume.
    /// </summary>
    /// <remarks>
    /// Inputs:
    ///  - 1st INPUT: view-to-patient that preserves ISO-VOXEL dimensions per pixel. 2D
    ///               studies or volume subsets need to preserve voxel dimensions to maintain the aspect ratio
    ///               of the native planes.
    ///  - 2nd INPUT: patient-to-volume, usually simply the inverse of the volume-to-patient matrix.
    ///  - 3rd INPUT: volume of interest bounds as a Bounds3
    ///  - 4th INPUT: optional step size - for a desired gap between slices. If this is not specified,
    ///               a step larger than the volume of interest is used.
    /// 
    /// Outputs:
    ///  - OUTPUT 1: a set of patient-to-view matrices, which together with a view size of sufficient size
    ///              can be used in a capture process
    ///  - OUTPUT 2: the view size
    /// 
    /// Algorithm for computing capture parameters:
    ///  - STEP 1: PLANES
    ///    Create step planes to capture the volume of interest
    ///  - STEP 2: VIEW SIZE
    ///    Compute required view size by inverse transforming axis-aligned bounds around each intersection polygon.
    ///  - STEP 3: PATIENT-TO-VIEW MATRICES
    ///    Create patient-to-view matrices by inserting translations into the otherwise-fixed view-to-patient matrix
    ///    
    /// </remarks>
    public class SeriesCaptureGeometry
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(SeriesCaptureGeometry));

        /// <summary>
        /// Builds every output in one pass. Throws ArgumentException for a negative step, and
        /// InvalidOperationException when no stepped plane meets the volume of interest.
        /// </summary>
        public SeriesCaptureGeometry(Matrix44 originalViewToPatient, Matrix44 patientToVolume, Bounds3 boundsInVolumeSpace, double? optionalStepSizeInVolumeSpace)
        {
            if (optionalStepSizeInVolumeSpace != null && optionalStepSizeInVolumeSpace < 0)
            {
                throw new ArgumentException("Step size must be greater than or equal to 0");
            }

            // The bounds are grown by SingleEpsilon so that a plane lying exactly on a face of the
            // volume of interest still counts as intersecting it.
            Bounds3 voiBoundsInVolumeSpace = boundsInVolumeSpace.Inflated(Helpers.SingleEpsilon);
            // The step is never below 1. With no step given it is four times MaximalRadius, so the
            // stepping loops usually keep only the plane through the anchor. For example,
            // MaximalRadius 10 gives a step of 40.
            double boundsBasedStepSizeInVolumeSpace = Math.Max(1,
                optionalStepSizeInVolumeSpace ?? GetStepSizeLargerThanMaximalDiameter(voiBoundsInVolumeSpace));

            // this captures slice locations in patient space

            // EXPLICITLY use patient-to-volume (original volume-to-patient) because we create all locations in patient space
            Vector3 xInPatient = patientToVolume.Transform33(new Vector3(1, 0, 0));
            // This is the length of the patient x unit vector after the patient-to-volume mapping.
            // The step is divided by it before it is used in patient space.
            double voxelSize = xInPatient.Magnitude();
            Vector3 viewPlaneXInPatient = originalViewToPatient.Transform33(new Vector3(1, 0, 0));
            double viewPlaneXSizeInPatientMm = viewPlaneXInPatient.Magnitude();
            // This uniform scale divides by both lengths. For example, voxelSize 2 and a view x
            // length of 0.5 give a factor of 1, leaving the view unscaled.
            Matrix44 confirmNormalizationInViewSpace = Matrix44.Scale(Vector3.Fill( 1 / (voxelSize * viewPlaneXSizeInPatientMm)));

            // The scale is applied on the view side, so it changes how far one view unit reaches
            // in patient space, and with it the step.
            Matrix44 centerViewToPatient = Matrix44.ConnectSpaces(
                confirmNormalizationInViewSpace, // this affects teh step size
                originalViewToPatient);

            List<IEnumerable<Vector3>> intersectionsInPatientSpace = new List<IEnumerable<Vector3>>();

            IEnumerable<Plane> planesInPatientSpace = PatientPlanesAndIntersections(
                voiBoundsInVolumeSpace,
                centerViewToPatient,
                patientToVolume,
                boundsBasedStepSizeInVolumeSpace / voxelSize,
                out intersectionsInPatientSpace);

            // An empty result means neither stepping pass produced a plane that meets the volume
            // of interest. The later Aggregate needs at least one element.
            if (planesInPatientSpace.Count() == 0)
            {
                _Log.Error("No intersections were found between the view plane and the VOI, " +
                           centerViewToPatient + " " + boundsInVolumeSpace);
                throw new InvalidOperationException("No intersections found");
            }

            // This is the patient-space position of the center view origin. Each slice is
            // translated by its plane point minus this origin, so the first translation is
            // relative to the center view.
            Vector3 centerOrigin = default(Vector3);
            centerOrigin = centerViewToPatient.Transform(centerOrigin);

            // step 2 size view for fully aligned boxes
            IEnumerable<Matrix44> viewToPatients = planesInPatientSpace.Select(
                i => Matrix44.ConnectSpaces(
                    // add the translation to move the plane so that it contains its specific slice
                    centerViewToPatient,
                    Matrix44.Translate(i.Point - centerOrigin)));

            // this returns the union of all intersections in view space
            Bounds2 unionBoundsInViewSpace = UnionOfBoundsOfIntersectionsInViewSpace(
                intersectionsInPatientSpace,
                viewToPatients);

            // The margin is added only for an explicit step. With the default step there is
            // usually a single slice and no gap is needed.
            if (optionalStepSizeInVolumeSpace != null)
            {
                // add one volume row/column on each side to leave an extra blank set of pixels between series
                unionBoundsInViewSpace = unionBoundsInViewSpace.Inflated(2d);
            }

            // Both ends are rounded to the nearest pixel and counted inclusively. For example,
            // Left -0.4 and Right 9.6 round to 0 and 10, giving a width of 11.
            ViewSize = IntegerViewSizeFromRealBounds(unionBoundsInViewSpace);

            // recenter the top-left pixel at zero
            Vector3 finalViewOrigin =
                new Vector3(
                (unionBoundsInViewSpace.LeftTop), 0);

            // step 3 create the final set of matrices
            _viewToPatientMatrices = viewToPatients.Select(
                viewToPatient => Matrix44.ConnectSpaces(
                    Matrix44.Translate(finalViewOrigin),
                    viewToPatient)).ToList();

            // Each volume-to-view matrix maps volume to patient first and then patient to that
            // slice's view. It is built from the final matrices, so it includes the LeftTop shift.
            Matrix44 volumeToPatient = patientToVolume.Invert();
            _volumeToViewMatrices = ViewToPatientMatrices.Select(viewToPatient => Matrix44.ConnectSpaces(volumeToPatient, viewToPatient.Invert())).ToList();
        }

        #region private statics

        /// <summary>
        /// Step 1: create the set of planes we need to capture slices through the VOI
        /// NOTE: these planes can be fully displaced back to zero view depth and then displaced from there,
        /// which explains the two-partitions approach to computing start and stop
        /// </summary>
        /// <param name="voiBoundsInVolumeSpace">Volumt-of-interest to be captured</param>
        /// <param name="centerViewToPatient">The space that will supply planes to for the swept VOI test</param>
        /// <param name="patientToVolume">Patient-to-volume to create intersection
        /// information in volume space for connection to the VOI</param>
        /// <param name="stepSizeInMm">Spaces, potentially uniform, between planes in patient space </param>
        /// <param name="intersectionsInPatientSpace">Infomration about how planes intersect the VOI, initially in patient space</param>
        /// <returns>The patient planes that intersect the VOI</returns>
        private static IEnumerable<Plane> PatientPlanesAndIntersections(Bounds3 voiBoundsInVolumeSpace, Matrix44 centerViewToPatient, Matrix44 patientToVolume, double stepSizeInMm, 
          out List<IEnumerable<Vector3>> intersectionsInPatientSpace)
        {
            // Needed to map the volume-space intersection points back into patient space.
            Matrix44 volumeToPatient = patientToVolume.Invert();

            Plane initPlaneInPatientSpace = new Plane(
                centerViewToPatient.GetViewLook(),
                centerViewToPatient.Transform(new Vector3(0, 0, 0)));

            // The intersection test runs in volume space, so each patient-space plane is mapped
            // there before it is tested.
            Plane planeInVolumeSpace = patientToVolume.Transform(initPlaneInPatientSpace);

            if (planeInVolumeSpace.Normal.MagnitudeSquared() <= 0)
            {
                throw new ArgumentException("Plane normal magnitude must be greater than zero.");
            }

            // reference voxel dimensions for standard displacement along normal
            Vector3 initialNormal = initPlaneInPatientSpace.Normal;
            Vector3 planeInitPointInPatient = initPlaneInPatientSpace.Point;

            IEnumerable<Vector3> ignoredIntersectionsInVolumeSpace;

            // This counts steps back from the anchor. It starts at 1 because the anchor plane is
            // the first one tested.
            int offset = 1;

            // compute the displacement needed to fully encompass ("totatally") two partitions
            // in each direction from the transformation anchor point
            // within each partition, check for intersection to decide whether to continue
            // working backwards
            while (voiBoundsInVolumeSpace.TryGetIntersectionWithPlane(
                planeInVolumeSpace,
                out ignoredIntersectionsInVolumeSpace))
            {
                Vector3 displacementBackward = initialNormal.ScalarMultiply(
                    (-offset) * stepSizeInMm);

                initPlaneInPatientSpace = new Plane(
                    initialNormal,
                    planeInitPointInPatient + displacementBackward);
                planeInVolumeSpace = patientToVolume.Transform(initPlaneInPatientSpace);
                // update the counter
                offset++;
            }

            // back off one step size
            initPlaneInPatientSpace = new Plane(
                initialNormal,
                initPlaneInPatientSpace.Point + initialNormal.ScalarMultiply(stepSizeInMm));

            planeInVolumeSpace = patientToVolume.Transform(initPlaneInPatientSpace);

            // store the last point in the initial location for future displacements
            Vector3 lastIntersectionInVol = initPlaneInPatientSpace.Point;

            // keep the planes we will use
            List<Plane> planesInPatientSpace = new List<Plane>();
            intersectionsInPatientSpace = new List<IEnumerable<Vector3>>();

            // reset the counter before passing through again
            int j = 1;

            // Collection stops at the first plane that misses. The planes kept are therefore
            // contiguous and equally spaced.
            while (voiBoundsInVolumeSpace.TryGetIntersectionWithPlane(
                planeInVolumeSpace,
                out ignoredIntersectionsInVolumeSpace))
            {
                // store everything
                planesInPatientSpace.Add(initPlaneInPatientSpace);

                // for future use
                intersectionsInPatientSpace.Add(ignoredIntersectionsInVolumeSpace.Select(intersection => volumeToPatient.Transform(intersection)));

                // next step
                Vector3 displacementForward = initialNormal.ScalarMultiply((j) * stepSizeInMm);
                initPlaneInPatientSpace = new Plane(
                    initialNormal,
                    lastIntersectionInVol + displacementForward);
                planeInVolumeSpace = patientToVolume.Transform(initPlaneInPatientSpace);

                j++;
            }

            return planesInPatientSpace;
        }

        private static Bounds2 UnionOfBoundsOfIntersectionsInViewSpace(
            IEnumerable<IEnumerable<Vector3>> intersectionsInPatientSpace,
            IEnumerable<Matrix44> viewToPatients)
        {
            // nb = there may be some empty ones in the middle here

            IEnumerable<Matrix44> patientToViews = viewToPatients.Select(
                viewToPatient => viewToPatient.Invert());

            // Pairs each intersection polygon with the slice matrix at the same index. Casting to
            // Vector2 drops the depth coordinate.
            IEnumerable<IEnumerable<Vector2>> intersectionsInViewSpace =
                Valvaren.Hrs.Framework.Tools.ExtensionMethods.Zip(
                    intersectionsInPatientSpace,
                    patientToViews,
                    (IEnumerable<Vector3> intersectionInPatientSpace, Matrix44 patientToView) =>
                        intersectionInPatientSpace.Select(point => (Vector2)patientToView.Transform(point)));

            IEnumerable<Bounds2> intersectionBoundsInViewSpace = intersectionsInViewSpace.Select(
                intersections => new Bounds2(intersections));

            // Aggregate throws on an empty sequence. The constructor checks for at least one plane
            // before calling this.
            return intersectionBoundsInViewSpace.Aggregate((union, bounds) => union.Merged(bounds));
        }

        private static IntegerSize2 IntegerViewSizeFromRealBounds(Bounds2 realBoundsInViewSpace)
        {
            // The +1 makes both rounded end pixels part of the size.
            int width = Convert.ToInt32(Math.Floor(realBoundsInViewSpace.Right + 0.5) - Math.Floor(realBoundsInViewSpace.Left + 0.5) + 1);
            int height = Convert.ToInt32(Math.Floor(realBoundsInViewSpace.Bottom + 0.5) - Math.Floor(realBoundsInViewSpace.Top + 0.5) + 1);
            return new IntegerSize2(width, height);
        }
        #endregion private statics

        public IntegerSize2 ViewSize { get; private set; }

        private readonly List<Matrix44> _viewToPatientMatrices;
        public ReadOnlyCollection<Matrix44> ViewToPatientMatrices
        {
            get { return new ReadOnlyCollection<Matrix44>(_viewToPatientMatrices); }
        }
        private readonly List<Matrix44> _volumeToViewMatrices;
        public ReadOnlyCollection<Matrix44> VolumeToViewMatrices
        {
            get { return new ReadOnlyCollection<Matrix44>(_volumeToViewMatrices); }
        }

        private static double GetStepSizeLargerThanMaximalDiameter(Bounds3 bounds)
        {
            // Twice the diameter, so a single step from a plane inside the volume of interest
            // always leaves the bounds.
            double maximalDiameterInMm = bounds.MaximalRadius * 2 * 2;
            return maximalDiameterInMm;
        }

    }
}
