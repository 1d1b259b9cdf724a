/*
 * Keeps, for each message type, arrays of filter-and-delegate pairs in two sets, previewers and
 * handlers, and runs the matching pairs when PreviewMessage or ReceiveMessage is called. The
 * constructor registers the receiver with MessageBroadcaster.Instance, and Dispose(true)
 * unregisters it. Pairs are stored under typeof(TMainMessage) and looked up by the same key, so a
 * message reaches only the pairs registered for exactly its TMainMessage. Once disposed, both
 * dispatch methods return at once.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs.Framework.Message {
  public class MessageReceiver : IMessageReceiver, IDisposable {

    #region public::Constructor

    public MessageReceiver(Guid clinicalLogicId) {
      ClinicalLogicId = clinicalLogicId;
      MessageBroadcaster.Instance.AddReceiver(this);
    }

    #endregion

    #region public::Destructor

    ~MessageReceiver() {
      Dispose(false);
    }

    #endregion

    #region public::Method<void>.Add:Previewers

    /// <summary>
    /// A null array or any null pair throws before anything is stored. A new concatenated array
    /// replaces the old one, so an array already being looped over in dispatch is never changed,
    /// and pairs run in the order they were added. For example, two pairs followed by one more give
    /// an array of three in that order.
    /// </summary>
    public void AddMessagePreviewers<TMainMessage>(params FilterAndHandlerPair<TMainMessage>[] filterAndPreviewerPairs) where TMainMessage : class, IMainMessage {
      if(filterAndPreviewerPairs == null || filterAndPreviewerPairs.Any(pair => pair == null)) {
        throw new ArgumentNullException("filterAndPreviewerPairs");
      }

      Type messageType = typeof(TMainMessage);

      FilterAndHandlerPair[] currentPreviewerArray;
      if(!_messagePreviewers.TryGetValue(messageType, out currentPreviewerArray)) {
        currentPreviewerArray = new FilterAndHandlerPair[0];
      }

      _messagePreviewers[messageType] = currentPreviewerArray.Concat(filterAndPreviewerPairs).ToArray();
    }

    public void AddMessagePreviewer<TMainMessage>(IMessageFilter filter, Action<Message<TMainMessage>> previewer) where TMainMessage : class, IMainMessage {
      // Wraps one filter and delegate into a pair and passes it as a one-item batch to the array
      // overload, which does the null checks.
      this.AddMessagePreviewers(new FilterAndHandlerPair<TMainMessage>[] { CreatePair<TMainMessage>(filter, previewer) });
    }

    #endregion

    #region public::Method<void>.Add:Handler:Message

    public void AddMessageHandlers<TMainMessage>(params FilterAndHandlerPair<TMainMessage>[] filterAndHandlerPairs) where TMainMessage : class, IMainMessage {
      if(filterAndHandlerPairs == null || filterAndHandlerPairs.Any(pair => pair == null)) {
        throw new ArgumentNullException("filterAndHandlerPairs");
      }

      Type messageType = typeof(TMainMessage);

      FilterAndHandlerPair[] currentHandlerArray;
      if(!_messageHandlers.TryGetValue(messageType, out currentHandlerArray)) {
        currentHandlerArray = new FilterAndHandlerPair[0];
      }

      _messageHandlers[messageType] = currentHandlerArray.Concat(filterAndHandlerPairs).ToArray();
    }

    public void AddMessageHandler<TMainMessage>(IMessageFilter filter, Action<Message<TMainMessage>> handler) where TMainMessage : class, IMainMessage {
      this.AddMessageHandlers(new FilterAndHandlerPair<TMainMessage>[] { CreatePair<TMainMessage>(filter, handler) });
    }

    /// <summary>
    /// The pair's delegate unwraps the Message and passes only MainMessage to the handler.
    /// </summary>
    public void AddMessageHandler<TMainMessage>(IMessageFilter filter, Action<TMainMessage> handler) where TMainMessage : class, IMainMessage {
      this.AddMessageHandlers(new FilterAndHandlerPair<TMainMessage>[] { CreatePair<TMainMessage>(filter, handler) });
    }

    /// <summary>
    /// The handler gets no argument, so it runs for every accepted message of this type without
    /// seeing its contents.
    /// </summary>
    public void AddMessageHandler<TMainMessage>(IMessageFilter filter, Action handler) where TMainMessage : class, IMainMessage {
      this.AddMessageHandlers(new FilterAndHandlerPair<TMainMessage>[] { CreatePair<TMainMessage>(filter, handler) });
    }

    #endregion

    #region public::Method<void>:PreviewMessage

    /// <summary>
    /// Previewers are kept in their own table and run through a separate call. Each pair's filter
    /// decides from MainMessage.Source whether its delegate runs.
    /// </summary>
    public virtual void PreviewMessage<TMainMessage>(Message<TMainMessage> message) where TMainMessage : class, IMainMessage {
      if(_disposed) {
        return;
      }

      FilterAndHandlerPair[] pairArray;
      if(_messagePreviewers.TryGetValue(typeof(TMainMessage), out pairArray)) {
        foreach(FilterAndHandlerPair filterAndPreviewerPair in pairArray) {
          IMessageFilter filter = filterAndPreviewerPair.Filter;
          // A pair with no filter accepts every message of its type. A rejecting filter skips only
          // that pair, and later pairs still run.
          if((filter != null) && !filter.AcceptMessage(message.MainMessage.Source)) {
            continue;
          }
          filterAndPreviewerPair.HandlerDelegate(message);
        }
      }
    }

    #endregion

    #region public::Method<void>:ReceiveMessage

    /// <summary>
    /// Uses the same filtering and ordering rules as PreviewMessage, but reads the handler table.
    /// </summary>
    public virtual void ReceiveMessage<TMainMessage>(Message<TMainMessage> message) where TMainMessage : class, IMainMessage {
      if(_disposed) {
        return;
      }

      FilterAndHandlerPair[] pairArray;
      if(_messageHandlers.TryGetValue(typeof(TMainMessage), out pairArray)) {
        foreach(FilterAndHandlerPair filterAndHandlerPair in pairArray) {
          IMessageFilter filter = filterAndHandlerPair.Filter;
          if((filter != null) && !filter.AcceptMessage(message.MainMessage.Source)) {
            continue;
          }
          filterAndHandlerPair.HandlerDelegate(message);
        }
      }
    }

    #endregion

    #region public::Guid<string>:ClinicalLogicId

    public Guid ClinicalLogicId { get; private set; }

    #endregion
    #region (public|protected)::Factory<FilterAndHandlerPair>:CreatePair

    public static FilterAndHandlerPair<TMainMessage> CreatePair<TMainMessage>(IMessageFilter filter, Action<Message<TMainMessage>> handler) where TMainMessage : class, IMainMessage {
      return new FilterAndHandlerPair<TMainMessage>(filter, handler);
    }
    public static FilterAndHandlerPair<TMainMessage> CreatePair<TMainMessage>(IMessageFilter filter, Action<TMainMessage> handler) where TMainMessage : class, IMainMessage {
      // The adapter lambda gives every stored delegate the same shape, Action on Message,
      // whichever overload registered it.
      return new FilterAndHandlerPair<TMainMessage>(filter, message => {
        handler(message.MainMessage);
      });
    }
    public static FilterAndHandlerPair<TMainMessage> CreatePair<TMainMessage>(IMessageFilter filter, Action handler) where TMainMessage : class, IMainMessage {
      return new FilterAndHandlerPair<TMainMessage>(filter, message => {
        handler();
      });
    }

    #endregion

    #region ::Implementation of IDispose

    public void Dispose() {
      this.Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion

    #region .Methods*IDisposable

    /// <summary>
    /// Only an explicit Dispose (disposing true) unregisters from the broadcaster and clears the
    /// handler table. The finalizer path does no such work. The _disposed check limits that cleanup
    /// to the first call.
    /// </summary>
    protected virtual void Dispose(bool disposing) {
      if(_disposed == false) {
        if(disposing) {
          MessageBroadcaster.Instance.RemoveReceiver(this);
          _messageHandlers.Clear();
        }
      }
      // The flag is set on both paths, so dispatch stops after the finalizer runs as well as after
      // Dispose.
      _disposed = true;
    }

    #endregion

    #region .Properties

    bool _disposed;

    /// <summary>
    /// Both tables are keyed by the message's generic type argument, not by the runtime type of the
    /// message object.
    /// </summary>
    readonly Dictionary<Type, FilterAndHandlerPair[]> _messagePreviewers = new Dictionary<Type, FilterAndHandlerPair[]>();
    readonly Dictionary<Type, FilterAndHandlerPair[]> _messageHandlers = new Dictionary<Type, FilterAndHandlerPair[]>();

    #endregion

  }

}
