/*
 * Saves derived images through DerivedImageHelper into studies made by StudyTests.MadeUpStudy,
 * then reads the outcome back from the server-side StudyObject. Each test uses its own study id,
 * and the "DomainObjects" collection keeps these tests from running alongside the other domain
 * object tests.
 */
using DO;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Xunit;

namespace Tests.DomainObjects
{
    [Collection("DomainObjects")]
    public class DerivedImageHelperTests
    {
        private static Payload PayloadFor(long studyId, byte[] commonAttributes)
        {
            // The UIDs are built from the study id, so each study's derived series and image have
            // UIDs of their own.
            return new Payload { studyId = studyId, imageInstanceUid = "1.2.3." + studyId + ".50.1", seriesInstanceUid = "1.2.3." + studyId + ".50", seriesDescription = "Key images", seriesNumber = 50, imageNumber = 1, CommonAttributes = commonAttributes };
        }

        private static DerivedImageInfo TwoPixels()
        {
            // One row of two 16-bit pixels in little-endian order: 0x10, 0x00 gives 0x0010 and
            // 0x20, 0x01 gives 0x0120, the two values expected back.
            return new DerivedImageInfo { Rows = 1, Columns = 2, BitsAllocated = 16, BitsUsed = 12, SamplesPerPixel = 1, PixelData = new byte[] { 0x10, 0x00, 0x20, 0x01 }, WindowWidth = 400, WindowLevel = 40 };
        }

        [Fact]
        public void ADerivedImageIsSavedIntoItsStudysDerivedSeries()
        {
            StudyObject study = StudyTests.MadeUpStudy(7103);

            using (var helper = new DerivedImageHelper())
            {
                Assert.True(helper.SaveAsDerivedImage(PayloadFor(7103, new byte[] { 8, 0, 5, 0 }), TwoPixels()));
            }

            ImageObject saved = study.DerivedSequence.Images[0];
            Assert.Equal("Key images", study.DerivedSequence.SeriesDescription);
            // The pixel bytes are expected to come back as ushort values, in byte order as traced
            // in TwoPixels.
            Assert.Equal(new ushort[] { 0x10, 0x120 }, saved.Pixels);
            // The window width of 400 is expected as the image's only window value.
            Assert.Equal(new[] { 400.0 }, saved.Windows);
        }

        [Fact]
        public void WithoutCommonAttributesNothingIsSaved()
        {
            StudyObject study = StudyTests.MadeUpStudy(7104);

            using (var helper = new DerivedImageHelper())
            {
                // Empty common attributes make the save return false, and no derived sequence is
                // created on the study.
                Assert.False(helper.SaveAsDerivedImage(PayloadFor(7104, new byte[0]), TwoPixels()));
            }

            Assert.Null(study.DerivedSequence);
        }
    }
}
