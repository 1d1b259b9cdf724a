/*
 * Groups images whose FrameOfReference equals that of the group's first image, compared with
 * Equals.
 */
namespace Valvaren.Hrs.DomainObjects.VolumeGeneration.Groups
{
    //Grouped by Frame of reference (FOR)
    public class ImageGroupByFor<T> : ImageGroupBy<T>
        where T : IImageGroup, new()
    {
        protected override bool DoAccept(IImage refImage, IImage image)
        {
            var accepted = refImage.FrameOfReference.Equals(image.FrameOfReference);
            return accepted;
        }
    }
}
