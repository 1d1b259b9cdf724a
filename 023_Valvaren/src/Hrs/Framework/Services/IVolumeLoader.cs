/*
 * WCF contract whose LoadImages call is one-way, so the caller gets no result or fault back from
 * it.
 */
using Valvaren.Hrs.Framework.Primitives;
using System.ServiceModel.Channels;
using System.ServiceModel;
using System.ServiceModel.Web;

namespace Valvaren.Hrs.Framework.Services
{
	[ServiceContract(Namespace = "http://vendor.example/Valvaren.Hrs.Framework.Services/2008/02")]
	public interface IVolumeLoader
	{
		[OperationContract(IsOneWay = true)]
		void LoadImages(VolumeInformation volumeInformation);
	}
}
