using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.ComponentModel;
using System.Threading;
using Valvaren.Hrs.Framework.Extensions;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Tools;

using IInvalidatingReadOnlyState_double = Valvaren.Hrs.Framework.Cache.IInvalidatingReadOnlyState<double>;
using InvalidatingDerivedState = Valvaren.Hrs.Framework.Cache.InvalidatingDerivedState;

namespace Valvaren.Hrs.Framework.ViewControl
{
	/// <summary>
	/// Contains a <see cref="IViewPresentation"/> object.
	/// </summary>
	public class ViewPresentationAndSize : IDisposable
	{
		private EventHandler _presentationReset;
		private IViewPresentation _viewPresentation;
		private readonly IPrimaryState<IntegerSize2> _viewSize;
		private readonly IInvalidatingReadOnlyState_double _pixelsPerMMInput;
		private readonly IPrimaryState<double> _pixelsPerMM;
		private readonly EventHandler<PropertyChangedEventArgs> _pixelsPerMMInputHandler;
		private bool _disposed;
		private readonly PropertyChangedEventHandler _viewPresentationViewSizeChangeHandler;
		private readonly WeakPropertyChangedEventListeners _propertyChangedListeners = new WeakPropertyChangedEventListeners();

		/// <summary>
		/// Initializes a new instance of the <see cref="ViewPresentationAndSize" /> class.
		/// </summary>
		/// <param name="monitorPixelsPerMM">The monitor pixels per millimeter.</param>
		public ViewPresentationAndSize( IInvalidatingReadOnlyState_double monitorPixelsPerMM )
		{
			_pixelsPerMMInput = PreconditionHelper.CheckNotNull( monitorPixelsPerMM, "monitorPixelsPerMM" );
			// Null when the monitor density is not yet available; the constructor then falls back
			// to 1.0.
			double? pixelsPerMM = InvalidatingDerivedState.GetNullableValue( monitorPixelsPerMM );
			// This exact delegate instance is kept in a field so RemoveListener in Dispose can
			// pass back the same one.
			_pixelsPerMMInputHandler = PixelsPerMMInputHandler;
			WeakPropertyChangedListeners.AddListener( _pixelsPerMMInput, _pixelsPerMMInputHandler );

			_pixelsPerMM = new PrimaryState<double>( pixelsPerMM ?? 1.0 );
			// Placeholder size until a presentation is assigned and its size is copied in.
			_viewSize = new PrimaryState<IntegerSize2>( new IntegerSize2( 100, 100 ) );
			// The lambda reads ViewPresentation when the event fires, so it always uses the
			// current presentation. It is stored once so that -= removes the same instance that +=
			// added.
			_viewPresentationViewSizeChangeHandler = ( s, e ) => OnViewSizeChange( ViewPresentation.ViewSize.Value );
		}

		/// <summary>
		/// Finalizes an instance of the <see cref="ViewPresentationAndSize"/> class.
		/// </summary>
		~ViewPresentationAndSize()
		{
			Dispose( false );
		}

		/// <summary>
		/// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
		/// </summary>
		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		/// <summary>
		/// Occurs when the presentation is reset.
		/// </summary>
		public event EventHandler PresentationReset
		{
			add
			{
				EventHandler handler;
				EventHandler originalValue;

				// Lock-free subscribe: the loop retries until no other thread replaced the
				// delegate between the read and the exchange. Without the retry, a concurrent add
				// or remove would be lost.
				do
				{
					handler = _presentationReset;
					EventHandler newHandler = ( EventHandler )Delegate.Combine( handler, value );
					originalValue = Interlocked.CompareExchange( ref _presentationReset, newHandler, handler );
				}
				while ( originalValue != handler );
			}
			remove
			{
				EventHandler handler;
				EventHandler originalValue;

				do
				{
					handler = _presentationReset;
					EventHandler newHandler = ( EventHandler )Delegate.Remove( handler, value );
					originalValue = Interlocked.CompareExchange( ref _presentationReset, newHandler, handler );
				}
				while ( originalValue != handler );
			}
		}


