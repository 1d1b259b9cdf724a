namespace Valvaren.Hrs.Services.Client {
    using System;
    using System.ServiceModel;
    using Valvaren.Hrs.DomainObjects.Dicom;

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [ServiceContract(Namespace = "http://www.imaging.example/Valvaren.Hrs/2008/07", ConfigurationName = "Valvaren.Hrs.Services.Client.IDerivedSeries")]
    public interface IDerivedSeries
    {
        [OperationContract(Action = "BeginSeriesCapture")]
        void BeginSeriesCapture(Payload payload, int numberOfExpectedImages);

        [OperationContract(Action = "ReceiveImage")]
        bool ReceiveImage(int imageNumber, DerivedImageInfo imageInfo);

        [OperationContract(Action = "EndSeriesCapture")]
        void EndSeriesCapture(OperationCompletedStatus completedStatus);
    }
}
