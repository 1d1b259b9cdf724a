/*
 * Attaches this view's registration-related state to four kinds of registration messages as
 * extensions when those messages are previewed. Each previewer reads the injected states when it
 * runs and calls the message-source delegate to stamp the extension, so the constructor keeps only
 * references and no values. Visibility gates the can-register-all, ambiguity and register-all
 * previews, while remove-all is contributed without any condition.
 */
using System;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.Mpr.Message;

namespace Valvaren.Hrs.Mpr.ViewControl
{
   public class RegistrationPreviewer
   {
      /// <summary>
      /// Invoked each time an extension is built, not once at construction, so every extension gets
      /// whatever source the delegate returns at that moment.
      /// </summary>
      private readonly Func<MessageSource> _messageSourceDelegate;

      private readonly Guid _viewId;
      private readonly IReadOnlyState<ViewLinkId> _viewLinkId;
      private readonly IReadOnlyState<bool> _linked;
      private readonly IReadOnlyState<SelectionState> _viewSelectionState;
      private readonly IReadOnlyState<bool> _isViewVisible;
      private readonly IFrameOfReference _frameOfReference;
      private readonly IReadOnlyState<Matrix44> _patientRotation;
      private readonly IReadOnlyState<Vector3> _pointOfInterest;
      private readonly IReadOnlyState<bool> _triangulationMode;


      public RegistrationPreviewer( Func<MessageSource> messageSourceDelegate, Guid viewId, IReadOnlyState<ViewLinkId> viewLinkId, IReadOnlyState<bool> linked, IReadOnlyState<SelectionState> viewSelectionState,
         IReadOnlyState<bool> isViewVisible, IFrameOfReference frameOfReference, IReadOnlyState<Matrix44> patientRotation, IReadOnlyState<Vector3> pointOfInterest, IReadOnlyState<bool> triangulationMode )
      {
         // Every reference argument is checked here; the view id is a Guid value and needs no
         // check.
         PreconditionHelper.CheckNotNull( frameOfReference, "frameOfReference" );
         PreconditionHelper.CheckNotNull( linked, "linked" );
         PreconditionHelper.CheckNotNull( viewSelectionState, "viewSelectionState" );
         PreconditionHelper.CheckNotNull( isViewVisible, "isViewVisible" );
         PreconditionHelper.CheckNotNull( messageSourceDelegate, "messageSourceDelegate" );
         PreconditionHelper.CheckNotNull( viewLinkId, "viewLinkId" );
         PreconditionHelper.CheckNotNull( patientRotation, "patientRotation" );
         PreconditionHelper.CheckNotNull( pointOfInterest, "pointOfInterest" );
         PreconditionHelper.CheckNotNull( triangulationMode, "triangulationMode" );


         _messageSourceDelegate = messageSourceDelegate;

         _viewId = viewId;
         _viewLinkId = viewLinkId;
         _linked = linked;
         _viewSelectionState = viewSelectionState;
         _isViewVisible = isViewVisible;
         _frameOfReference = frameOfReference;
         _patientRotation = patientRotation;
         _pointOfInterest = pointOfInterest;
         _triangulationMode = triangulationMode;
      }



      public void PreviewCanRegisterAll( Message<CanRegisterAllMessage> message )
      {
         if( _isViewVisible.Value )
         {
            // The count covers all frames of reference in this frame's registration context and is
            // read again on each preview.
            message.AddExtension( new CanRegisterAllExtension( _messageSourceDelegate(), _frameOfReference.ID, _frameOfReference.RegistrationContext.FramesOfReference.Count, _triangulationMode.Value ) );
         }
      }


      public void PreviewIsRegistrationAmbiguous( Message<IsRegistrationAmbiguousMessage> message )
      {
         if( _isViewVisible.Value )
         {
            // Only the selected flag counts; other selection bits are ignored.
            bool isSelected = ( _viewSelectionState.Value & SelectionState.Selected ) != 0;

            message.AddExtension( new IsRegistrationAmbiguousExtension( _messageSourceDelegate(), _viewId, _frameOfReference.ID, isSelected ) );
         }
      }


      public void PreviewRegisterAllView( Message<RegisterAllMessage> message )
      {
         // Only the Selected bit decides. The flag is also passed on, so receivers can tell a
         // selected view from one included only because it is linked.
         bool isSelected = ( _viewSelectionState.Value & SelectionState.Selected ) != 0;

         bool viewIsVisible = _isViewVisible.Value;

         if( viewIsVisible )
         {
            // A visible view joins a register-all only when it is selected or linked. For example,
            // a visible view that is neither selected nor linked adds nothing.
            if( isSelected || _linked.Value )
            {
               // Group id, patient rotation and point of interest are read at preview time, so
               // later changes to those states do not reach this extension.
               message.AddExtension( new RegisterAllMessageViewExtension( _messageSourceDelegate(), _viewId, _viewLinkId.Value.UniqueGroupId.Value, _frameOfReference, _patientRotation.Value, _pointOfInterest.Value, isSelected ) );
            }
         }
      }


      public void PreviewRemoveAllRegistration( Message<RemoveAllRegistrationMessage> message )
      {
         // There is no visibility or selection test here, so hidden views contribute too.
         message.AddExtension( new RemoveAllRegistrationExtension( _messageSourceDelegate(), _frameOfReference ) );
      }
   }
}
