/*
 * Wraps an image held by the DO server. The constructor reads the geometry, information,
 * acquisition values and optional frame of reference once, then starts the event listener. The
 * DICOM LUTs and the default LUT are built on request and kept in fields. A deletion-mark change
 * is read from the server and its handler is posted to the dispatcher that built the image. Flag,
 * mark, attribute and MG anatomy calls go straight to the server and succeed when the returned
 * HRESULT is not negative; image data is returned only once loaded, and loading is otherwise
 * started by a single ImageLoader.
 */
namespace Valvaren.Hrs.DomainObjects
{
    using global::System;
    using global::System.Collections.Generic;
    using global::System.Windows.Threading;
    using global::Valvaren.Hrs.CliUtils;
    using global::Valvaren.Hrs.DomainObjects.Dicom;
    using global::Valvaren.Hrs.DomainObjects.IP;
    using global::msclr._detail;
    using global::msclr.com;
    using IntegerSize2 = global::Ok.Primitives.IntegerSize2;

    /// <summary>
    /// Image: its construction from the image of the DO server (geometry, acquisition
    /// and display values), its DICOM LUTs, and the IImage members that go to the server.
    /// </summary>
    public sealed partial class Image
    {
        /// <summary>
        /// The logger and the posted delegate are created once per type, so every BeginInvoke
        /// reuses the same delegate instance.
        /// </summary>
        static Image()
        {
            _log = log4net.LogManager.GetLogger(typeof(Image));
            _MarkedForDeletionChange = image => image.MarkedForDeletionChange();
        }

        /// <summary>
        /// The dispatcher of the constructing thread is captured here; later change handlers are
        /// posted to it.
        /// </summary>
        internal unsafe Image(ImageId id, ComImageHandle image, Study study)
        {
            _id = id;
            _image = image;
            _dispatcher = Dispatcher.CurrentDispatcher;
            using (ImageHandle handle = new ImageHandle(image.GetInterface()))
            {
                double[] position, row, column;
                int columns, rows;
                double spacingX, spacingY;
                // Position, row and column come back as three-element arrays; spacingX is the step
                // between columns and spacingY the step between rows.
                handle.op_MemberSelection()->GetGeometry(out position, out row, out column, out columns, out rows, out spacingX, out spacingY);
                _position = new Vector3(position[0], position[1], position[2]);
                _rowOrientation = new Vector3(row[0], row[1], row[2]);
                _columnOrientation = new Vector3(column[0], column[1], column[2]);
                // The normal is row × column, so swapping the operands would flip its sign and the
                // sign of _locationAlongNormal.
                _normal = _rowOrientation.CrossProduct(_columnOrientation);
                _sizeInPixels = new IntegerSize2(columns, rows);
                _pixelSize = new Size2(spacingX, spacingY);
                // The physical size is pixel count times spacing: for example, 512 columns at 0.5
                // spacing give a width of 256.
                _size = new Size2(columns * spacingX, rows * spacingY);
                // The center lies half the image's width along the rows and half its height along
                // the columns from the first pixel.
                _center = _position + _rowOrientation.ScalarMultiply(_size.Width / 2) + _columnOrientation.ScalarMultiply(_size.Height / 2);
                // This is the image's offset along its own normal: with normal (0,0,1) and
                // position (10,20,-50), it is -50.
                _locationAlongNormal = _position.DotProduct(_normal);
                string photometricInterpretation;
                handle.op_MemberSelection()->GetInformation(out _modality, out _imageNumber, out photometricInterpretation);
                // Any interpretation other than MONOCHROME1 or RGB, including null, is treated as
                // Monochrome2.
                _photometricInterpretation = photometricInterpretation == "MONOCHROME1" ? PhotometricInterpretation.Monochrome1
                    : photometricInterpretation == "RGB" ? PhotometricInterpretation.Rgb : PhotometricInterpretation.Monochrome2;
                handle.op_MemberSelection()->GetAcquisition(out _echoTime, out _repTime, out _tubeVoltage, out _tubeCurrent, out _imageDateTime, out _patientPosition, out _compression);
                DO.IMcKDOFrameOfReference* frameOfReference;
                // A frame of reference is optional; on a failing HRESULT _frameOfReference stays
                // unset. FromComPtr releases the pointer's reference.
                if (handle.op_MemberSelection()->GetFrameOfReference(&frameOfReference) >= 0)
                {
                    _frameOfReference = DomainObjects.FrameOfReference.FromComPtr(frameOfReference);
                }
            }
            _eventListener = new ImageEventListener();
            // The listener starts only after every field above is set.
            _eventListener.StartListening(this, _image);
        }

