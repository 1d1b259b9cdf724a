using System;
using System.Linq;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.DomainObjects.Annotations;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Control
{
    /// <summary>
    /// Routes the annotation messages that change the volume's annotations (not one widget's
    /// edit) to the volume's annotation set: a deleted annotation is marked for deletion there,
    /// the way the key views mark and unmark them, so it can still be brought back. A
    /// SetFocusedAnnotationMessage from this view sets the view's focused annotation.
    /// </summary>
    public class AnnotationMessageHandlers
    {
        private readonly IVolume3d _volume;
        private readonly IReadWriteState<Guid> _focusedAnnotationId;
        private readonly Func<MessageSource> _messageSourceCreator;

        /// <param name="focusedAnnotationId">The view's focused annotation (its view context's
        /// FocusedAnnotationId, the state its annotation overlay reads).</param>
        public AnnotationMessageHandlers(IVolume3d volume, IReadWriteState<Guid> focusedAnnotationId, Func<MessageSource> messageSourceCreator)
        {
            PreconditionHelper.CheckNotNull(volume, "volume");
            PreconditionHelper.CheckNotNull(focusedAnnotationId, "focusedAnnotationId");
            PreconditionHelper.CheckNotNull(messageSourceCreator, "messageSourceCreator");

            _volume = volume;
            _focusedAnnotationId = focusedAnnotationId;
            _messageSourceCreator = messageSourceCreator;
        }

        /// <summary>
        /// The MPR views of one group show one volume: a delete-all from any of them clears it.
        /// </summary>
        public void AttachAnnotationMessageHandlersForMpr(MessageReceiver messageReceiver, IMessageFilter thisView, IMessageFilter thisGroupMpr)
        {
            messageReceiver.AddMessageHandler<DeleteAnnotationMessage>(thisView, DeleteAnnotationHandler);
            messageReceiver.AddMessageHandler<DeleteAllAnnotationsMessage>(thisGroupMpr, DeleteAllAnnotationsHandler);
            messageReceiver.AddMessageHandler<SetFocusedAnnotationMessage>(thisView, SetFocusedAnnotationHandler);
        }

        public void AttachAnnotationMessageHandlersForSpr(MessageReceiver messageReceiver, IMessageFilter thisView)
        {
            AttachAnnotationMessageHandlers(messageReceiver, thisView);
        }

        public void AttachAnnotationMessageHandlersForVr(MessageReceiver messageReceiver, IMessageFilter thisView)
        {
            AttachAnnotationMessageHandlers(messageReceiver, thisView);
        }

        public void DeleteAnnotationHandler(DeleteAnnotationMessage message)
        {
            MarkForDeletion(message.AnnotationId);
        }

        /// <summary>
        /// Every annotation of the volume is marked, and the one this view is still drawing is
        /// dropped too.
        /// </summary>
        public void DeleteAllAnnotationsHandler(DeleteAllAnnotationsMessage message)
        {
            foreach (Guid id in _volume.Annotations.Keys.ToList())
            {
                MarkForDeletion(id);
            }

            MessageBroadcaster.Instance.Broadcast(new DeleteInProgressAnnotationMessage(_messageSourceCreator()));
        }

        private void AttachAnnotationMessageHandlers(MessageReceiver messageReceiver, IMessageFilter thisView)
        {
            messageReceiver.AddMessageHandler<DeleteAnnotationMessage>(thisView, DeleteAnnotationHandler);
            messageReceiver.AddMessageHandler<DeleteAllAnnotationsMessage>(thisView, DeleteAllAnnotationsHandler);
            messageReceiver.AddMessageHandler<SetFocusedAnnotationMessage>(thisView, SetFocusedAnnotationHandler);
        }

        private void SetFocusedAnnotationHandler(SetFocusedAnnotationMessage message)
        {
            _focusedAnnotationId.Value = message.AnnotationId;
        }

        private void MarkForDeletion(Guid id)
        {
            Annotation annotation;
            if (_volume.Annotations.TryGetValue(id, out annotation) && !annotation.IsMarkedForDeletion)
            {
                _volume.Annotations[id] = Annotation.MarkAnnotationForDeletion(annotation, true);
            }
        }
    }
}
