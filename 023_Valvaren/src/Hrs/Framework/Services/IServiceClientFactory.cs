/*
 * Creates a derived-image channel for a WCF binding and endpoint address.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IServiceClientFactory
	{
		IDerivedImageChannel CreateDerivedImageServiceClient(Binding binding, EndpointAddress endpointAddress);
	}
}
