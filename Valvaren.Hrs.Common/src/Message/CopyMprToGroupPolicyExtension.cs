/*
 * Policy message extension registered under PolicyId.CopyMprToGroup. It carries the MPR view state
 * to copy: slab thickness, intersection point, orientation matrix, lookup table and projection
 * mode. The source and policy id go to the base constructor. A null source or a null lut throws
 * ArgumentNullException, so receivers can rely on both being set.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;

namespace Valvaren.Hrs.Common.Message
{
    public class CopyMprToGroupPolicyExtension : PolicyMessageExtension
    {
        public CopyMprToGroupPolicyExtension(MessageSource source, double slabThicknessMm, Vector3 intersectionPoint, Matrix44 orientation, Lut lut, ProjectionMode projectionMode)
            : base(source, PolicyId.CopyMprToGroup)
        {
            if (source == null) { throw new ArgumentNullException("source"); }
            if (lut == null) { throw new ArgumentNullException("lut"); }

            // Thickness, point, matrix and projection mode are stored as given. There is no range
            // check, so zero or negative thicknesses pass through.
            SlabThicknessMm = slabThicknessMm;
            IntersectionPoint = intersectionPoint;
            Orientation = orientation;
            Lut = lut;
            ProjectionMode = projectionMode;
        }

        public double SlabThicknessMm { get; private set; }

        public Vector3 IntersectionPoint { get; private set; }

        public Matrix44 Orientation { get; private set; }

        public Lut Lut { get; private set; }

        public ProjectionMode ProjectionMode { get; private set; }
    }
}
