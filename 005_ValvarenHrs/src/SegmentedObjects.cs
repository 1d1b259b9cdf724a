/*
 * String names of segmented objects; as const fields, their values compile into callers.
 */
namespace Valvaren.Hrs
{
    public static class SegmentedObjects
    {
        public const string Bone = "bone";
        public const string HUDimBone = "HUDimBone";
    }
}
