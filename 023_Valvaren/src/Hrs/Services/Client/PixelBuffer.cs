namespace Valvaren.Hrs.Services.Client {
    using System.Runtime.Serialization;
    using IntegerSize2 = Ok.Primitives.IntegerSize2;
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "3.0.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Runtime.Serialization.DataContractAttribute(Name="PixelBuffer", Namespace="http://www.SynoLin.example/Valvaren.Hrs/2007/01")]
    public class PixelBuffer : object, System.Runtime.Serialization.IExtensibleDataObject {
        
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        private int BytesPerChannelField;
        
        private bool HasPixelPlanesField;
        
        private bool IsColourField;
        
        private bool IsLossyCompressedField;
        
        private bool IsSignedField;
        
        private int NumberOfChannelsField;
        
        private IntegerSize2 PaddingSizeField;
        
        private byte[] PixelsField;
        
        private byte[] PixelsHashField;
        
        private IntegerSize2 SizeField;
        
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int BytesPerChannel {
            get {
                return this.BytesPerChannelField;
            }
            set {
                this.BytesPerChannelField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool HasPixelPlanes {
            get {
                return this.HasPixelPlanesField;
            }
            set {
                this.HasPixelPlanesField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsColour {
            get {
                return this.IsColourField;
            }
            set {
                this.IsColourField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsLossyCompressed {
            get {
                return this.IsLossyCompressedField;
            }
            set {
                this.IsLossyCompressedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public bool IsSigned {
            get {
                return this.IsSignedField;
            }
            set {
                this.IsSignedField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public int NumberOfChannels {
            get {
                return this.NumberOfChannelsField;
            }
            set {
                this.NumberOfChannelsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IntegerSize2 PaddingSize {
            get {
                return this.PaddingSizeField;
            }
            set {
                this.PaddingSizeField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public byte[] Pixels {
            get {
                return this.PixelsField;
            }
            set {
                this.PixelsField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public byte[] PixelsHash {
            get {
                return this.PixelsHashField;
            }
            set {
                this.PixelsHashField = value;
            }
        }
        
        [System.Runtime.Serialization.DataMemberAttribute(IsRequired=true)]
        public IntegerSize2 Size {
            get {
                return this.SizeField;
            }
            set {
                this.SizeField = value;
            }
        }
    }
}
