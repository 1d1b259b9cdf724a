/*
 * Cancels an annotation that is still being placed, by broadcasting a message that names no
 * annotation.
 */
using System;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Control.Tools
{
   public class DeleteIncompleteAnnotationTool : DeleteAnnotationTool
   {
      public DeleteIncompleteAnnotationTool(IAnnotationOverlayWidget widget,
                                            Func<MessageSource> messageSourceCreator) : base(widget, messageSourceCreator)
      {
      }

      protected override void DeleteAnnotation()
      {
         // Uses the widget's message source creator rather than this tool's own.
         MessageBroadcaster.Instance.Broadcast(new DeleteInProgressAnnotationMessage(Widget.MessageSourceCreator()));
      }
   }
}
