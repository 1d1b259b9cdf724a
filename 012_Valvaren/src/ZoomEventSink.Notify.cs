/// <summary>
/// The MTA half of ZoomEventSink: hands the viewport's zoom and volume changes to the native zoom-pan tool.
/// </summary>
unsafe internal partial class ZoomEventSink
{
    private unsafe void FireZoomNotify(object state)
    {
        NativeMethods.FireZoomNotify(_parent);
    }

    /// <summary>
    /// state is true when the changed volume state holds a volume.
    /// </summary>
    private unsafe void FireVolumeNotify(object state)
    {
        NativeMethods.FireVolumeNotify(_parent, (bool)state);
    }
}
