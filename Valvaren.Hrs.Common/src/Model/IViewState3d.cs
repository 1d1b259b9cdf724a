#region Using Directives

using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;

#endregion

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Interface defining 3d view state properties.
    /// </summary>
    public interface IViewState3d
    {
        #region Public Properties

        /// <summary>
        /// Patient-to-view space orientation of the view.
        /// </summary>
        Matrix44 PatientOrientation { get; }

        /// <summary>
        /// Point of interest in patient space about which the data is being viewed.
        /// </summary>
        Vector3 PointOfInterest { get; }

        /// <summary>
        /// Viewpoint, per each supported orientation.
        /// </summary>
        Dictionary<Orientation, Vector3> Viewpoint { get; }

        #endregion
    }
}
