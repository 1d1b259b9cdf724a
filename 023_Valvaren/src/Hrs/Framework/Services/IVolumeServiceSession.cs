using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services
{
    /// <summary>
    /// What a volume service does with a loaded volume: render, capture, hit-test and query it,
    /// and abort renders.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
    public interface IVolumeServices : IAbortVolumeRendering, IRenderMpr, IRenderVr, IRenderIp,
        ICaptureDerivedImageAndSeriesMpr, ICaptureIp, ICaptureVr, IHitTestIp, IHitTestVr, IQueryImagePixelData
    {
    }

    /// <summary>
    /// Loading a volume into a volume service, segmenting it, and its loading and segmentation
    /// states.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02", CallbackContract = typeof(IVolumeEvents))]
    public interface IVolumeService : IVolumeLoader, IVolumeSegmentationService, IVolumeStates
    {
    }

    /// <summary>
    /// The session a volume service process serves to one client: the whole service, its control
    /// operations, and state changes reported back through <see cref="IVolumeEvents"/>.
    /// </summary>
    [ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02", CallbackContract = typeof(IVolumeEvents), SessionMode = SessionMode.Required)]
    public interface IVolumeServiceSession : IVolumeService, IVolumeServices, IControlVolumeServiceSession
    {
    }

    /// <summary>
    /// The client side of <see cref="IVolumeServices"/>: renders come back as buffers.
    /// </summary>
    public interface IVolumeServicesClient : IAbortVolumeRendering, IRenderMprClient, IAbortableRenderVrClient, IAbortableRenderIpClient,
        ICaptureDerivedImageAndSeriesMpr, ICaptureIp, ICaptureVr, IHitTestIp, IHitTestVr, IQueryImagePixelData, IVolumeStates
    {
    }

    /// <summary>
    /// The client side of a volume service: its services plus loading and segmentation.
    /// </summary>
    public interface IVolumeServiceClient : IVolumeServicesClient, IVolumeLoader, IVolumeSegmentationService
    {
    }

    /// <summary>
    /// The client side of <see cref="IVolumeServiceSession"/>.
    /// </summary>
    public interface IVolumeServiceSessionClient : IVolumeServiceClient, IControlVolumeServiceSession
    {
    }
}
