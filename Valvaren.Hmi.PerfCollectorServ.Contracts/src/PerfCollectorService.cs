/*
 * Defines the WCF contract for a performance collector reached over a local named pipe: shared
 * enums, transaction data classes and the service interface. Callers pass PCGenericTranData to the
 * begin, add-data and end operations, and may pass a PCTTFITranData in its place because the base
 * class lists it as a known type. Terminate and SetTraceLevel stand apart from transactions.
 */
using System;
using System.Runtime.Serialization;

namespace Valvaren.Hmi.PerfCollectorServ.Contracts
{
    public struct NamespaceConstants
    {
        public const string ContractNamespace = "http://www.perfcollector.example/PerfCollectorServ/Contracts";
        /// <summary>
        /// The net.pipe scheme is a named-pipe transport, so this address is reachable only from
        /// the same machine.
        /// </summary>
        public const string BaseUri = "net.pipe://localhost/ImagingPerfCollector";
    }

    // Contract enums
    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public enum PCLoadType
    {
        /// <summary>
        /// Members after the first are numbered implicitly, so LoadSingle is 0, LoadBatchFirstStudy
        /// 1 and LoadBatch 2.
        /// </summary>
        [EnumMember]
        LoadSingle = 0,
        [EnumMember]
        LoadBatchFirstStudy,
        [EnumMember]
        LoadBatch
    }

    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public enum PCTranType
    {
        [EnumMember]
        TTFI = 0,
        [EnumMember]
        Login
    }

    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public enum PCTTFIDataType
    {
        [EnumMember]
        None = 0,
        [EnumMember]
        NumImages,
        [EnumMember]
        TotalImagesSize,
        [EnumMember]
        DisplayProtocol,
        [EnumMember]
        TTFirstImage,
        [EnumMember]
        Modality,
        [EnumMember]
        PreviousStudy,
    };

    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public enum PCTTFIActivityType
    {
        [EnumMember]
        FirstImageLoaded = 0,
        [EnumMember]
        AllImagesLoaded,
        [EnumMember]
        AddStudyData,
        [EnumMember]
        SwitchPatient,
        [EnumMember]
        SwitchContext,
        [EnumMember]
        CloseStudy,
        // The client's activities, after the others so their numbers stay as they were.
        [EnumMember]
        CreateStudy,
        /// <summary>
        /// Implicit numbering gives CloseStudy 5, CreateStudy 6 and FTrimTTFI 7.
        /// </summary>
        [EnumMember]
        FTrimTTFI
    }

    // Contract data classes

    [KnownType(typeof(PCTTFITranData))]
    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public class PCGenericTranData : IExtensibleDataObject
    {
        [DataMember]
        public string TranID { get; set; }

        [DataMember]
        public PCTranType TranType { get; set; }

        [DataMember]
        public string TranData { get; set; }

        /// <summary>
        /// Not a data member; it holds members the serializer did not recognise, so they survive a
        /// round trip through this type.
        /// </summary>
        public ExtensionDataObject ExtensionData { get; set; }

    };

    /// <summary>
    /// Deserializing this subtype where the base type is declared works only because of the
    /// KnownType attribute on the base.
    /// </summary>
    [DataContract(Namespace = NamespaceConstants.ContractNamespace)]
    public class PCTTFITranData : PCGenericTranData
    {
        /// <summary>
        /// Declared as int rather than PCLoadType, so a number goes on the wire and values outside
        /// that enum are not rejected.
        /// </summary>
        [DataMember]
        public int LoadType { get; set; }

        [DataMember]
        public Int64 StudyID { get; set; }

        [DataMember]
        public String Modality { get; set; }

        /// <summary>
        /// Also an int, so the numbering of PCTTFIActivityType matters if its values are stored
        /// here.
        /// </summary>
        [DataMember]
        public int Activity { get; set; }

        [DataMember]
        public UInt64 NumImages { get; set; }

        [DataMember]
        public UInt64 TotalImagesSize { get; set; }

        [DataMember]
        public string DisplayProtocol { get; set; }

        [DataMember]
        public string TTFirstImage { get; set; }

        [DataMember]
        public string Source { get; set; }
        
        /// <summary>
        /// DateTimeOffset carries the UTC offset along with the time.
        /// </summary>
        [DataMember]
        public DateTimeOffset FirstImageLoadedTime { get; set; }

        [DataMember]
        public DateTimeOffset AllImagesLoadedTime { get; set; }

        [DataMember]
        public UInt64 PrevStudyID { get; set; }


    };

    // Contract operations
    [System.ServiceModel.ServiceContract(Namespace = NamespaceConstants.ContractNamespace)]
    public interface IPerfCollectorService
    {
        [System.ServiceModel.OperationContract]
        void Terminate();

        [System.ServiceModel.OperationContract]
        string TransactionBegin(PCGenericTranData tranData);

        [System.ServiceModel.OperationContract]
        void TransactionAddData(PCGenericTranData tranData);

        [System.ServiceModel.OperationContract]
        void TransactionEnd(PCGenericTranData tranData);

        [System.ServiceModel.OperationContract]
        void SetTraceLevel(string level);
    }

}
