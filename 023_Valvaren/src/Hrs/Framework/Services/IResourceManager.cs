/*
 * WCF request-reply contract that asks, for a given process ID, whether a number of kilobytes can
 * be allocated, and runs a memory check.
 */
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;
using Valvaren.Hrs.Framework.Primitives;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IResourceManager
	{
		[OperationContract]
		bool CanAllocate(long kilobytesRequested, int processId);

		[OperationContract]
		bool CheckMemory(int processId);
	}
}
