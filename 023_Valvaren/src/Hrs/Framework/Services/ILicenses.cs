/*
 * Reports whether an MPR license is present.
 */
namespace Valvaren.Hrs.Framework.Services
{
	public interface ILicenses
	{
		bool HasMprLicense { get; }
	}
}
