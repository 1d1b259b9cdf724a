namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// Images by index, as an ImageLoader enumerates them for the batch session (026's ImageCollection
    /// keeps them sorted along the normal; an image already loaded comes back null).
    /// </summary>
    public interface IRandomImageAccess
    {
        int Size { get; }

        Image GetAtIndex(int index);
    }
}
