/*
 * Produces a byte lookup table for MIP brightness by passing the intensity transform's MainObject
 * and the image data value range to ComputeColorTable.ComputeLinearGrayscaleTable.
 */
using System;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Services.Cache;

namespace Valvaren.Hrs.VR.Cache
{
    public class MipBrightnessTable : SimpleDerivedStateCache<byte[]>
    {
        private readonly IReadOnlyState<IntensityTransform> _intensityTransform;
        private readonly IReadOnlyState<Range> _imageDataValueRange;

        public MipBrightnessTable(IReadOnlyState<IntensityTransform> intensityTransform,
            IReadOnlyState<Range> imageDataValueRange)
        {
            _intensityTransform = intensityTransform;
            _imageDataValueRange = imageDataValueRange;

            AcceptInput("IntensityTransform", _intensityTransform);
            AcceptInput("ImageDataValueRange", _imageDataValueRange);
        }

        protected override byte[] DoComputation()
        {
            // ComputeLinearGrayscaleTable builds the table from the two registered inputs.
            return ComputeColorTable.ComputeLinearGrayscaleTable(_intensityTransform.Value.MainObject, _imageDataValueRange.Value);
        }
    }
}
