/*
 * Filters images for volume generation: an image is accepted only if its modality is CT, MR or MG,
 * it has a frame of reference, it is Monochrome1 or Monochrome2, and its pixel width equals its
 * height. Accepted images go through the inherited Add, which routes them into child groups of
 * type TGroup. Rejected images, and images that no child group takes, are logged under the
 * VolumeGeneration logger.
 */
using System.Globalization;
using log4net;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    public class AllImagesGroup<TGroup> : ImageGroupImplementation<TGroup>
        where TGroup : IImageGroup, new()
    {
        const string LoggerId = "VolumeGeneration";

        public override bool Accept(IImage image, ISequence sequence)
        {
            var accepted = false;

            if (null != image)
            {
                // The && chain stops at the first failing check; a null image skips every check
                // and is not accepted.
                accepted = HasValidModality(image) && HasGeometricInformation(image) && ValidPhotometricInterpretation(image) && ImageHasSquarePixels(image);
                if (!accepted)
                {
                    var logger = LogManager.GetLogger(LoggerId);
                    // Each check runs again here, so the log line shows every result and not only
                    // the first one that failed.
                    logger.InfoFormat(CultureInfo.InvariantCulture, "image: {0} was rejected by the volume generation algorithm: " +
                        "HasValidModality = {1}, HasGeometricInformation = {2}, " +
                        "ValidPhotometricInterpretation = {3}, ImageHasSquarePixels = {4}", image.Id, HasValidModality(image), HasGeometricInformation(image), ValidPhotometricInterpretation(image), ImageHasSquarePixels(image));
                }
            }

            return accepted;
        }

        public override bool Add(IImage image, ISequence sequence, out IVolume3d volume)
        {
            var volumeAdded = base.Add(image, sequence, out volume);

            if (!volumeAdded)
            {
                var message = string.Format(
                    CultureInfo.InvariantCulture,
                    "Image {0} in sequence {1} could not be added to any volume group",
                    image.Id,
                    sequence.Id
                );

                var logger = LogManager.GetLogger(LoggerId);
                logger.Warn(message);
            }

            // Returns true whether or not a child group took the image; the warning above is the
            // only record of the miss.
            return true;
        }

        static bool HasGeometricInformation(IImage image)
        {
            return null != image.FrameOfReference;
        }

        static bool ImageHasSquarePixels(IImage image)
        {
            var pixelSize = image.PixelSize;
            // Width must equal height exactly, with no tolerance.
            return pixelSize.Width == image.PixelSize.Height;
        }

        static bool ValidPhotometricInterpretation(IImage image)
        {
            return PhotometricInterpretation.Monochrome1 == image.PhotometricInterpretation ||
                   PhotometricInterpretation.Monochrome2 == image.PhotometricInterpretation;
        }

        static bool HasValidModality(IImage image)
        {
            return 
                image.ImageModality == "CT" ||
                image.ImageModality == "MR" ||
                image.ImageModality == "MG";
        }
    }
}
