#region Using Directives

using System.Collections.Generic;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Control;

#endregion

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Tool that allows moveable handle to be moved to new location
    /// Accessing to points per handle
    /// </summary>
    public interface IMoveAnnotationHandleTool : ITool
    {
        #region Public Methods

        /// <summary>
        /// Moves the handle to a new location.
        /// </summary>
        /// <param name="newHandleLocation"></param>
        void MoveHandleTo(Vector2 newHandleLocation);

        #endregion

        #region Public Properties

        /// <summary>
        /// Current handle identifier.
        /// </summary>
        int HandleId { get; set; }

        /// <summary>
        /// Widget associated with a handle.
        /// </summary>
        IAnnotationOverlayWidget Widget { get; set; }
        
        /// <summary>
        /// Points of moveable handles.
        /// </summary>
        IReadOnlyState<Dictionary<int, Vector3>> HandlesInView { get; set; }

        #endregion
    }
}
