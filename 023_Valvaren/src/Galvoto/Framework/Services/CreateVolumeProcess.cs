namespace Valvaren.Galvoto.Framework.Services
{
	/// <summary>
	/// Factory for one volume process.
	/// </summary>
	public delegate IVolumeProcess CreateVolumeProcess();
}
