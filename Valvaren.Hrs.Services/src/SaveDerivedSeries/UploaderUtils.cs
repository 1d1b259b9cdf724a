/*
 * Supplies the connection settings a WCF client or host needs to reach the uploader over a local
 * named pipe, and gathers the studies from every study context under the shared root. The endpoint
 * address and binding are kept together so both sides use matching limits.
 */
using System;
using System.Collections.Generic;
using System.ServiceModel;
using System.Linq;
using Valvaren.Hmi.Uploader.Contracts;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.LinqTracking;
using Valvaren.Hrs.PresentationModel;
namespace Valvaren.Hrs.Services.SaveDerivedSeries
{
    public static class UploaderUtils
    {
        public static string Uri => "net.pipe://localhost/Uploader";

        public static NetNamedPipeBinding MakeBinding()
        {
            // Buffer, message and reader-quota limits are all raised to 50,000,000 bytes, and the
            // receive timeout is raised to one day, so large payloads and long idle sessions are
            // allowed.
            var resx = new NetNamedPipeBinding()
            {
                MaxBufferPoolSize = 50000000,
                MaxReceivedMessageSize = 50000000,
                MaxBufferSize = 50000000,
                ReaderQuotas =
                {
                    MaxBytesPerRead = 50000000,
                    MaxArrayLength =  50000000,

                },
                ReceiveTimeout = TimeSpan.FromDays(1)
            };
            return resx;
        }

        /// <summary>
        /// Flattens the Studies of each StudyContext under Root.GetRoot() into one sequence through
        /// TrackingEnumerable.SelectMany.
        /// </summary>
        public static IEnumerable<IStudy> OpenStudies() =>
            TrackingEnumerable.SelectMany<StudyContext, IStudy>(Root.GetRoot().StudyContexts, sc => sc.Studies);

    }
}
