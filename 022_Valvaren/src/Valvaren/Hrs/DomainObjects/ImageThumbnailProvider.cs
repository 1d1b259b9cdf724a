/*
 * Supplies a WPF thumbnail for an Image, with providers looked up by image id in a shared keyed
 * cache. ImageLoaded queues the static delegate on the image's dispatcher at background priority.
 * OnImageLoaded builds the thumbnail once and then raises PropertyChanged for Thumbnail. Disposal
 * tears down the event listener and then the JIT loader.
 */
using System;
using System.ComponentModel;
using log4net;
using Valvaren.Hrs.CliUtils;



namespace Valvaren.Hrs.DomainObjects {
	partial class ImageThumbnailProvider : INotifyPropertyChanged, IDisposable {

		public virtual event PropertyChangedEventHandler PropertyChanged;

		private static KeyedObjectCache _map;

		private Image _image;
		private System.Windows.Media.ImageSource _thumbnail;

		private readonly msclr.com.JitSessionComPtr _jitLoader;
		private readonly ImageEventListener2 _eventListener;

		private delegate void OnImageLoadedDelegate(ImageThumbnailProvider item);
		private static OnImageLoadedDelegate _OnImageLoaded;

		/// <summary>
		/// The cache is keyed by image.Id, and the image is passed along as an extra parameter.
		/// </summary>
		public static bool ForImage(Image image, out ImageThumbnailProvider thumbnail) {
			return _map.FromKey(image.Id, out thumbnail, image);
		}

		public void ImageLoaded() {
			_image.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Background, _OnImageLoaded, this);
		}

		/// <summary>
		/// Casts the first extra parameter to Image, which is what ForImage supplies; an empty
		/// array or a non-Image value throws.
		/// </summary>
		static ImageThumbnailProvider CreateThumbnail(ImageId imageId, params object[] @params) {
			return new ImageThumbnailProvider((Image)@params[0]);
		}

		void ImagePropertyChanged(object sender, PropertyChangedEventArgs ea) {
		}

		/// <summary>
		/// The null check stops a second generation once a thumbnail exists. The handler is copied
		/// to a local so that an unsubscribe between the check and the call cannot cause a null
		/// invocation.
		/// </summary>
		void OnImageLoaded() {
			if (null == _thumbnail)
				if (TryGenerateThumbnail(ref _thumbnail)) {
					PropertyChangedEventHandler handler = PropertyChanged;
					if (null != handler)
						handler(this, new PropertyChangedEventArgs("Thumbnail"));
				}
		}

		public void NoOp() {
		}

		public System.Windows.Media.ImageSource Thumbnail {
			get {
				// Throws unless the caller is on the image's dispatcher thread.
				_image.Dispatcher.VerifyAccess();
				return _thumbnail;
			}
		}

		#region IDisposable Members

		/// <summary>
		/// The finally disposes the JIT loader even if disposing the listener throws.
		/// </summary>
		protected virtual void Dispose(bool disposing) {
			if (disposing) {
				try {
					_eventListener.Dispose();
				} finally {
					_jitLoader.Dispose();
				}
				return;
			}
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		#endregion
	}
}
