namespace Valvaren.Hrs.DomainObjects.IP {
	/// <summary>
	/// InitialPresentation: built for an image, it takes the image's first DICOM LUT
	/// as the one to show first when the image has one.
	/// </summary>
	public sealed partial class InitialPresentation {
		internal unsafe InitialPresentation(IImage image) {
			_image = image;
			_ippCollection = new msclr.com.IPPCollection(null);
			_options = string.Empty;
			_hasDicomLut = image.DicomLuts.Count > 0;
			_dicomLutIndex = _hasDicomLut ? 0 : -1;
		}
	}
}
