/*
 * Loading state of a volume: set its information, add or clear images, and read its state back.
 */
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Services.Client;

namespace Valvaren.Hrs.Framework.Services
{
	public interface IVolumeLoading
	{
		bool SetVolumeInformation(VolumeInformation volumeInformation);
		void AddImage(Image image);
		void ClearImages();

		VolumeServiceState State { get; }
		VolumeInformation Information { get; }
	}
}
