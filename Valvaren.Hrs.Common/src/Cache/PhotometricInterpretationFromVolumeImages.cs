/*
 * Takes the photometric interpretation of the first image in a volume image collection state;
 * later images are not consulted. A null or empty collection gives Monochrome1, and so does the
 * invalid-input path.
 */
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Cache;
using System;

namespace Valvaren.Hrs.Common.Cache
{
    public class PhotometricInterpretationFromVolumeImages : SimpleDerivedStateCache<PhotometricInterpretation>
    {
        private IReadOnlyState<ImmutableCollection<IImage>> _volumeImages;

        public PhotometricInterpretationFromVolumeImages(IReadOnlyState<ImmutableCollection<IImage>> volumeImages)
        {
            if (volumeImages == null)
            {
                throw new ArgumentNullException("volumeImages");
            }

            _volumeImages = volumeImages;
            this.AcceptInput("VolumeImages", _volumeImages);
        }

        protected override PhotometricInterpretation DoComputation()
        {
            // This check covers a state whose value is itself null, which is separate from the
            // constructor's check on the state object.
            if (_volumeImages.Value != null && _volumeImages.Value.Count > 0)
            {
                return _volumeImages.Value[0].PhotometricInterpretation;
            }

            return PhotometricInterpretation.Monochrome1;
        }

        protected override bool TryDoComputationInvalidInputs(out PhotometricInterpretation value)
        {
            value = PhotometricInterpretation.Monochrome1;
            return true;
        }
    }
}
