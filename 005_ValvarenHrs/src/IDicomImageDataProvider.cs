/*
 * WCF service contract through which callers ask for view data to be prepared for creating an
 * image or a series. Each request passes a payload and a callback address, and CanCaptureSeries
 * reports whether series capture is possible.
 */
using Valvaren.Hrs.DomainObjects.Dicom;
using System.ServiceModel;

namespace Valvaren.Hrs
{
    [ServiceContract(Namespace = "http://www.vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
    public interface IDicomImageDataProvider
    {
        [OperationContract]
        bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress);

        [OperationContract]
        bool CanCaptureSeries();

        [OperationContract]
        bool PrepareViewDataForSeriesCreation(Payload payload, EndpointAddress10 callbackAddress);
    }
}
