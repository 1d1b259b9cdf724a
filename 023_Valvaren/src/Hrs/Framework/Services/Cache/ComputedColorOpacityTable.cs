/*
 * Cached computed state that produces a color-opacity curve from five inputs packed into one
 * tuple: transfer function, data range, downsize level, opacity level and dimming interval. The
 * static constructor registers the type with the shared computed-state cache. DoComputation
 * unpacks the tuple through the private properties and delegates to ComputeColorTable.
 */
using System;

using Valvaren.Hrs.Framework.Primitives;
using Ok.Rendering;

namespace Valvaren.Hrs.Framework.Services.Cache
{
    public class ComputedColorOpacityTable : ComputedStateBase<ComputedStateInputTuple<TransferFunction, Range, DownsizeLevel, double, Range>, IColorOpacityCurve>
    {
        #region static constructor

        static ComputedColorOpacityTable()
        {
            ComputedStateCache.Instance.RegisterType(typeof(ComputedColorOpacityTable));
        }

        #endregion

        /// <summary>
        /// The tuple argument order must match the Input0 to Input4 accessors below. The data range
        /// and the dimming interval share a type, so swapping them would still compile.
        /// </summary>
        public ComputedColorOpacityTable(TransferFunction transferFunction, Range dataRange, DownsizeLevel downsizeLevel, double opacityLevel, Range dimmingInterval)
            : base(new ComputedStateInputTuple<TransferFunction, Range, DownsizeLevel, double, Range>(transferFunction, dataRange,
                                                                                                       downsizeLevel, opacityLevel, dimmingInterval))
        {
        }

        protected override IColorOpacityCurve DoComputation()
        {
            return ComputeColorTable.ComputeLinearColorTableCurve(TransferFunction, Range, DownsizeLevel, OpacityLevel, DimmingInterval);
        }

        private TransferFunction TransferFunction
        {
            get { return Inputs.Input0; }
        }

        private Range Range
        {
            get { return Inputs.Input1; }
        }

        private DownsizeLevel DownsizeLevel
        {
            get { return Inputs.Input2; }
        }

        private double OpacityLevel
        {
            get { return Inputs.Input3; }
        }

        private Range DimmingInterval
        {
            get { return Inputs.Input4; }
        }
    }
}
