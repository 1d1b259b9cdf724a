/*
 * Groups a fixed set of pluggable view sockets that show one shared volume under a unique group
 * id, and answers which sockets can host which view types. At construction it registers two
 * previewers on a message receiver. One attaches a group extension listing the sockets' view
 * contexts to RegisterAll messages. The other attaches a policy extension to this group's
 * view-initialize messages once a factory is set. ApplyPolicyOnViewInitialization stores that
 * factory and then drives the plugged sockets through re-initialization. Dispose stops the
 * receiver, then disposes and clears the sockets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Valvaren.Hrs.Framework;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.PresentationModel;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.Mpr.Message;
using System.Collections.ObjectModel;
using Valvaren.Hrs.Common.Message;

namespace Valvaren.Hrs.ClinicalLogic
{
  [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling", Justification = "This class is complex.")]
  internal class AdvancedViewContextSocketGroup : IPluggableViewContextSocketGroup, IViewContextSocketGroupWithViewInitializationPolicy
  {
    private bool _disposed;
    private readonly string _name;
    private readonly string _description;
    /// <summary>
    /// Supplies both the public Id and the filter that limits initialize-message previews to this
    /// group.
    /// </summary>
    private readonly UniqueGroupId _uniqueGroupId;
    private readonly ContravariantObservableCollectionWrapper<IViewContextSocket, IPluggableViewContextSocket> _sockets;
    private readonly MessageSource _messageSource;
    /// <summary>
    /// Not readonly: it stays null until ApplyPolicyOnViewInitialization, and while null,
    /// initialize messages pass through without an extension.
    /// </summary>
    private Func<MessageSource, PolicyMessageExtension> _policyMessageExtensionFactory;
    /// <summary>
    /// Read through Value at call time, so volume matching uses the current volume rather than the
    /// one present at construction.
    /// </summary>
    private readonly IReadOnlyState<IVolume3d> _groupVolume;
    private readonly IMessageFilter _thisGroupFilter;
    private readonly MessageReceiver _messageReceiver;

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public AdvancedViewContextSocketGroup(Guid clinicalLogicId, int groupNumber, UniqueGroupId uniqueGroupId, IReadOnlyState<IVolume3d> groupVolume,
      IEnumerable<IPluggableViewContextSocket> sockets)
    {
      // For example, group number 2 gives "Advanced visualization socket group 2".
      _name = "Advanced visualization socket group " + groupNumber;
      _description = "Advanced visualization socket group comprising views of a single volume";
      _uniqueGroupId = uniqueGroupId;
      _messageSource = new MessageSource(this);
      _groupVolume = groupVolume;
      _sockets = new ContravariantObservableCollectionWrapper<IViewContextSocket, IPluggableViewContextSocket>(sockets);
      _messageReceiver = new MessageReceiver(clinicalLogicId);
      _thisGroupFilter = new SameSocketGroupFilter(_uniqueGroupId);
      // The null filter previews every RegisterAllMessage, not only this group's, so each
      // registration carries this group's extension.
      _messageReceiver.AddMessagePreviewer<RegisterAllMessage>(null, PreviewRegisterAll);
      // Only initialize messages for this group get the policy extension.
      _messageReceiver.AddMessagePreviewer<ViewInitializeMessage>(_thisGroupFilter, PreviewViewInitializeForApplyingPolicies);
    }

    public string Name
    {
      get { return _name; }
    }

    public string Description
    {
      get { return _description; }
    }

    public Guid Id
    {
      get { return _uniqueGroupId.GroupId; }
    }

    public System.Collections.ObjectModel.ReadOnlyObservableCollection<IViewContextSocket> Sockets
    {
      get { return _sockets.Observable; }
    }

    public IEnumerable<IViewContextSocket> GetSockets(ViewType socketViewType)
    {
      PreconditionHelper.CheckNotNull(socketViewType, "socketViewType");
      // Lazy and non-exclusive: every socket whose SupportedViewTypes contains the type is
      // returned, unlike the list overload, which gives each socket to one view type only.
      return PluggableSockets.Where(GetSocketSelector(socketViewType)).Select(o => (IViewContextSocket)o);
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures")]
    public IEnumerable<KeyValuePair<ViewType, IPluggableViewContextSocket>> GetSockets(IEnumerable<ViewType> socketViewTypes)
    {
      PreconditionHelper.CheckNotNull(socketViewTypes, "socketViewTypes");

      var sockets = new List<KeyValuePair<ViewType, IPluggableViewContextSocket>>();
      var socketList = PluggableSockets.ToList();

      // Matching is greedy in request order with no backtracking. For example, with S1 supporting
      // A and B and S2 supporting only A, the request [A, B] assigns S1 to A. B then finds
      // nothing, so the result is empty even though S2→A and S1→B would fit.
      foreach (var viewType in socketViewTypes)
      {
        var socket = FindFirstSocketWhichCanSupportViewType(socketList, viewType);

        if (socket != null)
        {
          sockets.Add(new KeyValuePair<ViewType, IPluggableViewContextSocket>(viewType, socket));
          // Removing the matched socket stops a later view type from reusing it.
          socketList.Remove(socket);
          continue;
        }

        // A single unmatched view type discards the pairs already found, so callers get either a
        // full assignment or nothing.
        sockets.Clear();
        break;
      }

      return sockets;
    }

    public IEnumerable<IPluggableViewContextSocket> PluggableSockets
    {
      get { return _sockets; }
    }

    public bool ContainsSockets(IEnumerable<ViewType> socketViewTypes)
    {
      PreconditionHelper.CheckNotNull(socketViewTypes, "socketViewTypes");
      // An empty request yields no pairs, so this returns false for it.
      return GetSockets(socketViewTypes).Any();
    }

    public bool IsInUse
    {
      // Uses the same test as PluggedSockets: a socket counts once it holds a view context.
      get { return Sockets.Any(o => o.ViewContext != null); }
    }

    public void ApplyPolicyOnViewInitialization(Func<MessageSource, PolicyMessageExtension> policyMessageExtensionFactory)
    {
      // Stored before the requests below, because the ViewInitializeMessage previewer reads it.
      _policyMessageExtensionFactory = policyMessageExtensionFactory;

      // Every plugged socket detaches its handlers before any socket requests its policy.
      foreach (var socket in PluggedSockets)
      {
        socket.DetachExternalViewMessageHandlers();
      }

      foreach (var socket in PluggedSockets)
      {
        socket.RequestAndApplyViewInitializationPolicy();
      }
    }

    public bool TryGetExistingVolumePropertiesAndServices(IVolume3d volume, out VolumePropertiesAndServices existing)
    {
      // Assigned up front so the out value is defined when the volumes do not match.
      existing = null;
      var groupVolume = _groupVolume.Value;

      // Matching is by reference, so an equal but distinct volume object finds nothing.
      if (ReferenceEquals(groupVolume, volume))
      {
        // The first plugged socket that returns non-null properties wins.
        existing = PluggedSockets.Select(o => o.GetExistingVolumePropertiesAndServices()).FirstOrDefault(o => o != null);
      }

      return existing != null;
    }

    public void Dispose()
    {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    protected void Dispose(bool disposing)
    {
      // The flag makes repeated Dispose calls no-ops.
      if (!_disposed)
      {
        if (disposing)
        {
          // The receiver goes first, so message previews stop before the sockets are disposed.
          _messageReceiver.Dispose();

          // Only sockets that implement IDisposable are disposed. The collection is then cleared,
          // so Sockets is empty afterwards.
          foreach (var disposableService in _sockets.OfType<IDisposable>())
          {
            disposableService.Dispose();
          }

          _sockets.Clear();
        }

        _disposed = true;
      }
    }

    /// <summary>
    /// Plugged means holding a non-null view context. The filter is lazy and re-runs on each
    /// enumeration.
    /// </summary>
    private IEnumerable<IPluggableViewContextSocket> PluggedSockets
    {
      get { return PluggableSockets.Where(o => o.ViewContext != null); }
    }

    private static IPluggableViewContextSocket FindFirstSocketWhichCanSupportViewType(IEnumerable<IPluggableViewContextSocket> sockets, ViewType socketViewType)
    {
      return sockets.FirstOrDefault(GetSocketSelector(socketViewType));
    }

    private static Func<IPluggableViewContextSocket, bool> GetSocketSelector(ViewType socketViewType)
    {
      // Matching relies only on SupportedViewTypes.Contains for the requested type.
      return o => o.SupportedViewTypes.Contains(socketViewType);
    }

    private void PreviewRegisterAll(Message<RegisterAllMessage> message)
    {
      // The view contexts are read when each message is previewed, so the extension reflects the
      // sockets' state at that moment.
      message.AddExtension(new RegisterAllMessageSocketGroupExtension(_messageSource, _uniqueGroupId,
        new ImmutableCollection<IViewContext>(_sockets.Select(s => s.ViewContext))));
    }

    private void PreviewViewInitializeForApplyingPolicies(Message<ViewInitializeMessage> message)
    {
      // Until a factory is stored, no extension is added. Once stored, the factory is invoked for
      // each previewed message with this group's message source.
      if (_policyMessageExtensionFactory != null)
      {
        message.AddExtension(_policyMessageExtensionFactory(_messageSource));
      }
    }
  }
}