        /// <summary>The image's DICOM LUTs: one per window the server holds, named by its explanation.</summary>
        private unsafe IList<Lut> GetDicomLuts()
        {
            double[] windows, levels;
            string[] explanations;
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                handle.op_MemberSelection()->GetWindows(out windows, out levels, out explanations);
            }
            List<Lut> luts = new List<Lut>();
            // The loop count follows the windows; explanations may be shorter, so for example a
            // third window with no explanation is named "Dicom3".
            for (int i = 0; i < windows.Length; i++)
            {
                string name = i < explanations.Length && !string.IsNullOrEmpty(explanations[i]) ? explanations[i] : "Dicom" + (i + 1);
                // Monochrome1 images get an inverted shape, so higher values show darker.
                luts.Add(new Lut(windows[i], levels[i], name, new LutShapeDicomMonochrome(_photometricInterpretation == PhotometricInterpretation.Monochrome1), LutType.Dicom));
            }
            _dicomLuts = luts;
            return luts;
        }

        /// <summary>
        /// The first DICOM LUT; without one, a LUT over the stored pixel range (its width the
        /// range, its level the middle); without loaded pixels, the default LUT.
        /// </summary>
        private unsafe Lut GetDefaultLut()
        {
            IList<Lut> dicomLuts = DicomLuts;
            // A DICOM LUT is always preferred over the full-range LUT.
            if (dicomLuts.Count > 0)
            {
                _defaultLut = dicomLuts[0];
                _defaultLutDescription = dicomLuts[0].Name;
                return _defaultLut;
            }
            double minimum, maximum;
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                if (handle.op_MemberSelection()->GetPixelRange(out minimum, out maximum) < 0)
                {
                    // On failure a new default Lut is returned without setting _defaultLut, so a
                    // later call asks the server again.
                    return new Lut();
                }
            }
            _defaultLutDescription = "Full range";
            // For a range of 0 to 4095, this gives window 4095 and level 2047.5; when minimum
            // equals maximum, the window is clamped to 1.
            _defaultLut = new Lut(Math.Max(1.0, maximum - minimum), (maximum + minimum) / 2, _defaultLutDescription, new LutShapeDicomMonochrome(_photometricInterpretation == PhotometricInterpretation.Monochrome1), LutType.Custom);
            return _defaultLut;
        }

        internal void ImageDeleteChanged()
        {
            // This starts from the cached mark and is overwritten by the server's value.
            bool marked = _markedForDeletion;
            unsafe
            {
                using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
                {
                    marked = SAL.ComObject.Server<DO.ImageObject>(handle.op_MemberSelection()).MarkedForDeletion;
                }
            }
            _markedForDeletion = marked;
            // The change handler runs on the image's dispatcher, not on the thread that called
            // this method.
            _dispatcher.BeginInvoke(DispatcherPriority.Normal, _MarkedForDeletionChange, this);
        }

        public unsafe bool FlagImage(bool flag)
        {
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                // A non-negative HRESULT counts as success; the same rule holds for the two
                // methods below.
                return handle.op_MemberSelection()->SetFlag(flag) >= 0;
            }
        }

        public unsafe bool MarkImageForDeletion(bool mark)
        {
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                return handle.op_MemberSelection()->MarkForDeletion(mark) >= 0;
            }
        }

        public unsafe bool TryGetDicomAttribute(DicomAttributeType attributeType, out byte[] attributeValue)
        {
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                return handle.op_MemberSelection()->GetAttribute((int)attributeType, out attributeValue) >= 0;
            }
        }

        public unsafe bool TryGetMGAnatomy(out Bounds2 anatomy)
        {
            double[] bounds;
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                if (handle.op_MemberSelection()->GetMGAnatomy(out bounds) < 0)
                {
                    anatomy = default(Bounds2);
                    return false;
                }
            }
            // Bounds come as left, top, right, bottom: (10,20,110,220) gives a corner at (10,20)
            // and a size of 100 by 200.
            anatomy = new Bounds2(new Vector2(bounds[0], bounds[1]), new Size2(bounds[2] - bounds[0], bounds[3] - bounds[1]));
            return true;
        }

        /// <summary>
        /// The image's data once it is loaded; until then the loading starts (once) and the image
        /// reports ImageData changed when it is there.
        /// </summary>
        public unsafe bool TryGetImageDataAndLock(out IImageData imageData)
        {
            bool loaded;
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                handle.op_MemberSelection()->GetLoaded(out loaded);
            }
            if (!loaded)
            {
                // Only one loader is created per image; later calls while loading return false
                // without starting another.
                if (_imageLoader == null)
                {
                    _imageLoader = new ImageLoader(this);
                    // The handler is subscribed before loading starts, so a completion raised
                    // during InitiateImageLoading is not missed.
                    _imageLoader.ImageLoaded += new Action(OnImageLoaded);
                    _imageLoader.InitiateImageLoading();
                }
                // Callers get null and false until the loaded event has fired.
                imageData = null;
                return false;
            }
            using (ImageHandle handle = new ImageHandle(_image.GetInterface()))
            {
                // The image data's wrapper takes a reference of its own; this one is released here.
                imageData = new ImageData(new IPDataComPtr((IPP.IRenterixIPData*)handle.op_MemberSelection()));
            }
            return true;
        }

        public bool TryGetInitialPresentation(out IInitialPresentation initialPresentation)
        {
            // Each call builds a new InitialPresentation, and this never fails.
            initialPresentation = new InitialPresentation(this);
            return true;
        }
    }
}
