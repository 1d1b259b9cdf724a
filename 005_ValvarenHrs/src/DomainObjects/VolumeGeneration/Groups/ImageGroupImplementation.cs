/*
 * Keeps a list of child groups of type T and sends each image to the first child whose Accept
 * returns true. When no child takes the image, a new T is created, and it is stored only if it
 * both accepts and adds the image.
 */
using System.Collections.Generic;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    public abstract class ImageGroupImplementation<T> : IImageGroup
        where T : IImageGroup, new()
    {
        readonly List<T> _imageGroups = new List<T>();

        public abstract bool Accept(IImage image, ISequence sequence);

        public virtual bool Add(IImage image, ISequence sequence, out IVolume3d volume)
        {
            volume = null;

            var added = false;
            // The loop stops at the first child that accepts, even if that child's Add then fails;
            // control then falls through to a fresh child.
            foreach (T imageGroup in _imageGroups)
            {
                if (!imageGroup.Accept(image, sequence)) continue;

                added = imageGroup.Add(image, sequence, out volume);
                break;
            }

            if (!added)
            {
                var imageGroup = new T();
                if (imageGroup.Accept(image, sequence))
                {
                    added = imageGroup.Add(image, sequence, out volume);

                    if (added)
                        _imageGroups.Add(imageGroup);
                }
            }

            return added;
        }
        

    }
}
