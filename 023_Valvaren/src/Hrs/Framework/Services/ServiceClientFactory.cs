using System.ServiceModel;
using System.ServiceModel.Channels;
using Valvaren.Hrs.Services.Client;

namespace Valvaren.Hrs.Framework.Services
{
	/// <summary>
	/// Makes the WCF clients a volume service calls back: the derived image service's.
	/// </summary>
	public class ServiceClientFactory : IServiceClientFactory
	{
		public IDerivedImageChannel CreateDerivedImageServiceClient(Binding binding, EndpointAddress endpointAddress)
		{
			return new DerivedImageServiceClient(binding, endpointAddress);
		}
	}
}
