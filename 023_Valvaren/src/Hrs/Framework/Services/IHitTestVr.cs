/*
 * VR counterpart of the IP hit test. It maps a view point to a volume-space hit using the view
 * size, transforms, intensity transform, value range, full and clipped bounds, and the
 * segmentation and sculpt choices. The bool result says whether the out point holds a hit, and
 * errors come back as VolumeServiceFault.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IHitTestVr
	{
		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		bool TryGetVRTargetCoordinate(int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			Vector3 pointOfInterestInView, 
			IntensityTransform intensityTransform,
			Range imageDataValueRange,
			Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
			bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain,
			out Vector3 pointHitInVolumeSpace);
	}
}
