namespace Valvaren.Hrs.Services.Client {
    using Valvaren.Hrs.DomainObjects.Dicom;

	using System;
	using System.ServiceModel;
	
	
	[System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
	[System.ServiceModel.ServiceContractAttribute(Namespace="http://www.imaging.example/Valvaren.Hrs/2008/07", ConfigurationName="Valvaren.Hrs.Services.Client.IDerivedImage")]
	public interface IDerivedImage {
		
		[System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="ImageDataReadyForCreation")]
        void ImageDataReadyForCreation(Payload payload, DerivedImageInfo  imageInfo, bool succeeded);

        [System.ServiceModel.OperationContractAttribute(IsOneWay = true, Action = "SecondaryCaptureImageDataReadyForCreation")]
        void SecondaryCaptureImageDataReadyForCreation(Payload payload, SecondaryCaptureInfo imageInfo, bool succeeded);
    }
}
