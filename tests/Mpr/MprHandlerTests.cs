/*
 * Drives the MPR view's message handlers one at a time against Recorder, which stands in for the
 * view's mutators, logging each call as a string and keeping the last intersection point and
 * orientation. Each test builds a handler over ReadWriteState values, passes it a message, and
 * checks the calls and the state left behind. The cases cover zoom to fit, following a linked
 * scroll and an SPR scroll, slab thickness limits, a key view serialized and restored, and the
 * geometry of a series capture. Source and Frame give messages a sender and a frame of reference
 * whose transforms are identity.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Runtime.Serialization;
using System.Windows.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Transform;
using Valvaren.Hrs.Mpr.Control;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.Mpr.Model;
using Valvaren.Hrs.Common.Control;
using Xunit;

namespace Tests.Mpr
{
    public class MprHandlerTests
    {
        internal class Source : MessageSource
        {
            /// <summary>
            /// Each construction takes a new Guid, so no two messages share a source.
            /// </summary>
            public Source() : base(Guid.NewGuid(), typeof(Source), null, "1.2.3", null) { }
        }

        /// <summary>
        /// Its ID "1.2.3" is the key the tests' registration dictionaries map to identity, and it
        /// raises no property changes.
        /// </summary>
        internal class Frame : IFrameOfReference
        {
            public string ID { get { return "1.2.3"; } }
            public event PropertyChangedEventHandler PropertyChanged { add { } remove { } }
            public Dispatcher Dispatcher { get { return null; } }
            public bool IsRegisteredTo(IFrameOfReference other) { return other == this; }
            public Matrix44 GetTransformTo(IFrameOfReference other) { return Matrix44.Identity; }
            /// <summary>
            /// The transform lookup always succeeds with identity, so frame conversions leave
            /// points unchanged.
            /// </summary>
            public bool TryGetTransformTo(IFrameOfReference other, out Matrix44 transform) { transform = Matrix44.Identity; return true; }
            public void Register(IFrameOfReference other, Matrix44 transformToOther) { }
            public void Unregister() { }
            public IRegistrationContext RegistrationContext { get { return null; } }
        }

        // Records what the handlers ask of the view.
        private class Recorder : IZoomModeAndImageToViewMutator, IPanMutator, IIntersectionPointMutator, IOrientationMutator,
            ISlabThicknessMutator, IUpdateResolutionMutator, ILinkedScrollLocationMutator
        {
            /// <summary>
            /// Calls keeps the order of the calls, so tests compare whole sequences.
            /// </summary>
            public readonly List<string> Calls = new List<string>();
            public Vector3 IntersectionPoint;
            public Matrix44 Orientation;
            public void SetZoom(double scaleFactor, ZoomMode mode) { Calls.Add("zoom " + scaleFactor + " " + mode); }
            public void SetImagePan(Vector3 pan) { Calls.Add("pan"); }
            public void CentreView() { Calls.Add("centre"); }
            /// <summary>
            /// The point is kept after applying the inverse of the frame transform; with identity
            /// frames it is the point as passed.
            /// </summary>
            public void SetIntersectionPoint(Vector3 intersectionPoint, Matrix44 frameOfReferenceTransform) { IntersectionPoint = frameOfReferenceTransform.Invert().Transform(intersectionPoint); Calls.Add("intersection"); }
            /// <summary>
            /// The orientation is kept but not logged, so a restored key view records only its
            /// linked scroll.
            /// </summary>
            public void SetOrientation(Matrix44 orientation, Matrix44 frameOfReferenceTransform) { Orientation = orientation; }
            public void SetSlabThickness(double slabThickness) { Calls.Add("slab " + slabThickness); }
            /// <summary>
            /// Any resolution other than Full is logged alike.
            /// </summary>
            public void SetUpdateResolution(Resolution requiredResolution) { Calls.Add(requiredResolution == Resolution.Full ? "full resolution" : "other resolution"); }
            public void SetLinkedScrollLocation() { Calls.Add("linked scroll"); }
            public void ClearLinkedScrollLocation() { Calls.Add("clear linked scroll"); }
        }

        [Fact]
        public void ZoomToFitSetsTheScaleFactorAsAnAbsoluteZoomThenCentres()
        {
            var view = new Recorder();
            new MprZoomToFitHandler(view, view).HandleZoomToFit(new ZoomToFitMessage(new Source(), 2.5));
            // The 2.5 from the message becomes an Absolute zoom, and centring follows it.
            Assert.Equal(new[] { "zoom 2.5 Absolute", "centre" }, view.Calls);
        }

        [Fact]
        public void ALinkedScrollMovesTheIntersectionPointAlongTheLineOfSightOnlyForParallelPlanes()
        {
            var view = new Recorder();
            // One registration, for the frame ID "1.2.3", with an identity transform.
            var registrations = new ReadWriteState<ImmutableDictionary<string, Matrix44>>(new ImmutableDictionary<string, Matrix44>(
                new[] { new KeyValuePair<string, Matrix44>("1.2.3", Matrix44.Identity) }));
            // The view's line of sight is along z and its intersection point starts at (10, 20,
            // 30); the filter's state is true.
            var handler = new LinkedScrollHandler(() => new Source(), registrations, new ReadWriteState<double>(0.01),
                new ReadWriteState<Vector3>(new Vector3(0, 0, 1)), new ReadWriteState<Vector3>(new Vector3(10, 20, 30)),
                new IsTrueMessageFilter(new ReadWriteState<bool>(true)), view);

            // The scrolled view shows an axial plane 12 mm further along: this view follows it in
            // depth only.
            var axial = new AnnotationPlane(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(-50, 7, 42), new Size2(100, 100));
            var message = new Message<LinkedScrollMessage>(new LinkedScrollMessage(new Source(), new PatientSpacePlane(new Frame(), axial, "axial")));
            handler.PreviewLinkedScroll(message);
            handler.HandleLinkedScroll(message);
            // The axial plane is spanned by x and y at depth 42, so only z moves: 30 becomes 42,
            // while x and y stay 10 and 20.
            Assert.Equal(new Vector3(10, 20, 42), view.IntersectionPoint);

            // A sagittal plane is not parallel to this view: nothing to follow.
            view.Calls.Clear();
            // Spanned by y and z, this plane's normal is along x, across the view's z line of
            // sight.
            var sagittal = new AnnotationPlane(new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(5, 0, 0), new Size2(100, 100));
            message = new Message<LinkedScrollMessage>(new LinkedScrollMessage(new Source(), new PatientSpacePlane(new Frame(), sagittal, "sagittal")));
            handler.PreviewLinkedScroll(message);
            handler.HandleLinkedScroll(message);
            Assert.Empty(view.Calls);
        }

        [Fact]
        public void AnSprViewFollowsAScrollThroughAParallelPlane()
        {
            // The scrolling view's plane is spanned by x and y at depth 12.
            var scrolledPlane = new ReadWriteState<AnnotationPlane?>(
                new AnnotationPlane(new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 12), new Size2(100, 100)));
            var message = new Message<ScrollMessage>(new ScrollMessage(new Source(), new Vector3(3, 4, 12), new Frame()));
            // The previewer is given the scrolling view's plane through this state; once the state
            // is null, the later message has no plane to carry.
            new ScrollPreviewer(() => new Source(), scrolledPlane).PreviewScroll(message);

            var view = new Recorder();
            var registrations = new ReadWriteState<ImmutableDictionary<string, Matrix44>>(new ImmutableDictionary<string, Matrix44>(
                new[] { new KeyValuePair<string, Matrix44>("1.2.3", Matrix44.Identity) }));
            // A view normal along -z still counts as parallel to the x-y plane, so the point moves
            // to (3, 4, 12).
            var viewNormal = new ReadWriteState<Vector3>(new Vector3(0, 0, -1));
            var handler = new SprScrollHandler(registrations, new ReadWriteState<double>(0.01), viewNormal, view);
            handler.Scroll(message);
            Assert.Equal(new Vector3(3, 4, 12), view.IntersectionPoint);

            // A view across the scrolled plane stays where it is, as does any view when the
            // scrolling view had no plane to tell.
            view.Calls.Clear();
            // A normal along x makes this view cross the scrolled plane.
            viewNormal.Value = new Vector3(1, 0, 0);
            handler.Scroll(message);
            viewNormal.Value = new Vector3(0, 0, 1);
            scrolledPlane.Value = null;
            var planeless = new Message<ScrollMessage>(new ScrollMessage(new Source(), new Vector3(3, 4, 12), new Frame()));
            new ScrollPreviewer(() => new Source(), scrolledPlane).PreviewScroll(planeless);
            handler.Scroll(planeless);
            // Neither the crossing view nor the message without a plane logs any call.
            Assert.Empty(view.Calls);
        }

        [Fact]
        public void SlabThicknessIsKeptToWhatTheViewCanShow()
        {
            var thickness = new ReadWriteState<double>(0);
            var view = new Recorder();
            // With 30 and 0.5 in its states, the mutator stores 7.3 as 7.5, 45 as 30 and 0.6 as 0.
            var mutator = new MprSlabThicknessMutator(thickness, new ReadWriteState<double>(30), new ReadWriteState<double>(0.5));
            var thisView = new ReadWriteState<bool>(true);
            // The filter's state says whether the message concerns this view; only then is full
            // resolution asked for.
            var handler = new SlabThicknessHandler(new IsTrueMessageFilter(thisView), mutator, view);

            handler.HandleSetSlabThickness(new SetSlabThicknessMessage(new Source(), 7.3));
            Assert.Equal(7.5, thickness.Value);
            Assert.Equal(new[] { "full resolution" }, view.Calls);

            // From another view: still applied, but no full resolution asked for here.
            thisView.Value = false;
            handler.HandleSetSlabThickness(new SetSlabThicknessMessage(new Source(), 45));
            Assert.Equal(30, thickness.Value);
            handler.HandleSetSlabThickness(new SetSlabThicknessMessage(new Source(), 0.6));
            Assert.Equal(0, thickness.Value);
            // Only the first message, handled while the state was true, logged a call.
            Assert.Single(view.Calls);
        }

        [Fact]
        public void AnSprKeyViewSavedAndRestoredIsTheSameView()
        {
            // The key view values come in the order the test reads them back: slab 2.5, pan (3,
            // -4, 0), rotation 0.3, zoom 1.5 at life size, orientation, point of interest (10, 20,
            // 30), viewpoint (1, 2, 0), maximum projection and a LUT.
            var saved = new KeyViewStateSpr("1", 2.5, new Vector3(3, -4, 0), 0.3, new Zoom(1.5, ZoomMode.LifeSize),
                Matrix44.RotateX(0.2), new Vector3(10, 20, 30), new Vector3(1, 2, 0), ProjectionMode.Maximum, new Lut());

            var serializer = new DataContractSerializer(typeof(KeyViewStateSpr));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, saved);
            // The stream is rewound so the serializer reads from the start of what it wrote.
            stream.Position = 0;
            var read = (KeyViewStateSpr)serializer.ReadObject(stream);
            Assert.Equal(saved.PatientOrientation, read.PatientOrientation);
            Assert.Equal(saved.Zoom, read.Zoom);

            var view = new Recorder();
            var poi = new ReadWriteState<Vector3>();
            var viewpoint = new ReadWriteState<Vector3>();
            var pan = new ReadWriteState<Vector3>();
            var rotation = new ReadWriteState<double>();
            var zoom = new ReadWriteState<Zoom>();
            var projection = new ReadWriteState<ProjectionMode>();
            var slab = new ReadWriteState<double>();
            var lut = new ReadWriteState<Lut>(new Lut());
            // The same Recorder fills both mutator arguments; what the handler leaves in the
            // states and in the recorded orientation is read back below.
            new KeyViewStateSprHandler(poi, viewpoint, pan, rotation, zoom, projection, slab, lut, view, view)
                .HandleSetKeyViewStateSpr(new SetKeyViewStateSprMessage(new Source(), read.SlabThicknessMm, read.ImagePan, read.ImageRotation,
                    read.Zoom, read.PatientOrientation, read.PointOfInterest, read.Viewpoint, read.ProjectionMode, read.Lut));

            var restored = new KeyViewStateSpr("1", slab.Value, pan.Value, rotation.Value, zoom.Value, view.Orientation, poi.Value,
                viewpoint.Value, projection.Value, lut.Value);
            // The view rebuilt from the states and the recorded orientation must be reusable in
            // place of the one saved.
            Assert.True(restored.CanReuse(saved));
            Assert.Equal(new[] { "linked scroll" }, view.Calls);
        }

        [Fact]
        public void ASeriesCaptureStepsThroughTheVolumeOfInterest()
        {
            // An axial view of a 20 x 10 x 9 mm box of 1 mm voxels, captured every 4 mm.
            var bounds = new Bounds3(new Vector3(0, 0, 0), new Vector3(20, 10, 9));
            var geometry = new SeriesCaptureGeometry(Matrix44.Identity, Matrix44.Identity, bounds, 4);

            // The 9 mm depth holds three captures at 4 mm spacing.
            Assert.Equal(3, geometry.ViewToPatientMatrices.Count);
            var depths = new List<double>();
            foreach (var viewToPatient in geometry.ViewToPatientMatrices)
            {
                // Each matrix's image of the view origin gives its capture's depth; sorting
                // removes any reliance on the order of the captures.
                depths.Add(viewToPatient.Transform(new Vector3(0, 0, 0)).Z);
            }
            depths.Sort();
            Assert.Equal(4, depths[1] - depths[0], 6);
            Assert.Equal(4, depths[2] - depths[1], 6);
            // The view holds the whole cut plus one voxel of margin on each side.
            Assert.Equal(25, geometry.ViewSize.Width);
            Assert.Equal(15, geometry.ViewSize.Height);

            // A negative spacing is refused with ArgumentException.
            Assert.Throws<ArgumentException>(() => new SeriesCaptureGeometry(Matrix44.Identity, Matrix44.Identity, bounds, -1));
        }
    }
}
