/*
 * Immutable message that carries whether the clipped volume bounds should be visible, together
 * with the source that sent it. The constructor rejects a null source.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public class ChangeClippedVolumeBoundsVisibilityMessage : IMainMessage
   {
      public MessageSource Source { get; private set; }
      public bool Visible { get; private set; }

      public ChangeClippedVolumeBoundsVisibilityMessage(MessageSource source, bool visible)
      {
         if (source == null) { throw new ArgumentNullException("source"); }

         Source = source;
         Visible = visible;
      }
   }
}
