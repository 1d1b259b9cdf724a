/*
 * Bundles a view control with factory delegates for a message source and loopback and external
 * message receivers, plus volume properties and services, so callers get them from one object. The
 * Create methods only invoke the stored delegates, so each call returns whatever the supplied
 * factory produces, and nothing is cached. Disposing the wrapper disposes the held view control
 * once; later Dispose calls do nothing.
 */
using System;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.ViewControl;

namespace Valvaren.Hrs.Common.ViewControl
{
	public class PluggedViewControl : IDisposable
	{
		/// <summary>
		/// Set on the first dispose so that repeated Dispose calls skip disposing the view control
		/// again.
		/// </summary>
		private bool _disposed;

		private readonly Func<MessageSource> _createMessageSource;
		private readonly Func<MessageReceiver> _createAndAttachLoopbackMessageReceiver;
		private readonly Func<MessageReceiver> _createAndAttachExternalMessageReceiver;

		private readonly Policies.VolumePropertiesAndServices _volumePropertiesAndServices;

		private readonly IViewControl _viewControl;

		public PluggedViewControl(
			Func<MessageSource> createMessageSource,
			Func<MessageReceiver> createAndAttachLoopbackMessageReceiver,
			Func<MessageReceiver> createAndAttachExternalMessageReceiver,
			Policies.VolumePropertiesAndServices volumePropertiesAndServices,
			IViewControl viewControl
		)
		{
			_createMessageSource = createMessageSource;
			_createAndAttachLoopbackMessageReceiver = createAndAttachLoopbackMessageReceiver;
			_createAndAttachExternalMessageReceiver = createAndAttachExternalMessageReceiver;
			_volumePropertiesAndServices = volumePropertiesAndServices;
			_viewControl = viewControl;
		}

		/// <summary>
		/// Passes every argument unchanged to PluggedViewControl&lt;TViewControl&gt;; the
		/// constraint only admits IViewControl implementations.
		/// </summary>
		public static PluggedViewControl<TViewControl> Create<TViewControl>(
			Func<MessageSource> createMessageSource,
			Func<MessageReceiver> createAndAttachLoopbackMessageReceiver,
			Func<MessageReceiver> createAndAttachExternalMessageReceiver,
			Policies.VolumePropertiesAndServices volumePropertiesAndServices,
			TViewControl viewControl
		)
			where TViewControl : IViewControl
		{
			return new PluggedViewControl<TViewControl>(
				createMessageSource,
				createAndAttachLoopbackMessageReceiver,
				createAndAttachExternalMessageReceiver,
				volumePropertiesAndServices,
				viewControl
			);
		}

		public MessageSource CreateViewMessageSource()
		{
			return _createMessageSource();
		}

		/// <summary>
		/// Each call runs the factory again, so two calls can yield two attached receivers.
		/// </summary>
		public MessageReceiver CreateAndAttachLoopbackMessageReceiver()
		{
			return _createAndAttachLoopbackMessageReceiver();
		}

		public MessageReceiver CreateAndAttachExternalMessageReceiver()
		{
			return _createAndAttachExternalMessageReceiver();
		}

		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		public IViewControl ViewControl
		{
			get { return _viewControl; }
		}

		public Policies.VolumePropertiesAndServices VolumePropertiesAndServices
		{
			get { return _volumePropertiesAndServices; }
		}

		/// <summary>
		/// The view control is disposed only when disposing is true, as it is when called from
		/// Dispose; _disposed is set either way.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (!_disposed)
			{
				if (disposing)
				{
					_viewControl.Dispose();
				}

				_disposed = true;
			}
		}
	}
}
