namespace Ok.Rendering
{
    /// <summary>
    ///     How the red, green, blue and alpha channels of a pixel are packed into one value.
    /// </summary>
    public enum RGBPackingFormat
    {
        RGB15,
        RGB16,
        RGB24,
        ARGB32,
        RGBA32,
        BGR15,
        BGR16,
        BGR24,
        ABGR32,
        BGRA32
    }
}
