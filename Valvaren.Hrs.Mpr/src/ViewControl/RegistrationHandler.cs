/*
 * Turns registration messages into state updates and registration calls. Each public handler reads
 * the typed extensions attached to a message and reduces them to ids, lists or lookup
 * dictionaries. It then writes a boolean into one of the two injected read-write states, or passes
 * the result to the registration checker or mutator. No data is kept between calls apart from the
 * four collaborators supplied to the constructor.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using log4net;
using Valvaren.Hrs.Common.Control;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Control;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Mpr.Message;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Mpr.ViewControl
{
  public class RegistrationHandler
  {
    public RegistrationHandler(IRegistrationMutator registrationMutator, IRegistrationChecker registrationChecker, IReadWriteState<bool> canRegisterAll, IReadWriteState<bool> isRegistrationAmbiguous)
    {
      // All four dependencies are checked before any field is assigned, so a failed check leaves
      // no partly built handler.
      if (registrationMutator == null)
      {
        throw new ArgumentNullException(nameof(registrationMutator));
      }
      if (registrationChecker == null)
      {
        throw new ArgumentNullException(nameof(registrationChecker));
      }
      if (canRegisterAll == null)
      {
        throw new ArgumentNullException(nameof(canRegisterAll));
      }
      if (isRegistrationAmbiguous == null)
      {
        throw new ArgumentNullException(nameof(isRegistrationAmbiguous));
      }
      _registrationMutator = registrationMutator;
      _registrationChecker = registrationChecker;
      _canRegisterAll = canRegisterAll;
      _isRegistrationAmbiguous = isRegistrationAmbiguous;
    }

    public void CanRegisterAll(Message<CanRegisterAllMessage> message)
    {
      // Frames of reference are sorted into two deduplicated lists: those with more than one
      // registered frame, and the rest ("orphans"). The result is true when at least one
      // triangulatable frame and one orphan exist, or, with no triangulatable frame, when at least
      // two distinct orphans exist. For example, orphan ids A, A, B give [A, B], so the result is
      // true, while A, A gives [A], so it is false. An empty message gives false.
      IEnumerable<CanRegisterAllExtension> extensions = message.Extensions.OfType<CanRegisterAllExtension>();
      List<string> triangulatableUsableFors = new List<string>();
      List<string> orphanUsableFors = new List<string>();
      foreach (CanRegisterAllExtension extension in extensions)
      {
        // A single triangulated extension makes the answer false regardless of the others, so the
        // loop stops early.
        if (extension.Triangulated)
        {
          _canRegisterAll.Value = false;
          return;
        }
        if (extension.RegisteredFramesOfReferenceCount > 1)
        {
          if (!triangulatableUsableFors.Contains(extension.FrameOfReferenceId))
          {
            triangulatableUsableFors.Add(extension.FrameOfReferenceId);
          }
        }
        else
        {
          if (!orphanUsableFors.Contains(extension.FrameOfReferenceId))
          {
            orphanUsableFors.Add(extension.FrameOfReferenceId);
          }
        }
      }
      if (triangulatableUsableFors.Count > 0)
      {
        _canRegisterAll.Value = orphanUsableFors.Count > 0;
        return;
      }

      _canRegisterAll.Value = orphanUsableFors.Count > 1;
    }

    public void IsRegistrationAmbiguous(Message<IsRegistrationAmbiguousMessage> message)
    {
      IEnumerable<IsRegistrationAmbiguousExtension> extensions = message.Extensions.OfType<IsRegistrationAmbiguousExtension>();
      // The first extension flagged as active supplies the id. If none is flagged, the id is null.
      Guid? activeViewId = extensions.Where(e => e.ActiveView).Select(e => (Guid?)e.ViewId).FirstOrDefault();
      // ToDictionary throws if two extensions share a ViewId.
      var viewFrameOfReferenceById = new ImmutableDictionary<Guid, string>(extensions.ToDictionary(e => e.ViewId, e => e.FrameOfReferenceId));

      _isRegistrationAmbiguous.Value = _registrationChecker.IsRegistrationAmbiguous(activeViewId, viewFrameOfReferenceById);
    }

    public void RegisterAll(Message<RegisterAllMessage> message)
    {
      ImmutableCollection<RegisterAllMessageViewExtension> viewExtensions = ImmutableCollection.Create(message.Extensions
        .OfType<RegisterAllMessageViewExtension>());

      Guid? activeViewId = viewExtensions.Where(e => e.ActiveView).Select(e => (Guid?)e.ViewId).FirstOrDefault();
      UniqueGroupId? activeGroupId = viewExtensions.Where(e => e.ActiveView).Select(e => (UniqueGroupId?)e.GroupId).FirstOrDefault();
      // As in IsRegistrationAmbiguous, a repeated ViewId makes ToDictionary throw.
      ImmutableDictionary<Guid, IFrameOfReference> frameOfReferenceByViewId = viewExtensions.ToDictionary(e => e.ViewId, e => e.FrameOfReference).ToImmutableDictionary();

      // Extensions are grouped by frame-of-reference ID. Only the first extension in each group
      // supplies the rotation and point of interest, so later views sharing that frame are ignored
      // here.
      var viewInformation = ImmutableCollection.Create(viewExtensions.GroupBy(o => o.FrameOfReference.ID).Select(o => new { FrameOfReferenceId = o.Key, Extension = o.First() }));
      ImmutableDictionary<string, Matrix44> invariantPatientRotationByFor = viewInformation.ToDictionary(o => o.FrameOfReferenceId, o => o.Extension.InvariantPatientRotation).ToImmutableDictionary();
      ImmutableDictionary<string, Vector3> invariantPointOfInterestByFor = viewInformation.ToDictionary(o => o.FrameOfReferenceId, o => o.Extension.InvariantPointOfInterest).ToImmutableDictionary();

      _registrationMutator.RegisterAll(activeViewId, GetViewContextsForActiveGroup(activeGroupId, message), frameOfReferenceByViewId, invariantPatientRotationByFor, invariantPointOfInterestByFor);
    }

    public void RemoveActiveSeriesRegistration(Message<RemoveActiveSeriesRegistrationMessage> message)
    {
      // Only the frame of reference on the main message is used; any extensions are not read.
      _registrationMutator.RemoveActiveSeriesRegistration(message.MainMessage.FrameOfReference);
    }

    public void RemoveAllRegistration(Message<RemoveAllRegistrationMessage> message)
    {
      IEnumerable<RemoveAllRegistrationExtension> framesOfReference = message.Extensions.OfType<RemoveAllRegistrationExtension>();
      // Distinct uses the default equality of IFrameOfReference, so the same frame reported by
      // several extensions is removed only once.
      IEnumerable<IFrameOfReference> frameOfReferences = framesOfReference.Select(e => e.FrameOfReference).Distinct();
      _registrationMutator.RemoveAllRegistration(new ImmutableCollection<IFrameOfReference>(frameOfReferences));
    }

    private static ImmutableCollection<IViewContext> GetViewContextsForActiveGroup(UniqueGroupId? activeGroupId, IMessage message)
    {
      // Gives null when no socket-group extension matches the active group id. SingleOrDefault
      // throws when more than one matches.
      return message.Extensions
          .OfType<RegisterAllMessageSocketGroupExtension>()
          .Where(o => activeGroupId == o.GroupId)
          .Select(o => o.ViewContexts)
          .SingleOrDefault();
    }

    private readonly IRegistrationMutator _registrationMutator;
    private readonly IRegistrationChecker _registrationChecker;
    private readonly IReadWriteState<bool> _canRegisterAll;
    private readonly IReadWriteState<bool> _isRegistrationAmbiguous;
  }
}
