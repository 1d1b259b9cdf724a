namespace Ok.Primitives
{
    /// <summary>
    ///     The imaging modality of the images an algorithm is given.
    /// </summary>
    public enum Modality
    {
        Any,
        CT,
        MR
    }
}
