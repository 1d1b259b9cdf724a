using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;
using Valvaren.Hrs.DomainObjects.VolumeGeneration;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Extension methods for the IVolume3d interface that involve unit vector, Vector3, and IImage
    /// math so that they won't clutter up the FrameOfReference class..And because they're 
    /// extension methods i can freely add any extensions I want without breaking client code.
    /// </summary>
    public static class Volume3dExtensionMethods
    {
        public static readonly double HalfImagePositionTolerance = 0.3;
        public static readonly int MinimumImages = 2;
        /// <summary>
        /// Half of a pixel...
        /// </summary>
        public static readonly double ImageOrthogonalTolerance = 0.5;
        private static ILog _log = LogManager.GetLogger(typeof (Volume3dExtensionMethods));

        /// <summary>
        /// Computes the average tilt of the volume. I use the word average loosly
        /// as the normal is already normalized..i just renormalize it here to make sure it is.
        /// </summary>
        /// <remarks>This calculates the "torsion" of the volume</remarks>
        /// <param name="imageNormalOrientation"></param>
        /// <param name="averageAcquisitionDirection"></param>
        /// <returns></returns>
        public static double TiltInDegrees(this Vector3 imageNormalOrientation, Vector3 averageAcquisitionDirection)
        {
            Vector3 normalizedNormal = imageNormalOrientation.Normalize();
            double tilt = averageAcquisitionDirection.AngleInRadians(normalizedNormal);
            return Helpers.RadiansToDegrees(tilt);
        }

        public static Vector3 NormalOrientation(this IVolume3d volume)
        {
            return volume.RowOrientation.CrossProduct(volume.ColumnOrientation);
        }

        /// <summary>
        /// Computes the average position (in world space). This is a poor mans way of computing spacing
        /// </summary>
        /// <param name="images"></param>
        /// <returns></returns>
        public static Vector3 AverageImagePosition(this IEnumerable<IImage> images)
        {
            //Return some crazy value if nothings here..so that regardless of position
            //the slice in question wont fit in the frame of reference
            if (images.Count() == 0)
            {
                //since we shouldnt be anywhere near here..log this..
                _log.WarnFormat(CultureInfo.InvariantCulture,
                                "Cannot compute average position with no images");
                return new Vector3(double.MaxValue, double.MaxValue, double.MaxValue);
            }

            return images.Aggregate(new Vector3(0, 0, 0),
                                          (sum, image) => sum + image.Position)
                                          .ScalarMultiply(1.0 / images.Count());
        }

        public static Vector3 AverageAcquisitionDirection(this IEnumerable<IImage> images)
        {
            if (images.Count() < MinimumImages)
            {
                throw new System.ArgumentException("Insufficient images to compute average direction", "images");
            }
            // The steps are taken in order of location along the normal, so each step runs from
            // one slice to the next rather than jumping across the stack.
            IOrderedEnumerable<IImage> orderedImages = images.OrderBy(image => image.LocationAlongNormal);
            Vector3 sum = new Vector3(0, 0, 0);

            IEnumerator<IImage> enumerator = orderedImages.GetEnumerator();
            // The count check above ensures at least two images, so this first MoveNext always
            // lands on an image.
            enumerator.MoveNext();

            Vector3 lastPosition = enumerator.Current.Position;
            while (enumerator.MoveNext())
            {
                sum += (enumerator.Current.Position - lastPosition).Normalize();
                lastPosition = enumerator.Current.Position;
            }

            // Dividing by the number of steps, e.g. 5 images give 4 unit steps, only scales the
            // sum, and normalizing afterwards removes that scale anyway.
            Vector3 result = sum.ScalarMultiply(1.0/(images.Count() - 1));
            return result.Normalize();
        }

        /// <summary>
        /// Returns the max acquisition variance in degrees
        /// </summary>
        /// <param name="images"></param>
        /// <param name="averageDirection"></param>
        /// <returns></returns>
        public static double MaximumAcquisitionDirectionVariance(this IEnumerable<IImage> images, Vector3 averageDirection)
        {
            // With fewer than two images there is no step between slices, so the variance is
            // reported as zero rather than throwing.
            if (images.Count() < MinimumImages)
            {
                return 0;
            }
            double variance = 0;
            IOrderedEnumerable<IImage> orderedImages = images.OrderBy(image => image.LocationAlongNormal);
            IEnumerator<IImage> enumerator = orderedImages.GetEnumerator();
            enumerator.MoveNext();
            Vector3 lastPosition = enumerator.Current.Position;
            while (enumerator.MoveNext())
            {
                Vector3 direction = (enumerator.Current.Position - lastPosition).Normalize();
                double difference = averageDirection.AngleInRadians(direction);
                variance = Math.Max(difference, variance);
                lastPosition = enumerator.Current.Position;
            }

            return Helpers.RadiansToDegrees(variance);
        }

        public static bool ImagesWithinPositionTolerance(this Vector3 acquisitionDirection, Vector3 averageImagePosition, IEnumerable<IImage> images)
        {
            foreach (IImage image in images)
            {
                // The check fails at exactly the tolerance as well, so a deviation of 0.3 already
                // rejects the set.
                if (ImagePositionDeviation(image, averageImagePosition, acquisitionDirection) >= HalfImagePositionTolerance)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Images must have less than half a voxel dimension deviation from the average acquisition line
        /// they are on.
        /// </summary>
        /// <param name="image"></param>
        /// <param name="averageImagePosition">the average position of all images being verified for this volume.</param>
        /// <returns></returns>
        public static double ImagePositionDeviation(IImage image, Vector3 averageImagePosition, Vector3 acquisitionDirection) 
        {
            // This is the distance from the line through the average position along the
            // acquisition direction, worked out by Pythagoras: with an offset of (3,4,0) and
            // direction (1,0,0), the component is 3 and the deviation is sqrt(25-9)=4. It assumes
            // a unit direction.
            Vector3 position = image.Position - averageImagePosition;
            double component = position.DotProduct(acquisitionDirection);
            return Math.Sqrt(position.MagnitudeSquared() - (component * component));
        }

        /// <summary>
        /// Returns true if all images in the volume are within the orthogonal tolerance. In other words
        /// all images in this volume are almost orthogonal (to the same degree).
        /// </summary>
        /// <param name="volumeImages"></param>
        /// <returns></returns>
        public static bool ImageOrthogonalityWithinTolerance(this IEnumerable<IImage> volumeImages)
        {
            if (!volumeImages.Any())
            {
                _log.WarnFormat(CultureInfo.InvariantCulture,
                                "Cannot check image orthogonality on a volume with no images");
                return false;
            }
            // Only the first image is checked, so the result relies on every image sharing its row
            // and column orientation.
            IImage image = volumeImages.First();
            return ImageOrthogonalityWithinTolerance(image);
        }

        /// <summary>
        /// This tolerance is half a pixel...
        /// </summary>
        /// <param name="image"></param>
        /// <returns></returns>
        public static bool ImageOrthogonalityWithinTolerance(IImage image)
        {
            int mostImageSamples = Math.Max(image.SizeInPixels.Width, image.SizeInPixels.Height);
            if (mostImageSamples <= 0)
            {
                _log.WarnFormat("Cannot check orthogonality on an image of size {0}", mostImageSamples);
                return false;
            }

            // The half-pixel tolerance is scaled by the larger image side: for 512x256 it is
            // 0.5/512, about 0.00098, on the dot product of the row and column orientations.
            double tolerance = ImageOrthogonalTolerance/mostImageSamples;
            double dot = Math.Abs(image.RowOrientation.DotProduct(image.ColumnOrientation));
            return dot < tolerance;
        }
    }
}
