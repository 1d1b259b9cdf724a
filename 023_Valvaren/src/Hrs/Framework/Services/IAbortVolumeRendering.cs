/*
 * WCF contract to abort volume rendering or reset. Both operations are request-reply, and each can
 * report a VolumeServiceFault to the client.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IAbortVolumeRendering
	{
		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		void Abort();

		[OperationContract]
		[FaultContract(typeof(VolumeServiceFault))]
		void Reset();
	}
}
