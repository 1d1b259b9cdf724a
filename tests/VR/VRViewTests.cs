/*
 * Exercises the volume rendering side with hand-built collaborators in place of views. Sculpt
 * actions go through SegmentationHandler into ReadWriteState collections and stacks. Presets are
 * turned into window/level against a histogram taken from a fixed pixel-data double, and
 * window/level changes are converted into range-descriptor factors and back. The secondary-capture
 * exporter is checked for what it hands to ICaptureVr, and a KeyViewStateVR is round-tripped
 * through DataContractSerializer. Preset, Cut and Exporter build the shared inputs; Preset is
 * internal, so other classes in the test assembly can call it.
 */
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.ServiceModel;
using Tests.Mpr;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Update;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.VR.Cache;
using Valvaren.Hrs.VR.Control;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.VR.Model;
using Valvaren.Hrs.VR.ViewControl;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;

namespace Tests.VR
{
    public class VRViewTests
    {
        // A message source that is no view (the public constructors need a WPF view context).
        private static readonly MessageSource Source = new MprHandlerTests.Source();

        /// <summary>
        /// Slope 1 and intercept -1024 make a Hounsfield value the stored value minus 1024; for
        /// example, stored 1000 becomes -24 and stored 3000 becomes 1976.
        /// </summary>
        private static readonly RescaleSlopeAndIntercept Rescale = new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits);

        /// <summary>
        /// Records each resolution the handler asks for, so the sculpt test can count the update
        /// requests and check that each one asks for full resolution.
        /// </summary>
        private class UpdateResolutions : IUpdateResolutionMutator
        {
            public readonly List<Resolution> Requested = new List<Resolution>();

            public void SetUpdateResolution(Resolution requiredResolution)
            {
                Requested.Add(requiredResolution);
            }
        }

        /// <summary>
        /// ComputeVolumeHistogram indexes the counts by stored value, so interval must exceed 3000
        /// or the writes go out of range; the tests pass 65536. EstimateWindowLevel returns the
        /// same window/level whatever rescale it is given.
        /// </summary>
        private class PixelData : IQueryImagePixelData
        {
            public uint[] ComputeVolumeHistogram(int interval, bool useWholeRange)
            {
                // A made-up volume: 5 voxels at stored value 1000, 10 at 2000, 5 at 3000.
                var counts = new uint[interval];
                // These counts give minimum 1000, maximum 3000, median 2000 (the 10 middle voxels)
                // and mean (5·1000 + 10·2000 + 5·3000) / 20 = 40000 / 20 = 2000.
                counts[1000] = 5;
                counts[2000] = 10;
                counts[3000] = 5;
                return counts;
            }

            public WindowLevel EstimateWindowLevel(RescaleSlopeAndIntercept rescaleSlopeAndIntercept)
            {
                return new WindowLevel(1, 0);
            }
        }

        // An image data value range that is valid (a value) or being recomputed (null).
        private class ValueRange : IInvalidatingReadOnlyState<Range>
        {
            /// <summary>
            /// A value means the range is valid; null means it is being recomputed.
            /// </summary>
            private readonly Range? _value;

            public ValueRange(Range? value)
            {
                _value = value;
            }

            /// <summary>
            /// The accessors keep no handlers: the range never changes after construction, so there
            /// is nothing to notify.
            /// </summary>
            public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged { add { } remove { } }

            public long SerialNumber { get { return 1; } }

            /// <summary>
            /// In the recomputing (null) case, reading Value throws InvalidOperationException, as
            /// Nullable.Value does.
            /// </summary>
            public Range Value { get { return _value.Value; } }

            public bool TryGetValue(out Range value)
            {
                value = _value.GetValueOrDefault();
                return _value.HasValue;
            }
        }

        /// <summary>
        /// Keeps only the SaveVRTo arguments the capture tests assert on; all other arguments are
        /// dropped. Payload stays null until SaveVRTo is called, which lets a test detect that no
        /// capture was requested.
        /// </summary>
        private class CaptureVr : ICaptureVr
        {
            public Payload Payload;
            public byte[] Overlays;
            public IntegerSize2 Size;
            public Matrix44 VolumeToView;
            public DownsizeLevel Downsize;

            public void SaveVRTo(Payload payload, EndpointAddress10 callbackAddress, byte[] combinedOverlayBitmap, double pixelsPerMm, IntegerSize2 sizeInPixels,
                Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform, IntensityTransform intensityTransform, Range imageDataValueRange,
                Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling,
                bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain)
            {
                Payload = payload;
                Overlays = combinedOverlayBitmap;
                Size = sizeInPixels;
                VolumeToView = volumeToViewTransform;
                Downsize = downsizeLevel;
            }
        }

