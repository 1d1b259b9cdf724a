namespace Valvaren.Hrs.Services.Client {
    using System.ServiceModel;
    using Valvaren.Hrs.DomainObjects.Dicom;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DerivedSeriesServiceClient : System.ServiceModel.ClientBase<IDerivedSeries>, IDerivedSeries {
        
        public DerivedSeriesServiceClient() {
        }
        
        public DerivedSeriesServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DerivedSeriesServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DerivedSeriesServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DerivedSeriesServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void BeginSeriesCapture(Payload payload, int numberOfExpectedImages) {
            base.Channel.BeginSeriesCapture(payload, numberOfExpectedImages);
        }
        
        public bool ReceiveImage(int imageNumber, DerivedImageInfo imageInfo) {
            return base.Channel.ReceiveImage(imageNumber, imageInfo);
        }
        
        public void EndSeriesCapture(OperationCompletedStatus completedStatus) {
            base.Channel.EndSeriesCapture(completedStatus);
        }
    }
}
