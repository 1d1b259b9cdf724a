using System.Linq;

using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Presentation;
using Valvaren.Hrs.Framework.Primitives.Presentation;

namespace Valvaren.Hrs.Mpr.Cache
{
    /// <summary>
    /// Stateless object for interacting with Iris ITextFont and ITextExtents services.
    /// Handles all the operations and patterns necessary for determining how large a text overlay graphic is and
    /// how it has been positioned for text anchoring purposes.
    /// </summary>
    public static class TextOverlayGraphicDimensionAndOffset
    {
        /// <summary>
        /// This sample has both a tall capital and a descender, so its rendered height serves as
        /// the tallest single line for the font.
        /// </summary>
        internal const string StringWithMaximumRenderedYExtents = "Wy";

        /// <summary>
        /// Create the states containing the graphic's height and offset.
        /// </summary>
        /// <param name="demographicsTextState">Demographics text present in the graphic.</param>
        /// <param name="fontInfoState">Font information that will be used to construct graphic elements.</param>
        /// <param name="textExtentsState">Source for rendered size of text.</param>
        /// <param name="graphicHeightAsMultipleOfLineHeight">Multiple to determine graphic height as a value proportional to the rendered size of one line.</param>
        /// <param name="marginAsMultipleOfLineHeight">Margin above bottom of graphic for fonts and their shadows to appear properly.</param>
        /// <param name="graphicHeightInPixelsState">Resulting graphic height given the input conditions.</param>
        /// <param name="yOffsetInPixelsFromCornerState">Resulting offset from the corner of the composite annotation the graphic must be in order for it to anchor text properly.</param>
        public static void CreateGraphicHeightAndOffsetStates( IReadOnlyState<string> demographicsTextState,
                                                               IReadOnlyState<FontInfo> fontInfoState,
                                                               IReadOnlyState<ITextExtents> textExtentsState,
                                                               double graphicHeightAsMultipleOfLineHeight,
                                                               double marginAsMultipleOfLineHeight,
                                                               out IReadOnlyState<double> graphicHeightInPixelsState,
                                                               out IReadOnlyState<double> yOffsetInPixelsFromCornerState )
        {
            var textHeightInPixelsState = CreateTextHeightInPixelsState( demographicsTextState, textExtentsState, fontInfoState );
            IReadOnlyState<double> maximumLineHeightState = MaximumLineHeight( textExtentsState, fontInfoState );

            // Offset equals the margin in line heights plus the full text height; for example a 14
            // pixel line, margin 0.5 and 42 pixels of text give 49 pixels.
            yOffsetInPixelsFromCornerState = DelegateDerivedState.Create( maximumLineHeightState,
                                                                          textHeightInPixelsState,
                                                                          ( maximumLineHeightInPixels, demographicsTextHeightInPixels ) =>
                                                                          maximumLineHeightInPixels * marginAsMultipleOfLineHeight + demographicsTextHeightInPixels );

            // Graphic height depends only on the font's line height, not on the text, so it stays
            // fixed as the text changes.
            graphicHeightInPixelsState = maximumLineHeightState.Derived( ( maximumLineHeightInPixels ) => maximumLineHeightInPixels * graphicHeightAsMultipleOfLineHeight );
        }

        /// <summary>
        /// Get the value for maximum line height in pixels.  This value can be used for
        /// consistent margins all around a group of annotations and text.
        /// </summary>
        /// <param name="textExtentsState">Source for rendered size of text.</param>
        /// <param name="fontInfoState">Font information that will be used to construct graphic elements.</param>
        /// <returns>Maximum line height in pixels.</returns>
        public static IReadOnlyState<double> MaximumLineHeight( IReadOnlyState<ITextExtents> textExtentsState,
                                                                IReadOnlyState<FontInfo> fontInfoState )
        {
            // Measuring a fixed sample string makes the line height depend only on font and
            // extents, not on the text shown.
            return CreateTextHeightInPixelsState( ConstantState.Create( StringWithMaximumRenderedYExtents ), textExtentsState, fontInfoState );
        }

        /// <summary>
        /// Get the height resulting from rendered text of the given string and font information.
        /// </summary>
        /// <param name="textState">Text we want to obtain height of.</param>
        /// <param name="textExtentsState">Source for rendered size of text</param>
        /// <param name="fontInfoState">Font information that will be used to construct graphic elements.</param>
        /// <returns>Height of the rendered text in pixels.</returns>
        private static IDerivedState<double> CreateTextHeightInPixelsState( IReadOnlyState<string> textState,
                                                                            IReadOnlyState<ITextExtents> textExtentsState,
                                                                            IReadOnlyState<FontInfo> fontInfoState )
        {
            var renderedTextSizeState = new RenderedTextSize( textState, fontInfoState, textExtentsState );
            return renderedTextSizeState.Derived( ( Size2 size2 ) => size2.Height );
        }    
    }
}
