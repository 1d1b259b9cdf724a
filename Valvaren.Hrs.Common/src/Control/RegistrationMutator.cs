namespace Valvaren.Hrs.Common.Control
{
  using System;
  using System.Collections.Generic;
  using System.Linq;

  using Valvaren.Hrs.DomainObjects;
  using Valvaren.Hrs.PresentationModel;

  /// <summary>
  /// Provides a means of mutating the registration of frames of reference.
  /// </summary>
  public class RegistrationMutator : IRegistrationMutator, IRegistrationChecker
  {
    /// <summary>
    /// A state containing the currently linked views.
    /// </summary>
    private readonly IReadOnlyState<LinkedViewsCollection> _linkedViews;
    
    /// <summary>
    /// A mutator for linked views.
    /// </summary>
    private readonly ILinkedViewsMutator _linkedViewsMutator;

    /// <summary>
    /// Initializes a new instance of the <see cref="RegistrationMutator"/> class.
    /// </summary>
    /// <param name="linkedViews">A state containing the currently linked views.</param>
    /// <param name="linkedViewsMutator">A mutator for linked views.</param>
    public RegistrationMutator(IReadOnlyState<LinkedViewsCollection> linkedViews, ILinkedViewsMutator linkedViewsMutator)
    {
      if (linkedViews == null)
      {
        throw new ArgumentNullException("linkedViews");
      }

      if (linkedViewsMutator == null)
      {
        throw new ArgumentNullException("linkedViewsMutator");
      }

      _linkedViews = linkedViews;
      _linkedViewsMutator = linkedViewsMutator;
    }

    /// <summary>
    /// Returns a value indicating whether the registration is ambiguous. Registration is considered ambiguous if not all linked view have an associated frame of reference.
    /// </summary>
    /// <param name="activeView">The active view or <c>null</c>.</param>
    /// <param name="visibleViewsFrameOfReferenceId">A dictionary of <see cref="IFrameOfReference"/> visible in the current layout hanging protocol. The dictionary is keyed on the view's global id.</param>
    /// <returns><c>true</c> if the registration is ambiguous; otherwise, <c>false</c>.</returns>
    public bool IsRegistrationAmbiguous(Guid? activeView, ImmutableDictionary<Guid, string> visibleViewsFrameOfReferenceId)
    {
      RegistrationData registrationData;
      return !this.TryGetRegistrationData(activeView, visibleViewsFrameOfReferenceId, out registrationData);
    }

    /// <summary>
    /// Attempts to registers all potential merge targets between view groups that are explicitly linked.
    /// Each group may only have one view registered to other groups.
    /// Raises an <see cref="InvalidOperationException"/> if anything but the first group in each frame of reference group is already registered.
    /// </summary>
    /// <param name="activeView">The active view or <c>null</c>.</param>
    /// <param name="activeGroupViewContexts">Active group of view contexts.</param>
    /// <param name="visibleViewsFrameOfReference">Frames of reference of all possibly registered views. The dictionary is keyed on the guid of the views.</param>
    /// <param name="patientRotations">A dictionary which keeps track of all of the patient rotations keyed by frame of reference id.</param>
    /// <param name="pointsOfInterest">The points of interest collection index by frame of reference id.</param>
    public void RegisterAll(Guid? activeView, ImmutableCollection<IViewContext> activeGroupViewContexts, ImmutableDictionary<Guid, IFrameOfReference> visibleViewsFrameOfReference, ImmutableDictionary<string, Matrix44> patientRotations, ImmutableDictionary<string, Vector3> pointsOfInterest)
    {
      // Convert the dictionary to dictionary based on the string (frame of reference id)
      var visibleViewsFrameOfReferenceId = visibleViewsFrameOfReference.ToDictionary(frame => frame.Key, frame => frame.Value.ID).ToImmutableDictionary();
      
      RegistrationData registrationData;
      if (!this.TryGetRegistrationData(activeView, visibleViewsFrameOfReferenceId, out registrationData))
      {
        // Callers can check IsRegistrationAmbiguous first to avoid this exception.
        throw new InvalidOperationException("Registration is ambiguous");
      }

      // If we should register the active view then also link the active view.
      if (registrationData.LinkActiveView)
      {
        // The whole active group is linked, not only the active view, so that it stays linked
        // together with the views it is registered to.
        _linkedViewsMutator.AddToLinkedViews(activeGroupViewContexts.ToArray());
      }

      var framesOfReference = registrationData.ViewsToRegister.Select(view => visibleViewsFrameOfReference[view]);
      // The first view's frame of reference is the hub: each other frame is registered to it,
      // unless already registered, and never to each other. First throws when no frame of
      // reference is visible.
      var firstViewFrameOfReference = framesOfReference.First();
      foreach (var viewFrameOfReference in framesOfReference.Skip(1))
      {
        if (!viewFrameOfReference.IsRegisteredTo(firstViewFrameOfReference))
        {
          // Each lookup throws KeyNotFoundException when a rotation or point of interest is
          // missing for a frame of reference ID.
          firstViewFrameOfReference.Register(
            viewFrameOfReference,
            ComputeRegistrationMatrix(
              patientRotations[firstViewFrameOfReference.ID], 
              pointsOfInterest[firstViewFrameOfReference.ID], 
              patientRotations[viewFrameOfReference.ID], 
              pointsOfInterest[viewFrameOfReference.ID]));
        }
      }
    }

    /// <summary>
    /// Sets all <see cref="IFrameOfReference"/> to unregistered.
    /// </summary>
    /// <param name="distinctFramesOfReference">Possibly registered <see cref="IFrameOfReference"/> belonging to the display set.</param>
    public void RemoveAllRegistration(ImmutableCollection<IFrameOfReference> distinctFramesOfReference)
    {
      // Unregister all frames of reference in the series.
      foreach (var frameOfReference in distinctFramesOfReference)
      {
        frameOfReference.Unregister();
      }
    }

    /// <summary>
    /// Sets the <see cref="IFrameOfReference"/> specified to be unregistered.
    /// </summary>
    /// <param name="frameOfReference">A frame of reference.</param>
    public void RemoveActiveSeriesRegistration(IFrameOfReference frameOfReference)
    {
      // A frame counts as registered only when its registration context holds at least two frames;
      // a lone frame has nothing to unregister from.
      if (frameOfReference.RegistrationContext.FramesOfReference.Count < 2)
      {
        throw new InvalidOperationException("Frame of reference is not registered");
      }
      
      // Unregister the frame of reference that is active
      frameOfReference.Unregister();
    }

    /// <summary>
    /// Computes an <see cref="Matrix44"/> that transforms from one frame of reference to another. Uses the patient rotations and points of interest combined with the linked view collection.
    /// </summary>
    /// <param name="sourcePatientRotation">A patient rotation matrix associated with the source frame of reference.</param>
    /// <param name="sourcePointOfInterest">A point of interest associated with the source frame of reference.</param>
    /// <param name="destinationPatientRotation">A patient rotation matrix associated with the destination frame of reference.</param>
    /// <param name="destinationPointOfInterest">A point of interest associated with the destination frame of reference.</param>
    /// <returns>A transformation matrix from the source frame of reference to the destination frame of reference.</returns>
    public static Matrix44 ComputeRegistrationMatrix(Matrix44 sourcePatientRotation, Vector3 sourcePointOfInterest, Matrix44 destinationPatientRotation, Vector3 destinationPointOfInterest)
    {
      // Compute the combined matrix.
      var linkedViewRotation = sourcePatientRotation.Multiply(destinationPatientRotation.Invert());

      // Compute the translation matrix.
      var translation = destinationPointOfInterest - linkedViewRotation.Transform(sourcePointOfInterest);
      return Matrix44.ConnectSpaces(linkedViewRotation, Matrix44.Translate(translation));
    }     

    /// <summary>
    /// Returns <paramref name="registrationData"/> containing all of the registration data required for registering all frames of reference. If the right frames of reference are not associated with the linked views then the registration can't be performed. The result is contained in <paramref name="registrationData"/>.
    /// </summary>
    /// <param name="activeView">The active view or <c>null</c>.</param>
    /// <param name="visibleViewsFrameOfReferenceId">A dictionary of <see cref="IFrameOfReference.ID"/> visible in the current layout hanging protocol. The dictionary is keyed on the view's global id.</param>
    /// <param name="registrationData">A <see cref="RegistrationData"/> containined when the method returns <c>true</c>.</param>
    /// <returns><c>true</c> if the registration is not ambiguous; otherwise, <c>false</c>.</returns>
    private bool TryGetRegistrationData(Guid? activeView, ImmutableDictionary<Guid, string> visibleViewsFrameOfReferenceId, out RegistrationData registrationData)
    {
      var linkedViewIds = new ImmutableSet<Guid>(_linkedViews.Value.LinkedViews.Where(vc => vc != null).Select(vc => vc.Id));
      // Views are grouped by frame of reference ID, giving one group per distinct frame of
      // reference, each to be represented by one view.
      var visibleViewIdsPerFrameOfReferenceId = visibleViewsFrameOfReferenceId.Where(kvp => !string.IsNullOrEmpty(kvp.Value)).ToLookup(kvp => kvp.Value, kvp => kvp.Key);

      var linkActiveView = false;
      var localViewsToRegister = new List<Guid>();

      // Note that we know that visibleViewIdsPerFrameOfReferenceId cannot contain multiple entries per view id because then it would have errored.
      foreach (var entry in visibleViewIdsPerFrameOfReferenceId.Select(g => g.Key))
      {
        var entriesPerId = visibleViewIdsPerFrameOfReferenceId[entry];

        // Is there a linked view id associated with this frame of reference.
        var intersection = linkedViewIds.Intersect(entriesPerId);

        if (intersection.Any())
        {
          // When several views in a group are linked, only the first is used; one view per frame
          // of reference suffices.
          localViewsToRegister.Add(intersection.First());
        }
        else
        {
          // If no view is linked we should intersect with all visible views.
          if (activeView != null && entriesPerId.Contains(activeView.Value))
          {
            // We know that the active view isn't linked.
            linkActiveView = true;
            localViewsToRegister.Add(activeView.Value);
          }
          else
          {
            registrationData = null;
            // One group with neither a linked view nor the active view makes the whole
            // registration ambiguous, with no partial result.
            return false;
          }
        }
      }

      // The list holds one view per frame of reference group, so RegisterAll works with one frame
      // for each.
      registrationData = new RegistrationData(linkActiveView, localViewsToRegister);
      return true;
    }

    /// <summary>
    /// Private class to keep track of the registration data.
    /// </summary>
    private class RegistrationData
    {
      /// <summary>
      /// Initializes a new instance of the <see cref="RegistrationData"/> class.
      /// </summary>
      /// <param name="linkActiveView">A value indicating whether the active view should be linked.</param>
      /// <param name="viewsToRegister">A enumeration of views that should be registered.</param>
      public RegistrationData(bool linkActiveView, IEnumerable<Guid> viewsToRegister)
      {
        this.LinkActiveView = linkActiveView;
        this.ViewsToRegister = viewsToRegister;
      }

      /// <summary>
      /// Gets a value indicating whether the active view should be linked.
      /// </summary>
      public bool LinkActiveView { get; private set; }

      /// <summary>
      /// Gets an enumeration of views that should be registered.
      /// </summary>
      public IEnumerable<Guid> ViewsToRegister { get; private set; }
    }
  }
}
