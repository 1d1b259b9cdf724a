/*
 * Coordinates view size and pixels-per-millimetre changes across the views of one clinical logic,
 * so that size changes arriving close together are applied as one batch. A size change is
 * postponed onto the WPF dispatcher and then broadcast as a private SetViewSizeMessage. While that
 * message is previewed, each view with a queued or unapplied size attaches it, and each view's
 * handler applies its own size only when every attached size is known. Whether a size or
 * pixels-per-mm change keeps the image-mm to view-mm scale factor depends on which
 * zoom-synchronized views report being shown. A shown-state change that arrives while a size
 * change is queued is held back and applied right after that view's size. AddViewMessageHandlers
 * wires these previewers and handlers into a receiver the caller supplies.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using Valvaren.Hrs.Common.Message;
using Valvaren.Hrs.Common.ViewControl;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Mpr.ViewControl
{
   public class ViewPresentationAndCooperativeSizeAndVisibility : ViewPresentationAndSizeAndVisibility
   {
      private readonly Guid _clinicalLogicId;
      /// <summary>
      /// Set to true when a ViewShownMessage for this view is handled. Together with IsShownState,
      /// it decides whether this view reports itself as shown or anatomy-matched to
      /// zoom-synchronized views.
      /// </summary>
      private readonly IReadWriteState<bool> _zoomScaleFactorIsFromShownView;

      /// <summary>
      /// Holds a size that has been broadcast but not yet applied. It is cleared when a newer size
      /// change starts and after this view's handler applies a size. It is kept across broadcasts
      /// in which some view's size was still unknown, so the view keeps offering its size until the
      /// batch completes.
      /// </summary>
      private IntegerSize2? _mostRecentViewSizeValue;
      /// <summary>
      /// Non-null from scheduling until the dispatched action has finished broadcasting. It is
      /// still set during the broadcast itself, and the size previewer relies on that.
      /// </summary>
      private DispatcherOperation _postponedViewSizeChangeOperation;
      /// <summary>
      /// A separate receiver, created for each size change and keyed by the clinical logic id, that
      /// reports a shown-state change coinciding with the size change.
      /// </summary>
      private MessageReceiver _viewShownChangeExtensionAppender;


      public ViewPresentationAndCooperativeSizeAndVisibility( IReadOnlyState<bool> uncachedIsVisibleState, IInvalidatingReadOnlyState<double> monitorPixelsPerMM, Guid clinicalLogicId, Func<MessageSource> createMessageSource )
         : base( uncachedIsVisibleState, monitorPixelsPerMM, createMessageSource )
      {
         _clinicalLogicId = clinicalLogicId;
         _zoomScaleFactorIsFromShownView = new PrimaryState<bool>( false );
      }



      public IReadWriteState<bool> ZoomScaleFactorIsFromShownView
      {
         get
         {
            return _zoomScaleFactorIsFromShownView;
         }
      }



      protected override void OnViewShownChange( bool value )
      {
         // While a size change is queued, the base shown handling is skipped. The change is
         // instead reported in the size message and applied by HandleSetViewSizeMessage through
         // SetViewShown.
         if( _postponedViewSizeChangeOperation == null )
         {
            base.OnViewShownChange( value );
         }
      }



      protected override void OnViewSizeChange( IntegerSize2 value )
      {
         // Only the latest size survives: an earlier change that is still queued is aborted, so it
         // never broadcasts.
         if( _postponedViewSizeChangeOperation != null )
         {
            _postponedViewSizeChangeOperation.Abort();
            _postponedViewSizeChangeOperation = null;
         }

         // Cleared so that, until the new size is broadcast, this view offers a null size, and
         // that null stops every view from applying sizes in the meantime.
         _mostRecentViewSizeValue = null;

         // Shown state captured at the moment of the size change; the previewer compares against
         // it when the message is broadcast.
         bool viewWasShownOnViewSizeChange = IsShownState.Value;

         // Any earlier receiver is disposed first, so only one previewer is active when sizes
         // change in quick succession.
         if( _viewShownChangeExtensionAppender != null )
         {
            _viewShownChangeExtensionAppender.Dispose();
         }
         _viewShownChangeExtensionAppender = new MessageReceiver( _clinicalLogicId );
         _viewShownChangeExtensionAppender.AddMessagePreviewer<SetViewSizeMessage>( null,
            m =>
            {
               // Example: the view was hidden when the size changed and is shown by broadcast
               // time, so the extension carries true and the handler later calls
               // SetViewShown(true).
               if( IsShown != viewWasShownOnViewSizeChange )
               {
                  m.AddExtension( new ViewShownChangeCoincidentWithSizeChangeExtension( CreateMessageSource(), IsShown ) );
               }
            } );

         // Deferred through the dispatcher, so several size changes in quick succession end in a
         // single broadcast carrying the last value.
         _postponedViewSizeChangeOperation = Application.Current.Dispatcher.BeginInvoke(
            new Action(
               () =>
               {
                  _mostRecentViewSizeValue = value;

                  var setViewSizeMessage = new SetViewSizeMessage( CreateMessageSource() )
                  {
                  };

                  MessageBroadcaster.Instance.Broadcast( setViewSizeMessage );

                  // Cleared only after Broadcast returns, so this view's own previewer still sees
                  // a queued change and attaches its size.
                  _postponedViewSizeChangeOperation = null;
               } ) );
      }



      /// <summary>
      /// Unlike size changes, pixels-per-mm changes are broadcast at once, without postponing.
      /// </summary>
      protected override void OnPixelsPerMMChange( double value )
      {
         var setPixelsPerMMMessage = new SetPixelsPerMMMessage( CreateMessageSource(), value )
         {
         };


         MessageBroadcaster.Instance.Broadcast( setPixelsPerMMMessage );
      }


      protected override void Dispose( bool disposing )
      {
         if( disposing )
         {
            // Aborting keeps a queued broadcast from running after disposal, and disposing the
            // receiver stops its previewer.
            if( _postponedViewSizeChangeOperation != null )
            {
               _postponedViewSizeChangeOperation.Abort();
               _postponedViewSizeChangeOperation = null;
            }

            if( _viewShownChangeExtensionAppender != null )
            {
               _viewShownChangeExtensionAppender.Dispose();
               _viewShownChangeExtensionAppender = null;
            }
         }

         base.Dispose( disposing );
      }



      public void AddViewMessageHandlers( MessageReceiver receiver, IMessageFilter thisClinicalLogicFilter,
         IMessageFilter thisViewFilter, IMessageFilter zoomSynchronizedViewsFilter, Action<Action> preserveImageMMToViewMMScaleFactorWhileMutatingInputStates )
      {
         receiver.AddMessageHandlers<ViewShownMessage>(
            new FilterAndHandlerPair<ViewShownMessage>( thisViewFilter,
               o =>
               {
                  _zoomScaleFactorIsFromShownView.Value = true;
               } ) );

         receiver.AddMessagePreviewer<SetViewSizeMessage>( thisClinicalLogicFilter, m =>
         {
            // A view whose change is still queued attaches a null size, which blocks every view
            // from applying in this round. A view whose size was already broadcast attaches that
            // size.
            if( ( _postponedViewSizeChangeOperation != null ) || _mostRecentViewSizeValue.HasValue )
            {
               m.AddExtension( new SetViewSizeExtension( CreateMessageSource(), _mostRecentViewSizeValue ) );
            }
         } );
         receiver.AddMessagePreviewer<SetViewSizeMessage>( thisClinicalLogicFilter, AddViewHasBeenShownOrHasMatchedAnatomyOfShownViewExtension );
         // Size messages from any view of this clinical logic are handled, so each broadcast gives
         // every view a chance to apply its own size. Pixels-per-mm messages below are handled
         // only when they come from this view.
         receiver.AddMessageHandler<SetViewSizeMessage>( thisClinicalLogicFilter, ( setViewSizeMessage ) =>
         {
            HandleSetViewSizeMessage( thisViewFilter, zoomSynchronizedViewsFilter, setViewSizeMessage, preserveImageMMToViewMMScaleFactorWhileMutatingInputStates );
         } );

         receiver.AddMessagePreviewer<SetPixelsPerMMMessage>( thisClinicalLogicFilter, AddViewHasBeenShownOrHasMatchedAnatomyOfShownViewExtension );
         receiver.AddMessageHandler<SetPixelsPerMMMessage>( thisViewFilter, ( setPixelPerMMMessage ) =>
         {
            HandleSetPixelsPerMMMessage( setPixelPerMMMessage, zoomSynchronizedViewsFilter, preserveImageMMToViewMMScaleFactorWhileMutatingInputStates );
         } );
      }



      private void HandleSetViewSizeMessage( IMessageFilter thisViewFilter, IMessageFilter zoomSynchronizedViewsFilter, IMessage setViewSizeMessage, Action<Action> preserveImageMMToViewMMScaleFactorWhileMutatingInputStates )
      {
         // Materialised once, because the extensions are filtered several times below.
         var setViewSizeExtensions = ImmutableCollection.Create( setViewSizeMessage.Extensions.OfType<SetViewSizeExtension>() );


         // Nothing happens unless this view has attached a size to this message.
         var thisViewsSizeExtension = setViewSizeExtensions.FirstOrDefault( o => thisViewFilter.AcceptMessage( o.Source ) );
         if( thisViewsSizeExtension != null )
         {
            if( thisViewsSizeExtension.ViewSize.HasValue )
            {
               // Any null size means some view's change is still queued. The round is then
               // skipped, and the sizes stay in _mostRecentViewSizeValue for the next broadcast.
               if( setViewSizeExtensions.All( o => o.ViewSize.HasValue ) )
               {
                  var setWindowSizeDelegate = new Action( () => { SetViewSize( thisViewsSizeExtension.ViewSize.Value ); } );


                  var zoomSynchronizedViewsSetViewSizeExtensions = ImmutableCollection.Create( setViewSizeExtensions.Where( o => zoomSynchronizedViewsFilter.AcceptMessage( o.Source ) ) );

                  // Takes the first extension, in attach order, among the zoom-synchronized views.
                  var mostRecentZoomSynchronizedViewsSetViewSizeExtension = zoomSynchronizedViewsSetViewSizeExtensions.FirstOrDefault();

                  var viewHasBeenShownOrHasMatchedAnatomyOfShownViewExtensions = ImmutableCollection.Create( setViewSizeMessage.Extensions.OfType<ViewHasBeenShownOrHasMatchedAnatomyOfShownView>().Where( o => zoomSynchronizedViewsFilter.AcceptMessage( o.Source ) ) );


                  var extensionFromThisView = setViewSizeMessage.Extensions.OfType<ViewShownChangeCoincidentWithSizeChangeExtension>().FirstOrDefault( o => thisViewFilter.AcceptMessage( o.Source ) );
                  bool viewWillBeShownOnViewSizeChange = ( extensionFromThisView != null ) && extensionFromThisView.ViewIsToBeShown;

                  // The size is set directly only when this view's extension comes first among the
                  // zoom-synchronized views and either the view is not about to be shown or no
                  // zoom-synchronized view reports being shown or anatomy-matched. Otherwise the
                  // scale factor is preserved around the change. Example: with zoom-synchronized
                  // views A then B and no shown reports, A sets its size directly and B preserves
                  // the scale factor.
                  if( ( mostRecentZoomSynchronizedViewsSetViewSizeExtension == thisViewsSizeExtension ) && ( !viewWillBeShownOnViewSizeChange || !viewHasBeenShownOrHasMatchedAnatomyOfShownViewExtensions.Any() ) )
                  {
                     setWindowSizeDelegate.Invoke();
                  }
                  else
                  {
                     preserveImageMMToViewMMScaleFactorWhileMutatingInputStates.Invoke( setWindowSizeDelegate );
                  }

                  // The size is now applied, so this view stops offering it to later broadcasts.
                  _mostRecentViewSizeValue = null;

                  // The held-back shown change is applied after the size, and the receiver that
                  // reported it is released.
                  if( ( extensionFromThisView != null ) && ( _viewShownChangeExtensionAppender != null ) )
                  {
                     SetViewShown( extensionFromThisView.ViewIsToBeShown );

                     _viewShownChangeExtensionAppender.Dispose();
                     _viewShownChangeExtensionAppender = null;
                  }
               }
            }
         }
      }



      private void AddViewHasBeenShownOrHasMatchedAnatomyOfShownViewExtension( IMessage message )
      {
         // Reported when this view is shown or its zoom scale factor came from a shown view. Both
         // the size handler and the pixels-per-mm handler look for these reports.
         if( IsShownState.Value || _zoomScaleFactorIsFromShownView.Value )
         {
            message.AddExtension( new ViewHasBeenShownOrHasMatchedAnatomyOfShownView( CreateMessageSource() ) );
         }
      }



      private void HandleSetPixelsPerMMMessage( Message<SetPixelsPerMMMessage> message, IMessageFilter zoomSynchronizedViewsFilter, Action<Action> preserveImageMMToViewMMScaleFactorWhileMutatingInputStates )
      {
         var setWindowSizeDelegate = new Action( () => { SetPixelsPerMM( message.MainMessage.Value ); } );


         var viewHasBeenShownOrHasMatchedAnatomyOfShownViewExtensions = ImmutableCollection
            .Create( message.Extensions.OfType<ViewHasBeenShownOrHasMatchedAnatomyOfShownView>().Where( o => zoomSynchronizedViewsFilter.AcceptMessage( o.Source ) ) );

         // If any zoom-synchronized view reports being shown or anatomy-matched, the scale factor
         // is preserved; otherwise the new pixels-per-mm value is applied as it is.
         if( viewHasBeenShownOrHasMatchedAnatomyOfShownViewExtensions.Any() )
         {
            preserveImageMMToViewMMScaleFactorWhileMutatingInputStates.Invoke( setWindowSizeDelegate );
         }
         else
         {
            setWindowSizeDelegate.Invoke();
         }
      }
      #region sub types
      /// <summary>
      /// A marker message that carries only a source; the sizes travel in extensions.
      /// </summary>
      private class SetViewSizeMessage : IMainMessage
      {
         public SetViewSizeMessage( MessageSource source )
         {
            PreconditionHelper.CheckNotNull( source, "source" );

            Source = source;
         }

         public MessageSource Source { get; private set; }
      }


      private class ViewHasBeenShownOrHasMatchedAnatomyOfShownView : IMessageExtension
      {
         public ViewHasBeenShownOrHasMatchedAnatomyOfShownView( MessageSource source )
         {
            PreconditionHelper.CheckNotNull( source, "source" );

            Source = source;
         }

         public MessageSource Source { get; private set; }
      }


      private class ViewShownChangeCoincidentWithSizeChangeExtension : IMessageExtension
      {
         public ViewShownChangeCoincidentWithSizeChangeExtension( MessageSource source, bool isShown )
         {
            PreconditionHelper.CheckNotNull( source, "source" );

            Source = source;
            ViewIsToBeShown = isShown;
         }

         public MessageSource Source { get; private set; }

         public bool ViewIsToBeShown { get; private set; }
      }


      /// <summary>
      /// A null ViewSize means the sender's size change is still queued.
      /// </summary>
      private class SetViewSizeExtension : IMessageExtension
      {
         public SetViewSizeExtension( MessageSource source, IntegerSize2? viewSize )
         {
            PreconditionHelper.CheckNotNull( source, "source" );

            Source = source;
            ViewSize = viewSize;
         }


         public MessageSource Source { get; private set; }

         public IntegerSize2? ViewSize { get; private set; }
      }


      private class SetPixelsPerMMMessage : IMainMessage
      {
         public SetPixelsPerMMMessage( MessageSource source, double value )
         {
            PreconditionHelper.CheckNotNull( source, "source" );

            Source = source;
            Value = value;
         }

         public MessageSource Source { get; private set; }
         public double Value { get; private set; }
      }
      #endregion
   }
}
