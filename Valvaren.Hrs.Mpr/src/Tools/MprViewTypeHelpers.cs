/*
 * Maps an MPR context to the view type of its current primary orientation and builds message
 * sources tagged with that view type. The public CreateMessageSource passes one IViewContextMpr as
 * both the view context and the MPR context, and the generator is built around that same method,
 * so every source it yields takes the same path.
 */
using Valvaren.Hrs.Framework.Common;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;

namespace Valvaren.Hrs.Mpr.Tools
{
    public static class MprViewTypeHelpers
    {
        public static ViewType ViewTypeFromMprContext(IContextMpr viewContext)
        {
            PreconditionHelper.CheckNotNull(viewContext,"viewContext");
            // The orientation is read on each call, so the view type follows the orientation in
            // force when a source is created.
            return MprOrientationViewTypes.GetViewType(viewContext.PrimaryOrientation.Value);
        }

        public static Func<MessageSource> CreateMessageSourceGenerator(IViewContextMpr viewContext)
        {
            return MessageSource.CreateMessageSourceGenerator(viewContext, CreateMessageSource);
        }

        public static MessageSource CreateMessageSource(IViewContextMpr viewContext)
        {
            return CreateMessageSource(viewContext, viewContext);
        }

        private static MessageSource CreateMessageSource(IViewContext viewContext, IContextMpr mprContext)
        {
            return new MessageSource(viewContext, ViewTypeFromMprContext(mprContext));
        }
    }
}
