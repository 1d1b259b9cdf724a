/*
 * Holds the don't-ask-again choice for applying registration, with property-change notification.
 */
using Valvaren.Hrs.Framework.ViewControl;
using Valvaren.Hrs.Shared;
using System.ComponentModel;

namespace Valvaren.Hrs.Framework.Services 
{
	public interface IApplicationSettings : INotifyPropertyChanged
	{
		bool DoNotAskMeAgainApplyRegistration { get; set; }
	}
}
