/*
 * Builds a Volume3d from three or four images of a sequence, passing true as the last constructor
 * argument; VolumeFactory passes false instead.
 */
namespace Valvaren.Hrs.DomainObjects.VolumeGeneration
{
    public class UserDefinedVolumeFactory : IVolumeFactory
    {
        public Volume3d Create(IImage image1, IImage image2, IImage image3, ISequence sequence)
        {
            return new Volume3d(image1, image2, image3, sequence, true);
        }

        public Volume3d Create(IImage image1, IImage image2, IImage image3, IImage image4, ISequence sequence)
        {
            return new Volume3d(image1, image2, image3, image4, sequence, true);
        }
    }
}
