namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// An MPR render client whose render in progress can be aborted, and which must be reset
    /// before it renders again.
    /// </summary>
    public interface IAbortableRenderMprClient : IRenderMprClient, IAbortVolumeRendering
    {
    }
}
