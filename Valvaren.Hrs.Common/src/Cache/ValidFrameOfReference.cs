namespace Valvaren.Hrs.Common.Cache
{
    using System;

    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.Framework.Cache;

    /// <summary>
    ///     Represents the frame of reference of an image volume with values suitable for use by the HRS application.
    ///     When the input volume is invalid, a <c>null</c> frame of reference is produced.
    /// </summary>
    public class ValidFrameOfReference : SimpleDerivedStateCache<IFrameOfReference>
    {
        /// <summary>
        ///     Holds the frame of reference from the image volume.
        /// </summary>
        private IReadOnlyState<IFrameOfReference> _frameOfReference;

        /// <summary>
        ///     Initializes a new instance of the <see cref="ValidFrameOfReference"/> class
        ///     with the given image volume.
        /// </summary>
        /// <param name="selectedVolume">The selected <see cref="IVolume3d"/>.</param>
        /// <exception cref="ArgumentNullException">
        ///     <paramref name="selectedVolume"/> arguments are <c>null</c>.
        /// </exception>
        public ValidFrameOfReference(IReadOnlyState<IVolume3d> selectedVolume)
        {
            if (selectedVolume == null)
            {
                throw new ArgumentNullException("selectedVolume");
            }

            // The frame of reference is read from the volume state, so this state is invalid
            // whenever the volume provides no frame.
            _frameOfReference = StateAdapters.FrameOfReferenceFromVolumeState(selectedVolume);

            AcceptInput("FrameOfReference", _frameOfReference);
        }

        /// <summary>
        /// A valid input frame is passed through unchanged.
        /// </summary>
        protected override bool TryDoComputation(out IFrameOfReference value)
        {
            value = _frameOfReference.Value;

            // The frame of reference of the given volume is already valid
            return true;
        }

        /// <summary>
        /// An invalid volume produces a valid null value instead of propagating invalidity, so
        /// dependants must handle null.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out IFrameOfReference value)
        {
            value = null;

            // Return a null frame of reference for invalid input volume
            return true;
        }
    }
}
