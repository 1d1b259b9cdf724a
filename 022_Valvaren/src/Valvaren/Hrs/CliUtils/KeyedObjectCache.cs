/*
 * Caches thumbnail providers by image id through weak references. A provider is shared while
 * something else still holds it, and the creator delegate rebuilds it after it is collected.
 * Lookup, creation and pruning all run under a lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.CliUtils
{
    /// <summary>
    /// Keeps one live thumbnail provider per image id, as the other caches do for their objects;
    /// the provider is built by the creator given at construction from the extra parameters.
    /// </summary>
    internal class KeyedObjectCache
    {
        public delegate ImageThumbnailProvider ObjectCreatorDelegate(ImageId key, object[] @params);

        private readonly ObjectCreatorDelegate _objectCreator;
        private readonly Dictionary<ImageId, WeakReference> _objects = new Dictionary<ImageId, WeakReference>();
        private int _countAtLastClean;
        /// <summary>
        /// Doubles after each prune that finds nothing dead, so scans become rarer while every
        /// cached provider stays alive.
        /// </summary>
        private int _cleanupThreshold = 10;

        public KeyedObjectCache(ObjectCreatorDelegate objectCreator)
        {
            _objectCreator = objectCreator;
        }

        /// <summary>True when the object was built by this call.</summary>
        public bool FromKey(ImageId key, out ImageThumbnailProvider value, params object[] @params)
        {
            bool created = false;
            lock (_objects)
            {
                WeakReference weakReference;
                value = null;
                if (_objects.TryGetValue(key, out weakReference))
                {
                    // An entry whose provider was collected stays in the dictionary. The creator
                    // rebuilds the provider, the same weak reference is pointed at it, and the
                    // call reports it as created.
                    value = (ImageThumbnailProvider)weakReference.Target;
                    if (value == null)
                    {
                        created = true;
                        value = _objectCreator(key, @params);
                        weakReference.Target = value;
                    }
                }
                else
                {
                    created = true;
                    value = _objectCreator(key, @params);
                    _objects.Add(key, new WeakReference(value));
                }
                // Prunes once the dictionary has grown by more than _cleanupThreshold since the
                // last baseline. Example: with a baseline of 0 and a threshold of 10, the eleventh
                // key triggers a scan. If none of the eleven is dead, the threshold becomes 20 and
                // the next scan comes at 21 keys.
                if (_objects.Count - _countAtLastClean > _cleanupThreshold)
                {
                    CleanAbandonedItems();
                }
            }
            return created;
        }

        private void CleanAbandonedItems()
        {
            List<ImageId> abandoned = new List<ImageId>();
            foreach (KeyValuePair<ImageId, WeakReference> item in _objects)
            {
                if (!item.Value.IsAlive)
                    abandoned.Add(item.Key);
            }
            foreach (ImageId key in abandoned)
                _objects.Remove(key);
            // Only a prune that removed entries resets the baseline to the current count.
            if (abandoned.Count > 0)
                _countAtLastClean = _objects.Count;
            else
                _cleanupThreshold <<= 1;
        }
    }
}
