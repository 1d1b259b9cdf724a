using System;

namespace Valvaren.Hrs.DomainObjects.IP {
	/// <summary>
	/// BrightnessTableProvider: the brightness of every stored value of a volume under
	/// a LUT, linear over the LUT's window around its level (rescaled values), inverted for an
	/// inverted shape.
	/// </summary>
	public sealed partial class BrightnessTableProvider {
		public bool TryGetBrightnessTable(Lut lut, IVolume3d volume, byte[] brightnessTable) {
			if (lut == null || brightnessTable == null || lut.Window <= 0.0) {
				return false;
			}
			double slope = 1.0, intercept = 0.0;
			IImage image = volume == null ? null : volume.RefImage;
			IImageData imageData;
			if (image != null && image.TryGetImageDataAndLock(out imageData)) {
				slope = imageData.SlopeIntercept.Slope;
				intercept = imageData.SlopeIntercept.Intercept;
				IDisposable disposable = imageData as IDisposable;
				if (disposable != null) {
					disposable.Dispose();
				}
			}
			LutShapeDicomMonochrome monochrome = lut.Shape as LutShapeDicomMonochrome;
			bool inverted = monochrome != null && monochrome.Inverted;
			double bottom = lut.Level - lut.Window / 2.0;
			for (int stored = 0; stored < brightnessTable.Length; stored++) {
				double brightness = ((stored * slope + intercept) - bottom) / lut.Window;
				brightness = Math.Max(0.0, Math.Min(1.0, brightness));
				brightnessTable[stored] = (byte)Math.Round((inverted ? 1.0 - brightness : brightness) * 255.0);
			}
			return true;
		}
	}
}
