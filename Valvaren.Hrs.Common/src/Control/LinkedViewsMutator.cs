namespace Valvaren.Hrs.Common.Control
{
  using System;
  using System.Linq;

  using Valvaren.Hrs.PresentationModel;

  /// <summary>
  /// Provides a means for managing linked views and provides change notifications when the linked views are changed.
  /// </summary>
  public class LinkedViewsMutator : ILinkedViewsMutator
  {
    /// <summary>
    /// A reference to the display protocol context that will be manipulate.
    /// </summary>
    private Reference<IDisplayProtocolContext> _displayProtocolContext;

    /// <summary>
    /// Initializes a new instance of the <see cref="LinkedViewsMutator"/> class.
    /// </summary>
    /// <param name="displayProtocolContext">The display protocol context to be linked or unlinked.</param>
    public LinkedViewsMutator(IDisplayProtocolContext displayProtocolContext)
    {
      if (displayProtocolContext == null)
      {
        throw new ArgumentNullException("displayProtocolContext");
      }

      // The context is held through a Reference so that each call reads RefersTo afresh; a null
      // there means the display protocol is gone and both methods then do nothing.
      _displayProtocolContext = new Reference<IDisplayProtocolContext>(displayProtocolContext);
    }

    /// <summary>
    /// Updates the linked views.
    /// </summary>
    /// <param name="contexts">The view contexts to add to the collection of linked views.</param>
    public void AddToLinkedViews(params IViewContext[] contexts)
    {
      var displayProtocol = _displayProtocolContext.RefersTo;

      // If the display protocol has been destroyed then we don't want to update the linked views. For now we just exit silenty.
      if (displayProtocol != null)
      {
        var linkedViewsState = displayProtocol.LinkedViews;
        var linkedViewsCollection = linkedViewsState.Value;

        // If there are any additions needed.
        var differencesFound = contexts.Except(linkedViewsCollection.LinkedViews);
        // Only replace the state when at least one context is new, so adding views that are all
        // already linked raises no change notification.
        if (differencesFound.Any())
        {
          // Distinct drops duplicates both among the passed contexts and against the current
          // links; the scroll targets are carried over unchanged.
          linkedViewsState.Value = new LinkedViewsCollection(linkedViewsCollection.LinkedViews.Concat(contexts).Distinct(), linkedViewsCollection.LinkedScrollTargets);
        }
      }
    }

    /// <summary>
    /// Updates the linked views.
    /// </summary>
    /// <param name="contexts">The view contexts to remove from the collection of linked views.</param>
    public void RemoveFromLinkedViews(params IViewContext[] contexts)
    {
      var displayProtocol = _displayProtocolContext.RefersTo;

      // If the display protocol has been destroyed then we don't want to update the linked views. For now we just exit silenty.
      if (displayProtocol != null)
      {
        var linkedViewsState = displayProtocol.LinkedViews;
        var linkedViewsCollection = linkedViewsState.Value;

        // Are there any differences
        var differencesFound = contexts.Intersect(linkedViewsCollection.LinkedViews);
        // Intersect is empty when none of the contexts is linked, and then the state is left
        // untouched so no notification fires.
        if (differencesFound.Any())
        {
          // A new collection is assigned rather than the old one edited, since only an assignment
          // to Value reports the change.
          linkedViewsState.Value = new LinkedViewsCollection(linkedViewsCollection.LinkedViews.Except(contexts), linkedViewsCollection.LinkedScrollTargets);
        }
      }
    }
  }
}
