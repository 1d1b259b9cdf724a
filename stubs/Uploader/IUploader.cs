// Stands in for the uploader process (Valvaren.Hmi.Uploader.Process.exe, outside code, not in the
// repository) at the end of UploaderUtils' pipe: its service contract as the save-derived-series
// path calls it.
using System.ServiceModel;

namespace Valvaren.Hmi.Uploader.Contracts
{
    [ServiceContract(Namespace = "http://www.imaging.example/Valvaren.Hmi.Uploader/2016/01")]
    public interface IUploader
    {
        /// <summary>Opens the client's session with the uploader.</summary>
        [OperationContract]
        void Connect(ClientSessionInfo session);

        [OperationContract]
        void UploadImage(long studyId, string seriesInstanceUid, int imageNumber, byte[] dicom);

        /// <summary>Ends a series: uploaded, or dropped when canceled.</summary>
        [OperationContract]
        void EndSeries(long studyId, string seriesInstanceUid, bool canceled);
    }
}
