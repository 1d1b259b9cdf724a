using log4net;
using System.Windows;

using msclr;
using msclr.com;
using msclr.interop;
using Valvaren.Hrs;
using Valvaren.Hrs.CliUtils;
using Valvaren.Hrs.DomainObjects;

#pragma warning disable 1591

// PRQA S 4563 L2
namespace Valvaren.Hrs.DomainObjects.IP {
/// <summary>
/// BrightnessTableProvider created by C2EDriver 0.6 on 3/9/2011 12:00 AM 
/// Do not make changes directly to this file.
/// </summary>
	public sealed partial
class BrightnessTableProvider :
        global::Valvaren.Hrs.DomainObjects.IBrightnessTableProvider
{
	/// <summary>
	/// Declares no state; the only other member is the static logger.
	/// </summary>
	public BrightnessTableProvider()
	{
	}


	/// <summary>
	/// Static, so every instance writes through one logger named after this type.
	/// </summary>
	private static ILog _log = LogManager.GetLogger(typeof(BrightnessTableProvider));

}
}// End of namespace Valvaren.Hrs.DomainObjects.IP

#pragma warning restore 1591
