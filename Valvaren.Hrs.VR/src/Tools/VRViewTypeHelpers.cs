/*
 * Builds message sources for VR views, deriving the view type from the context's current VR
 * display type.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.VR.Message;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.VR.Tools
{
	public static class VRViewTypeHelpers
	{
		#region Static Methods

		public static ViewType ViewTypeFromVRContext(IContextVR viewContext)
		{
			return VRDisplayViewTypes.GetViewType(viewContext.VRDisplayType.Value);
		}

		public static Func<MessageSource> CreateMessageSourceGenerator(IViewContextVR viewContext)
		{
			// Hands the single-context overload to MessageSource as the factory for this view
			// context.
			return MessageSource.CreateMessageSourceGenerator(viewContext, CreateMessageSource);
		}

		public static MessageSource CreateMessageSource(IViewContextVR viewContext)
		{
			// The same object serves as both the view context and the VR context.
			return CreateMessageSource(viewContext, viewContext);
		}

		public static MessageSource CreateMessageSource(IViewContext viewContext, IContextVR vrContext)
		{
			var viewType = ViewTypeFromVRContext(vrContext);
			return new MessageSource(viewContext, viewType);
		}

		#endregion
	}
}
