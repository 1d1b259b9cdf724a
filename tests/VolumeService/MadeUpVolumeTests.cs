/*
 * A volume service is fed made-up CT slices directly, and tests check what it derives from them.
 * LoadedService builds sixteen-by-sixteen pixel slices and their volume information, then calls
 * Load. Load sets the information and the image count, recalculates the memory requirement, and
 * only then adds each image. The tests then render slices, projections and VR images, hit-test
 * points, run segmentation, estimate a window level and notify callback clients. Clients is an
 * ordinary list that the service reads through GetCallbacks, so a test can place a faulted
 * callback ahead of a healthy one.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.ServiceModel;
using System.Threading;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Services.Client;
using Xunit;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using PixelBuffer = Valvaren.Hrs.Services.Client.PixelBuffer;
using Image = Valvaren.Hrs.Services.Client.Image;

namespace Tests.VolumeService
{
    public class MadeUpVolumeTests
    {
        // The volume service with the program's renderers, given its images as its loader gives them.
        private class MadeUpVolumeService : VolumeServiceBase
        {
            public MadeUpVolumeService()
                : base("made-up", new MemoryManager(), CreateMprRenderer(), CreateVRRenderer(), CreateVRRaycaster(),
                    CreateIpVRRenderer(), CreateIPVRRaycaster(), new DisposableThreadPool(1))
            {
            }

            protected override IVolumeLoader VolumeLoader
            {
                // Load hands every image to VolumeLoading itself, so no loader is supplied.
                get { return null; }
            }

            public readonly List<IVolumeEvents> Clients = new List<IVolumeEvents>();

            protected override ICollection<IVolumeEvents> GetCallbacks()
            {
                // ToArray hands the service a copy, so a test adding to Clients while a
                // notification is running does not change the collection being walked.
                return Clients.ToArray();
            }

            public IVolumeAnalysisResults Domains
            {
                // The cast assumes the base class's VolumeLoading is a VolumeDataManager; any
                // other type would throw InvalidCastException here and in DimmingInterval.
                get { return ((VolumeDataManager)VolumeLoading).Segmentation.Domains; }
            }

            public Range DimmingInterval
            {
                get { return ((VolumeDataManager)VolumeLoading).DimmingInterval; }
            }

            public void Load(VolumeInformation information, Image[] images)
            {
                // The information and the expected count are set before any image arrives, so the
                // memory requirement is recalculated for the whole volume rather than image by
                // image.
                VolumeLoading.SetVolumeInformation(information);
                VolumeLoading.State.ImagesToLoad.Value = images.Length;
                ResourcesStatusManager.RecalculateMemoryRequirement();
                foreach (var image in images)
                    VolumeLoading.AddImage(image);
            }
        }

        /// <summary>
        /// Slice width and height in pixels; Depth is the number of slices.
        /// </summary>
        private const int Size = 16;
        private const int Depth = 8;

        // 16 x 16 x 8 voxels of 1 mm: background 100, and in slice 5 only a bright block
        // (x 4..7, y 8..11) of 1000.
        private static MadeUpVolumeService LoadedService()
        {
            var ids = Enumerable.Range(0, Depth).Select(z => new ImageId(0, "1.2.3." + z)).ToArray();
            var images = ids.Select((id, z) =>
            {
                // Each pixel takes two bytes, low byte first. For 1000 (0x03E8) that gives 232
                // then 3; for 100 it gives 100 then 0.
                var pixels = new byte[Size * Size * 2];
                for (int y = 0; y < Size; y++)
                    for (int x = 0; x < Size; x++)
                    {
                        // The block is four by four, so slice 5 holds 16 pixels of 1000.
                        int value = (z == 5 && x >= 4 && x < 8 && y >= 8 && y < 12) ? 1000 : 100;
                        pixels[2 * (y * Size + x)] = (byte)value;
                        pixels[2 * (y * Size + x) + 1] = (byte)(value >> 8);
                    }
                return new Image
                {
                    Id = id,
                    PixelBuffer = new PixelBuffer { BytesPerChannel = 2, NumberOfChannels = 1, Size = new IntegerSize2(Size, Size), Pixels = pixels },
                    PixelSize = new Size2(1, 1),
                    Size = new Size2(Size, Size),
                    SizeInPixels = new IntegerSize2(Size, Size),
                    Position = new Vector3(0, 0, z),
                    LocationAlongNormal = z,
                    Normal = new Vector3(0, 0, 1),
                    RowOrientation = new Vector3(1, 0, 0),
                    ColumnOrientation = new Vector3(0, 1, 0),
                };
            }).ToArray();
            // The third argument evaluates to 16 * 16 * 8 * 2 / 1024 = 4096 / 1024 = 4.
            var information = new VolumeInformation(Guid.NewGuid(), 1, Size * Size * Depth * 2 / 1024, new IntegerSize2(Size, Size), 1,
                new Vector3(0, 0, 0), Depth, Modalities.CT, new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits),
                AnatomicalRegion.All, false, new ImmutableCollection<ImageId>(ids));
            var service = new MadeUpVolumeService();
            service.Load(information, images);
            return service;
        }

        /// <summary>
        /// Reads the whole stream and reinterprets each byte pair as one ushort in the machine's
        /// byte order; the stream length is expected to be even, since BlockCopy throws when the
        /// destination holds fewer bytes than it is asked to copy.
        /// </summary>
        private static ushort[] Pixels(Stream stream)
        {
            var bytes = new MemoryStream();
            stream.CopyTo(bytes);
            var raw = bytes.ToArray();
            var pixels = new ushort[raw.Length / 2];
            Buffer.BlockCopy(raw, 0, pixels, 0, raw.Length);
            return pixels;
        }

        // A client's callback channel: it records that it was told of a change, or, faulted, throws
        // as a faulted channel does.
        private class Client : IVolumeEvents
        {
            /// <summary>
            /// A manual-reset event stays set after the first notification, so a later wait still
            /// succeeds.
            /// </summary>
            public readonly ManualResetEvent Told = new ManualResetEvent(false);
            public bool Faulted;

            public void NotifyStatesChanged(string[] stateNames)
            {
                // Throwing before Set means a faulted client is never marked as told.
                if (Faulted)
                    throw new CommunicationObjectFaultedException();
                Told.Set();
            }
        }

        [Fact]
        public void AStateChangeReachesAClientAfterOneWhoseChannelHasFaulted()
        {
            var healthy = new Client();
            using (var service = LoadedService())
            {
                // The faulted client is added first, so its exception comes before the healthy
                // client is reached; InitializeVolumeAnalysis is what raises the state change.
                service.Clients.Add(new Client { Faulted = true });
                service.Clients.Add(healthy);
                service.InitializeVolumeAnalysis(new[] { Domain.NotBody });
                Assert.True(healthy.Told.WaitOne(TimeSpan.FromSeconds(10)));
            }
        }

        [Fact]
        public void ADimmingIntervalSetAfterOneWasUsedReplacesIt()
        {
            using (var service = LoadedService())
            {
                // The stored interval may differ from the one given; the test asks only that the
                // second interval replace the first under the same mapping. If the first is stored
                // as (a, b), the second must be (a + 200, b + 200).
                service.SetDimmingInterval(new Range(0, 100));
                var first = service.DimmingInterval;
                service.SetDimmingInterval(new Range(200, 300));
                Assert.Equal(new Range(first.Minimum + 200, first.Maximum + 200), service.DimmingInterval);
            }
        }

        [Fact]
        public void ASliceAProjectionAVRImageHitsAWindowLevelAndSegmentationComeFromTheVolumeGiven()
        {
            var noSculpting = new ImmutableCollection<UserSculptAction>(new UserSculptAction[0]);
            // The bounds cover the whole volume, 16 by 16 by 8 voxels.
            var bounds = new Bounds3(0, 0, 0, Size, Size, Depth);
            using (var service = LoadedService())
            {
                Assert.Equal(Depth, service.ImagesLoaded());

                // The first slice has no block; the maximum projection through all slices has it.
                var slice = Pixels(service.RenderMpr(Size, Size, Matrix44.Identity, ProjectionMode.Maximum, 1, 1f));
                // With the identity matrix the rendered slice is slice 0, which holds only
                // background.
                Assert.All(slice, pixel => Assert.Equal(100, pixel));
                var mip = Pixels(service.RenderIP(Size, Size, Matrix44.Identity, Matrix44.Identity, ProjectionMode.Maximum, bounds,
                    DownsizeLevel.FullVolume, false, false, false, 1, noSculpting));
                // Index 9 * 16 + 5 = 149 is row 9, column 5, inside the block (x 4..7, y 8..11);
                // index 2 * 16 + 2 = 34 lies outside it.
                Assert.Equal(1000, mip[9 * Size + 5]);
                Assert.Equal(100, mip[2 * Size + 2]);
                Assert.Equal(16, mip.Count(pixel => pixel == 1000));

                // The point under the block is hit in the block's slice, in the projection and in the VR.
                Vector3 hit;
                // (5.5, 9.5) is the centre of the pixel in column 5, row 9; the returned Z must
                // fall within slice 5's extent, 5 to 6.
                Assert.True(service.TryGetIPTargetCoordinate(Size, Size, Matrix44.Identity, Matrix44.Identity, new Vector3(5.5, 9.5, 0),
                    ProjectionMode.Maximum, bounds, false, false, false, 1, noSculpting, out hit));
                Assert.InRange(hit.Z, 5, 6);

                var clear = new FloatColor(0, 0, 0, 0);
                var white = new FloatColor(1, 1, 1, 1);
                // Opacity is zero up to 0.1 and reaches opaque white at 0.15. Read against the
                // 0..4095 range passed below, 1000 sits near 0.24 and 100 near 0.02.
                var bright = new PiecewiseLinear(new ImmutableDictionary<double, FloatColor>(new[]
                {
                    new KeyValuePair<double, FloatColor>(0.0, clear), new KeyValuePair<double, FloatColor>(0.1, clear),
                    new KeyValuePair<double, FloatColor>(0.15, white), new KeyValuePair<double, FloatColor>(1.0, white)
                }));
                var transform = new IntensityTransform(bright, new ImmutableDictionary<string, TransferFunction>(new Dictionary<string, TransferFunction>()),
                    GlossinessType.High, VRProjectionMode.Shaded, FixedRangeDescriptor.CT);
                var vrStream = new MemoryStream();
                service.RenderVR(Size, Size, Matrix44.Identity, Matrix44.Identity, transform, new Range(0, 4095), bounds, bounds,
                    DownsizeLevel.FullVolume, SuperSamplingLevel.Off, false, false, false, 1, noSculpting).CopyTo(vrStream);
                var vr = new uint[Size * Size];
                // Four bytes per output pixel: 256 pixels take 1024 bytes.
                Buffer.BlockCopy(vrStream.ToArray(), 0, vr, 0, vr.Length * 4);
                // Only the block is opaque under this transfer function: white there, black around it.
                Assert.Equal(0xFFFFFFFFu, vr[9 * Size + 5]);
                Assert.Equal(0xFF000000u, vr[2 * Size + 2]);
                Assert.True(service.TryGetVRTargetCoordinate(Size, Size, Matrix44.Identity, Matrix44.Identity, new Vector3(5.5, 9.5, 0),
                    transform, new Range(0, 4095), bounds, bounds, false, false, false, 1, noSculpting, out hit));
                Assert.InRange(hit.Z, 5, 6);

                // Body and bone analysis run on the loaded volume to completion.
                service.InitializeVolumeAnalysis(new[] { Domain.NotBody, Domain.Bone });
                // Polls for at most 200 * 50 ms = 10 seconds before the assertions decide.
                for (int i = 0; i < 200 && (service.BodyDomainStatus() != SegmentationStatus.Completed || service.BoneDomainStatus() != SegmentationStatus.Completed); i++)
                    System.Threading.Thread.Sleep(50);
                Assert.Equal(SegmentationStatus.Completed, service.BodyDomainStatus());
                Assert.Equal(SegmentationStatus.Completed, service.BoneDomainStatus());
                global::Ok.Rendering.BitVolume notBody, bone;
                Assert.True(service.Domains.TryGetValue(Domain.NotBody, out notBody));
                Assert.True(service.Domains.TryGetValue(Domain.Bone, out bone));
                // Outside the body: all but the block grown by two voxels; no bone (the block is
                // soft tissue, -24 HU).
                Assert.False(notBody.IsSet(5, 9, 5));
                // (2, 9, 3) is two voxels from the block in x (4) and in z (5), so it falls inside
                // the grown region. (1, 9, 5) and (5, 9, 2) are three voxels away and fall outside
                // it.
                Assert.False(notBody.IsSet(2, 9, 3));
                Assert.True(notBody.IsSet(1, 9, 5));
                Assert.True(notBody.IsSet(5, 9, 2));
                // After the intercept the block is 1000 - 1024 = -24 HU.
                Assert.False(bone.IsSet(5, 9, 5));

                // The window spans the data, its level the middle of it in Hounsfield units.
                var windowLevel = service.EstimateWindowLevel(new RescaleSlopeAndIntercept(1, -1024, RescaleType.HounsfieldUnits));
                // Window 1000 - 100 = 900; level (100 + 1000) / 2 = 550, shifted by the intercept
                // to -474.
                Assert.Equal(900, windowLevel.Window);
                Assert.Equal(550 - 1024, windowLevel.Level);
            }
        }
    }
}
