/*
 * Declares a volume service session host that runs using a service registry supplied by the
 * caller.
 */
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.DomainObjects.Dicom.KeyImages;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
    public interface IVolumeServiceSessionHost
    {
        void Run(IServiceRegistry serviceRegistry);
    }
}