		/// <summary>
		/// Gets or sets the view presentation.
		/// </summary>
		/// <value>
		/// The view presentation.
		/// </value>
		public virtual IViewPresentation ViewPresentation
		{
			get { return _viewPresentation; }
			set
			{
				// Unhook current
				if ( !ReferenceEquals( null, _viewPresentation ) )
				{
					// Unhook before replacing, otherwise the old presentation would keep changing
					// this object's size and raising resets.
					_viewPresentation.ViewSize.PropertyChanged -= _viewPresentationViewSizeChangeHandler;
					_viewPresentation.PresentationReset -= OnViewPresentationReset;
				}

				_viewPresentation = value;

				// Hook new
				if ( !ReferenceEquals( null, _viewPresentation ) )
				{
					_viewPresentation.ViewSize.PropertyChanged += _viewPresentationViewSizeChangeHandler;
					_viewPresentation.PresentationReset += OnViewPresentationReset;
					// The size handler only fires on later changes, so the new presentation's
					// current size is copied in here.
					OnViewSizeChange( ViewPresentation.ViewSize.Value );
				}

				// Raised on every assignment, including null, so subscribers can redraw with or
				// without a presentation.
				InvokePresentationReset();
			}
		}

		/// <summary>
		/// Gets the view size.
		/// </summary>
		/// <value>
		/// The view size.
		/// </value>
		public IReadOnlyState<IntegerSize2> ViewSize
		{
			get { return _viewSize; }
		}

		/// <summary>
		/// Gets the pixels per mm.
		/// </summary>
		/// <value>
		/// The pixels per mm.
		/// </value>
		public IReadOnlyState<double> PixelsPerMM
		{
			get { return _pixelsPerMM; }
		}

		/// <summary>
		/// Handles the view size change event.
		/// </summary>
		/// <param name="value">The value.</param>
		protected virtual void OnViewSizeChange( IntegerSize2 value )
		{
			SetViewSize( value );
		}

		/// <summary>
		/// Sets the view size and raises property changed for it.
		/// </summary>
		/// <param name="value">The value.</param>
		protected void SetViewSize( IntegerSize2 value )
		{
			// Unlike SetPixelsPerMM, this does not raise PresentationReset.
			_viewSize.Value = value;
		}

		/// <summary>
		/// Handles the pixels per mm change event.
		/// </summary>
		/// <param name="value">The value.</param>
		protected virtual void OnPixelsPerMMChange( double value )
		{
			SetPixelsPerMM( value );
		}

		/// <summary>
		/// Sets the pixels per mm and raises property changed for it.
		/// Also <see cref="InvokePresentationReset">resets the presentation</see>.
		/// </summary>
		/// <param name="value">The value.</param>
		protected void SetPixelsPerMM( double value )
		{
			// The value is stored before the reset is raised, so handlers read the new density.
			_pixelsPerMM.Value = value;
			InvokePresentationReset();
		}

		/// <summary>
		/// Releases unmanaged and - optionally - managed resources.
		/// </summary>
		/// <param name="disposing">
		/// <c>true</c> to release both managed and unmanaged resources; 
		/// <c>false</c> to release only unmanaged resources.
		/// </param>
		protected virtual void Dispose( bool disposing )
		{
			if ( !_disposed )
			{
				if ( disposing )
				{
					// Unhooking happens only on explicit Dispose; the finalizer path skips it.
					if ( _viewPresentation != null )
					{
						_viewPresentation.PresentationReset -= OnViewPresentationReset;
						_viewPresentation.ViewSize.PropertyChanged -= _viewPresentationViewSizeChangeHandler;
					}
					WeakPropertyChangedListeners.RemoveListener( _pixelsPerMMInput, _pixelsPerMMInputHandler );
				}

				_disposed = true;
			}
		}

		/// <summary>
		/// Invokes the <see cref="PresentationReset"/> event.
		/// </summary>
		protected virtual void InvokePresentationReset()
		{
			EventHelper.RaiseEvent( _presentationReset, this, EventArgs.Empty );
		}

		/// <summary>
		/// Gets the weak property changed listeners.
		/// </summary>
		/// <value>
		/// The weak property changed listeners.
		/// </value>
		protected WeakPropertyChangedEventListeners WeakPropertyChangedListeners
		{
			get { return _propertyChangedListeners; }
		}

		/// <summary>
		/// Handles the <see cref="E:PixelsPerMMInput" /> event.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="args">The <see cref="PropertyChangedEventArgs" /> instance containing the event data.</param>
		private void PixelsPerMMInputHandler( object sender, PropertyChangedEventArgs args )
		{
			double value;
			// If no value is available, the change is ignored and the last density stays in place.
			if ( _pixelsPerMMInput.TryGetValue( out value ) )
			{
				OnPixelsPerMMChange( value );
			}
		}

		/// <summary>
		/// Invoked when presentation (or view size) has changed.
		/// </summary>
		private void OnViewPresentationReset( object sender, EventArgs args )
		{
			InvokePresentationReset();
		}

	}
}
