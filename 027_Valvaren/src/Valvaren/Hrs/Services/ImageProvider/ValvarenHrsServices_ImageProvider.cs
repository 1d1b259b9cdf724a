/*
 * Two weak-reference caches, one for images keyed by ImageId and one for studies keyed by a long
 * id. FromKey returns the live cached object, or calls the creator delegate when the key is absent
 * or its object has been collected, and reports whether it had to create one. After each lookup,
 * the cache checks whether the entry count has grown past the threshold since the last purge; if
 * so, it drops dead entries. A purge that finds nothing doubles the threshold. The whole lookup,
 * including the creator call and the purge, runs under a lock on the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Services.ImageProvider;

namespace Valvaren.Hrs.Services.ImageProvider
{
    #region ImageCache

    /// <summary>
    /// Cache of images held by weak references.
    /// </summary>
    /// <remarks>
    /// This helper class caches the weak references of the images each time the GUI clients request an image,
    /// so that images still alive are served again instead of being rebuilt. Abandoned entries are purged once
    /// the cache has grown past the cleanup threshold.
    /// </remarks>
    internal class ImageCache
    {
        /// <summary>
        /// Receives the key and the params passed to FromKey unchanged; its return value is the
        /// object the weak reference then tracks.
        /// </summary>
        public delegate Image ObjectCreatorDelegate(ImageId key, object[] @params);

        /// <summary>
        /// cleanupThreshold is how many entries may be added beyond the count left by the last
        /// purge before the next purge runs.
        /// </summary>
        public ImageCache(ObjectCreatorDelegate creator, int cleanupThreshold)
        {
            _objectCreator = creator;
            _objects = new Dictionary<ImageId, WeakReference>();
            _cleanupThreshold = cleanupThreshold;
        }

        // Returns true when the image had to be created.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool FromKey(ImageId key, out Image value, params object[] @params)
        {
            bool created = false;

            // The creator runs inside this lock, so two threads asking for the same missing key
            // get one image built, not two.
            lock (_objects)
            {
                WeakReference reference = null;
                value = null;

                if (_objects.TryGetValue(key, out reference))
                {
                    // Target is null once the image has been collected, even though the key is
                    // still present.
                    value = (Image)reference.Target;
                    if (value == null)
                    {
                        created = true;
                        value = _objectCreator(key, @params);
                        // The existing WeakReference is retargeted in place, so the dictionary
                        // entry and its count stay the same.
                        reference.Target = value;
                    }
                }
                else
                {
                    created = true;
                    value = _objectCreator(key, @params);
                    // Add cannot hit a duplicate key here, because TryGetValue failed while the
                    // same lock was held.
                    _objects.Add(key, new WeakReference(value));
                }

                // Worked example: with a threshold of 10 and a baseline of 0, the first purge runs
                // on the lookup that leaves 11 entries.
                if (_objects.Count - _countAtLastClean > _cleanupThreshold)
                {
                    CleanAbandonedItems();
                }
            }

            return created;
        }

        /// <summary>
        /// Convenience overload for callers that only need the image and not the created flag.
        /// </summary>
        public Image FromKey(ImageId key, params object[] @params)
        {
            Image value = null;
            FromKey(key, out value, @params);
            return value;
        }

        // Removes the entries whose images were collected.
        private void CleanAbandonedItems()
        {
            // Keys are gathered first and removed afterwards, because removing from a Dictionary
            // while enumerating it throws.
            List<ImageId> abandoned = new List<ImageId>();

            foreach (KeyValuePair<ImageId, WeakReference> item in _objects)
            {
                if (!item.Value.IsAlive)
                {
                    abandoned.Add(item.Key);
                }
            }

            foreach (ImageId key in abandoned)
            {
                _objects.Remove(key);
            }

            // After a purge that removed entries, the baseline becomes the surviving count; for
            // example, 11 entries with 4 dead gives a baseline of 7, so the next purge waits until
            // the count exceeds 7 plus the threshold.
            if (abandoned.Count != 0)
            {
                _countAtLastClean = _objects.Count;
            }
            else
            {
                // A purge that removed nothing leaves the baseline unchanged and doubles the
                // threshold, for example from 10 to 20, so a full cache of live objects is not
                // rescanned on every lookup.
                _cleanupThreshold <<= 1;
            }
        }

        private ObjectCreatorDelegate _objectCreator;
        private readonly Dictionary<ImageId, WeakReference> _objects;
        /// <summary>
        /// Starts at 0, so until the first purge that removes entries the threshold is measured
        /// against the total count.
        /// </summary>
        private int _countAtLastClean;
        private int _cleanupThreshold;
    }

    #endregion

    #region StudyCache

    /// <summary>
    /// Cache of studies held by weak references.
    /// </summary>
    internal class StudyCache
    {
        public delegate Study ObjectCreatorDelegate(long key, object[] @params);

        /// <summary>
        /// The creator is fixed to ObjectCreator, so unlike ImageCache there is no way to supply
        /// one from outside.
        /// </summary>
        public StudyCache()
        {
            _objectCreator = new ObjectCreatorDelegate(ObjectCreator);
        }

        // Returns true when the study had to be created.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool FromKey(long key, out Study value, params object[] @params)
        {
            bool created = false;

            // As in ImageCache, a missing study is created while the lock is held.
            lock (_objects)
            {
                WeakReference reference = null;
                value = null;

                if (_objects.TryGetValue(key, out reference))
                {
                    value = (Study)reference.Target;
                    if (value == null)
                    {
                        created = true;
                        value = _objectCreator(key, @params);
                        reference.Target = value;
                    }
                }
                else
                {
                    created = true;
                    // A new key gets a fresh WeakReference; a key whose study was collected keeps
                    // its entry and is retargeted instead.
                    value = _objectCreator(key, @params);
                    _objects.Add(key, new WeakReference(value));
                }

                // With the default threshold of 10, the first purge runs when the count reaches
                // 11.
                if (_objects.Count - _countAtLastClean > _cleanupThreshold)
                {
                    CleanAbandonedItems();
                }
            }

            return created;
        }

        public Study FromKey(long key, params object[] @params)
        {
            Study value = null;
            FromKey(key, out value, @params);
            return value;
        }

        /// <summary>
        /// Builds the study from the key alone; the params are accepted but not used.
        /// </summary>
        private Study ObjectCreator(long key, params object[] @params)
        {
            return new Study(key);
        }

        // Removes the entries whose studies were collected.
        private void CleanAbandonedItems()
        {
            List<long> abandoned = new List<long>();

            foreach (KeyValuePair<long, WeakReference> item in _objects)
            {
                if (!item.Value.IsAlive)
                {
                    abandoned.Add(item.Key);
                }
            }

            foreach (long key in abandoned)
            {
                _objects.Remove(key);
            }

            // The baseline resets only when something was removed; otherwise the threshold
            // doubles, the same as in ImageCache.
            if (abandoned.Count != 0)
            {
                _countAtLastClean = _objects.Count;
            }
            else
            {
                _cleanupThreshold <<= 1;
            }
        }

        private ObjectCreatorDelegate _objectCreator;
        private int _countAtLastClean;
        private readonly Dictionary<long, WeakReference> _objects = new Dictionary<long, WeakReference>();
        private int _cleanupThreshold = 10;
    }

    #endregion
}
