/*
 * MPR rendering as a WCF contract that returns a Stream and can report a general or an aborted
 * fault. A client interface takes the same size, transform, slab mode, slice count and spacing,
 * and returns a disposable IBuffer<ushort>.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.Framework.E;
using System.IO;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IRenderMpr
	{
		[FaultContract(typeof(VolumeServiceFault))]
		[FaultContract(typeof(VolumeServiceCallAbortedFault))]
		[OperationContract]
		Stream RenderMpr(int width, int height,
			Matrix44 volumeToViewTransform,
			ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels);
	}

	public interface IRenderMprClient
	{
		IBuffer<ushort> RenderMpr(int width, int height, 
			Matrix44 volumeToViewTransform,
			ProjectionMode slabRenderingMode, int sliceCount, float sliceSpacingVoxels);
	}
}
