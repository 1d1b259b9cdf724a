using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// How a volume's values become colour and opacity in a VR view: the main transfer function,
    /// the transfer functions of the segmented objects by name ("bone", ...), the glossiness, the
    /// projection mode and the value range the functions span. Immutable: the With methods return
    /// new transforms.
    /// </summary>
    [DataContract(Name = "IntensityTransform", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public sealed class IntensityTransform : IEquatable<IntensityTransform>
    {
        public IntensityTransform(TransferFunction mainObject, ImmutableDictionary<string, TransferFunction> segmentedObjects,
            GlossinessType glossiness, VRProjectionMode projectionMode, RangeDescriptor rangeDescriptor)
        {
            MainObject = mainObject;
            SegmentedObjects = segmentedObjects;
            Glossiness = glossiness;
            ProjectionMode = projectionMode;
            RangeDescriptor = rangeDescriptor;
        }

        [DataMember(Name = "MainObject")]
        public TransferFunction MainObject { get; private set; }

        [DataMember(Name = "SegmentedObjects")]
        public ImmutableDictionary<string, TransferFunction> SegmentedObjects { get; private set; }

        [DataMember(Name = "Glossiness")]
        public GlossinessType Glossiness { get; private set; }

        [DataMember(Name = "ProjectionMode")]
        public VRProjectionMode ProjectionMode { get; private set; }

        [DataMember(Name = "RangeDescriptor")]
        public RangeDescriptor RangeDescriptor { get; private set; }

        public IntensityTransform WithRangeDescriptor(RangeDescriptor rangeDescriptor)
        {
            return new IntensityTransform(MainObject, SegmentedObjects, Glossiness, ProjectionMode, rangeDescriptor);
        }

        public IntensityTransform WithSegmentedObjects(ImmutableDictionary<string, TransferFunction> segmentedObjects)
        {
            return new IntensityTransform(MainObject, segmentedObjects, Glossiness, ProjectionMode, RangeDescriptor);
        }

        /// <summary>
        /// Finds the bone's transfer function among the segmented objects; the key is matched
        /// without regard to case, and the stored key is returned with it.
        /// </summary>
        public bool TryGetBoneFunctionAndKey(out string key, out TransferFunction boneFunction)
        {
            key = null;
            boneFunction = null;
            if (SegmentedObjects == null)
            {
                return false;
            }
            foreach (var pair in SegmentedObjects)
            {
                if (string.Equals(pair.Key, Valvaren.Hrs.SegmentedObjects.Bone, StringComparison.OrdinalIgnoreCase))
                {
                    key = pair.Key;
                    boneFunction = pair.Value;
                    return true;
                }
            }
            return false;
        }

        public bool TryGetBoneFunction(out TransferFunction boneFunction)
        {
            string key;
            return TryGetBoneFunctionAndKey(out key, out boneFunction);
        }

        public bool Equals(IntensityTransform other)
        {
            return other != null && Equals(MainObject, other.MainObject) && Equals(SegmentedObjects, other.SegmentedObjects) &&
                   Glossiness == other.Glossiness && ProjectionMode == other.ProjectionMode &&
                   Equals(RangeDescriptor, other.RangeDescriptor);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as IntensityTransform);
        }

        public override int GetHashCode()
        {
            return 13 + 17 * (MainObject == null ? 0 : MainObject.GetHashCode()) + 19 * Glossiness.GetHashCode() +
                   23 * ProjectionMode.GetHashCode() + 29 * (RangeDescriptor == null ? 0 : RangeDescriptor.GetHashCode());
        }
    }
}
