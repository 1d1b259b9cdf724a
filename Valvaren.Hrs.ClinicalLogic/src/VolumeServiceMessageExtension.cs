using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// This class is a volume service message extension. This extension allows a <see cref="IVolumeServicesClient"/> and <see cref="VolumeServiceStateClient"/> to be identified by a message source.
    /// </summary>
    public class VolumeServiceMessageExtension : IMessageExtension
    {
        #region Constructor
        
        /// <summary>
        /// Initializes a new instance of the <see cref="VolumeServiceMessageExtension"/> class.
        /// </summary>
        /// <param name="source">The source.</param>
        /// <param name="volumeService">The volume service.</param>
        /// <param name="volumeServiceState">The volume service state</param>
        /// <exception cref="System.ArgumentNullException">If <paramref name="source"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">If <paramref name="volumeService"/> is null.</exception>
        /// <exception cref="System.ArgumentNullException">If <paramref name="volumeServiceState"/> is null.</exception>
        public VolumeServiceMessageExtension(MessageSource source, IVolumeServicesClient volumeService, VolumeServiceStateClient volumeServiceState)
        {
            // All three arguments are required, so an extension always carries a source, a service
            // and its state.
            PreconditionHelper.CheckNotNull(source, "source");
            PreconditionHelper.CheckNotNull(volumeService, "volumeService");
            PreconditionHelper.CheckNotNull(volumeServiceState, "volumeServiceState");
            // Properties have private setters and are set only here, so the pairing of source,
            // service and state stays fixed for the extension's lifetime.
            Source = source;
            VolumeService = volumeService;
            VolumeServiceState = volumeServiceState;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets the message source.
        /// </summary>
        public MessageSource Source { get; private set; }

        /// <summary>
        /// Gets the volume service.
        /// </summary>
        public IVolumeServicesClient VolumeService { get; private set; }

        /// <summary>
        /// Gets the volume service state.
        /// </summary>
        public VolumeServiceStateClient VolumeServiceState { get; private set; }
        
        #endregion
    }
}
