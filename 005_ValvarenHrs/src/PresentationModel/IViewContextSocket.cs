/*
 * Declares a socket that exposes one view context of a given view type; the generic form adds
 * typed Plug and Unplug.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.ComponentModel;



	public interface IViewContextSocket : INotifyPropertyChanged
	{
		string Name { get; }
		string Description { get; }
		Type ContextType { get; }
		IViewContext ViewContext { get; }
		ViewType ViewType { get; }
	}

	public interface IViewContextSocket<T> : IViewContextSocket where T : IViewContext
	{
		void Plug( T context );
		void Unplug( T context );
		T SpecificViewContext { get; }
	}
}
