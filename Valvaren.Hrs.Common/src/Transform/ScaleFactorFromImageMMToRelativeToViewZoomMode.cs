using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Transform
{
    /// <summary>
    /// View pixels per image millimetre at zoom factor 1 in the relative-to-view zoom mode: the
    /// unscaled image just fits the view with the erosion (in pixels) left free at each edge, so
    /// the tighter of width and height decides. An empty image or view gives 0.
    /// </summary>
    public class ScaleFactorFromImageMMToRelativeToViewZoomMode : SimpleDerivedStateCache<double>
    {
        private readonly IReadOnlyState<IntegerSize2> _viewSize;
        private readonly IReadOnlyState<Size2> _unscaledImageSize;
        private readonly IReadOnlyState<int> _imageErosion;

        public ScaleFactorFromImageMMToRelativeToViewZoomMode(IReadOnlyState<IntegerSize2> viewSize, IReadOnlyState<Size2> unscaledImageSize, IReadOnlyState<int> imageErosion)
        {
            _viewSize = viewSize;
            _unscaledImageSize = unscaledImageSize;
            _imageErosion = imageErosion;
            AcceptInput("ViewSize", _viewSize);
            AcceptInput("UnscaledImageSize", _unscaledImageSize);
            AcceptInput("ImageErosion", _imageErosion);
        }

        protected override double DoComputation()
        {
            var image = _unscaledImageSize.Value;
            double width = _viewSize.Value.Width - 2 * _imageErosion.Value;
            double height = _viewSize.Value.Height - 2 * _imageErosion.Value;
            if (image.Width <= 0 || image.Height <= 0 || width <= 0 || height <= 0)
            {
                return 0;
            }
            return Math.Min(width / image.Width, height / image.Height);
        }
    }

    /// <summary>
    /// View pixels per image millimetre at zoom factor 1 in the absolute zoom mode: one voxel is
    /// shown on one pixel. A voxel size of zero or less gives 0.
    /// </summary>
    public class ScaleFactorFromImageMMToAbsoluteZoomMode : SimpleDerivedStateCache<double>
    {
        private readonly IReadOnlyState<double> _voxelDimensionInMM;

        public ScaleFactorFromImageMMToAbsoluteZoomMode(IReadOnlyState<double> voxelDimensionInMM)
        {
            _voxelDimensionInMM = voxelDimensionInMM;
            AcceptInput("VoxelDimensionInMM", _voxelDimensionInMM);
        }

        protected override double DoComputation()
        {
            return _voxelDimensionInMM.Value > 0 ? 1.0 / _voxelDimensionInMM.Value : 0;
        }
    }
}
