using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// Carries an MPR view's slab, look-up table and projection to the views of a floating display area.
    /// </summary>
    public class CopyValuesToGroupOnFloatingDisplayAreaPolicyExtension : PolicyMessageExtension
    {
        public CopyValuesToGroupOnFloatingDisplayAreaPolicyExtension(MessageSource source, double slabThicknessMm, Lut lut, ProjectionMode projectionMode)
            : base(source, PolicyId.CopyValuesToGroupOnFloatingDisplayArea)
        {
            if (lut == null) { throw new ArgumentNullException("lut"); }

            SlabThicknessMm = slabThicknessMm;
            Lut = lut;
            ProjectionMode = projectionMode;
        }

        public double SlabThicknessMm { get; private set; }

        public Lut Lut { get; private set; }

        public ProjectionMode ProjectionMode { get; private set; }
    }
}
