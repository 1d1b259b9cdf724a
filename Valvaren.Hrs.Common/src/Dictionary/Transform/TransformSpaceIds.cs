/*
 * Names four coordinate spaces as TransformSpaceId values keyed by "TransformSpace." strings.
 */
using Valvaren.Hrs.Framework.Model.Control;

namespace Valvaren.Hrs.Common.Dictionary.Transform
{
    public static class TransformSpaceIds
    {
        /// <summary>
        /// Each getter builds a new instance on every read, so callers get separate objects that
        /// carry the same string.
        /// </summary>
        public static TransformSpaceId VolumeSpace
        {
            get { return new TransformSpaceId("TransformSpace.Volume"); }
        }

        public static TransformSpaceId PatientSpace
        {
            get { return new TransformSpaceId("TransformSpace.Patient"); }
        }

        public static TransformSpaceId ImageSpace
        {
            get { return new TransformSpaceId("TransformSpace.Image"); }
        }

        public static TransformSpaceId ViewSpace
        {
            get { return new TransformSpaceId("TransformSpace.View"); }
        }
    }
}
