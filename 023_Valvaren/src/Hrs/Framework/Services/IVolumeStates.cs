/*
 * Combines the loading and segmentation state contracts into one WCF service contract with
 * IVolumeEvents callbacks, and adds a query of the resources available for the volume.
 */
using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services{

    using Primitives;

    [ServiceContract(Namespace = "http://www.imaging.example/Valvaren.Hrs.Framework.Services/2008/02", CallbackContract=typeof(IVolumeEvents))]
    public interface IVolumeStates : IVolumeLoadingStates, IVolumeSegmentationStates
    {
        [OperationContract]
        ResourcesStatus ResourcesAvailableForVolume();
    }
}
