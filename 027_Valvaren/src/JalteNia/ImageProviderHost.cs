using Valvaren.Hrs.DomainObjects;
using SAL;
using System.Runtime.CompilerServices;
using Valvaren.Hrs.Core;
using System.Windows;

namespace JalteNia
{
    /// <summary>
    /// Hosts the image provider service on its own thread at the address VolumeLoader asks for images
    /// (its image_provider_endpoint setting, ServiceUris.ImageProviderUri by default), so that a
    /// platform without named pipes can host it on a net.tcp address the setting gives.
    /// </summary>
    public class ImageProviderHost : Valvaren.Hrs.Framework.Services.ThreadedServiceHost
    {
        public ImageProviderHost()
            : base(typeof(Valvaren.Hrs.Services.ImageProvider.ImageProviderService), Valvaren.Hrs.Framework.Services.VolumeLoader.ImageProviderEndpoint.Uri, typeof(Valvaren.Hrs.Services.ImageProvider.IImageProvider).FullName)
        {
        }
    }
}
