/*
 * One-way callback that tells a client which named states changed.
 */
using System.ServiceModel;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeEvents
    {
		[OperationContract(IsOneWay = true)]
		void NotifyStatesChanged(string[] stateNames);
    }
}
