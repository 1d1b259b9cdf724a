using log4net;
using System;
using System.Runtime.InteropServices;

using System.Collections.Generic;

namespace Valvaren.Hrs.Services.ImageProvider
{
    /// <summary>
    /// Simple checksum auditor implementation
    /// </summary>
    public sealed class DataAuditor
    {
        #region Public methods

        // Contructor.
        public DataAuditor()
        {
            // The logger is fetched by name on each use rather than held in a field; the audit
            // path fetches it again the same way.
            ILog log = LogManager.GetLogger("DataAuditor");
            log.Info("ImageTransfer: image transfer audit is on");

            // Maps an image id to the first checksum recorded for it; that first value stays the
            // reference for every later call.
            _imageIdRepository = new Dictionary<String, byte[]>();
        }

        // Adds a pixel buffer check sum to the container.
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        public bool Audit(string imageId, byte[] hashCode)
        {
            // The dictionary itself is the lock object, so concurrent audits of the same id see
            // one consistent first entry.
            using (msclr.@lock _lock = new msclr.@lock(_imageIdRepository))
            {
                bool result = true;

                byte[] storedHashCode;
                // The first call for an id only records its checksum and returns true; a mismatch
                // can only be found from the second call on.
                if (_imageIdRepository.TryGetValue(imageId, out storedHashCode))
                {
                    // A null checksum on either side counts as a mismatch, so a null hash is
                    // reported as corruption.
                    if (Equals(storedHashCode, hashCode) == false)
                    {
                        result = false;

                        // LOGGING with log level 'ERROR'.
                        ILog log = LogManager.GetLogger("DataAuditor");
                        // The checksum logged is the new value that failed to match, not the
                        // stored one.
                        log.ErrorFormat
                            (
                             "ImageTransfer: {0} pixel buffer is corrupted before transfer: {1}",
                             imageId,
                             Convert.ToBase64String(hashCode)
                            );
                    }
                }
                else
                {
                    // Adds the image id to the repository.
                    _imageIdRepository.Add(imageId, hashCode);
                }

                // The stored checksum is never replaced, even after a mismatch, so each later
                // differing call is logged again.
                return result;
            }
        }

        #endregion

        #region Helper methods

        // Compares two pixel buffer check sums.
        [return: MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
        private static bool Equals(byte[] h1, byte[] h2)
        {
            // Two null arrays compare unequal here, unlike reference equality.
            if ((null != h1) && (null != h2))
            {
                int count = h1.Length;

                // Arrays of different length are unequal before any bytes are read.
                if (count != h2.Length) return false;

                for (int i = 0; i < count; ++i)
                {
                    if (h1[i] != h2[i]) return false;
                }

                return true;
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Fields

        /// <summary>
        /// Image id storage.
        /// </summary>
        Dictionary<String, byte[]> _imageIdRepository;

        #endregion
    }

    #region DataAuditorContext

    /// <summary>
    /// DataAuditorContext wraps final object 'auditor', so it can be allocated by RCW (COM).
    /// </summary>
    public sealed class DataAuditorContext
    {
        #region Public methods.

        /// <summary>
        /// Class constructor initializes private memebrs.
        /// </summary>
        /// <param name="dataAuditor"></param>
        /// <param name="studyId"></param>
        public DataAuditorContext(DataAuditor dataAuditor, long studyId)
        {
            // The auditor is shared by reference, so several contexts can feed one checksum store.
            _dataAuditor = dataAuditor;
            _studyId = studyId;
        }

        #endregion

        /// <summary>
        /// DataAuditor property.
        /// </summary>
        public DataAuditor Auditor { get { return _dataAuditor; } }

        /// <summary>
        /// StudyId property.
        /// </summary>
        public long StudyId { get { return _studyId; } }

        #region Fields.

        /// <summary>
        /// DataAuditor instance.
        /// </summary>
        DataAuditor _dataAuditor;

        /// <summary>
        /// Study id.
        /// </summary>
        long _studyId;

        #endregion
    }
    #endregion

}
