namespace Valvaren.Hrs.Common.Tools
{
    using Valvaren.Hrs.Common.Cache;
    using Valvaren.Hrs.Common.Policies;
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework;
    using Valvaren.Hrs.Framework.Services;
    using Valvaren.Hrs.Framework.Services.Cache;

    using ISequence = Valvaren.Hrs.DomainObjects.ISequence;

    public static class VolumeStateHelper
    {
        public static IPatientOrientationLabelsProvider CreateLabelsProvider(IVolume3d volume3D)
        {
            return PatientOrientationLabelsService.ProviderFactory.GetProvider(volume3D);
        }

        public static IVolumeServicesClient CreateVolumeServices(VolumeLoaderRequest volumeLoaderRequest)
        {
            return ApplicationServices.Instance.VolumeServices.GetClient(volumeLoaderRequest);
        }

        /// <summary>
        /// The volume is flagged as possibly incomplete based on the image load counts combined
        /// with the sequence status.
        /// </summary>
        public static IReadOnlyState<bool> CreateVolumeMayBeIncompleteState(IReadOnlyState<int> imagesToLoad, IReadOnlyState<int> imagesLoaded, ISequence sequence)
        {
            return new VolumeMayBeIncomplete(
                new AllImagesLoaded(imagesToLoad, imagesLoaded), 
                StateAdapters.StatusFromSequence(sequence));
        }

        /// <summary>
        /// Check that the IVolume3d is the selected volume for the Sequence, and that the Volume references the Sequence.
        /// </summary>
        /// <param name="volume3D"> The volume to check, cannot be null. </param>
        /// <param name="sequence"> The sequence to check, cannot be null. </param>
        /// <returns> The volume, if valid. </returns>
        /// <exception cref="ArgumentException"> If the volume is invalid. </exception>
        public static IVolume3d CheckVolumeIsSelected(IVolume3d volume3D, ISequence sequence)
        {
            // Fails when the volume is not the one selected for this sequence, or when it points
            // to another sequence. The comparison uses Id rather than reference.
            var selectedVolume = sequence.Volumes.GetSelectedVolume(volume3D);
            if (!volume3D.Equals(selectedVolume))
            {
                throw new System.ArgumentException("IVolume3d provided is not the selected volume.", "volume3D");
            }

            if (volume3D.Sequence.Id != sequence.Id)
            {
                throw new System.ArgumentException("IVolume3d references a different sequence to its parent.", "sequence");
            }

            return volume3D;
        }
    }
}
