namespace Valvaren.Hrs.Mpr.Control
{
    /// <summary>
    /// Called by mutator components during SetZoom to determine the required zoom and pan to fit the anatomy.
    /// If return value is true the required zoom & pan are returned in the arguments. If return value is false
    /// the required zoom & pan values returned are set to not a number.
    /// In the context of RMPR, these values are in mm's not in cm's which CEC will understand.
    /// </summary>
    public delegate bool TryGetZoomAndPanToFitAnatomy(out Vector2 imagePanInMM, out double imageToViewScaleFactor);
}
