/*
 * Factory delegate that yields an IVolumeProcessPool when invoked.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public delegate IVolumeProcessPool CreateVolumeProcessPool();
}
