namespace Valvaren.Hrs.Services.Implementation
{
    using System.Collections.Generic;
    using Valvaren.Hrs.Services.ImageProvider;
    using Valvaren.Hrs.DomainObjects;
    using Image = Valvaren.Hrs.Services.ImageProvider.Image;

    /// <summary>
    /// Maintains the loaded image in logical sorted order.
    /// This is thread safe.
    /// </summary>
    public class ImageCollection : IRandomImageAccess
    {
        /// <summary>
        /// List of images sorted by their location along the slice normal.
        /// </summary>
        private readonly SortedList<double, Image> _images = new SortedList<double, Image>(new ReverserLocation());

        private readonly Dictionary<ImageId, Image> _imagesById = new Dictionary<ImageId, Image>();

        private readonly object _syncLock = new object();

        /// <summary>
        /// Clear all images.
        /// </summary>
        /// <remarks> Thread-safe. </remarks>
        public void Clear()
        {
            lock (_syncLock)
            {
                _images.Clear();
                _imagesById.Clear();
            }
        }

        /// <summary>
        /// Add new image.
        /// Images are stored in a sorted order in the collection.
        /// </summary>
        /// <remarks> Thread-safe. </remarks>
        /// <param name="image">Image to be added to the collection.</param>
        public void AddImage(Image image)
        {
            lock (_syncLock)
            {
                // The indexer replaces an image that has the same location, but Add below throws
                // on a duplicate id, leaving _images already updated.
                _images[image.LocationAlongNormal] = image;
                _imagesById.Add(image.Id, image);
            }
        }

        /// <summary>
        /// Checks whether an image loaded in the memory.
        /// </summary>
        /// <remarks> Thread-safe. </remarks>
        /// <param name="imageId"> Id of image in quesiton. </param>
        public bool ContainsImage(ImageId imageId)
        {
            lock (_syncLock)
            {
                return _imagesById.ContainsKey(imageId);
            }
        }

        /// <summary>
        /// Checks whether pixel data of the given image id is already loaded or not.
        /// </summary>
        /// <remarks> Thread-safe. </remarks>
        public bool IsImageLoaded(ImageId imageId)
        {
            lock (_syncLock)
            {
                // A null entry marks an image whose pixel data is loaded. An id never added throws
                // KeyNotFoundException.
                return _imagesById[imageId] == null; // null means its already loaded
            }
        }

        /// <summary>
        /// sets an image as loaded (removes it from the ImageToLoad dictionary)
        /// </summary>
        /// <param name="imageId"> key to find image from the dictionary </param>
        public Image MarkImageLoaded(ImageId imageId)
        {
            lock (_syncLock)
            {
                Image image = null;
                // An unknown id leaves image null and still adds a null entry.
                _imagesById.TryGetValue(imageId, out image); // should always find an image
                // Storing null keeps the id, so ContainsImage stays true after loading.
                _imagesById[imageId] = null;
                return image;
            }
        }

        /// <summary>
        /// Returns the position of images along the normal closest to the specified slice location.
        /// </summary>
        /// <remarks> Thread-safe. </remarks>

        public int GetIndexClosestTo(double location)
        {
            lock (_syncLock)
            {
                int left = 0;
                int right = _images.Count - 1;
                while (left < right)
                {
                    int mid = (right + left) >> 1;
                    if (_images.Keys[mid] > location)
                    {
                        // The keys run in decreasing order, so a key above the location means the
                        // answer lies to the right. When only two candidates remain, jump to right
                        // so the loop ends; otherwise mid would repeat forever. Example: keys 10,
                        // 5, 0 and location 4 give mid 1, key 5 > 4, left = 1; then left 1, right
                        // 2, so left = 2 and right ends at 2.
                        left = right > left + 1 ? mid : right;
                    }
                    else
                    {
                        right = mid;
                    }
                }
                // right is the first index whose key is not above the location; the neighbour
                // before it is taken when nearer. An empty collection returns -1.
                if (right > 0 && _images.Keys[right - 1] - location < location - _images.Keys[right])
                {
                    return right - 1;
                }
                return right;
            }
        }

        /// <summary>
        /// Returns all the images in this collection.
        /// </summary>
        /// <remarks>Not thread-safe. </remarks>
        public IList<Image> GetAllFiles()
        {
            lock (_syncLock)
            {
                // This is a live view of the sorted list, so reading it later happens outside the
                // lock.
                return _images.Values;
            }
        }

        /// <summary>
        /// Returns image at the given index.
        /// </summary>
        /// <param name="index"> Index of image. </param>
        public Image GetAtIndex(int index)
        {
            lock (_syncLock)
            {
                if (_images.Count == 0) return null;

                Image image = _images.Values[index];
                // Gives null once the image is marked loaded, even though the sorted list still
                // holds it.
                return _imagesById[image.Id];
            }
        }

        /// <summary>
        /// Returns the number of images in this collection.
        /// </summary>
        /// <remarks>Thread-safe.</remarks>
        public int Size
        {
            get
            {
                lock (_syncLock)
                {
                    return _images.Count;
                }
            }
        }

        // Image are sorted in decreasing order of their location along the slice normal.
        private class ReverserLocation : IComparer<double>
        {
            /// <summary>
            /// Reverses the usual order so larger locations sort first; GetIndexClosestTo depends
            /// on this direction.
            /// </summary>
            public int Compare(double x, double y)
            {
                double lhs = x;
                double rhs = y;

                if (lhs > rhs)
                {
                    return -1;
                }
                if (lhs < rhs)
                {
                    return 1;
                }
                return 0;
            }
        }
    }
}    
