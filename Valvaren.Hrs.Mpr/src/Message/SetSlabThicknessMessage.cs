/*
 * Main message carrying a slab thickness and its source. Only the source is checked, so zero,
 * negative or NaN thicknesses are stored unchanged.
 */
using System;
using Valvaren.Hrs.Framework.Message;
namespace Valvaren.Hrs.Mpr.Message
{
    public class SetSlabThicknessMessage : IMainMessage
    {
        public SetSlabThicknessMessage(MessageSource source, double slabThickness)
        {
            if (source == null)
            {
                throw new ArgumentNullException("source");
            }

            Source = source;
            SlabThickness = slabThickness;
        }

        public MessageSource Source { get; private set; }
        public double SlabThickness { get; private set; }
    }
}
