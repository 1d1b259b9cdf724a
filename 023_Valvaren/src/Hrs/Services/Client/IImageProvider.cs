namespace Valvaren.Hrs.Services.Client {
    using System;
    using System.ServiceModel;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(Namespace="http://www.imaging.example/Valvaren.Hrs/2007/01", ConfigurationName="Valvaren.Hrs.Services.Client.IImageProvider", CallbackContract=typeof(Valvaren.Hrs.Services.Client.IImageProviderCallback), SessionMode=System.ServiceModel.SessionMode.Required)]
    public interface IImageProvider {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="LoadImageSet")]
        void LoadImageSet(Valvaren.Hrs.Services.Client.ImageSetDefinition request);
        
        [System.ServiceModel.OperationContractAttribute(IsTerminating=false, IsInitiating=false, Action="http://www.imaging.example/Valvaren.Hrs/2007/01/IImageProvider/Bye", ReplyAction="http://www.imaging.example/Valvaren.Hrs/2007/01/IImageProvider/ByeResponse")]
        void Bye();
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "3.0.0.0")]
    public interface IImageProviderCallback {
        
        [System.ServiceModel.OperationContractAttribute(IsOneWay=true, Action="ImageLoaded")]
        void ImageLoaded(Valvaren.Hrs.Services.Client.Image image);
    }
}
