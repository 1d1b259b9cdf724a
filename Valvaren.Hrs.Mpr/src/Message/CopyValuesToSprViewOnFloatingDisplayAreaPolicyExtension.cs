using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Carries an SPR view's slab, look-up table, projection and patient orientation to the SPR views of a floating display area.
    /// </summary>
    public class CopyValuesToSprViewOnFloatingDisplayAreaPolicyExtension : PolicyMessageExtension
    {
        public CopyValuesToSprViewOnFloatingDisplayAreaPolicyExtension(MessageSource source, double slabThicknessMm, Lut lut, ProjectionMode projectionMode, Matrix44 orientation)
            : base(source, PolicyId.CopyValuesToSprViewOnFloatingDisplayArea)
        {
            if (lut == null) { throw new ArgumentNullException("lut"); }

            SlabThicknessMm = slabThicknessMm;
            Lut = lut;
            ProjectionMode = projectionMode;
            Orientation = orientation;
        }

        public double SlabThicknessMm { get; private set; }

        public Lut Lut { get; private set; }

        public ProjectionMode ProjectionMode { get; private set; }

        public Matrix44 Orientation { get; private set; }
    }
}
