using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects.Dicom;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Services;
using System.Drawing.Imaging;
using System.ServiceModel;

namespace Valvaren.Hrs.VR.ViewControl
{
    /// <summary>
    /// Defines a class for exporting secondary capture images
    /// </summary>
    public abstract class SecondaryCaptureExporter
    {
        /// <summary>
        /// Construction only stores the states; they are read when an export runs, so the latest
        /// size and scale are used.
        /// </summary>
        protected SecondaryCaptureExporter(IEnumerable<Overlay> overlays, IReadOnlyState<IntegerSize2> secondaryCaptureSize, IReadOnlyState<double> pixelsPerMM)
        {
            Overlays = overlays;
            SecondaryCaptureSize = secondaryCaptureSize;
            PixelsPerMM = pixelsPerMM;
        }

        public abstract bool PrepareViewDataForImageCreation(Payload payload, EndpointAddress10 callbackAddress);

        /// <summary>
        /// Renders the overlays to transparent bitmap.
        /// </summary>
        /// <returns>The byte array that has the overlays rendered on to a transparent bitmap in RGBA format</returns>
        protected byte[] RenderOverlaysToTransparentBitmap()
        {
            // The size is read once, so the buffer, the draw context and the stride below all use
            // the same dimensions even if the state changes meanwhile.
            var imageSize = SecondaryCaptureSize.Value;
            // image in RGBA format
            var stride = Framework.Presentation.PixelFormatExtensions.GetDWordAlignedStride(PixelFormat.Format32bppArgb, imageSize.Width);

            SharedCanvasDrawContextFactory drawContextFactory;
            ImmutableCollection<IDrawList> drawLists;
            byte[] outputBuffer;
            // The buffer holds 32-bit ARGB rows padded to a DWORD boundary. For example, a width
            // of 100 gives a 400-byte stride, and a height of 50 gives a 20000-byte buffer.
            using (var drawBuffer = new MemoryBuffer<byte>(stride * imageSize.Height))
            {
                drawContextFactory = new SharedCanvasDrawContextFactory(drawBuffer, imageSize, PixelFormat.Format32bppArgb, PixelsPerMM.Value);
                using (var drawContext = drawContextFactory.CreateGdiDrawContext())
                {
                    // render overlays to bitmap
                    foreach (var overlay in Overlays)
                    {
                        // An overlay that has no value contributes no draw lists and is skipped.
                        if (!overlay.TryGetValue(out drawLists))
                        {
                            continue;
                        }
                        foreach (var drawList in drawLists)
                        {
                            DrawListProcessor.Draw(drawList, drawContext);
                        }
                    }
                }
                // The byte array is taken before the buffer is disposed, because the buffer cannot
                // be read after the using block ends.
                outputBuffer = drawBuffer.ByteArray;
            }
            return outputBuffer;
        }

        /// <summary>
        /// Gets the collection of overlays that need to be drawn onto the secondary capture image.
        /// </summary>
        protected IEnumerable<Overlay> Overlays { get; private set; }

        /// <summary>
        /// Gets the secondary capture size.
        /// </summary>
        protected IReadOnlyState<IntegerSize2> SecondaryCaptureSize { get; private set; }

        /// <summary>
        /// Gets the pixels per mm.
        /// </summary>
        protected IReadOnlyState<double> PixelsPerMM { get; private set; }
    }

    /// <summary>
    /// Class to create draw contexts draw into shared canvases.
    /// </summary>
    public class SharedCanvasDrawContextFactory
    {
        private readonly MemoryBuffer<byte> _canvas;
        private readonly IntegerSize2 _size;
        private readonly PixelFormat _pixelFormat;
        private readonly double _pixelsPerMM;

        /// <summary>
        /// Initializes a new instance of the <see cref="SharedCanvasDrawContextFactory"/> class.
        /// </summary>
        /// <param name="canvas">The canvas.</param>
        /// <param name="size">The size.</param>
        /// <param name="pixelFormat">The pixel format.</param>
        /// <param name="pixelsPerMM">The pixels per mm.</param>
        public SharedCanvasDrawContextFactory(MemoryBuffer<byte> canvas, IntegerSize2 size, PixelFormat pixelFormat, double pixelsPerMM)
        {
            _canvas = canvas;
            _size = size;
            _pixelFormat = pixelFormat;
            _pixelsPerMM = pixelsPerMM;
        }

        /// <summary>
        /// Creates a new gdi draw context.
        /// </summary>
        /// <returns>The draw context.</returns>
        public DrawContext CreateGdiDrawContext()
        {
            // The context draws straight into the shared buffer's memory through its pointer, so
            // the buffer must outlive every context created here. The stride must match the one
            // used to size the buffer.
            return new DrawContext(_canvas.Pointer,
                _size.Width, _size.Height, 
                _pixelFormat.GetDWordAlignedStride(_size.Width), 
                _pixelFormat, _pixelsPerMM);
        }
    }
}
