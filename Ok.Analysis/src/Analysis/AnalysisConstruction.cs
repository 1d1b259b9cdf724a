using System;
using Ok.Primitives;
using Ok.Rendering;

namespace Ok.Analysis
{
    public partial class Image
    {
        /// <summary>
        /// An image over the given pixels (pinned while the image lives), rows of size.Width pixels.
        /// </summary>
        public unsafe Image(IntegerSize2 size, Vector3 rowOrientation, Vector3 columnOrientation, Vector3 normal, Vector3 position,
            double minimumPixelDimensionMM, Modality modality, int? paddingValue, PixelFormat pixelFormat, byte[] pixels)
        {
            if (pixelFormat == null) throw new ArgumentNullException("pixelFormat");
            if (pixels == null) throw new ArgumentNullException("pixels");
            if (pixels.Length < (long)size.Width * size.Height * pixelFormat.BytesPerPixel)
                throw new ArgumentException("The pixel buffer is smaller than the image");
            m_size = size;
            m_rowOrientation = rowOrientation;
            m_columnOrientation = columnOrientation;
            m_normal = normal;
            m_position = position;
            m_minimumPixelDimensionMM = minimumPixelDimensionMM;
            m_modality = modality;
            m_paddingValue = paddingValue;
            m_pinned_managed_buffer = new PinnedBuffer();
            m_pinned_managed_buffer.PinnedItem = pixels;
            m_image = VyLib.VyImageNew(size.Width, size.Height, GetVyDataType(pixelFormat), m_pinned_managed_buffer.Pointer,
                Conversions.ModalityTagFromModality(modality), paddingValue);
        }

        /// <summary>
        /// The modality of the image.
        /// </summary>
        public Modality Modality { get { return m_modality; } }
    }

    public partial class ImageStack
    {
        /// <summary>
        /// A stack of the given images, ordered by their location along the normal; the first
        /// image gives the orientation, modality, padding and origin.
        /// </summary>
        public unsafe ImageStack(ImageRecord[] images)
        {
            if (images == null) throw new ArgumentNullException("images");
            if (images.Length == 0) throw new ArgumentException("An image stack needs at least one image");
            ImageRecord[] sorted = (ImageRecord[])images.Clone();
            Array.Sort(sorted, new ImageRecordComparer());
            Image first = sorted[0].Image;
            m_number_of_images = sorted.Length;
            m_patientRowOrientation = first.RowOrientation;
            m_patientColumnOrientation = first.ColumnOrientation;
            m_modality = first.Modality;
            m_paddingValue = first.PaddingValue;
            m_origin = first.Position;
            m_minimumPixelDimension = first.MinimumPixelDimension;
            m_volumeToPatient = ComputeVolumeToPatientTransform(first.RowOrientation, first.ColumnOrientation, first.Normal, m_minimumPixelDimension, m_origin);

            VyImage*[] nativeImages = new VyImage*[sorted.Length];
            for (int i = 0; i < sorted.Length; ++i)
                nativeImages[i] = sorted[i].Image.UnmanagedImage;
            m_image_stack = VyLib.VyImageStackNew(nativeImages, ComputeZSlicePositions(sorted, m_minimumPixelDimension));
        }
    }

    public partial class Aborter
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Aborter"/> class.
        /// </summary>
        public unsafe Aborter()
        {
            _aborter = VyLib.SimpleVyAborterNew();
        }
    }
}

namespace Ok.Analysis.Segmentation
{
    public sealed partial class BodySegmentation
    {
        /// <summary>
        /// Segments the body over the render image stack's bounds in the analysis library. before
        /// runs as segmentation starts, after once the mask is made.
        /// </summary>
        /// <returns>A boxed <see cref="OutputDetails{BitVolume}"/>.</returns>
        public static unsafe ValueType SegmentBody(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, int threadCount, Aborter aborter, Action before, Action after)
        {
            if (imageStack == null) throw new ArgumentNullException("imageStack");
            VyDCoord corner, size;
            SegmentationHelpers.VyBounds(renderImageStackBounds, &corner, &size);
            before();
            BitVolume body = SegmentationHelpers.ToBitVolume(VyLib.vyBodySegment(imageStack.UnmanagedImageStack, &corner, &size, rescaleSlope, rescaleIntercept,
                threadCount, aborter == null ? null : aborter.UnmanagedAborter), imageStack);
            after();
            return new OutputDetails<BitVolume>(body, Algorithm.BodySegmentation);
        }
    }

