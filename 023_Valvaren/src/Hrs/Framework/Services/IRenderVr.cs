/*
 * Volume rendering comes in two forms: a service contract that returns the rendered pixels as a
 * Stream, and a client interface whose RenderVR takes the same parameters but returns a pinned
 * buffer of uint pixels. Both take the view size, the transforms, the intensity mapping, the
 * bounds, the downsizing and supersampling levels, and the segmentation settings.
 */
using System;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.E;
using Valvaren.Hrs.Framework.Primitives;
using System.IO;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Renders a volume-rendered view and returns its pixels as a stream.
	/// </summary>
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IRenderVr
	{
		/// <summary>
		/// Besides general failures, this operation declares a separate fault for a call that was
		/// aborted, so callers can handle that case on its own.
		/// </summary>
		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		[FaultContract(typeof(VolumeServiceCallAbortedFault))]
		Stream RenderVR(int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			IntensityTransform intensityTransform, Range imageDataValueRange,
			Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace, 
			DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling, 
			bool doInvertedBodySegmentation,
			bool doBoneSegmentation,
			bool showBodyDomainOnly, double boneDomainOpacity,
			ImmutableCollection<UserSculptAction> sculptDomain);
	}
	
	/// <summary>
	/// Client form that returns 32-bit pixels, one uint per pixel, in a pinned buffer.
	/// </summary>
	public interface IRenderVrClient
	{
		/// <summary>
		/// The returned IBuffer is IDisposable, and disposing it releases the pinned memory.
		/// </summary>
		IBuffer<uint> RenderVR(int width, int height,
			Matrix44 volumeToViewTransform, Matrix44 patientToVolumeTransform,
			IntensityTransform intensityTransform, Range imageDataValueRange,
			Bounds3 volumeBoundsInVolumeSpace, Bounds3 clippedVolumeBoundsInVolumeSpace,
			DownsizeLevel downsizeLevel, SuperSamplingLevel superSampling,
			bool doInvertedBodySegmentation,
			bool doBoneSegmentation,
			bool showBodyDomainOnly, double boneDomainOpacity,
			ImmutableCollection<UserSculptAction> sculptDomain);
	}
}
