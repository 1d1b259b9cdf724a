using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Cache;
using System;
using System.Windows.Media;

namespace Valvaren.Hrs.Common.Cache
{
    /// <summary>
    /// A simple derived state to compute annotation brush
    /// </summary>
    public class DerivedAnnotationBrush : SimpleDerivedStateCache<Brush>
    {
        private IReadOnlyState<Annotation> _annotation;

        /// <summary>
        /// Constructor for DerivedAnnotationBrush.  Accepts input state.
        /// Accepted inputs state:
        /// <param name="annotation">The Application's annotation</param>
        /// </summary>
        public DerivedAnnotationBrush(IReadOnlyState<Annotation> annotation)
        {
            if (annotation == null)
            {
                throw new ArgumentNullException("annotation");
            }

            _annotation = annotation;
            AcceptInput("Annotation", _annotation);
        }

        /// <summary>
        /// Performs the brush computation.
        /// </summary>
        protected override Brush DoComputation()
        {
            // A null annotation in the input state would throw here; the brush colour always
            // follows the annotation foreground.
            var brush = new SolidColorBrush(_annotation.Value.Foreground);
            // Freezing makes the brush immutable, so it can be shared across threads and bindings
            // without change notifications.
            brush.Freeze();
            return brush;
        }
    }
}
