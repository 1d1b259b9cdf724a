/*
 * Groups images that Volume3d.SameOrientation judges to share the orientation of the group's first
 * image.
 */
namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    public class ImageGroupByOrientation<TGroup> : ImageGroupBy<TGroup> where TGroup : IImageGroup, new()
    {
        protected override bool DoAccept(IImage refImage, IImage image)
        {
            var accepted = Volume3d.SameOrientation(refImage, image);
            return accepted;
        }
    }
}
