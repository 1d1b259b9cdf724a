/*
 * Every property and method except Dispose passes straight through to the wrapped group, so the
 * wrapper's answers always match the group it wraps. The only state the wrapper keeps itself is
 * the disposed flag. Dispose works in a fixed order: it sets the flag, then disposes the wrapped
 * group, then calls the removal callback with the wrapper itself.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Valvaren.Hrs.Common.Policies;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Message;
using Valvaren.Hrs.Policies;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.ClinicalLogic
{
    /// <summary>
    /// A socket group as the clinical logic hands it out: it passes everything to the group it
    /// wraps, and on Dispose disposes that group and takes itself out of the clinical logic's
    /// groups (through the removal callback).
    /// </summary>
    internal sealed class AvailableViewContextSocketGroup<T> : IPluggableViewContextSocketGroup where T : IPluggableViewContextSocketGroup
    {
        /// <summary>
        /// The wrapped group. Each read and call except Dispose goes to it unchanged.
        /// </summary>
        readonly T _group;
        /// <summary>
        /// Receives the wrapper, not the inner group, so the owner can find the same instance it
        /// handed out. It may be null, in which case Dispose only disposes the wrapped group.
        /// </summary>
        readonly Action<AvailableViewContextSocketGroup<T>> _remove;
        /// <summary>
        /// Only Dispose reads this flag. The other members go on forwarding to the wrapped group
        /// after disposal.
        /// </summary>
        bool _disposed;

        public AvailableViewContextSocketGroup(T group, Action<AvailableViewContextSocketGroup<T>> remove)
        {
            _group = group;
            _remove = remove;
        }

        public string Name
        {
            get { return _group.Name; }
        }

        public string Description
        {
            get { return _group.Description; }
        }

        public Guid Id
        {
            get { return _group.Id; }
        }

        public ReadOnlyObservableCollection<IViewContextSocket> Sockets
        {
            get { return _group.Sockets; }
        }

        public bool IsInUse
        {
            get { return _group.IsInUse; }
        }

        public IEnumerable<IPluggableViewContextSocket> PluggableSockets
        {
            get { return _group.PluggableSockets; }
        }

        public IEnumerable<IViewContextSocket> GetSockets(ViewType socketViewType)
        {
            return _group.GetSockets(socketViewType);
        }

        public IEnumerable<KeyValuePair<ViewType, IPluggableViewContextSocket>> GetSockets(IEnumerable<ViewType> socketViewTypes)
        {
            return _group.GetSockets(socketViewTypes);
        }

        public bool ContainsSockets(IEnumerable<ViewType> socketViewTypes)
        {
            return _group.ContainsSockets(socketViewTypes);
        }

        public void ApplyPolicyOnViewInitialization(Func<MessageSource, PolicyMessageExtension> policyMessageExtensionFactory)
        {
            _group.ApplyPolicyOnViewInitialization(policyMessageExtensionFactory);
        }

        public bool TryGetExistingVolumePropertiesAndServices(IVolume3d volume, out VolumePropertiesAndServices existing)
        {
            return _group.TryGetExistingVolumePropertiesAndServices(volume, out existing);
        }

        /// <summary>
        /// Repeated calls are no-ops, so the wrapped group is disposed at most once and the
        /// callback runs at most once.
        /// </summary>
        public void Dispose()
        {
            if (_disposed)
            {
                return;
            }

            // The flag is set before the inner dispose and the callback run. A Dispose call that
            // reaches back here from either of them therefore returns at once instead of disposing
            // or removing twice.
            _disposed = true;
            _group.Dispose();
            // A null callback is allowed, and then the group is disposed without being removed
            // from anywhere.
            if (_remove != null)
            {
                _remove(this);
            }
        }
    }
}
