namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// An MPR render client whose render in progress can be aborted, and which must be reset
    /// before it renders again.
    /// </summary>
    public interface IAbortableRenderMprClient : IRenderMprClient, IAbortVolumeRendering
    {
    }

    /// <summary>
    /// A volume-rendering (VR) client whose render in progress can be aborted, and which must be
    /// reset before it renders again.
    /// </summary>
    public interface IAbortableRenderVrClient : IRenderVrClient, IAbortVolumeRendering
    {
    }

    /// <summary>
    /// An intensity-projection (IP) render client whose render in progress can be aborted, and
    /// which must be reset before it renders again.
    /// </summary>
    public interface IAbortableRenderIpClient : IRenderIpClient, IAbortVolumeRendering
    {
    }
}
