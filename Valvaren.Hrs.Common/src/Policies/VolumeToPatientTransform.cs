namespace Valvaren.Hrs.Common.Policies
{
    /// <summary>
    /// The volume-to-patient transform of a volume built from a sequence: voxel x runs along the
    /// image rows, y along the image columns and z along the image normal (row x column), each
    /// voxel step being voxelDimensionInMM millimetres, and voxel (0, 0, 0) lies at the volume
    /// origin. A tilted sequence is resampled onto the same normal grid by the volume service, so
    /// the transform has the same form for it.
    /// </summary>
    public static class VolumeToPatientTransform
    {
        public static Matrix44 ComputeTransform(Vector3 volumeOrigin, Vector3 row, Vector3 column, double voxelDimensionInMM, bool isTilted)
        {
            Vector3 normal = row.CrossProduct(column).Normalize();
            return Matrix44.LinearCombination(
                row.Normalize().ScalarMultiply(voxelDimensionInMM),
                column.Normalize().ScalarMultiply(voxelDimensionInMM),
                normal.ScalarMultiply(voxelDimensionInMM),
                volumeOrigin);
        }
    }
}
