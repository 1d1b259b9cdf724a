/*
 * Declares the view context contracts: a base IViewContext with identity, display area, link id
 * and placement, and derived contracts that add sequence, SPR and window-level capabilities.
 */
namespace Valvaren.Hrs.PresentationModel
{
	using System;
	using System.ComponentModel;
	using System.Runtime.Serialization;
	using ResourceLifetimeManagement;

	public interface IViewContext : IExtensibleDataObject, IEquatable<IViewContext>, IDispatcherObject, INotifyPropertyChanged, IContextApplication, IContextRelevance
	{
		DisplayArea DisplayArea { get; }

		ViewLinkId ViewLinkId { get; set; }

		Guid Id { get; }

		PlacementDescription PlacementDescription { get; set; }

		/// <summary>
		/// Returns an IViewContext; what "detached" means is left to each implementation.
		/// </summary>
		IViewContext GetDetachedViewContext();

		IPrimaryState<Boolean> IsLockedByType { get; }
	}

	/// <summary>
	/// Through IMprRange, a sequence context also carries an optional start/end range.
	/// </summary>
	public interface IViewContextSequence : IViewContext, IContextSequence, IMprRange
	{
		Boolean IsLinked { get; }
	}

	public interface IViewContextSpr : IViewContext, IContextSpr, IContextIp, IContext3d, IContextCommon, IContextSequence, IContextViewport, IContextAnnotation, IContextTextOverlay, IContextPowerScroll
	{

		IPrimaryState<Matrix44> ImageOrientation { get; }
	}

    /// <summary>
    /// Adds a settable window level to the base contract.
    /// </summary>
    public interface IViewContextWithContainment : IViewContext
    {
        IWindowLevel WindowLevel { get; set; }
    }
}
