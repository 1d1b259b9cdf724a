/*
 * Derives a boolean state from two integer read-only states, the number of images expected and the
 * number loaded, which the constructor registers as named inputs. Each recomputation reads both
 * current values and hands them to the static ComputeValue. ComputeValue logs an info line when
 * the counts match, logs a warning when more images loaded than expected, and returns whether
 * loading has reached the expected count.
 */
using Valvaren.Hrs.Framework.Cache;
using log4net;
using System;
using System.Globalization;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class AllImagesLoaded : SimpleDerivedStateCache<bool>
    {
        private static readonly ILog _Log = LogManager.GetLogger(typeof(AllImagesLoaded));

        private readonly IReadOnlyState<int> _imagesToLoad;
        private readonly IReadOnlyState<int> _imagesLoaded;

        public AllImagesLoaded(IReadOnlyState<int> imagesToLoad, IReadOnlyState<int> imagesLoaded)
        {
            if (imagesToLoad == null)
            {
                throw new ArgumentNullException("imagesToLoad");
            }
            if (imagesLoaded == null)
            {
                throw new ArgumentNullException("imagesLoaded");
            }

            _imagesToLoad = imagesToLoad;
            AcceptInput("ImagesToLoad", _imagesToLoad);

            _imagesLoaded = imagesLoaded;
            AcceptInput("ImagesLoaded", _imagesLoaded);
        }

        /// <summary>
        /// True requires at least one loaded image and at least as many as expected. For example, 3
        /// of 3 logs info and returns true, 5 of 3 logs a warning and returns true, and 0 of 0 logs
        /// info yet returns false.
        /// </summary>
        public static bool ComputeValue(int imagesToLoad, int imagesLoaded)
        {
            if (imagesLoaded == imagesToLoad)
            {
                _Log.InfoFormat(CultureInfo.InvariantCulture, "All images now loaded ({0} images)", imagesLoaded);
            }
            else if (imagesLoaded > imagesToLoad)
            {
                _Log.WarnFormat(CultureInfo.InvariantCulture, "More images load than expected ({0} images loaded out of {1} expected)", imagesLoaded, imagesToLoad);
            }
            return imagesLoaded > 0 && imagesLoaded >= imagesToLoad;
        }

        protected override bool DoComputation()
        {
            return ComputeValue(_imagesToLoad.Value, _imagesLoaded.Value);
        }
    }
}
