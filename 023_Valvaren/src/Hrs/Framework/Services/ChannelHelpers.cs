/*
 * Shuts down WCF communication objects without leaving them half open. Healthy objects are closed.
 * Faulted ones, and ones whose Close fails with a communication or timeout error, are aborted, and
 * those close failures are logged. Objects that are already closed or closing are left alone.
 */
using System;
using System.Globalization;
using System.ServiceModel;

using log4net;


namespace Valvaren.Hrs.Framework.Services {
    public static class ChannelHelpers {
        /// <summary>
        /// The argument is cast to IClientChannel, so a non-channel argument throws
        /// InvalidCastException. After the cast, overload resolution picks the ICommunicationObject
        /// overload, so this method does not call itself.
        /// </summary>
        public static void CloseOrAbortOnException(this object clientChannel) {
            CloseOrAbortOnException((IClientChannel)clientChannel);
        }

        /// <summary>
        /// Closed and closing objects are left untouched and faulted objects are aborted, because
        /// Close cannot succeed on them.
        /// </summary>
        public static void CloseOrAbortOnException(this ICommunicationObject commsObject) {
            if (commsObject.State == CommunicationState.Closed
                    || commsObject.State == CommunicationState.Closing
                    || commsObject.State == CommunicationState.Faulted) {
                if (commsObject.State == CommunicationState.Faulted) commsObject.Abort();
                return;
            }

            try {
                commsObject.Close();
            } catch (Exception ex) {
                // Only these two exception types are expected from a failed Close; both are logged
                // at Info and then the object is aborted. Any other exception is rethrown
                // unchanged and the object is not aborted.
                if (ex is CommunicationException || ex is TimeoutException) {
                    _Log.Info(String.Format(CultureInfo.InvariantCulture, "Exception closing {0} (will be aborted):", commsObject));
                    _Log.Info(ex);
                    commsObject.Abort();
                } else {
                    throw;
                }
            }
        }

        private static readonly ILog _Log = LogManager.GetLogger(typeof(ChannelHelpers));
    }
}
