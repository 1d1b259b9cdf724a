namespace Valvaren.Hrs.Services.Implementation
{
    using Valvaren.Hrs.DomainObjects;
    using Valvaren.Hrs.DomainObjects.Dicom;
    using Valvaren.Hrs.Services.Client;
    using Valvaren.Hrs.Input;
    using log4net;

    /// <summary>
    /// Proxy provides entrance of derived image creation process.
    /// </summary>
    public class DerivedImage : IDerivedImage
    {
        internal static readonly ILog _Log = LogManager.GetLogger(typeof(DerivedImage));

        /// <summary>
        /// Initializes a new instance of the <see cref="DerivedImage"/> class.
        /// </summary>
        public DerivedImage()
        {
        }

        /// <summary>
        /// Derived image creation method.  To notify proxy
        /// image data ready for derived image creation.
        /// </summary>
        /// <param name="payload">DICOM objects.</param>
        /// <param name="imageInfo">Image data.</param>
        /// <param name="succeeded">Image data created successfully or not.</param>
        public void ImageDataReadyForCreation(
            Payload payload,
            DerivedImageInfo imageInfo,
            bool succeeded)
        {
            if (succeeded)
            {
                _Log.Debug("Derived image data created successfully.  Start to save derived image");
                // If image data is created successfully, continue the process
                DerivedImageHelper helper = new DerivedImageHelper();
                // Reusing succeeded lets a failed save fall through to the same error path as
                // failed image data, so the user sees one error either way.
                succeeded = helper.SaveAsDerivedImage(payload, imageInfo);
            }

            // Reached both when the caller reported failure and when the save itself returned
            // false.
            if (!succeeded)
            {
                _Log.Error("Failed to save derived image.");
                // Any failure, whether in creating the data or in saving it, shows the save-error
                // command to the user, passing no argument.
                CommandRouterInteropProvider.CommandRouterInterop.ExecuteCommand(MprCommands.ShowSaveDerivedImageError, null);
            }
            else
            {
                _Log.Debug("Derived image saved successfully.");
            }
        }

        /// <summary>
        /// Derived image creation method.  To notify proxy
        /// image data ready for secondary capture derived image creation.
        /// </summary>
        /// <param name="payload">DICOM objects.</param>
        /// <param name="imageInfo">Image data.</param>
        /// <param name="succeeded">Image data created successfully or not.</param>
        public void SecondaryCaptureImageDataReadyForCreation(Payload payload, SecondaryCaptureInfo imageInfo, bool succeeded)
        {
            if (succeeded)
            {
                _Log.Debug("VR Derived image data created successfully.  Start to save VR derived image");
                // If image data is created successfully, continue the process
                DerivedImageHelper helper = new DerivedImageHelper();
                // As with derived images, a failed secondary capture save turns succeeded false
                // and takes the shared error path below.
                succeeded = helper.SaveAsSecondaryCaptureDerivedImage(payload, imageInfo);
            }

            if (!succeeded)
            {
                _Log.Error("Failed to save VR derived image.");
                // Secondary capture failures show the same error command as derived image
                // failures.
                CommandRouterInteropProvider.CommandRouterInterop.ExecuteCommand(MprCommands.ShowSaveDerivedImageError, null);
            }
            else
            {
                _Log.Debug("VR Derived image saved successfully.");
            }
        }
    }
}
