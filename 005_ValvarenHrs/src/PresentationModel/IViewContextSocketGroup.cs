namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;

	/// <summary>
	/// Disposable, named group of view context sockets, exposed as a read-only observable
	/// collection, with lookup and containment checks by view type.
	/// </summary>
	public interface IViewContextSocketGroup : IDisposable
	{
		String Name { get; }

		String Description { get; }

		Guid Id { get; }

		ReadOnlyObservableCollection<IViewContextSocket> Sockets { get; }

		Boolean IsInUse { get; }

		IEnumerable<IViewContextSocket> GetSockets( ViewType socketViewType );

		Boolean ContainsSockets( IEnumerable<ViewType> socketViewTypes );
	}
}