        /// <summary>
        /// Builds a two-point piecewise linear ramp from transparent black at 0 to opaque white at
        /// 1. The ramp is used as the main function and is also registered under "Bone". The range
        /// descriptor passed in decides how the ramp is laid over volume values.
        /// </summary>
        internal static IntensityTransform Preset(RangeDescriptor rangeDescriptor)
        {
            var shape = new ImmutableDictionary<double, FloatColor>(new Dictionary<double, FloatColor>
            {
                { 0.0, new FloatColor(0, 0, 0, 0) },
                { 1.0, new FloatColor(1, 1, 1, 1) }
            });
            var function = new PiecewiseLinear(shape, true, 1.0);
            return new IntensityTransform(function,
                new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction> { { "Bone", function } }),
                GlossinessType.High, VRProjectionMode.Shaded, rangeDescriptor);
        }

        /// <summary>
        /// A three-point outline at x, x + 10 in the z = 0 plane, with normal +z and up +y. The
        /// asserts compare freshly built Cut values against stored ones, so they rely on
        /// UserSculptAction comparing by value.
        /// </summary>
        private static UserSculptAction Cut(double x)
        {
            return new UserSculptAction(new ImmutableCollection<Vector3>(new[] { new Vector3(x, 0, 0), new Vector3(x, 10, 0), new Vector3(x + 10, 10, 0) }),
                new Vector3(0, 0, 1), new Vector3(0, 1, 0), true);
        }

        [Fact]
        public void SculptActionsAreAddedUndoneRedoneAndClearedThroughTheSegmentationHandler()
        {
            // The sculpt domain and both stacks start empty; UserSculptMutator below updates all
            // three as actions are added, undone, redone and cleared.
            var sculptDomain = new ReadWriteState<ImmutableCollection<UserSculptAction>>(ImmutableCollection<UserSculptAction>.Empty);
            var undo = new ReadWriteState<ImmutableStack<UserSculptAction>>(ImmutableStack<UserSculptAction>.Empty);
            var redo = new ReadWriteState<ImmutableStack<UserSculptAction>>(ImmutableStack<UserSculptAction>.Empty);
            var resolutions = new UpdateResolutions();
            // The handler is built with a false flag, a min/max preset, AnatomicalRegion.All, the
            // mutator over the three states and the resolution recorder.
            var handler = new SegmentationHandler(new ReadWriteState<bool>(false), new ReadWriteState<IntensityTransform>(Preset(new MinMaxRangeDescriptor())),
                new ReadWriteState<AnatomicalRegion>(AnatomicalRegion.All), new UserSculptMutator(sculptDomain, undo, redo), resolutions);

            // Two adds followed by one undo must leave only the first cut in the domain; the
            // undone cut moves to the redo stack.
            handler.HandleAddUserSculptAction(new AddUserSculptActionMessage(Source, Cut(0)));
            handler.HandleAddUserSculptAction(new AddUserSculptActionMessage(Source, Cut(20)));
            handler.HandleUndoUserSculptAction(new UndoUserSculptActionMessage(Source));
            Assert.Equal(new[] { Cut(0) }, sculptDomain.Value);

            // The redo puts Cut(20) back after Cut(0), keeping the order in which the cuts were
            // added.
            handler.HandleRedoUserSculptAction(new RedoUserSculptActionMessage(Source));
            Assert.Equal(new[] { Cut(0), Cut(20) }, sculptDomain.Value);
            // Nothing left to redo: a second redo changes nothing.
            handler.HandleRedoUserSculptAction(new RedoUserSculptActionMessage(Source));
            Assert.Equal(2, sculptDomain.Value.Count);

            // Clearing empties the domain and both stacks, so no cleared cut can come back through
            // undo or redo.
            handler.HandleClearUserSculptActions(new ClearUserSculptActionsMessage(Source));
            Assert.Empty(sculptDomain.Value);
            Assert.True(undo.Value.IsEmpty && redo.Value.IsEmpty);
            // Six handler calls were made (add, add, undo, redo, redo with nothing left, clear),
            // and each one asks for a full-resolution update, including the redo that changed
            // nothing.
            Assert.Equal(6, resolutions.Requested.Count);
            Assert.All(resolutions.Requested, r => Assert.Equal(Resolution.Full, r));
        }

        // The steps WindowLevelFromUnmodifiedRangeDescriptor and IntensityTransformWindowLevelConverter
        // run (their derived-state inputs listen through WindowsBase's PropertyChangedEventManager,
        // which Mono does not implement).
        private static WindowLevel PresetWindowLevel(IntensityTransform preset, IHistogram histogram)
        {
            // MinMaxVolumeUnitsFor picks the stored range from the preset's descriptor, the
            // histogram and the rescale, with 400/40 passed as the fallback window/level. That
            // range is converted to floating point and then read as window/level. For min/max, -24
            // to 1976 gives window 1976 - (-24) + 1 = 2001 and level (-24 + 1976) / 2 = 976.
            return WindowLevelHelpers.WindowLevelForCalibratedRange(WindowLevelHelpers.ConvertFromIntegerRangeToFloatingPoint(
                DataHelpers.MinMaxVolumeUnitsFor(preset.RangeDescriptor, histogram, Rescale, new WindowLevel(400, 40))));
        }

        [Fact]
        public void AVRPresetIsAppliedToTheVolumeHistogram()
        {
            // The 65536 interval covers every 16-bit stored value, so the bins at 1000, 2000 and
            // 3000 fit.
            var histogram = new VolumeHistogram.StoredValueHistogram(new PixelData().ComputeVolumeHistogram(65536, true));
            Assert.Equal(1000, histogram.Minimum);
            Assert.Equal(3000, histogram.Maximum);
            Assert.Equal(2000, histogram.Median);
            Assert.Equal(2000, histogram.Mean);

            // The min/max preset spans the stored values found, in Hounsfield units: -24 to 1976;
            // the CT preset keeps its own range whatever the histogram.
            Assert.Equal(new WindowLevel(2001, 976), PresetWindowLevel(Preset(new MinMaxRangeDescriptor()), histogram));
            // The CT descriptor's fixed range yields window 4097 and level 1024 for any histogram,
            // because it does not read the stored values.
            Assert.Equal(new WindowLevel(4097, 1024), PresetWindowLevel(Preset(FixedRangeDescriptor.CT), histogram));
        }

        [Fact]
        public void WindowLevelAndIntensityTransformConvertBothWays()
        {
            var histogram = new VolumeHistogram.StoredValueHistogram(new PixelData().ComputeVolumeHistogram(65536, true));
            var preset = Preset(new MinMaxRangeDescriptor());
            var unmodified = PresetWindowLevel(preset, histogram);

            // Window/level into the intensity transform: factors of the preset's own window.
            var modifier = WindowLevelModifier.CreateWindowLevelModifier(unmodified, new WindowLevel(1000, 500));
            var modified = preset.WithRangeDescriptor(preset.RangeDescriptor.WithWindowAdjustmentFactor(modifier.WindowAdjustmentFactor)
                .WithLevelAdjustmentFactor(modifier.LevelAdjustmentFactor));
            // The expected factors are the window and level differences divided by the unmodified
            // window: (1000 - 2001) / 2001 = -1001/2001 and (500 - 976) / 2001 = -476/2001.
            Assert.Equal(-1001.0 / 2001, modified.RangeDescriptor.WindowAdjustmentFactor, 9);
            Assert.Equal(-476.0 / 2001, modified.RangeDescriptor.LevelAdjustmentFactor, 9);

            // And back out of it.
            var windowLevel = new WindowLevelModifier(modified.RangeDescriptor.WindowAdjustmentFactor, modified.RangeDescriptor.LevelAdjustmentFactor)
                .ModifyWindowLevel(PresetWindowLevel(modified, histogram));
            // The tolerances of 9 and 6 decimal places absorb the rounding from dividing by 2001
            // and multiplying back.
            Assert.Equal(1000, windowLevel.Window, 6);
            Assert.Equal(500, windowLevel.Level, 6);
        }

        /// <summary>
        /// Builds an exporter with fixed state: the given size, translations (1,2,3) and (10,0,0),
        /// an identity matrix, the CT preset, the given value range, 100×100×50 bounds clipped to
        /// 50×50×50, high super sampling, three false flags, 1.0, an empty sculpt domain and no
        /// overlays. The test controls the value range through imageDataValueRange.
        /// </summary>
        private static SvrSecondaryCaptureExporter Exporter(ICaptureVr capture, IntegerSize2 size, Range? imageDataValueRange)
        {
            return new SvrSecondaryCaptureExporter(capture, new ReadWriteState<IntegerSize2>(size),
                new ReadWriteState<Matrix44>(Matrix44.Translate(new Vector3(1, 2, 3))), new ReadWriteState<Matrix44>(Matrix44.Translate(new Vector3(10, 0, 0))),
                new ReadWriteState<Matrix44>(Matrix44.Identity), new ReadWriteState<IntensityTransform>(Preset(FixedRangeDescriptor.CT)),
                new ValueRange(imageDataValueRange),
                new ReadWriteState<Bounds3>(new Bounds3(new Vector3(100, 100, 50))), new ReadWriteState<Bounds3>(new Bounds3(new Vector3(50, 50, 50))),
                new ReadWriteState<SuperSamplingLevel>(SuperSamplingLevel.High), new ReadWriteState<bool>(false), new ReadWriteState<bool>(false),
                new ReadWriteState<bool>(false), new ReadWriteState<double>(1.0),
                new ReadWriteState<ImmutableCollection<UserSculptAction>>(ImmutableCollection<UserSculptAction>.Empty),
                new Valvaren.Hrs.Framework.Control.Overlay[0], new ReadWriteState<double>(3.0));
        }

        // The overlay layer is drawn through a GDI draw context whose interface names WPF types.
        [Fact(Skip = "the overlay layer's draw context needs PresentationCore, which Mono lacks")]
        public void ASecondaryCaptureCarriesTheRenderGeometryAndATransparentOverlayLayer()
        {
            var capture = new CaptureVr();
            var size = new IntegerSize2(8, 4);
            var payload = new Payload();

            // A range taken from 400/40 is valid, so the exporter goes ahead and calls SaveVRTo.
            Assert.True(Exporter(capture, size, DataHelpers.RangeFor(new WindowLevel(400, 40), Rescale)).PrepareViewDataForImageCreation(payload, EndpointAddress10.FromEndpointAddress(new EndpointAddress("net.tcp://127.0.0.1:9000/capture"))));

            Assert.Same(payload, capture.Payload);
            Assert.Equal(size, capture.Size);
            Assert.Equal(DownsizeLevel.FullVolume, capture.Downsize);
            // The origin lands at (11,2,3), the sum of the two translations, so the captured
            // volume-to-view transform combines both matrices.
            Assert.Equal(new Vector3(11, 2, 3), capture.VolumeToView.Transform(new Vector3(0, 0, 0)));
            // The overlay bitmap holds 8 × 4 pixels at four bytes each, 128 bytes, and every byte
            // is zero, so the overlay layer is fully transparent.
            Assert.Equal(8 * 4 * 4, capture.Overlays.Length);
            Assert.All(capture.Overlays, b => Assert.Equal(0, b));
        }

        [Fact]
        public void NoSecondaryCaptureIsRequestedWhileTheImageDataRangeIsRecomputed()
        {
            var capture = new CaptureVr();

            // A range still being recomputed makes the preparation return false before SaveVRTo
            // runs, so the capture's Payload stays null.
            Assert.False(Exporter(capture, new IntegerSize2(8, 4), null).PrepareViewDataForImageCreation(new Payload(),
                EndpointAddress10.FromEndpointAddress(new EndpointAddress("net.tcp://127.0.0.1:9000/capture"))));
            Assert.Null(capture.Payload);
        }

        [Fact]
        public void AKeyViewStateVRIsSavedAndRestoredEqual()
        {
            // The state is given non-default values in every part (rotation, zoom, pan, MIP
            // display, bounds, flags, the CT preset and one cut), so the round trip has real
            // values to compare.
            var state = new KeyViewStateVR("1", Matrix44.RotateZ(0.5), new Zoom(2.0, ZoomMode.RelativeToView), new Vector3(3, 4, 0), VRDisplayType.MIP,
                new Bounds3(new Vector3(100, 120, 80)), true, false, Preset(FixedRangeDescriptor.CT),
                new ImmutableCollection<UserSculptAction>(new[] { Cut(0) }));
            var serializer = new DataContractSerializer(typeof(KeyViewStateVR));
            var stream = new MemoryStream();
            serializer.WriteObject(stream, state);
            // The stream must be rewound to the start before ReadObject; otherwise reading begins
            // at the end of what was just written.
            stream.Position = 0;

            var restored = (KeyViewStateVR)serializer.ReadObject(stream);

            // CanReuse compares the restored state with the original; the sculpt domain and
            // display type are asserted separately as well.
            Assert.True(restored.CanReuse(state));
            Assert.Equal(state.SculptDomain, restored.SculptDomain);
            Assert.Equal(VRDisplayType.MIP, restored.DisplayType);
        }
    }
}
