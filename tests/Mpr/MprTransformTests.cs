/*
 * Builds an MprTransformManager over a cube volume and checks its transforms: view to patient
 * space and back, life-size scale, the intersection point on the view plane, an intersection move
 * that keeps anatomy in place, a constrained pan that keeps its depth, and a rotation about the
 * line of sight. The Mpr helper owns the zoom, pan, point of interest and orientation states the
 * manager works from, so tests can change them or read them back. A last case maps an anatomy
 * direction to the view edge it points at.
 */
using System;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.Common.Dictionary.Transform;
using Valvaren.Hrs.Common.Model;
using Valvaren.Hrs.Common.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Mpr.Cache;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Transform;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Tests.Mpr
{
    public class MprTransformTests
    {
        // Plane labels read the same as the standard ones: no user flip or rotation.
        private class SameLabels : IPatientOrientationLabelsProvider
        {
            /// <summary>
            /// Both methods return new empty labels, so standard and actual labels never differ.
            /// </summary>
            public PatientOrientationLabels GetLabels(AnnotationPlane annotationPlane) { return new PatientOrientationLabels(); }
            public PatientOrientationLabels GetStandardLabels(AnnotationPlane annotationPlane) { return new PatientOrientationLabels(); }
            public void Dispose() { }
        }

        internal class Mpr
        {
            public readonly ReadWriteState<Zoom> Zoom = new ReadWriteState<Zoom>(new Zoom(1, ZoomMode.LifeSize));
            public readonly ReadWriteState<Vector3> Pan = new ReadWriteState<Vector3>();
            public readonly ReadWriteState<Vector3> PointOfInterest = new ReadWriteState<Vector3>(new Vector3(10, 20, 30));
            public readonly ReadWriteState<Matrix44> Orientation = new ReadWriteState<Matrix44>(Matrix44.Identity);
            public readonly TransformManagerFactoryResult<MprTransformManager> Result;

            public Mpr(Matrix44 planeOrientation)
            {
                // The volume is a cube from the origin to (100, 100, 100), centred at (50, 50,
                // 50).
                var volumeBounds = new Bounds3(new Vector3(0, 0, 0), new Vector3(100, 100, 100));
                var properties = new VolumeProperties(Matrix44.Identity, new Vector3(50, 50, 50), new Vector3(100, 100, 100), volumeBounds, 1, 1, 1);
                // The zoom, pan, orientation and point-of-interest states are the fields above;
                // all other inputs are fixed for the test apart from the plane orientation passed
                // in.
                Result = MprTransformManager.CreateTransformManager(
                    new SameLabels(), Zoom, new ReadWriteState<bool>(true), Pan, new ReadWriteState<double>(0),
                    Orientation, PointOfInterest, new ReadWriteState<Vector3>(),
                    new ReadWriteState<Orientation>(Valvaren.Hrs.Orientation.Axial), new ReadWriteState<Matrix44>(planeOrientation),
                    new ReadWriteState<double>(4), new ReadWriteState<IntegerSize2>(new IntegerSize2(200, 100)),
                    new ReadWriteState<Size2>(new Size2(100, 100)), new ReadWriteState<VolumeProperties>(properties),
                    new ReadWriteState<Bounds3>(volumeBounds), new ReadWriteState<Vector3>(new Vector3(50, 50, 50)).Derived(),
                    new ReadWriteState<int>(0));
            }

            public MprTransformManager Manager { get { return Result.TransformManager; } }

            public Vector3 ToView(Vector3 patientPoint)
            {
                // The transform is read from the manager at each call, so the result follows any
                // state changed since.
                return Manager.Transforms.GetTransform(TransformSpaceIds.PatientSpace, TransformSpaceIds.ViewSpace).Value.Transform(patientPoint);
            }

            public Vector3 ToPatient(Vector3 viewPoint)
            {
                return Manager.Transforms.GetTransform(TransformSpaceIds.ViewSpace, TransformSpaceIds.PatientSpace).Value.Transform(viewPoint);
            }
        }

        /// <summary>
        /// One case uses an untilted plane and one a plane tilted a quarter turn about x, both with
        /// no patient rotation.
        /// </summary>
        [Theory]
        [InlineData(0.0, 0.0)]
        [InlineData(Math.PI / 2, 0.0)]
        public void MapsViewToPatientSpaceAndBack(double planeTilt, double patientRotation)
        {
            var mpr = new Mpr(Matrix44.RotateX(planeTilt));
            mpr.Manager.SetOrientation(Matrix44.RotateZ(patientRotation), Matrix44.Identity);

            var viewPoint = new Vector3(37, 81, 0);
            var patientPoint = mpr.ToPatient(viewPoint);
            Assert.True(mpr.ToView(patientPoint).Equals(viewPoint, 1e-6));

            // A millimetre across the view plane is four monitor pixels at life size on a
            // monitor of four pixels per millimetre.
            var oneMMAcross = mpr.ToPatient(viewPoint + new Vector3(4, 0, 0)) - patientPoint;
            Assert.Equal(1, oneMMAcross.Magnitude(), 6);

            // The intersection point lies on the view plane.
            Assert.Equal(0, mpr.ToView(mpr.PointOfInterest.Value).Z, 6);
        }

        [Fact]
        public void MovingTheIntersectionPointKeepsTheImageInPlace()
        {
            var mpr = new Mpr(Matrix44.Identity);
            var anatomy = new Vector3(40, 60, 30);
            var before = mpr.ToView(anatomy);

            // The point moves from (10, 20, 30) to (25, 45, 30), at the same depth; the anatomy at
            // (40, 60, 30) must keep its view x and y.
            mpr.Manager.SetIntersectionPoint(new Vector3(25, 45, 30), Matrix44.Identity);

            Assert.Equal(new Vector3(25, 45, 30), mpr.PointOfInterest.Value);
            var after = mpr.ToView(anatomy);
            Assert.Equal(before.X, after.X, 6);
            Assert.Equal(before.Y, after.Y, 6);
        }

        // A pan constraint acts across the view only: the depth of the pan is kept, both when a
        // pan is set and when the view is centred.
        [Fact]
        public void AConstrainedPanKeepsItsDepth()
        {
            var mpr = new Mpr(Matrix44.Identity);
            // The constrained mutator writes through to the same pan state the manager reads.
            var constrained = new ConstrainingPanMutator(mpr.Pan, mpr.Manager, new CombinedPanConstraint());

            constrained.SetImagePan(new Vector3(1, 2, 5));
            // This pan passes the constraint unchanged.
            Assert.Equal(new Vector3(1, 2, 5), mpr.Pan.Value);

            constrained.CentreView();
            // Centring may move x and y; only the depth of 5 is checked.
            Assert.Equal(5, mpr.Pan.Value.Z);
        }

        [Fact]
        public void AViewRotationTurnsThePatientAboutTheLineOfSight()
        {
            // The patient-to-view matrix joins a rotation of 0.4 about x with a translation, so
            // the line of sight is not a patient axis.
            var patientToView = Matrix44.ConnectSpaces(Matrix44.RotateX(0.4), Matrix44.Translate(new Vector3(5, -3, 2)));
            var intersectionPoint = new Vector3(10, 20, 30);
            var point = new Vector3(14, 22, 30);

            // Asks for a turn of π/6 (30°) about (14, 22, 30).
            var rotation = MprTransformManager.ComputePatientRotationAboutPoint(Math.PI / 6, point, Matrix44.Identity, patientToView, intersectionPoint);

            // The patient turns about the view's line of sight, by the angle asked for.
            var lineOfSight = patientToView.Invert().Transform33(new Vector3(0, 0, 1));
            // The line of sight is the view's z mapped back into patient space; the rotation must
            // leave it unchanged.
            Assert.True(rotation.Transform33(lineOfSight).Equals(lineOfSight, 1e-6));
            var across = patientToView.Invert().Transform33(new Vector3(1, 0, 0));
            // A direction across the view, turned by π/6 about the line of sight, keeps cos(π/6) ≈
            // 0.866 of its length along where it was.
            Assert.Equal(Math.Cos(Math.PI / 6), rotation.Transform33(across).DotProduct(across), 6);
        }

        [Fact]
        public void AnAnatomyDirectionAcrossTheViewPicksTheEdgeThatLiesThatWay()
        {
            var direction = new ReadWriteState<Vector2>(new Vector2(1, 0));
            // The edge is derived from the direction state and follows it when the state changes,
            // as the second check shows.
            var edge = new DerivedAnatomyViewEdge(direction);
            Assert.Equal(new Vector2(1, 0), ViewEdgeHelpers.NormalizedDirectionForViewEdge(edge.Value));

            direction.Value = new Vector2(-1, 0);
            // A direction of (-1, 0) picks the opposite edge.
            Assert.Equal(new Vector2(-1, 0), ViewEdgeHelpers.NormalizedDirectionForViewEdge(edge.Value));
        }
    }
}
