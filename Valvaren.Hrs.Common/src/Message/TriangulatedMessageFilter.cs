using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using System;

namespace Valvaren.Hrs.Common.Message
{
    /// <summary>
    /// class that models an triangulated message filter
    /// </summary>
    public class TriangulatedMessageFilter : IMessageFilter
    {
        private IReadOnlyState<bool> _triangulationMode;

        /// <summary>
        /// constructor
        /// </summary>
        /// <exception cref="ArgumentNullException">the triangulationMode argument is null</exception>
        public TriangulatedMessageFilter(IReadOnlyState<bool> triangulationMode)
        {
            if (triangulationMode == null)
                throw new ArgumentNullException("triangulationMode");

            _triangulationMode = triangulationMode;
        }

        #region IMessageFilter Members

        /// <summary>
        /// see <see cref="IMessageFilter.AcceptMessage(MessageSource)"/>
        /// </summary>
        public bool AcceptMessage(MessageSource source)
        {
            // The source is ignored; every message passes while triangulation mode is on and none
            // while it is off.
            return _triangulationMode.Value;
        }

        #endregion IMessageFilter Members
    }
}
