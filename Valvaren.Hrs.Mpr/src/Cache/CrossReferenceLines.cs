using System;
using System.Collections.Generic;
using System.Collections.Immutable;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Mpr.Model;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// State object used to compute the lines used generate cross-reference lines.
    /// </summary>
    public class CrossReferenceLines : SimpleDerivedStateCache<ImmutableCollection<CrossReferenceLineData>>
    {
        #region Fields

        private IReadOnlyState<double> _thresholdAngleInRadians;
        private IReadOnlyState<ImmutableCollection<PatientSpacePlane>> _activePlanes;
        private IReadOnlyState<ImmutableDictionary<String, Matrix44>> _registrationTransforms;
        private IReadOnlyState<Polygon> _volumePlaneIntersection;
        private IReadOnlyState<Vector3> _intersectionPoint;
        private IReadOnlyState<Pair<Vector2>> _relativeViewDirection;
        private IReadOnlyState<Matrix44> _patientToView;
        private IReadOnlyState<AnnotationPlane?> _viewPlane;

        #endregion

        #region Ctors

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="thresholdAngleInRadians">The threshold angle (in radians).</param>
        /// <param name="activePlanes">The active planes.</param>
        /// <param name="patientToView">The transform from patient to view.</param>
        /// <param name="viewPlane">The view plane.</param>
        /// <param name="registrationTransforms">The registration transforms.</param>
        /// <param name="volumePlaneIntersection">The intersection of the volume and the current view plane.</param>
        /// <param name="intersectionPoint">The point at which the cross reference lines should intersect.</param>
        /// <param name="relativeViewDirection">The relative view direction.</param>
        public CrossReferenceLines(IReadOnlyState<double> thresholdAngleInRadians,
            IReadOnlyState<ImmutableCollection<PatientSpacePlane>> activePlanes,
            IReadOnlyState<Matrix44> patientToView,
            IReadOnlyState<AnnotationPlane?> viewPlane,
            IReadOnlyState<ImmutableDictionary<String, Matrix44>> registrationTransforms,
            IReadOnlyState<Polygon> volumePlaneIntersection,
            IReadOnlyState<Vector3> intersectionPoint,
            IReadOnlyState<Pair<Vector2>> relativeViewDirection)
        {
            if (thresholdAngleInRadians == null)
            {
                throw new ArgumentNullException("thresholdAngleInRadians");
            }
            if (activePlanes == null)
            {
                throw new ArgumentNullException("activePlanes");
            }
            if (patientToView == null)
            {
                throw new ArgumentNullException("patientToView");
            }
            if (viewPlane == null)
            {
                throw new ArgumentNullException("viewPlane");
            }
            if (registrationTransforms == null)
            {
                throw new ArgumentNullException("registrationTransforms");
            }
            if (volumePlaneIntersection == null)
            {
                throw new ArgumentNullException("volumePlaneIntersection");
            }
            if (intersectionPoint == null)
            {
                throw new ArgumentNullException("intersectionPoint");
            }
            if (relativeViewDirection == null)
            {
                throw new ArgumentNullException("relativeViewDirection");
            }

            _thresholdAngleInRadians = thresholdAngleInRadians;
            _activePlanes = activePlanes;
            _registrationTransforms = registrationTransforms;
            _volumePlaneIntersection = volumePlaneIntersection;
            _intersectionPoint = intersectionPoint;
            _relativeViewDirection = relativeViewDirection;
            _patientToView = patientToView;
            _viewPlane = viewPlane;
            AcceptInput("ThresholdAngleInRadians", _thresholdAngleInRadians);
            AcceptInput("ActivePlanes", _activePlanes);
            AcceptInput("RegistrationTransforms", _registrationTransforms);
            AcceptInput("VolumePlaneIntersection", _volumePlaneIntersection);
            AcceptInput("IntersectionPoint", _intersectionPoint);
            AcceptInput("RelativeViewDirection", _relativeViewDirection);
            AcceptInput("PatientToView", _patientToView);
            AcceptInput("ViewPlane", _viewPlane);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Compute the cross reference lines.
        /// </summary>
        /// <returns>The cross reference lines.</returns>
        protected override ImmutableCollection<CrossReferenceLineData> DoComputation()
        {
            Polygon volumePlaneIntersection = _volumePlaneIntersection.Value;
            AnnotationPlane? viewPlaneAsNullable = _viewPlane.Value;
            if (!viewPlaneAsNullable.HasValue)
            {
                return ImmutableCollection<CrossReferenceLineData>.Empty;
            }

            AnnotationPlane viewPlane = viewPlaneAsNullable.Value;
            Plane viewPlaneInPatient = new Plane(viewPlane.Normal, viewPlane.Origin);
            double thresholdAngle = _thresholdAngleInRadians.Value;

            List<CrossReferenceLineData> lines = new List<CrossReferenceLineData>();
            Matrix44 patientToView = _patientToView.Value;

            // Compute the angle between the attributes of the primary plane
            Vector2 primaryPlaneIntersectionPoint = (Vector2)_patientToView.Value.Transform(_intersectionPoint.Value);
            Pair<Vector2> relativeViewPlaneDirection = _relativeViewDirection.Value;
            // Folding the polar angle into [0, PI) makes a direction and its reverse compare
            // equal. For example, both 0 and PI give 0, so an axis drawn either way round matches.
            double firstPlaneAngle = (relativeViewPlaneDirection.First.PolarAngle() + Math.PI) % Math.PI;
            double secondPlaneAngle = (relativeViewPlaneDirection.Second.PolarAngle() + Math.PI) % Math.PI;

            //Iterate over the list of active patient space planes, handling the secondary plane last.
            foreach (int planeIndex in new[] { 0, 2, 1 })
            {
                // _activePlanes.Value must hold at least three entries, or this indexer fails. A
                // null entry means that plane is inactive and is skipped.
                PatientSpacePlane activePlane = _activePlanes.Value[planeIndex];
                if (activePlane != null)
                {
                    AnnotationPlane activeViewPlane = activePlane.ViewPlane;
                    Matrix44 patientToImage;
                    // A plane whose frame of reference has no registration transform is skipped,
                    // so it never gets a cross-reference line.
                    if (_registrationTransforms.Value.TryGetValue(activePlane.FrameOfReference.ID, out patientToImage))
                    {
                        // The stored transform is inverted before use, and the result maps the
                        // active plane's geometry into the view plane's patient space.
                        patientToImage = patientToImage.Invert();
                        // We determine the angle between the normals of the view planes to know whether we should show the cross reference line.
                        // * Subsequently the thresholdAngle is used two ways:
                        // 1. If the "view plane" we want to calculate intersections for is perpendicular to one of the MPR images then (assumed) the user only wants to
                        // see the cross-reference lines of the other two planes and therefore we should not draw these cross-reference lines.
                        // Example: If the display is in the axial (orange 5) view plane and the orange 8 and 20 show their cross-reference lines then we take the normals
                        // of axials (5, 8 and 20 plane) and compare it with the normals of the orange 5 plane, this will result in an angle of PI/2 (90 degrees).
                        // To determine whether we show the cross-reference lines of orange 8 and 20 we determine whether the difference in angle to the planes is larger than the threshold angle.
                        // The threshold angle is by default 30 degrees, PI/2 > 30 degrees +- margin (10 degrees) so we do not show the orange 8 and orange 20 cross-reference lines.
                        //
                        // 2. However if the orientation of the current view plane (axial) is tilted by less than the threshold angle in a direction that's perpendicular to one of the three main planes,
                        // then we should not show the cross reference lines for this perpendicular plane, but keep drawing the cross-reference lines for all other active planes.
                        // Therefore we take the angle between the normal of the view plane and the main vector and check whether this is more than the threshold angle.
                        Vector3 activePlaneNormalInPatient = patientToImage.Transform33(activeViewPlane.Normal);
                        //Now that we have the rotated normal of the plane to check, we determine the angle
                        double angleBetweenViewAndActivePlaneInRadians = Math.Abs(viewPlane.Normal.AngleInRadians(activePlaneNormalInPatient)) % Math.PI;
                        // A line is kept only when the angle lies in [threshold, PI - threshold].
                        // With a threshold of PI/6, angles from 30 to 150 degrees pass.
                        // Near-parallel planes fail in both directions.
                        if (angleBetweenViewAndActivePlaneInRadians >= thresholdAngle
                            && angleBetweenViewAndActivePlaneInRadians <= (Math.PI - thresholdAngle))
                        {
                            // These four corners span the active image as Origin, Origin+W,
                            // Origin+H and Origin+W+H. The four edges tested below are the sides
                            // of that rectangle.
                            Vector3 widthOfImage = activeViewPlane.XAxis.ScalarMultiply(activeViewPlane.ImageSize.Width);
                            Vector3 heightOfImage = activeViewPlane.YAxis.ScalarMultiply(activeViewPlane.ImageSize.Height);
                            Vector3 point1 = activeViewPlane.Origin;
                            Vector3 point2 = point1.Add(widthOfImage);
                            Vector3 point3 = point1.Add(heightOfImage);
                            Vector3 point4 = point1.Add(widthOfImage).Add(heightOfImage);
                            Vector3 point1InPatient = patientToImage.Transform(point1);
                            Vector3 point2InPatient = patientToImage.Transform(point2);
                            Vector3 point3InPatient = patientToImage.Transform(point3);
                            Vector3 point4InPatient = patientToImage.Transform(point4);
                            List<Vector2> intersectionPointsInView = new List<Vector2>();

                            // Each edge that crosses the view plane adds at most one point.
                            // Near-duplicates are dropped, so a line through a corner still yields
                            // two points.
                            AddIntersectionPointWithViewPlane(point1InPatient, point2InPatient, viewPlaneInPatient, patientToView, intersectionPointsInView);
                            AddIntersectionPointWithViewPlane(point1InPatient, point3InPatient, viewPlaneInPatient, patientToView, intersectionPointsInView);
                            AddIntersectionPointWithViewPlane(point2InPatient, point4InPatient, viewPlaneInPatient, patientToView, intersectionPointsInView);
                            AddIntersectionPointWithViewPlane(point3InPatient, point4InPatient, viewPlaneInPatient, patientToView, intersectionPointsInView);

                            //If we do not have 2 intersection points something went wrong, the image plane was probably not positioned around the view plane.
                            if (intersectionPointsInView.Count == 2)
                            {
                                bool showCrossReferenceLine = true;
                                Line2 crossReferenceLine = new Line2(intersectionPointsInView[0], intersectionPointsInView[1]);

                                if (planeIndex == 1)
                                {
                                    //Check whether the "secondary plane" goes through the main intersection point
                                    double distance = crossReferenceLine.ShortestDistanceToPoint(primaryPlaneIntersectionPoint, true);
                                    // 0.5 is a tolerance in view-space units for deciding that the
                                    // line passes through the intersection point.
                                    if (distance < 0.5)
                                    {
                                        double secondPlaneLineAngle = ((crossReferenceLine.End - crossReferenceLine.Start).PolarAngle() + Math.PI) % Math.PI;
                                        // Plane 1's line is hidden when it lies on the
                                        // intersection point and runs along one of the two main
                                        // axis directions. In that case it would be drawn on top
                                        // of an axis line.
                                        if (Helpers.IsEqual(secondPlaneLineAngle, firstPlaneAngle, Helpers.SingleEpsilon) || Helpers.IsEqual(secondPlaneLineAngle, secondPlaneAngle, Helpers.SingleEpsilon))
                                        {
                                            showCrossReferenceLine = false;
                                        }
                                    }
                                }

                                if (showCrossReferenceLine)
                                {
                                    // The line is clipped to the volume outline in the view. A
                                    // line that misses the volume is dropped.
                                    Line2? crossReferenceLineInVolume = volumePlaneIntersection.Intersection(crossReferenceLine);
                                    if (crossReferenceLineInVolume.HasValue)
                                    {
                                        lines.Add(new CrossReferenceLineData((Vector3)crossReferenceLineInVolume.Value.Start, (Vector3)crossReferenceLineInVolume.Value.End, planeIndex == 1, activePlane.Identifier));
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return new ImmutableCollection<CrossReferenceLineData>(lines);
        }

        /// <summary>
        /// Try do compute the cross reference lines if there are invalid inputs.
        /// </summary>
        /// <returns>Always returns an empty set.</returns>
        protected override bool TryDoComputationInvalidInputs(out ImmutableCollection<CrossReferenceLineData> value)
        {
            // With any input invalid, no lines are shown, and the computation still counts as
            // successful.
            value = ImmutableCollection<CrossReferenceLineData>.Empty;
            return true;
        }

        private static void AddIntersectionPointWithViewPlane(Vector3 point1InPatient, Vector3 point2InPatient, Plane viewPlaneInPatient, Matrix44 patientToView, List<Vector2> intersectionPointsInView)
        {
            Vector3 intersectionPointInPatient;
            // TryGetLineIntersection is called with true as its fourth argument for each edge
            // segment.
            if (viewPlaneInPatient.TryGetLineIntersection(new Line3(point1InPatient, point2InPatient), Helpers.SingleEpsilon, true, out intersectionPointInPatient))
            {
                Vector2 intersectionPointInView = (Vector2)patientToView.Transform(intersectionPointInPatient);
                // Don't want to add duplicates/points too close together.
                bool isNewPoint = true;
                foreach (Vector2 existingPoint in intersectionPointsInView)
                {
                    // Points within SingleEpsilon of an existing point count as the same point.
                    // This happens when the plane passes exactly through a shared corner.
                    if (existingPoint.Equals(intersectionPointInView, Helpers.SingleEpsilon))
                    {
                        isNewPoint = false;
                        break;
                    }
                }

                if (isNewPoint)
                {
                    intersectionPointsInView.Add(intersectionPointInView);
                }
            }
        }

        #endregion
    }
}
