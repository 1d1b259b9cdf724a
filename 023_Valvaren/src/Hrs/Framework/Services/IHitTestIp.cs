/*
 * WCF contract that maps a view point to volume space for IP views. It uses the view size,
 * transforms, projection, clipped bounds and segmentation and sculpt choices. The bool result says
 * whether the out point holds a hit, and errors can come back as VolumeServiceFault.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IHitTestIp
	{
		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		bool TryGetIPTargetCoordinate(
			int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			Vector3 pointOfInterestInView, 
			ProjectionMode projectionMode, 
			Bounds3 clippedVolumeBoundsInVolumeSpace, 
			bool doInvertedBodySegmentation, bool doBoneSegmentation, bool showBodyDomainOnly, double boneDomainOpacity, ImmutableCollection<UserSculptAction> sculptDomain, 
			out Vector3 pointHitInVolumeSpace);
	}
}
