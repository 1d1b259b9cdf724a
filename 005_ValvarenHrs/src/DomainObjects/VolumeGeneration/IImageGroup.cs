namespace Valvaren.Hrs.DomainObjects.VolumeGeneration
{
    /// <summary>
    /// One level of volume generation: decides whether an image belongs to it and, if so, adds
    /// it, yielding the volume it went into (null while no volume is complete yet).
    /// </summary>
    public interface IImageGroup
    {
        bool Accept(IImage image, ISequence sequence);

        bool Add(IImage image, ISequence sequence, out IVolume3d volume);
    }

    /// <summary>
    /// Builds a volume from its first three or four images.
    /// </summary>
    public interface IVolumeFactory
    {
        Volume3d Create(IImage image1, IImage image2, IImage image3, ISequence sequence);

        Volume3d Create(IImage image1, IImage image2, IImage image3, IImage image4, ISequence sequence);
    }
}
