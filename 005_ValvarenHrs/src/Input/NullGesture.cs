using System.Windows.Input;

namespace Valvaren.Hrs.Input
{
    /// <summary>
    /// Default gesture used in InputBindings
    /// </summary>
    public class NullGesture : InputGesture
    {
        /// <summary>
        /// Default constructor
        /// </summary>
        public NullGesture()
        {
        }

        /// <summary>
        /// Determines whether a gesture matches the requried state
        /// </summary>
        /// <param name="targetElement">The perspective element</param>
        /// <param name="inputEventArgs">The event to evaluate</param>
        /// <returns>false</returns>
        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            // Never matches, so an InputBinding holding this gesture is never triggered by
            // keyboard or mouse input.
            return false;
        }
    }
}
