/*
 * Service contract for statistics over the loaded volume's pixels: a histogram and an estimated
 * window level.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Pixel statistics for the loaded volume.
	/// </summary>
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IQueryImagePixelData
	{
		/// <summary>
		/// Both operations can report failure to the caller as a VolumeServiceFault.
		/// </summary>
		[FaultContract(typeof(VolumeServiceFault))]
		[OperationContract]
		uint[] ComputeVolumeHistogram(int interval, bool useWholeRange);

		[FaultContract(typeof(VolumeServiceFault))]
		[OperationContract]
		WindowLevel EstimateWindowLevel(RescaleSlopeAndIntercept rescaleSlopeAndIntercept);

	}
}
