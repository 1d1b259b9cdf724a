/*
 * WCF session control for the volume service. Connect is the initiating operation that can open
 * the session. ConfigureLogging and Shutdown are one-way, and HasBackgroundWork waits for a reply.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Services.Client;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IControlVolumeServiceSession
	{
		[OperationContract(IsInitiating = true)]
		void Connect();

		[OperationContract(IsOneWay = true)]
		void ConfigureLogging(TraceMode traceMode);

		[OperationContract]
		bool HasBackgroundWork();
		
		[OperationContract(IsOneWay = true)]
		void Shutdown();
	}
}
