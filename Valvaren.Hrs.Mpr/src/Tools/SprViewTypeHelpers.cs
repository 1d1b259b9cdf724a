/*
 * Builds message sources for SPR views the same way as the MPR helpers, but with a fixed view
 * type. ViewTypeFromSprContext returns ViewTypes.Spr without reading its argument, so every source
 * from CreateMessageSource or from the generator carries that type.
 */
using Valvaren.Hrs.Framework.Common;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;

namespace Valvaren.Hrs.Mpr.Tools
{
    public static class SprViewTypeHelpers
    {
        public static ViewType ViewTypeFromSprContext(IContextSpr viewContext)
        {
            return ViewTypes.Spr;
        }

        public static Func<MessageSource> CreateMessageSourceGenerator(IViewContextSpr viewContext)
        {
            return MessageSource.CreateMessageSourceGenerator(viewContext, CreateMessageSource);
        }

        public static MessageSource CreateMessageSource(IViewContextSpr viewContext)
        {
            return CreateMessageSource(viewContext, viewContext);
        }

        private static MessageSource CreateMessageSource(IViewContext viewContext, IContextSpr sprContext)
        {
            return new MessageSource(viewContext, ViewTypeFromSprContext(sprContext));
        }
    }
}
