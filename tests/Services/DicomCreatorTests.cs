/*
 * Builds a minimal DICOM Part 10 byte stream by hand and feeds it to DicomCreator and
 * DerivedSeries.CreateDicom. The output is parsed back with a small explicit VR little endian
 * reader so single elements can be checked by tag. Write and Template produce the input, Read
 * walks the output element by element, and Text strips value padding. The tests cover values set
 * directly on a creator, values taken from a derived image description and its payload, and how
 * toolkit failures are reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Valvaren.Hrs;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Valvaren.Hrs.Services.SaveDerivedSeries.Dicom;
using Xunit;

namespace Tests.Services
{
    public class DicomCreatorTests
    {
        /// <summary>One explicit VR little endian element.</summary>
        private static void Write(BinaryWriter writer, ushort group, ushort element, string vr, byte[] value)
        {
            // BinaryWriter writes little endian, so the group and then the element each take two
            // bytes, low byte first.
            writer.Write(group);
            writer.Write(element);
            writer.Write(Encoding.ASCII.GetBytes(vr));
            // OB and OW use the long form: two reserved zero bytes, then a 4-byte length; every
            // other VR written here takes a 2-byte length right after the VR.
            if (vr == "OB" || vr == "OW")
            {
                writer.Write((ushort)0);
                writer.Write((uint)value.Length);
            }
            else
            {
                writer.Write((ushort)value.Length);
            }
            writer.Write(value);
        }

        /// <summary>A made-up secondary capture template: Part 10 header and a data set with its modality.</summary>
        private static byte[] Template()
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            // The 128-byte zero preamble and the DICM marker come before any element.
            writer.Write(new byte[128]);
            writer.Write(Encoding.ASCII.GetBytes("DICM"));
            // The trailing NUL pads each UI value to an even length, for example 19 characters
            // plus one makes 20.
            Write(writer, 0x0002, 0x0010, "UI", Encoding.ASCII.GetBytes("1.2.840.10008.1.2.1\0"));
            Write(writer, 0x0008, 0x0016, "UI", Encoding.ASCII.GetBytes("1.2.840.10008.5.1.4.1.1.7\0"));
            Write(writer, 0x0008, 0x0060, "CS", Encoding.ASCII.GetBytes("OT"));
            writer.Flush();
            return stream.ToArray();
        }

        /// <summary>The elements of a written stream (data set after the meta header), by tag, as text or raw bytes.</summary>
        private static Dictionary<uint, byte[]> Read(byte[] dicom)
        {
            // The marker sits at offset 128 after the preamble, and elements are read from 132 on,
            // including the group 0002 meta elements.
            Assert.Equal("DICM", Encoding.ASCII.GetString(dicom, 128, 4));
            var elements = new Dictionary<uint, byte[]>();
            int position = 132;
            while (position < dicom.Length)
            {
                // The group goes in the high 16 bits and the element in the low 16, so group
                // 0x0020 with element 0x000E becomes 0x0020000E.
                uint tag = ((uint)BitConverter.ToUInt16(dicom, position) << 16) | BitConverter.ToUInt16(dicom, position + 2);
                string vr = Encoding.ASCII.GetString(dicom, position + 4, 2);
                int length;
                // These VRs have a 12-byte header (tag, VR, two reserved bytes, 4-byte length);
                // all others have an 8-byte header with a 2-byte length.
                if (vr == "OB" || vr == "OW" || vr == "OF" || vr == "SQ" || vr == "UT" || vr == "UN")
                {
                    length = (int)BitConverter.ToUInt32(dicom, position + 8);
                    position += 12;
                }
                else
                {
                    length = BitConverter.ToUInt16(dicom, position + 6);
                    position += 8;
                }
                byte[] value = new byte[length];
                Buffer.BlockCopy(dicom, position, value, 0, length);
                // A tag that appears again overwrites the earlier value, so the last occurrence
                // wins.
                elements[tag] = value;
                position += length;
            }
            return elements;
        }

        private static string Text(Dictionary<uint, byte[]> elements, uint tag)
        {
            // Trailing NULs and spaces are the padding that makes DICOM values even in length, so
            // they are stripped before comparing.
            return Encoding.ASCII.GetString(elements[tag]).TrimEnd('\0', ' ');
        }

        [Fact]
        public void CreatorWritesTheDataSetItWasGiven()
        {
            // Twelve bytes hold 2 rows by 3 columns at 16 bits, each pixel stored low byte first.
            byte[] pixels = { 1, 0, 2, 0, 3, 0, 4, 0, 5, 0, 6, 0 };
            byte[] written;
            using (DicomCreator creator = new DicomCreator(Template()))
            {
                Assert.Equal("OT", creator.Modality);
                creator.ImageInstanceUid = "1.2.3.4.5.6";
                creator.SeriesInstanceUid = "1.2.3.4.5";
                creator.SeriesNumber = 901;
                creator.ImageNumber = 7;
                creator.Rows = 2;
                creator.Columns = 3;
                creator.BitsAllocated = 16;
                // Two's complement shows up below as value 1 in element 0x00280103.
                creator.PixelRepresentation = RenterixDicom.diimg_pixelrep_e.DCM_PIXELTWOSCOMPLEMENT;
                creator.PixelData = pixels;
                creator.ImagePosition = new Vector3(-12.5, 3, 40);
                creator.WindowLevel = 40;
                creator.WindowWidth = 400.5;
                creator.SlopeIntercept = new SlopeIntercept(1, -1024);
                // Below, the date is checked as year, month and day digits and the time as hours,
                // minutes and seconds digits; the milliseconds do not appear in the asserted time.
                creator.CreationDateTime = new DateTime(2026, 3, 4, 14, 3, 7, 250);
                creator.DerivationDescription = "MPR Coronal";
                creator.IsVolumeCompleted = true;
                // Even after CompressJpegLossless, the checks below expect the pixel element to
                // hold exactly the bytes given.
                creator.CompressJpegLossless();
                written = creator.ToByteArray();
            }

            Dictionary<uint, byte[]> elements = Read(written);
            // The instance UID is expected both in the group 0002 meta header and in the data set.
            Assert.Equal("1.2.3.4.5.6", Text(elements, 0x00020003));
            Assert.Equal("1.2.3.4.5.6", Text(elements, 0x00080018));
            Assert.Equal("1.2.3.4.5", Text(elements, 0x0020000E));
            Assert.Equal("901", Text(elements, 0x00200011));
            Assert.Equal("7", Text(elements, 0x00200013));
            Assert.Equal("OT", Text(elements, 0x00080060));
            // Multi-valued numbers are joined with backslashes, and -12.5, 3 and 40 are written
            // without trailing zeros.
            Assert.Equal("-12.5\\3\\40", Text(elements, 0x00200032));
            Assert.Equal("40", Text(elements, 0x00281050));
            Assert.Equal("400.5", Text(elements, 0x00281051));
            Assert.Equal("-1024", Text(elements, 0x00281052));
            Assert.Equal("1", Text(elements, 0x00281053));
            Assert.Equal("20260304", Text(elements, 0x00080012));
            Assert.Equal("140307", Text(elements, 0x00080013));
            // The derivation description and the volume-completed flag land in private group
            // 0x3711; the flag reads as a 4-byte unsigned 1.
            Assert.Equal("MPR Coronal", Text(elements, 0x37110023));
            Assert.Equal(1u, BitConverter.ToUInt32(elements[0x37110024], 0));
            Assert.Equal((ushort)1, BitConverter.ToUInt16(elements[0x00280103], 0));
            Assert.Equal(pixels, elements[0x7FE00010]);
        }

        [Fact]
        public void DerivedSeriesImageIsMadeFromItsPayloadsCommonAttributes()
        {
            // CommonAttributes is the same hand-built template; the series UID, number and
            // description come from the payload, not from the image info.
            var payload = new Payload { CommonAttributes = Template(), seriesInstanceUid = "1.2.3.4.5", seriesNumber = 901, seriesDescription = "MPR Axial" };
            var info = new DerivedImageInfo
            {
                Rows = 2, Columns = 1, BitsAllocated = 16, BitsUsed = 12, HighBit = 11, SamplesPerPixel = 1,
                PhotometricInterpretation = PhotometricInterpretation.Monochrome2, PixelRepresentation = PixelRepresentation.Signed,
                PixelData = new byte[] { 9, 0, 8, 0 }, PixelSpacing = new Vector2(0.5, 0.75),
                RowImageOrientation = new Vector3(1, 0, 0), ColumnImageOrientation = new Vector3(0, 1, 0),
                ImagePositionPatient = new Vector3(0, 0, -2.5), SliceThickness = 2.5, FORId = "1.2.3.9",
                WindowLevel = 40, WindowWidth = 400, IsVolumeComplete = false
            };

            Dictionary<uint, byte[]> elements = Read(DerivedSeries.CreateDicom(payload, 3, info));

            // Image number 3 is appended to the series UID to form the instance UID, so 1.2.3.4.5
            // becomes 1.2.3.4.5.3.
            Assert.Equal("1.2.3.4.5.3", Text(elements, 0x00080018));
            Assert.Equal("1.2.3.4.5", Text(elements, 0x0020000E));
            Assert.Equal("901", Text(elements, 0x00200011));
            Assert.Equal("3", Text(elements, 0x00200013));
            Assert.Equal("MONOCHROME2", Text(elements, 0x00280004));
            // Pixel spacing and orientation keep the order given: 0.5 before 0.75, and the row
            // vector before the column vector.
            Assert.Equal("0.5\\0.75", Text(elements, 0x00280030));
            Assert.Equal("1\\0\\0\\0\\1\\0", Text(elements, 0x00200037));
            Assert.Equal("1.2.3.9", Text(elements, 0x00200052));
            Assert.Equal("400", Text(elements, 0x00281051));
            Assert.Equal("MPR Axial", Text(elements, 0x00082111));
            Assert.Equal(new byte[] { 9, 0, 8, 0 }, elements[0x7FE00010]);
            // Without a slope/intercept the template's rescale (none here) is left as it is.
            Assert.False(elements.ContainsKey(0x00281053));
        }

        [Fact]
        public void ToolkitErrorsSurfaceAsDicomExceptionsWithTheToolkitsText()
        {
            // Three bytes cannot be imported as a stream, so the constructor throws.
            DicomException thrown = Assert.Throws<DicomException>(() => new DicomCreator(new byte[] { 1, 2, 3 }));
            // The message starts with the name of the failed call and, after a line break, carries
            // the toolkit's own text.
            Assert.StartsWith("diobj_import_stream failed.", thrown.Message);
            Assert.Contains(Environment.NewLine, thrown.Message);
        }
    }
}
