/*
 * Defines segmentation status values, a parameterless timer callback delegate, and a WCF service
 * contract reporting segmentation status separately for the body and bone domains.
 */
namespace Valvaren.Hrs.Framework.Services
{
    public enum SegmentationStatus
    {
        /// <summary>
        /// None is explicitly zero, so it is the default of an uninitialized SegmentationStatus.
        /// </summary>
        None=0,
        Started,
        NotCompleted,
        Completed
    }

    public delegate void TimerCallback();
}
namespace Valvaren.Hrs.Framework.Services{

    using System.ServiceModel;

    [ServiceContract(Namespace = "http://www.imaging.example/Valvaren.Hrs.Framework.Services/2008/02")]
    public interface IVolumeSegmentationStates
    {
        [OperationContract]
        SegmentationStatus BodyDomainStatus();
        [OperationContract]
        SegmentationStatus BoneDomainStatus();
    }
}
