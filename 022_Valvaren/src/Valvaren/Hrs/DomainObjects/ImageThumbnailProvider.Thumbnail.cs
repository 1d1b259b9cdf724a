using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.DomainObjects {
	/// <summary>
	/// ImageThumbnailProvider: one per image (from the cache), it listens to the
	/// image's load events and makes the thumbnail from the loaded pixels under the default LUT.
	/// </summary>
	partial class ImageThumbnailProvider {
		private const int ThumbnailSize = 64;

		static ImageThumbnailProvider() {
			_map = new KeyedObjectCache(CreateThumbnail);
			_OnImageLoaded = item => item.OnImageLoaded();
		}

		private ImageThumbnailProvider(Image image) {
			_image = image;
			_jitLoader = new msclr.com.JitSessionComPtr();
			unsafe {
				_GUID clsid = default(_GUID);
				_jitLoader.CreateInstance(&clsid);
			}
			_eventListener = new ImageEventListener2();
			_eventListener.StartListening(this, image.ComImage);
		}

		/// <summary>A gray thumbnail of at most ThumbnailSize pixels a side, sampled from the stored values.</summary>
		private unsafe bool TryGenerateThumbnail(ref ImageSource thumbnail) {
			ushort[] values;
			int bitsStored;
			IPP.IRenterixIPData* data = (IPP.IRenterixIPData*)_image.ComImage.GetInterface();
			try {
				data->GetValues(out values, out bitsStored);
			} finally {
				SAL.ComObject.Release(data);
			}
			int columns = _image.SizeInPixels.Width, rows = _image.SizeInPixels.Height;
			if (values.Length < columns * rows || columns == 0 || rows == 0) {
				return false;
			}
			int step = Math.Max(1, Math.Max(columns, rows) / ThumbnailSize);
			int width = columns / step, height = rows / step;
			Lut lut = _image.DefaultLut;
			double bottom = lut.Level - lut.Window / 2.0;
			byte[] pixels = new byte[width * height];
			for (int y = 0; y < height; y++) {
				for (int x = 0; x < width; x++) {
					double brightness = (values[y * step * columns + x * step] - bottom) / Math.Max(1.0, lut.Window);
					pixels[y * width + x] = (byte)(Math.Max(0.0, Math.Min(1.0, brightness)) * 255.0);
				}
			}
			BitmapSource bitmap = BitmapSource.Create(width, height, 96, 96, PixelFormats.Gray8, null, pixels, width);
			bitmap.Freeze();
			thumbnail = bitmap;
			return true;
		}
	}
}
