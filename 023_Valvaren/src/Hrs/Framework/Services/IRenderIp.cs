/*
 * IP rendering in two forms. The WCF contract returns the image as a Stream and can report a
 * general or a call-aborted fault. IRenderIpClient takes the same arguments and returns a
 * disposable IBuffer<ushort> of 16-bit samples.
 */
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.Framework.E;
using Valvaren.Hrs.Framework.Primitives;
using System.IO;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IRenderIp
	{
		[FaultContract(typeof(VolumeServiceFault))]
		[FaultContract(typeof(VolumeServiceCallAbortedFault))]
		[OperationContract]
		Stream RenderIP(int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			ProjectionMode projectionMode,
			Bounds3 clippedVolumeBoundsInVolumeSpace,
			DownsizeLevel downsizeLevel,
			bool doInvertedBodySegmentation,
			bool doBoneSegmentation,
			bool showBodyDomainOnly,
			double boneDomainOpacity,
			ImmutableCollection<UserSculptAction> sculptDomain);
	}

	/// <summary>
	/// Its parameter list matches RenderIP in IRenderIp, so a change to one needs the same change
	/// in the other.
	/// </summary>
	public interface IRenderIpClient
	{
		IBuffer<ushort> RenderIP(int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			ProjectionMode projectionMode,
			Bounds3 clippedVolumeBoundsInVolumeSpace,
			DownsizeLevel downsizeLevel,
			bool doInvertedBodySegmentation,
			bool doBoneSegmentation,
			bool showBodyDomainOnly,
			double boneDomainOpacity,
			ImmutableCollection<UserSculptAction> sculptDomain);
	}
}
