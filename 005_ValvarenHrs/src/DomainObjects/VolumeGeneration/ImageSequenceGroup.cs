using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.DomainObjects.VolumeGeneration
{
    /// <summary>
    /// Entry point of volume generation; sends each new image through one top-level image group and
    /// collects the volumes it yields.
    /// </summary>
    public class ImageSequenceGroup
    {
        readonly IImageGroup _singleImageGrouping;

        public ImageSequenceGroup(
            IImageGroup singleImageGrouping
        )
        {
            _singleImageGrouping = singleImageGrouping;
        }

        /// <summary>
        /// Called by the framework when new images are to be grouped into volumes.
        /// </summary>
        /// <param name="images">The set of new images whose SliceCount equals 1</param>
        /// <param name="sequence">The current sequence instance</param>
        /// <param name="existingVolumes">The existing image series volumes.</param>
        public ImmutableCollection<IVolume3d> GetOrCreateVolumes(
            IEnumerable<IImage> images,
            ISequence sequence,
            IEnumerable<IVolume3d> existingVolumes
        )
        {
            // Holds one suppression handle per existing volume, so every handle is released even
            // if grouping throws.
            var completeVolumeCollectionChanges = new List<System.IDisposable>();
            try
            {
                // Change events on existing volumes' image lists are held back while images are
                // added, so listeners do not see a volume half filled.
                completeVolumeCollectionChanges.AddRange(
                    existingVolumes.Select(o => o.Images.SuppressCollectionChangedEvents())
                );

                // ImmutableCollection.Create must enumerate the lazy iterator here, before the
                // finally block re-enables events; returning the iterator would run grouping after
                // the handles are disposed.
                return
                    ImmutableCollection.Create(
                        GetOrCreateVolumesUsingSingleImageGrouping(
                            images,
                            sequence
                        )
                    )
                ;
            }
            finally
            {
                // Disposing each handle ends its suppression; whether queued events are raised
                // then depends on SuppressCollectionChangedEvents.
                foreach (var volumeSetChanges in completeVolumeCollectionChanges)
                {
                    volumeSetChanges.Dispose();
                }
            }
        }

        IEnumerable<IVolume3d> GetOrCreateVolumesUsingSingleImageGrouping(
            IEnumerable<IImage> images,
            ISequence sequence
        )
        {
            foreach (var image in images)
            {
                IVolume3d volume;

                // Accept alone is not enough, because Add can still fail or give no volume. Only a
                // non-null volume is yielded, so images that join no volume are dropped from the
                // result.
                if (
                    _singleImageGrouping.Accept(image, sequence) //may return true but not accept the image
                    &&
                    _singleImageGrouping.Add(image, sequence, out volume)
                    &&
                    null != volume
                )
                    yield return volume;
            }
        }
    }

}
