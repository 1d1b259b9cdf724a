using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using log4net;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Presentation
{
	/// <summary>
	/// Base class for all view presentation objects
	/// </summary>
	/// <remarks>
	/// The view presentation object is the top level object responsible for the presentation of HRS graphics.
	///
	/// It relies on a small hierarchy of objects that understand the underlying technology being used to present
	/// the graphics.  Each in turn further decomposes until we get to the device that is eventually used.
	///
	/// The hierarchy looks like the following:
	/// 
	/// ViewPresentationBase
	///	  ISoftwareViewPresentation
	///	  IHardwareViewPresentation
	///	    DisplayArea
	///	      IDisplayAreaPresentation
	///	      IRenderTargetPresentation
	///	      IEmphasizedRenderTargetPresentation
	///		    DisplayLayer
	///		      IDisplayLayerPresentation
	///		      IDrawablesPresentation
	///	        IDrawablePresentation
	///	
	/// Images Layers
	/// Render Targets
	/// Overlays 
	/// HRS Graphics
	///
	/// </remarks>
	public abstract partial class ViewPresentation : ContentControl, IViewPresentation, IDisposable
	{
		private WriteableBitmap _underlayBitmap;

		#region ViewPresentationBase Events

		#region PresentationReset Event

		public event EventHandler PresentationReset;

		protected virtual void OnPresentationReset()
		{
			EventHelper.RaiseEvent(PresentationReset, this, EventArgs.Empty);
		}

		#endregion

		#endregion

		#region ViewPresentationBase State

		public IReadOnlyState<IntegerSize2> ViewSize => _viewSize;

		public virtual WriteableBitmap UnderlayBitmap
		{
			get => _underlayBitmap;
			protected set => _underlayBitmap = value;
		}
		public long Fps => _fpsCounter.FrequencyInHz;

		#endregion

		#region ViewPresentationBase Methods

		public abstract void ClearOverlays();

		protected abstract void DrawOverlayCore(Guid overlay, DrawMode mode);

		#region ViewPresentationBase

		/// <summary>
		/// An eight-bit adapter takes priority over everything. Otherwise rendering tier 0, which
		/// sits in the upper 16 bits of RenderCapability.Tier, or an OS major version of 5 or lower
		/// selects software, and anything else selects WPF.
		/// </summary>
		public static ViewPresentation CreateViewPresentation()
		{
			// Can't just look for Tier 0 anymore. Apparently some cards identify themselves as Tier 0, but can support
			// Tier 1 and Tier 2 rendering. So now that is checked for to see if it is okay to use a hardware view,
			// where about a year ago we would only use software view.

			// The tier bits are stored in the upper 16 bits...
			var tierBits = RenderCapability.Tier >> 16;
			var osVersion = Environment.OSVersion.Version;
			var osMajorVersion = osVersion.Major;
			var areAnyEightBit = AdapterManager.AreAnyAdaptersEightBit();

			// Special case - If 8-bit, return the EightBit pres 
			if (areAnyEightBit)
			{
				_Log.InfoFormat("Eight Bit View Presentation being used. Tier: {0}, OS: {1}, Eight Bit", tierBits, osMajorVersion);
				return new EightBitViewPresentation();
			}

			// If the RenderTier support is 0 or the OS is Windows 2003 or XP, do not use hardware view presentation.
			if (tierBits == 0 || osMajorVersion <= 5)
			{
				_Log.InfoFormat("Software View Presentation being used. Tier: {0}, OS: {1}", tierBits, osMajorVersion, areAnyEightBit);
				return new SoftwareViewPresentation();
			}

			_Log.InfoFormat("WPF View Presentation being used. Tier: {0}, OS: {1}", tierBits, osMajorVersion);
			return new WpfViewPresentation();
		}

		public virtual void Lock()
		{
			_underlayBitmap.Lock();
		}

		/// <summary>
		/// Fps counts Unlock calls, so it reflects how often a frame is finished.
		/// </summary>
		public virtual void Unlock()
		{
			_underlayBitmap.Unlock();

			// Every time we "Unlock", we assume that the majority of real draw has happened and we apply a 
			// frame rate on that.
			_fpsCounter.Sample();
		}

		/// <summary>
		/// The old bitmap is replaced, not resized, so its pixels are lost. The bitmap is created
		/// before the size is published so the two agree once the new size is seen.
		/// </summary>
		public virtual void SetViewSize(WpfElementSize viewSize)
		{
			_underlayBitmap = CreateNewBitmap(viewSize.PixelSize);
			((IReadWriteState<IntegerSize2>)_viewSize).Value = viewSize.PixelSize;
		}

		public void DrawOverlay(double monitorPixelsPerMM, Guid overlay, ImmutableCollection<IDrawList> drawLists, DrawMode mode)
		{
			MonitorPixelsPerMM = monitorPixelsPerMM;

			// An overlay keeps the position of its first draw; redrawing it does not move it in
			// the order.
			if (!_overlayOrder.Contains(overlay))
			{
				_overlayOrder.Add(overlay);
			}

			// Each mode keeps only the latest lists per overlay, and an overlay can have both.
			// Other mode values store nothing but still reach DrawOverlayCore.
			switch (mode)
			{
				case DrawMode.Uncached:
					_uncachedOverlayDrawLists[overlay] = drawLists;
					break;

				case DrawMode.Cached:
					_cachedOverlayDrawLists[overlay] = drawLists;
					break;
			}
			DrawOverlayCore(overlay, mode);
		}

		public virtual void Reset()
		{
			// Clear the overlay order list
			_overlayOrder.Clear();
			_uncachedOverlayDrawLists.Clear();
			_cachedOverlayDrawLists.Clear();

			// Clear the bitmaps to black
			ClearUnderlay();

			// Clear the overlays and raise an event
			ClearOverlays();
			// The event is raised last so handlers see empty lists and a black underlay.
			OnPresentationReset();
		}

		public void ClearUnderlay()
		{
			// The underlay is null until the first SetViewSize, and then there is nothing to
			// clear.
			if (_underlayBitmap != null)
			{
				_underlayBitmap.Lock();
				try
				{
					FillBitmap(_underlayBitmap, Colors.Black);
					_underlayBitmap.AddDirtyRect(new Int32Rect(0, 0, _underlayBitmap.PixelWidth, _underlayBitmap.PixelHeight));
				}
				finally
				{
					_underlayBitmap.Unlock();
				}
			}
		}

		public static WriteableBitmap CreateNewBitmap(IntegerSize2 size)
		{
			// At 96 DPI one WPF unit is one pixel. Pbgra32 uses 4 bytes per premultiplied pixel.
			return new WriteableBitmap(size.Width, size.Height, 96, 96, PixelFormats.Pbgra32, null);
		}

		public static void FillBitmap(WriteableBitmap bitmap, Color color)
		{
			// This passes a pixel count, not a byte count: 640x480 gives 307200 pixels.
			FillBitmap(bitmap.BackBuffer, bitmap.PixelHeight * bitmap.PixelWidth, color);
		}

		/// <summary>
		/// Fills pixelCount premultiplied 32-bit BGRA pixels at buffer with the color.
		/// </summary>
		public static unsafe void FillBitmap(IntPtr buffer, int pixelCount, Color color)
		{
			int alpha = color.A;
			int value = (alpha << 24) | ((color.R * alpha / 255) << 16) | ((color.G * alpha / 255) << 8) | (color.B * alpha / 255);
			int* pixels = (int*)buffer;
			for (int i = 0; i < pixelCount; ++i)
			{
				pixels[i] = value;
			}
		}


		#endregion

		#endregion

		#region IDisposable

		public void Dispose()
		{
			// The Dispose() method always does cleanup, never GC
			Dispose(true);

			// Tell the GC not to call the finalizer since we are completely cleaning up already
			GC.SuppressFinalize(this);
		}

		protected virtual void Dispose(Boolean disposing)
		{
			// Check to see if anything has been disposed
			if (!_disposed)
			{
				// Remember disposal state
				_disposed = true;
			}
		}

		#endregion
	}
}
