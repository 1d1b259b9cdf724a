using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// This factory provides patient orientation labels provider
    /// configured for a certain volume.
    /// </summary>
    public interface IPatientOrientationLabelsProviderFactory
    {
        /// <summary>
        /// Each provider is tied to one volume; get a new one when the volume changes.
        /// </summary>
        IPatientOrientationLabelsProvider GetProvider(IVolume3d volume);
    }
}
