/*
 * Caches a text-extents object computed from a pixels-per-millimetre state: the constructor
 * registers that state as a named input of the base cache, and DoComputation rebuilds the extents
 * from the state's current value through TextExtents.Create.
 */
using System;
using Valvaren.Hrs.Core;
using Valvaren.Hrs.Framework.Primitives;
using System.Drawing.Imaging;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Framework.Cache
{
    public class DerivedTextExtents : SimpleDerivedStateCache<ITextExtents>
    {
        private IReadOnlyState<double> _pixelsPerMM;

        public DerivedTextExtents(IReadOnlyState<double> pixelsPerMM)
        {
            if (pixelsPerMM == null)
                throw new ArgumentNullException("pixelsPerMM");

            _pixelsPerMM = pixelsPerMM;
            AcceptInput("PixelsPerMM", _pixelsPerMM);
        }

        protected override ITextExtents DoComputation()
        {
            return TextExtents.Create(_pixelsPerMM.Value);
        }
    }
}
