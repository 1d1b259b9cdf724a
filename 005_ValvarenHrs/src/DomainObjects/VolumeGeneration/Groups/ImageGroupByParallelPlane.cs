/*
 * Groups images that Volume3d.Parallel judges to be parallel to the plane of the group's first
 * image.
 */
namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    public class ImageGroupByParallelPlane<TGroup> : ImageGroupBy<TGroup> where TGroup : IImageGroup, new()
    {
        protected override bool DoAccept(IImage refImage, IImage image)
        {
            var accepted = Volume3d.Parallel(refImage, image);
            return accepted;
        }
    }
}
