/*
 * Base for groups that keep the first image they accept as a reference. Later images are admitted
 * only when they come from the same sequence object and the subclass's DoAccept matches them
 * against that reference. Accepted images then pass through the inherited Add into nested groups.
 */
using System;
using System.Globalization;

using log4net;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    // responsible for organizing images into volumes such that
    // the images within each volume share a commmon set of position and orientation tags. 
    public abstract class ImageGroupBy<T> : ImageGroupImplementation<T>
        where T : IImageGroup, new()
    {
        private static ILog _log = LogManager.GetLogger(typeof(ImageGroupBy<T>));

        IImage _refImage;
        ISequence _sequence;
        bool _bIsfirstImage = true;

        protected abstract bool DoAccept(IImage refImage, IImage image);

        public override bool Accept(IImage image, ISequence sequence)
        {
            // A null image or sequence throws instead of returning false.
            if ((image == null) || (sequence == null))
                throw new ArgumentException("image",
                    string.Format(CultureInfo.InvariantCulture,
                        "image/sequence are null: {0}/{1}", null == image, null == sequence));

            var accepted = false;

            // The first image is latched as the reference even if the Add that follows fails, and
            // nothing here replaces it.
            if (null == _refImage)
            {
                _refImage = image;
                _sequence = sequence;
                accepted = true;
                _bIsfirstImage = true;
            }
            else if (ReferenceEquals(_sequence, sequence))
            {
                // This point is reached only for the identical sequence object, so an equal but
                // separate ISequence instance is turned away.
                if (DoAccept(_refImage, image))
                {
                    accepted = true;
                    _bIsfirstImage = false;
                }               
            }

            return accepted;
        }

    }
}