    public sealed partial class BoneSegmentation
    {
        /// <summary>
        /// Memory, in megabytes, that bone segmentation of the stack takes, as the analysis library
        /// predicts it.
        /// </summary>
        public static unsafe long PredictMemoryUsageForDataSet(ImageStack imageStack, double rescaleSlope, double rescaleIntercept, AnatomicalRegion anatomicalRegion, int threadCount)
        {
            if (imageStack == null) throw new ArgumentNullException("imageStack");
            long megabytes = VyLib.vyBoneSegmentPredictMemoryMB(imageStack.UnmanagedImageStack, rescaleSlope, rescaleIntercept,
                Conversions.VyAnatRegionFromAnatomicalRegion(anatomicalRegion), threadCount);
            GC.KeepAlive(imageStack);
            return megabytes;
        }

        /// <summary>
        /// Segments the bone over the render image stack's bounds in the analysis library, within
        /// the body domain when one is given. before runs as segmentation starts, after once the
        /// mask is made.
        /// </summary>
        /// <returns>A boxed <see cref="OutputDetails{BitVolume}"/>.</returns>
        public static unsafe ValueType SegmentBone(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, AnatomicalRegion anatomicalRegion, BitVolume bodyDomain, int threadCount, Aborter aborter, Action before, Action after)
        {
            if (imageStack == null) throw new ArgumentNullException("imageStack");
            VyAnatRegion region = Conversions.VyAnatRegionFromAnatomicalRegion(anatomicalRegion);
            VyDCoord corner, size;
            SegmentationHelpers.VyBounds(renderImageStackBounds, &corner, &size);
            VyMask* body = SegmentationHelpers.ToVyMask(bodyDomain);
            try
            {
                before();
                BitVolume bone = SegmentationHelpers.ToBitVolume(VyLib.vyBoneSegment(imageStack.UnmanagedImageStack, &corner, &size, rescaleSlope, rescaleIntercept,
                    region, body, threadCount, aborter == null ? null : aborter.UnmanagedAborter), imageStack);
                after();
                return new OutputDetails<BitVolume>(bone, Algorithm.BoneSegmentation);
            }
            finally
            {
                VyLib.vyMaskDelete(body);
            }
        }
    }

    internal static partial class SegmentationHelpers
    {
        /// <summary>
        /// The bounds as the analysis library takes them: the corner and the size.
        /// </summary>
        internal static unsafe void VyBounds(Bounds3 bounds, VyDCoord* corner, VyDCoord* size)
        {
            Conversions.VyDCoordFromVector3(corner, new Vector3(bounds.Left, bounds.Top, bounds.Front));
            Conversions.VyDCoordFromVector3(size, bounds.Dimensions);
        }

        /// <summary>
        /// The analysis library's mask of the bit volume (null for none).
        /// </summary>
        internal static unsafe VyMask* ToVyMask(BitVolume bitVolume)
        {
            if (bitVolume == null)
                return null;
            VyMask* mask = VyLib.vyMaskNew(bitVolume.Width, bitVolume.Height, bitVolume.Depth);
            for (int z = 0; z < bitVolume.Depth; ++z)
                for (int y = 0; y < bitVolume.Height; ++y)
                    for (int x = 0; x < bitVolume.Width; ++x)
                        if (bitVolume.IsSet(x, y, z))
                            mask->bits[((long)z * mask->height + y) * mask->width + x] = 1;
            return mask;
        }

        /// <summary>
        /// The mask made by the analysis library (null when it was aborted), carried into a
        /// BitVolume and freed.
        /// </summary>
        internal static unsafe BitVolume ToBitVolume(VyMask* mask, ImageStack imageStack)
        {
            GC.KeepAlive(imageStack);
            if (mask == null)
                throw new AnalysisException("The segmentation was aborted");
            try
            {
                BitVolume result = new BitVolume(mask->width, mask->height, mask->depth, false);
                for (int z = 0; z < mask->depth; ++z)
                    for (int y = 0; y < mask->height; ++y)
                        for (int x = 0; x < mask->width; ++x)
                            if (mask->bits[((long)z * mask->height + y) * mask->width + x] != 0)
                                result.Set(x, y, z);
                return result;
            }
            finally
            {
                VyLib.vyMaskDelete(mask);
            }
        }
    }
}

namespace Ok.Rendering
{
    public partial class BitTreeConvertorHandle
    {
        /// <summary>
        /// Frees the contained pointer (once).
        /// </summary>
        public unsafe void Delete()
        {
            VyLib.operator_delete(m_ptr00, 0);
            m_ptr00 = null;
        }
    }
}
