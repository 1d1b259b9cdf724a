namespace Valvaren.Hrs.Services.Client {
    using Valvaren.Hrs.DomainObjects.Dicom;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    public class DerivedImageServiceClient : System.ServiceModel.ClientBase<IDerivedImage>, Valvaren.Hrs.Framework.Services.IDerivedImageChannel, IDerivedImage {
        
        public DerivedImageServiceClient() {
        }
        
        public DerivedImageServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        public DerivedImageServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DerivedImageServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        public DerivedImageServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        public void ImageDataReadyForCreation(Payload payload, DerivedImageInfo imageInfo, bool succeeded) {
            base.Channel.ImageDataReadyForCreation(payload, imageInfo, succeeded);
        }
        
        public void SecondaryCaptureImageDataReadyForCreation(Payload payload, SecondaryCaptureInfo imageInfo, bool succeeded) {
            base.Channel.SecondaryCaptureImageDataReadyForCreation(payload, imageInfo, succeeded);
        }
    }
}
