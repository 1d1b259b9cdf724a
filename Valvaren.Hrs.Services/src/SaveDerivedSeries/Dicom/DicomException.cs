using System;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Runtime.Serialization;
using System.Security.Permissions;

namespace Valvaren.Hrs.Services.SaveDerivedSeries.Dicom
{
    /// <summary>
    ///     Represents DICOM errors, that is, it is thrown when there is DICOM error.
    /// </summary>
    [Serializable]
    public class DicomException : Exception
    {
        #region Constructor/Destructor

        /// <summary>
        ///     Initializes a new instance of the <see cref="DicomException"/> class.
        /// </summary>
        public DicomException()
        {
            // Keeps DicomMessage non-null so Message can test it without a null check and
            // serialization always writes a string value.
            DicomMessage = string.Empty;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DicomException"/> class with a specified error message.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        public DicomException(string message) : base(message)
        {
            DicomMessage = string.Empty;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DicomException"/> class
        ///    with a specified error message and a reference to the inner exception that is the cause of this exception.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="inner">The exception that is the cause of current exception.</param>
        public DicomException(string message, Exception inner) : base(message, inner)
        {
            DicomMessage = string.Empty;
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DicomException"/> class
        ///     with a specified error code.
        /// </summary>
        /// <param name="message">The error message that explains the reason for the exception.</param>
        /// <param name="errCode">The error code of the exception.</param>
        public DicomException(string message, int errCode) : base(message)
        {
            // Takes the native library's text for the code and copies it into a managed string. A
            // null pointer yields null, and Message then falls back to the base text.
            DicomMessage = Marshal.PtrToStringAnsi(RenterixDicom.dierr_get_message(errCode));
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="DicomException"/> class with serialized data.
        /// </summary>
        /// <param name="info">The object that holds the serialized object data.</param>
        /// <param name="context">The context that describes the source or destination of the serialized stream specified in info.</param>
        protected DicomException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
            // Restores the value written by GetObjectData under the same key. The two key strings
            // must stay identical or deserialization throws.
            DicomMessage = info.GetString("DicomMessage");
        }
        #endregion // Constructor/Destructor

        #region Overridden Methods
        /// <summary>
        ///     When overridden in a derived class, sets the System.Runtime.Serialization.SerializationInfo
        ///     with information about the exception.
        /// </summary>
        /// <param name="info">
        ///     The System.Runtime.Serialization.SerializationInfo that holds the serialized
        ///     object data about the exception being thrown.
        /// </param>
        /// <param name="context">
        ///     The System.Runtime.Serialization.StreamingContext that contains contextual
        ///     information about the source or destination.
        /// </param>
        [SecurityPermission(SecurityAction.Demand, SerializationFormatter = true)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Stores the native message alongside the base fields so it survives crossing
            // serialization boundaries such as WCF faults or remoting.
            info.AddValue("DicomMessage", DicomMessage);
            base.GetObjectData(info, context);
        }
        #endregion // Overridden Methods

        #region Override Properties

        /// <summary>
        ///     Gets a message that describes the current exception.
        /// </summary>
        public override string Message
        {
            get
            {
                // Appends the native text on its own line only when one exists, so exceptions
                // built without an error code read exactly like their base message.
                if (!string.IsNullOrEmpty(DicomMessage))
                {
                    return string.Format(CultureInfo.InvariantCulture, "{0}{1}{2}", base.Message, Environment.NewLine, DicomMessage);
                }
                return base.Message;
            }
        }
        #endregion // Override Properties

        #region Properties

        /// <summary>
        /// The setter is private, so the value is fixed once a constructor has run.
        /// </summary>
        private string DicomMessage { set; get; }

        #endregion // Properties
    }    // End of class
}
