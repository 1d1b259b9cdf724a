#region Using Directives

using System.Collections.Generic;

#endregion

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Interface defining 2d view port view properties.
    /// </summary>
    public interface IViewStateViewport
    {
        #region Public Properties

        /// <summary>
        /// Amount to pan the image in the viewport, per each supported orientation.
        /// </summary>
        Dictionary<Orientation, Vector3> ImagePan { get; }

        /// <summary>
        /// Amount to rotate the image within the viewport, per each supported orientation.
        /// </summary>
        Dictionary<Orientation, double> ImageRotation { get; }

        /// <summary>
        /// Zoom data, per each supported orientation.
        /// </summary>
        Dictionary<Orientation, Zoom> Zoom { get; }

        #endregion
    }
}
