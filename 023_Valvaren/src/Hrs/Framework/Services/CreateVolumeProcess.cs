/*
 * Factory delegate that yields an IVolumeProcess when invoked.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public delegate IVolumeProcess CreateVolumeProcess();
}
