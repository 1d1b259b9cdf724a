using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Primitives.Presentation;
using Valvaren.Hrs.Framework.Presentation;
using System;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// A simple derived state to compute annotation font info.
    /// </summary>
    public class DerivedAnnotationFontInfo : SimpleDerivedStateCache<FontInfo>
    {
        private IReadOnlyState<Annotation> _annotation;

        /// <summary>
        /// Constructor for DerivedAnnotationFontInfo. Accepts input state.
        /// Accepted inputs state:
        /// <param name="annotation">The Application's annotation</param>
        /// </summary>
        public DerivedAnnotationFontInfo(IReadOnlyState<Annotation> annotation)
        {
            if (annotation == null)
            {
                throw new ArgumentNullException("annotation");
            }

            _annotation = annotation;
            AcceptInput("Annotation", _annotation);
        }

        /// <summary>
        /// Computes the font info from the default annotation font info and the given font size.
        /// </summary>
        public static FontInfo ComputeFontInfo(double fontSize)
        {
            // Only the size comes from the caller; culture, flow direction, typeface and alignment
            // always come from the default annotation font.
            FontInfo defaultFontInfo = HrsFontInfos.DefaultAnnotation;
            FontInfo newFontInfo = new FontInfo(defaultFontInfo.Culture,
                                                   defaultFontInfo.FlowDirection,
                                                   defaultFontInfo.Typeface,
                                                   fontSize,
                                                   defaultFontInfo.TextAlignment);
            return newFontInfo;
        }

        /// <summary>
        /// Performs the font info computation.
        /// </summary>
        protected override FontInfo DoComputation()
        {
            // Recomputed whenever the annotation state changes, even if only another property than
            // the font size changed.
            return ComputeFontInfo(_annotation.Value.FontSize);
        }
    }
}
