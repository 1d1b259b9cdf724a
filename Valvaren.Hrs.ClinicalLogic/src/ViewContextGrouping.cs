using System;
using System.Runtime.Serialization;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// Grouping for <see cref="IViewContext"/>.
    /// </summary>
    [DataContract(Name = "ViewContextGrouping", Namespace = "http://www.mig.synolin.com/Valvaren.Hrs/2009/08")]
    public class ViewContextGrouping
    {
        /// <summary>
        /// Only the view type is checked; the view context may be null and is stored as given.
        /// </summary>
        public ViewContextGrouping(Guid groupId, ViewType socketViewType, IViewContext viewContext)
        {
            // GroupId is a value type and is not checked, so an empty Guid is accepted.
            PreconditionHelper.CheckNotNull(socketViewType, "socketViewType");
            GroupId = groupId;
            SocketType = socketViewType;
            ViewContext = viewContext;
        }

        /// <summary>
        /// Gets the id of the group (e.g. the group for which the current socket is registered)
        /// </summary>
        [DataMember(Name = "GroupId")]
        public Guid GroupId { get; private set; }

        /// <summary>
        /// Gets the type of the socket.
        /// </summary>
        [DataMember(Name = "SocketType")]
        public ViewType SocketType { get; private set; }

        /// <summary>
        /// Gets the view context.
        /// </summary>
        [DataMember(Name = "ViewContext")]
        public IViewContext ViewContext { get; private set; }
    }
}
