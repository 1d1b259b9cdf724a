/*
 * Its desired size is the Source image's own Width and Height, and it renders the image at that
 * same size. availableSize is ignored, and a null Source measures as zero and draws nothing.
 */
using System.Windows;
using System.Windows.Media;

namespace Valvaren.Hrs.Framework.Presentation
{
    /// <summary>
    /// A light element that draws one bitmap at its top-left corner, unscaled.
    /// </summary>
    public class BitmapHost : FrameworkElement
    {
        /// <summary>
        /// With AffectsMeasure and AffectsRender, setting Source runs MeasureOverride and OnRender
        /// again, so the size and picture follow the new image.
        /// </summary>
        public static readonly DependencyProperty SourceProperty = DependencyProperty.Register(
            "Source", typeof(ImageSource), typeof(BitmapHost),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.AffectsRender | FrameworkPropertyMetadataOptions.AffectsMeasure));

        public ImageSource Source
        {
            get { return (ImageSource)GetValue(SourceProperty); }
            set { SetValue(SourceProperty, value); }
        }

        protected override Size MeasureOverride(Size availableSize)
        {
            ImageSource source = Source;
            return source == null ? new Size() : new Size(source.Width, source.Height);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            ImageSource source = Source;
            if (source != null)
                drawingContext.DrawImage(source, new Rect(0, 0, source.Width, source.Height));
        }
    }
}
