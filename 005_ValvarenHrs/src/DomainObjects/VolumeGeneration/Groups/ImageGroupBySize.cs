/*
 * Groups images that Volume3d.SameSize judges to match the size of the group's first image.
 */
namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    public class ImageGroupBySize<TGroup> : ImageGroupBy<TGroup> where TGroup : IImageGroup, new()
    {
        protected override bool DoAccept(IImage refImage, IImage image)
        {
            var accepted = Volume3d.SameSize(refImage, image);
            return accepted;
        }
    }
}
