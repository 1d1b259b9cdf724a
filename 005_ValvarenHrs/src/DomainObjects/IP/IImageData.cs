using System.Collections.Generic;

namespace Valvaren.Hrs.DomainObjects.IP
{
    /// <summary>
    /// An image's pixel data as the image processing layer holds it, got through
    /// IImage.TryGetImageDataAndLock: its rescale values, its value ranges and its histogram.
    /// </summary>
    public interface IImageData
    {
        RescaleSlopeIntercept SlopeIntercept { get; }

        /// <summary>
        /// The range of stored values the image's pixels take.
        /// </summary>
        Pair<double> ValuesRange { get; }

        /// <summary>
        /// The range of values in use, in Hounsfield units.
        /// </summary>
        Pair<double> UsedValuesRange { get; }

        /// <summary>
        /// The widest range the pixel format allows.
        /// </summary>
        Pair<double> MaxValuesRange { get; }

        /// <summary>
        /// The histogram of the pixel values over the range, in the given number of bins.
        /// </summary>
        IList<double> GetDataDistribution(Pair<double> range, int numberOfValues);
    }

    /// <summary>
    /// The initial presentation state of an image: its presentation options and whether it carries
    /// a DICOM LUT (and which).
    /// </summary>
    public interface IInitialPresentation
    {
        string Options { get; }

        bool HasDicomLut { get; }

        int DicomLutIndex { get; }
    }

    /// <summary>
    /// The study's style server (the presentation styles the image processing layer applies).
    /// </summary>
    public interface IStyleServer
    {
    }
}
