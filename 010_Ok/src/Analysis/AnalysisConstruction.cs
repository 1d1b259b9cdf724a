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
        /// <summary>Lowest value, in Hounsfield units, counted as body (above air and lung).</summary>
        private const double BodyMinimumHounsfield = -500.0;

        /// <summary>
        /// Segments the body: the voxels of the render image stack's bounds whose value is at least
        /// BodyMinimumHounsfield. before runs as segmentation starts, after once the mask is made.
        /// </summary>
        /// <returns>A boxed <see cref="OutputDetails{BitVolume}"/>.</returns>
        public static ValueType SegmentBody(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, int threadCount, Aborter aborter, Action before, Action after)
        {
            before();
            BitVolume body = SegmentationHelpers.Threshold(imageStack, renderImageStackBounds, rescaleSlope, rescaleIntercept, BodyMinimumHounsfield, double.MaxValue, aborter);
            after();
            return new OutputDetails<BitVolume>(body, Algorithm.BodySegmentation);
        }
    }

    public sealed partial class BoneSegmentation
    {
        /// <summary>Lowest value, in Hounsfield units, counted as bone.</summary>
        private const double BoneMinimumHounsfield = 200.0;

        /// <summary>
        /// Memory, in megabytes, that bone segmentation of the stack takes: the stack's voxels as
        /// 16-bit working values plus one bit a voxel for each of the body and bone masks.
        /// </summary>
        public static unsafe long PredictMemoryUsageForDataSet(ImageStack imageStack, double rescaleSlope, double rescaleIntercept, AnatomicalRegion anatomicalRegion, int threadCount)
        {
            if (imageStack == null) throw new ArgumentNullException("imageStack");
            Conversions.VyAnatRegionFromAnatomicalRegion(anatomicalRegion);
            VyImageStack* stack = imageStack.UnmanagedImageStack;
            long depth = (long)Math.Floor(stack->zPositions[stack->count - 1]) + 1;
            long voxels = (long)stack->images[0]->width * stack->images[0]->height * depth;
            long bytes = voxels * 2 + voxels / 4;
            const long megabyte = 1024L * 1024L;
            return (bytes + megabyte - 1) / megabyte;
        }

        /// <summary>
        /// Segments the bone: the voxels of the render image stack's bounds whose value is at least
        /// BoneMinimumHounsfield (the same threshold in every anatomical region). before runs as
        /// segmentation starts, after once the mask is made.
        /// </summary>
        /// <returns>A boxed <see cref="OutputDetails{BitVolume}"/>.</returns>
        public static ValueType SegmentBone(ImageStack imageStack, Bounds3 renderImageStackBounds, double rescaleSlope, double rescaleIntercept, AnatomicalRegion anatomicalRegion, BitVolume bodyDomain, int threadCount, Aborter aborter, Action before, Action after)
        {
            Conversions.VyAnatRegionFromAnatomicalRegion(anatomicalRegion);
            before();
            BitVolume bone = SegmentationHelpers.Threshold(imageStack, renderImageStackBounds, rescaleSlope, rescaleIntercept, BoneMinimumHounsfield, double.MaxValue, aborter);
            after();
            return new OutputDetails<BitVolume>(bone, Algorithm.BoneSegmentation);
        }
    }

    internal static partial class SegmentationHelpers
    {
        /// <summary>
        /// The mask (the bounds' size; without bounds, the stack's) of the voxels whose value lies
        /// in [minimum, maximum], made by the analysis library and carried into a BitVolume.
        /// </summary>
        internal static unsafe BitVolume Threshold(ImageStack imageStack, Bounds3 bounds, double rescaleSlope, double rescaleIntercept, double minimum, double maximum, Aborter aborter)
        {
            if (imageStack == null) throw new ArgumentNullException("imageStack");
            VyImageStack* stack = imageStack.UnmanagedImageStack;
            int width = bounds != null ? (int)bounds.Dimensions.X : stack->images[0]->width;
            int height = bounds != null ? (int)bounds.Dimensions.Y : stack->images[0]->height;
            int depth = bounds != null ? (int)bounds.Dimensions.Z : (int)Math.Floor(stack->zPositions[stack->count - 1]) + 1;
            VyMask* mask = VyLib.vyThresholdSegment(stack, width, height, depth, rescaleSlope, rescaleIntercept, minimum, maximum, aborter == null ? null : aborter.UnmanagedAborter);
            if (mask == null)
                throw new AnalysisException("The segmentation was aborted");
            try
            {
                BitVolume result = new BitVolume(width, height, depth, false);
                for (int z = 0; z < depth; ++z)
                    for (int y = 0; y < height; ++y)
                        for (int x = 0; x < width; ++x)
                            if (mask->bits[((long)z * height + y) * width + x] != 0)
                                result.Set(x, y, z);
                return result;
            }
            finally
            {
                VyLib.vyMaskDelete(mask);
                GC.KeepAlive(imageStack);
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
