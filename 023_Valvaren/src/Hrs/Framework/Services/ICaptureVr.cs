/*
 * WCF request-reply contract to save a VR rendering. Beside the payload, callback endpoint and
 * overlay bitmap, it takes pixels per millimetre, size, transforms, an intensity transform with
 * the value range, full and clipped bounds, downsize and supersampling levels, and the
 * segmentation and sculpt choices. Unlike the IP capture, it takes no brightness table.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface ICaptureVr
	{
		[OperationContract]
		void SaveVRTo(Payload payload, EndpointAddress10 callbackAddress, 
			byte[] combinedOverlayBitmap, double pixelsPerMm, IntegerSize2 sizeInPixels, 
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			IntensityTransform intensityTransform, Range imageDataValueRange, 
			Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
			DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain);
	}
}
