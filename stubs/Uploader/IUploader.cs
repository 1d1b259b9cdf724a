// Stands in for the uploader process (Valvaren.Hmi.Uploader.Process.exe, outside code, not in the
// repository) at the end of UploaderUtils' pipe: its service contract as the save-derived-series
// path calls it, and a plain stand-in service that keeps each series' DICOM images in a folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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

    /// <summary>The uploader's end: the images of each series under folder/study/series.</summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
    public sealed class UploaderStandIn : IUploader
    {
        private readonly string _folder;

        public UploaderStandIn(string folder)
        {
            _folder = folder;
        }

        public List<ClientSessionInfo> Sessions { get; } = new List<ClientSessionInfo>();

        public void Connect(ClientSessionInfo session)
        {
            lock (Sessions)
            {
                Sessions.Add(session);
            }
        }

        private string SeriesFolder(long studyId, string seriesInstanceUid)
        {
            return Path.Combine(_folder, studyId.ToString(CultureInfo.InvariantCulture), seriesInstanceUid);
        }

        public void UploadImage(long studyId, string seriesInstanceUid, int imageNumber, byte[] dicom)
        {
            string folder = SeriesFolder(studyId, seriesInstanceUid);
            Directory.CreateDirectory(folder);
            File.WriteAllBytes(Path.Combine(folder, imageNumber.ToString(CultureInfo.InvariantCulture) + ".dcm"), dicom);
        }

        public void EndSeries(long studyId, string seriesInstanceUid, bool canceled)
        {
            string folder = SeriesFolder(studyId, seriesInstanceUid);
            if (canceled && Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
