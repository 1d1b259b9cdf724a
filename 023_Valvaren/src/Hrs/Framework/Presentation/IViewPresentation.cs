using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using System;
using System.Windows.Media.Imaging;

namespace Valvaren.Hrs.Framework.Presentation
{
	/// <summary>
	/// Holds the underlay bitmap and the overlay draw lists for one view.
	/// </summary>
	public interface IViewPresentation
	{
		event EventHandler PresentationReset;
		IReadOnlyState<IntegerSize2> ViewSize { get; }
		WriteableBitmap UnderlayBitmap { get; }
		long Fps { get; }

		/// <summary>
		/// Must be called (in a try finally) before accessing
		/// the UnderlayBitmap and Overlay drawLists.  Otherwise, 
		/// the state is undefined.
		/// </summary>
		void Lock();
		/// <summary>
		/// Call Unlock in the finally block that matches Lock.
		/// </summary>
		void Unlock();
		/// <summary>
		/// Overlays are keyed by Guid, and monitorPixelsPerMM scales sizes given in millimetres.
		/// </summary>
		void DrawOverlay(double monitorPixelsPerMM, Guid overlay, ImmutableCollection<IDrawList> drawLists, DrawMode mode);
		/// <summary>
		/// Reset raises PresentationReset.
		/// </summary>
		void Reset();
		void ClearUnderlay();
		void ClearOverlays();
    }
}
