/*
 * Value pairing a sample count with the spacing between samples in voxel units, compared by value
 * over both fields. The constructor stores both unchecked, so zero or negative values pass
 * through.
 */
using System;

namespace Valvaren.Hrs.Framework.Primitives
{
    public struct SlabSampling : IEquatable<SlabSampling>
    {
        private Int32 _sampleCount;
        private Single _sampleSpacingVoxels;

        public SlabSampling(Int32 sampleCount, Single sampleSpacingVoxels)
        {
            _sampleCount = sampleCount;
            _sampleSpacingVoxels = sampleSpacingVoxels;
        }

        public override Int32 GetHashCode()
        {
            // Example: SlabSampling(3, 0.5f) hashes to 13 + 17·3 + 19·h(0.5f), that is 64 +
            // 19·h(0.5f). Equal pairs always give equal hashes because Equals and GetHashCode use
            // the same two fields.
            return 13 + 17 * _sampleCount.GetHashCode() + 19 * _sampleSpacingVoxels.GetHashCode();
        }

        public override Boolean Equals(object obj)
        {
            return ((obj is SlabSampling) && Equals((SlabSampling) obj));
        }

        public Boolean Equals(SlabSampling other)
        {
            return (_sampleCount.Equals(other.SampleCount) && _sampleSpacingVoxels.Equals(other._sampleSpacingVoxels));
        }

        public static Boolean operator ==(SlabSampling slabA, SlabSampling slabB)
        {
            return slabA.Equals(slabB);
        }

        public static Boolean operator !=(SlabSampling slabA, SlabSampling slabB)
        {
            return (!slabA.Equals(slabB));
        }

        public Int32 SampleCount
        {
            get
            {
                return _sampleCount;
            }
        }

        public Single SampleSpacingVoxels
        {
            get
            {
                return _sampleSpacingVoxels;
            }
        }
    }
}
