using Valvaren.Hrs.DomainObjects;
using SAL;
using System.Runtime.CompilerServices;
using Valvaren.Hrs.Core;
using System.Windows;

namespace JalteNia
{
    /// <summary>
    /// Hosts the image provider service on its own thread at ServiceUris.ImageProviderUri, where the
    /// volume services' VolumeLoader asks for images.
    /// </summary>
    public class ImageProviderHost : Valvaren.Hrs.Framework.Services.ThreadedServiceHost
    {
        public ImageProviderHost()
            : base(typeof(Valvaren.Hrs.Services.ImageProvider.ImageProviderService), Valvaren.Hrs.Framework.Services.ServiceUris.ImageProviderUri, typeof(Valvaren.Hrs.Services.ImageProvider.IImageProvider).FullName)
        {
        }
    }
}
