/*
 * WCF queries on loading progress. They return the images to load and the images loaded, a volume
 * data cookie and the pixel data range. They also return whether the original pixels are signed
 * and the worst image compression, which is nullable.
 */
using Valvaren.Hrs.DomainObjects.Dicom;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IVolumeLoadingStates
	{
		[OperationContract]
		int ImagesToLoad();
		[OperationContract]
		int ImagesLoaded();
		[OperationContract]
		int VolumeDataCookie();
		[OperationContract]
		IntegerRange DataRange();
		[OperationContract]
		bool OriginalPixelDataIsSigned();
		[OperationContract]
		CompressionInfo? WorstImageCompression();
	}
}
