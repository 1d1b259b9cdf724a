/*
 * Registers made-up studies of 2 by 2 16-bit axial images in ImageStore and exercises the
 * server-side image provider. The tests check the geometry a served image reports, and that its
 * data contract can be read by the client contract. They also check that ImageLoader brings stored
 * images into memory and announces each buffer, how ImageCollection orders and marks images, how
 * DataAuditor compares pixels per key, and which ids Study.FromId refuses.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using SAL;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Services.ImageProvider;
using Valvaren.Hrs.Services.Implementation;
using Xunit;
using Client = Valvaren.Hrs.Services.Client;
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Image = Valvaren.Hrs.Services.ImageProvider.Image;
using ImageLoader = Valvaren.Hrs.Services.ImageProvider.ImageLoader;
using Study = Valvaren.Hrs.Services.ImageProvider.Study;

namespace Tests.Services
{
    public class ImageProviderTests
    {
        /// <summary>A made-up axial study: 2x2 16-bit images, 2.5 mm apart along z.</summary>
        internal static ImageId[] AddStudy(long studyId, int count, bool inMemory)
        {
            var ids = new ImageId[count];
            var images = new StoredImage[count];
            for (int i = 0; i < count; i++)
            {
                ids[i] = new ImageId(1, "1.2.826.0.1." + studyId + "." + i);
                // Image i lies at z = 2.5 × i with 0.5 mm pixels, and the first byte of its 8-byte
                // buffer is i, so each image's pixels differ.
                images[i] = new StoredImage
                {
                    Id = ids[i],
                    Position = new Vector3(-10, -10, 2.5 * i),
                    PixelSize = new Size2(0.5, 0.5),
                    SizeInPixels = new IntegerSize2(2, 2),
                    Pixels = new byte[] { (byte)i, 0, 1, 0, 2, 0, 3, 0 },
                    InMemory = inMemory
                };
            }
            // Each id joins a fixed prefix, the study id and the index, so ids differ across
            // studies as well as images.
            ImageStore.AddStudy(studyId, images);
            return ids;
        }

        [Fact]
        public void ServedImageIsReadByTheClientContractWithItsGeometryAndPixels()
        {
            ImageId[] ids = AddStudy(4411, 2, true);
            Study study = Study.FromId(4411);
            Image image = study.GetImage(ids[1]);

            // Image 1 sits at z = 2.5 along normal (0, 0, 1), and its physical size is 2 pixels ×
            // 0.5 mm = 1 by 1.
            Assert.Equal(2.5, image.LocationAlongNormal);
            Assert.Equal(new Vector3(0, 0, 1), image.Normal);
            Assert.Equal(new Size2(1, 1), image.Size);
            Assert.Same(image, study.GetImage(ids[1]));

            // The serializer takes the pixels from the thread's allocator buffer and reads Size
            // after them, which gives the buffer back: a second serialization on the thread works.
            var serializer = new DataContractSerializer(typeof(Image));
            var clientSerializer = new DataContractSerializer(typeof(Client.Image));
            for (int pass = 0; pass < 2; pass++)
            {
                var stream = new MemoryStream();
                serializer.WriteObject(stream, image);
                stream.Position = 0;
                // The image is written with the server contract and read with the client one, so
                // the two contracts must agree on the wire.
                var received = (Client.Image)clientSerializer.ReadObject(stream);

                Assert.Equal(ids[1], received.Id);
                Assert.Equal(2.5, received.LocationAlongNormal);
                // The center is the position plus half the 1 by 1 size: -10 + 0.5 = -9.5 on both x
                // and y.
                Assert.Equal(new Vector3(-9.5, -9.5, 2.5), received.Center);
                Assert.Equal(new IntegerSize2(2, 2), received.SizeInPixels);
                Assert.Equal(2, received.PixelBuffer.BytesPerChannel);
                Assert.Equal(new IntegerSize2(2, 2), received.PixelBuffer.Size);
                // The first byte is 1, the index of the image that was served.
                Assert.Equal(new byte[] { 1, 0, 1, 0, 2, 0, 3, 0 }, received.PixelBuffer.Pixels);
                Assert.Null(received.PixelBuffer.PixelsHash);
            }
        }

        [Fact]
        public void LoaderBringsImagesIntoMemoryAndEachAnnouncesItsPixelBuffer()
        {
            ImageId[] ids = AddStudy(4412, 5, false);
            Study study = Study.FromId(4412);
            var collection = new ImageCollection();
            var announced = new List<ImageId>();
            using (var allAnnounced = new CountdownEvent(ids.Length))
            {
                foreach (ImageId id in ids)
                {
                    Image image = study.GetImage(id);
                    // Images stored with InMemory false have no buffer until the loader has run.
                    Assert.Null(image.Buffer);
                    image.PropertyChanged += (sender, e) =>
                    {
                        // A buffer is counted only if AcquirePixelBuffer succeeds, and every
                        // successful acquire is paired with ReleasePixelBuffer.
                        if (e.PropertyName == "PixelBuffer" && ((Image)sender).Buffer.AcquirePixelBuffer())
                        {
                            // The lock keeps the list consistent if handlers run on more than one
                            // thread.
                            lock (announced) { announced.Add(((Image)sender).Id); }
                            ((Image)sender).Buffer.ReleasePixelBuffer();
                            allAnnounced.Signal();
                        }
                    };
                    collection.AddImage(image);
                }
                var loader = new ImageLoader(collection);
                loader.SetPriority(0x24FF010300000, Guid.NewGuid(), true, false);
                // Locations are 10, 7.5, 5, 2.5 and 0 in decreasing order, so the location closest
                // to 5.0 is at index 2.
                loader.SetTargetIndex(collection.GetIndexClosestTo(5.0), force: true);

                // Each image signals once when its buffer is announced; the wait fails unless all
                // five arrive within 10 seconds.
                Assert.True(allAnnounced.Wait(TimeSpan.FromSeconds(10)));
            }
            // Duplicate ids collapse in the set, so this checks that each of the five images was
            // announced, not merely that five announcements came.
            Assert.Equal(ids.Length, new HashSet<ImageId>(announced).Count);
        }

        [Fact]
        public void CollectionKeepsImagesInDecreasingLocationAndMarksThemLoaded()
        {
            ImageId[] ids = AddStudy(4413, 3, true);
            Study study = Study.FromId(4413);
            var collection = new ImageCollection();
            foreach (ImageId id in ids)
            {
                collection.AddImage(study.GetImage(id));
            }

            // Locations 5, 2.5, 0: the index of the nearest location.
            Assert.Equal(ids[2], collection.GetAtIndex(0).Id);
            Assert.Equal(0, collection.GetIndexClosestTo(6));
            // 4 is 1 away from 5 and 1.5 away from 2.5, so index 0 wins; 3 is 0.5 away from 2.5,
            // so index 1 wins.
            Assert.Equal(0, collection.GetIndexClosestTo(4));
            Assert.Equal(1, collection.GetIndexClosestTo(3));
            // Values beyond either end give that end's index: 6 gives 0 and -1 gives 2.
            Assert.Equal(2, collection.GetIndexClosestTo(-1));

            Assert.False(collection.IsImageLoaded(ids[1]));
            Assert.Equal(ids[1], collection.MarkImageLoaded(ids[1]).Id);
            Assert.True(collection.IsImageLoaded(ids[1]));
            Assert.True(collection.ContainsImage(ids[1]));
            // After MarkImageLoaded the slot at index 1 reads null, while ContainsImage and Size
            // still count the image.
            Assert.Null(collection.GetAtIndex(1));
            Assert.Equal(3, collection.Size);
        }

        [Fact]
        public void AuditorKeepsTheFirstHashOfAnImageAndCatchesAChangedOne()
        {
            DataAuditor auditor = new DataAuditor();
            byte[] first = { 1, 2, 3, 4 };

            // The first audit of a key passes, and the same bytes passed again also pass.
            Assert.True(auditor.Audit("4411 12", first));
            Assert.True(auditor.Audit("4411 12", new byte[] { 1, 2, 3, 4 }));
            Assert.False(auditor.Audit("4411 12", new byte[] { 1, 2, 3, 5 }));
            // A shorter buffer also fails against the first reference.
            Assert.False(auditor.Audit("4411 12", new byte[] { 1, 2, 3 }));
            // The first hash stays the reference after a mismatch; another image has its own.
            Assert.True(auditor.Audit("4411 12", first));
            Assert.True(auditor.Audit("4411 13", new byte[] { 9 }));
        }

        [Fact]
        public void StudiesAreFoundOnlyByAPositiveKnownId()
        {
            Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(0));
            ArgumentOutOfRangeException unknown = Assert.Throws<ArgumentOutOfRangeException>(() => Study.FromId(987654321));
            // ActualValue carries the refused id as a long.
            Assert.Equal(987654321L, unknown.ActualValue);
        }
    }
}
