/*
 * Supplies an integer data range for a modality. CT always gets the fixed range -1024 to 3072, and
 * any other modality gets the range held in the data range state.
 */
using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.VR.Cache
{
    public class ModalityDataRange : SimpleDerivedStateCache<IntegerRange>
    {
        private readonly Modality _modality;
        private readonly IReadOnlyState<IntegerRange> _dataRange;

        public ModalityDataRange(Modality modality, IReadOnlyState<IntegerRange> dataRange)
        {
            if (modality == null)
            {
                throw new ArgumentNullException("modality");
            }
            if (dataRange == null)
            {
                throw new ArgumentNullException("dataRange");
            }
            
            _modality = modality;
            _dataRange = dataRange;

            // Only the data range is registered as an input, because the modality is a plain value
            // fixed at construction.
            AcceptInput("DataRange", _dataRange);
        }

        protected override IntegerRange DoComputation()
        {
            if (_modality.Equals(Modalities.CT))
            {
                return new IntegerRange(-1024, 3072);
            }

            return _dataRange.Value;
        }
    }
}
