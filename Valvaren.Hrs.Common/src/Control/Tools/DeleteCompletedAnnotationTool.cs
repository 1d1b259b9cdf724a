/*
 * Deletes a finished annotation by broadcasting a delete message that carries the widget's
 * annotation id.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
   public class DeleteCompletedAnnotationTool : DeleteAnnotationTool
   {
      public DeleteCompletedAnnotationTool(IAnnotationOverlayWidget widget,
                                           Func<MessageSource> messageSourceCreator) : base(widget, messageSourceCreator)
      {
      }

      protected override void DeleteAnnotation()
      {
         // Sent with this tool's message source.
         MessageBroadcaster.Instance.Broadcast(new DeleteAnnotationMessage(MessageSourceCreator(),
                                                                           AnnotationId));
      }
   }
}
