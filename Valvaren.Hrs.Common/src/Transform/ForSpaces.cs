/*
 * Builds a Transforms chain from volume space through patient space and image space to view space,
 * pairing four space ids with three matrix states.
 */
namespace Valvaren.Hrs.Common.Transform
{
    using Valvaren.Hrs.Common.Dictionary.Transform;
    using Valvaren.Hrs.Framework;

    /// <summary> Utilities to help create 2D volume inputs to connecting transform spaces. </summary>
    public static class ForSpaces
    {
        public static Framework.Transform.Transforms VolumeToView(
            IReadOnlyState<Matrix44> volumeToPatient,
            IReadOnlyState<Matrix44> patientToImage,
            IReadOnlyState<Matrix44> imageToView)
        {
            var spaces = new[] { TransformSpaceIds.VolumeSpace, TransformSpaceIds.PatientSpace, TransformSpaceIds.ImageSpace, TransformSpaceIds.ViewSpace };
            // Each transform maps the space at its own index to the next space, so there is one
            // transform fewer than there are spaces.
            var transforms = new[] { volumeToPatient, patientToImage, imageToView };

            return new Framework.Transform.Transforms(spaces, transforms);
        }
    }
}
