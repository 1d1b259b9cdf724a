namespace Valvaren.Hrs
{
    /// <summary>
    /// This interface is used by the algorithm GetVoiNormalizedCoordinates(... IMatchROI destinationView ...) to acquire
    /// source and destination view's zoomFactor and zoomCentre values.
    /// </summary>
    public interface IMatchROI
    {
        /// <summary>
        /// The zoom centre is in normalized image space, so it can be moved between views whose
        /// pixel sizes differ.
        /// </summary>
        void SetZoomFactorAndZoomCentre(double lifesizeZoomFactor, Vector2 zoomCentreInNormalizedImageSpace);
        /// <summary>
        /// Returns false when the view cannot supply the values; the out values must not be used in
        /// that case.
        /// </summary>
        bool GetZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace);

        /// <summary>
        /// Gets the Zoom to fit anatomy zoom factor and zoom centre for this view.
        /// </summary>
        bool GetZoomToFitAnatomyZoomFactorAndZoomCentre(out double lifesizeZoomFactor, out Vector2 zoomCentreInNormalizedImageSpace);
    }
}
