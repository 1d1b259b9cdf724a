/*
 * Declares a disposable client session that exposes the service session and can reconnect with a
 * new IVolumeEvents callback object.
 */
using System;

namespace Valvaren.Hrs.Framework.Services
{
    public interface IVolumeServiceSessionProxySession : IDisposable
    {
        IVolumeServiceSessionClient ServiceSession { get; }
        void ReconnectWithCallback(IVolumeEvents callbackObject);
    }
}
