using Valvaren.Hrs.Common.Model;

namespace Valvaren.Hrs.Mpr.Transform
{
    /// <summary>
    /// Interface for components that apply a received zoom value.
    /// Components implement this interface to call TryGetZoomAndPanToFitAnatomy with the
    /// appropriate arguments (which are defined in terms of the component's key image).
    /// The happy path scenario is:
    /// TryGetZoomAndPanToFitAnatomy returns true.
    /// The component then calculates its own zoom and pan values for the received ViewState (mapping patient to view via keyimage),
    /// then it calls MprZoomImageToViewAboutPointMutator.SetZoomAboutPoint to set the new zoom and pan state in its view CEC.
    /// </summary>
    public interface IMprZoomMutator
    {
        /// <summary>
        /// Use the specified zoom, which is expressed as mode and scaleFactor.
        /// </summary>
        void SetZoom(ZoomModeAndScaleFactorStateValues zoomStateValues);
    }
}
