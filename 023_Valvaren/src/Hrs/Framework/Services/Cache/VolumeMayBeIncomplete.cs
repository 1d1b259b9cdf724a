/*
 * Derived boolean state that is false only when all images are loaded and the sequence status is
 * Processing, and true in every other case. The constructor rejects null inputs and registers both
 * as named inputs.
 */
using System;
using Valvaren.Hrs.Framework.Cache;
using DomainSequenceStatus = Valvaren.Hrs.DomainObjects.SequenceStatus;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class VolumeMayBeIncomplete : SimpleDerivedStateCache<bool>
    {
        private IReadOnlyState<bool> _allImagesLoaded;
        private IReadOnlyState<DomainSequenceStatus> _sequenceStatus;

        public VolumeMayBeIncomplete(IReadOnlyState<bool> allImagesLoaded, IReadOnlyState<DomainSequenceStatus> sequenceStatus)
        {
            if (allImagesLoaded == null)
            {
                throw new ArgumentNullException("allImagesLoaded");
            }
            if (sequenceStatus == null)
            {
                throw new ArgumentNullException("sequenceStatus");
            }

            _allImagesLoaded = allImagesLoaded;
            AcceptInput("AllImagesLoaded", _allImagesLoaded);

            _sequenceStatus = sequenceStatus;
            AcceptInput("SequenceStatus", _sequenceStatus);
        }

        public static bool ComputeValue(bool allImagesLoaded, DomainSequenceStatus sequenceStatus)
        {
            return !allImagesLoaded || sequenceStatus != DomainSequenceStatus.Processing;
        }

        protected override bool DoComputation()
        {
            return ComputeValue(_allImagesLoaded.Value, _sequenceStatus.Value);
        }

        /// <summary>
        /// When the inputs are invalid, this supplies true as the value instead of computing one.
        /// </summary>
        protected override bool TryDoComputationInvalidInputs(out bool value)
        {
            value = true;
            return true;
        }
    }
}
