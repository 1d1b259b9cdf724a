namespace Ok.Primitives
{
    /// <summary>
    ///     Names the algorithm that produced an <see cref="OutputDetails{TOutput}" />.
    /// </summary>
    public enum Algorithm
    {
        BodySegmentation,
        BoneSegmentation
    }

    /// <summary>
    ///     What an algorithm's result tells of the algorithm that made it.
    /// </summary>
    public interface IAlgorithmDetails
    {
        Algorithm Algorithm { get; }

        string Version { get; }
    }
}
