/*
 * Configures a volume service at one Uri, creating client proxy sessions, or hosts that report
 * errors to a WCF IErrorHandler.
 */
using System;
using System.ServiceModel.Dispatcher;

namespace Valvaren.Hrs.Framework.Services
{
    public interface IVolumeServiceHostConfiguration
    {
        IVolumeServiceSessionProxySession CreateClient();
        IVolumeServiceSessionHost CreateHost(IErrorHandler errorHandler);
        Uri Uri { get; }
    }
}
