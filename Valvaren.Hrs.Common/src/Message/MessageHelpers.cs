/*
 * Helpers that broadcast a request message and read back response extensions attached to it. A
 * temporary receiver handles the request type and captures a value. GetResponseValue is a
 * single-answer wrapper over GetResponseValues.
 */
using System;
using System.Linq;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Message
{
   public static class MessageHelpers
   {
      public static TReturn GetResponseValue<TRequest, TResponse, TReturn>(Func<TRequest> requestFactory, Func<TResponse, TReturn> valueFactory)
         where TRequest : class, IMainMessage
         where TResponse : class, IMessageExtension
      {
         if (requestFactory == null) { throw new ArgumentNullException("requestFactory"); }
         if (valueFactory == null) { throw new ArgumentNullException("valueFactory"); }

         // The inner callback runs only for non-empty matches. So SingleOrDefault throws
         // InvalidOperationException when more than one extension matches. When none match, the
         // result stays default(TReturn).
         return GetResponseValues<TRequest, TResponse, TReturn>(requestFactory, responses => valueFactory(responses.SingleOrDefault()));
      }

      public static TReturn GetResponseValues<TRequest, TResponse, TReturn>(Func<TRequest> requestFactory, Func<System.Collections.Generic.IEnumerable<TResponse>, TReturn> valueFactory)
         where TRequest : class, IMainMessage
         where TResponse : class, IMessageExtension
      {
         if (requestFactory == null) { throw new ArgumentNullException("requestFactory"); }
         if (valueFactory == null) { throw new ArgumentNullException("valueFactory"); }

         var request = requestFactory();
         var result = default(TReturn);

         // The receiver id is the source's clinical logic id. The request's source must therefore
         // have a view link with that id set, or this line throws.
         Guid viewId = request.Source.ViewLinkId.ClinicalLogicId.Value;
         using (MessageReceiver receiver = new MessageReceiver(viewId))
         {
            var filter = MessageFilters.SameView(request.Source.Id);
            // The handler listens for the same message type that is broadcast and reads its
            // TResponse extensions. The result is overwritten only when at least one exists.
            receiver.AddMessageHandler<TRequest>(filter,
               delegate (Message<TRequest> msg)
            {
               var matching = msg.Extensions.OfType<TResponse>();
               if (matching.Any())
               {
                  result = valueFactory(matching);
               }
            });

            // The broadcast happens while the receiver is still registered. Whatever the handler
            // stored by the end of the block is returned; if it never ran, default(TReturn) is
            // returned.
            MessageBroadcaster.Instance.Broadcast(request);
         }

         return result;
      }
   }
}
