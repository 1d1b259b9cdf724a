/*
 * Immutable message that carries its sender and an optional override for the clipped volume bounds
 * visibility.
 */
using System;
using Valvaren.Hrs.Framework.Message;

namespace Valvaren.Hrs.Common.Message
{
   public class ChangeModeRequestedClippedVolumeBoundsVisibilityMessage : IMainMessage
   {
      public MessageSource Source { get; private set; }
      /// <summary>
      /// Null means no override is given. The constructor stores true, false or null as received,
      /// without checks.
      /// </summary>
      public bool? OverrideValue { get; private set; }

      public ChangeModeRequestedClippedVolumeBoundsVisibilityMessage(MessageSource source, bool? overrideValue)
      {
         if (source == null) { throw new ArgumentNullException("source"); }

         Source = source;
         OverrideValue = overrideValue;
      }
   }
}
