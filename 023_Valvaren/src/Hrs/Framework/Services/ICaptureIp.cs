/*
 * WCF request-reply contract to save an IP rendering. It takes a combined overlay bitmap as bytes
 * with its pixel size, the transforms, projection mode, clipped bounds and downsize level. It also
 * takes the segmentation and sculpt choices and a brightness table, plus a payload and a callback
 * endpoint.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface ICaptureIp
	{
		[OperationContract]
		void SaveIPTo(Payload payload, EndpointAddress10 callbackAddress,
			byte[] combinedOverlayBitmap, IntegerSize2 sizeInPixels,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			ProjectionMode projectionMode,
			Bounds3 clippedVolumeBoundsInVolumeSpace, DownsizeLevel downsizeLevel,
			bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, byte[] brightnessTable);
	}
}
