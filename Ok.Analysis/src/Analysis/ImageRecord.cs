using Ok.Primitives;

namespace Ok.Analysis
{
    /// <summary>
    /// Represents a single slice from a series.
    /// </summary>
    public class ImageRecord
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ImageRecord"/> class.
        /// </summary>
        /// <param name="image">The image.</param>
        /// <param name="locationAlongNormal">The location along normal.</param>
        public ImageRecord (Image image, double locationAlongNormal)
        {
            // LocationAlongNormal is the key ImageRecordComparer sorts by. The first record's
            // value becomes z = 0 in ImageStack.ComputeZSlicePositions.
            this.Image = image;
            this.LocationAlongNormal = locationAlongNormal; 
        }

        /// <summary>
        /// Used for sorting images by their location.
        /// </summary>
        public double LocationAlongNormal;

        /// <summary>
        /// The image.
        /// </summary>
        public Image Image;
    }
}
