/*
 * Caches FrameOfReference objects by string key through weak references, so an entry never keeps
 * its object alive. A caller-supplied delegate builds the object when a key is missing or its
 * object has been collected. All dictionary access happens under a lock on the dictionary. Lookups
 * through FromKey also sweep out entries whose targets are gone, once enough entries have been
 * added since the last sweep.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;
using System.Security.Cryptography;

namespace Valvaren.Hrs.CliUtils {
    class FrameOfReferenceCache {
        public delegate FrameOfReference ObjectCreatorDelegate(string key, Object[] @params);
        private ObjectCreatorDelegate _objectCreator;
        /// <summary>
        /// Values are weak references, so a collected object leaves a dead entry behind until a
        /// sweep removes it.
        /// </summary>
        private readonly Dictionary<String, WeakReference> _objects;
        private int _countAtLastClean;
        /// <summary>
        /// How far the entry count must grow past _countAtLastClean before FromKey runs the next
        /// sweep.
        /// </summary>
        private int _cleanupThreshold;

        public FrameOfReferenceCache(ObjectCreatorDelegate creator) {
            _objectCreator = creator;
            _objects = new Dictionary<String, WeakReference>();
            _cleanupThreshold = 10;
        }

        /// <summary>
        /// Returns true when the delegate had to build the object, either for a new key or to
        /// refill a collected one; the delegate runs while the lock is held.
        /// </summary>
        public Boolean FromKey(String key, out FrameOfReference value, params Object[] @params) {
            Boolean isNewInstance = false;
            WeakReference wref = null;
            lock (_objects) {
                wref = null;
                value = null;
                if (_objects.TryGetValue(key, out wref)) {
                    var val = ((FrameOfReference)wref.Target);
                    value = val;
                    if (val == null) { // obj was released, need to create a new one
                        isNewInstance = true;
                        var created = _objectCreator(key, @params);
                        value = created;
                        wref.Target = created;
                    }
                } else {
                    isNewInstance = true;
                    var mywref = _objectCreator(key, @params);
                    value = mywref;
                    _objects.Add(key, new WeakReference(mywref));
                }

                // Example: with the threshold at 10 and no earlier sweep, adding the 11th entry
                // triggers a sweep.
                if (_objects.Count - _countAtLastClean > _cleanupThreshold)
                    CleanAbandonedItems();
            }
            return isNewInstance;
        }

        public FrameOfReference FromKey(String key, params Object[] @params) {
            FrameOfReference value = null;
            FromKey(key, out value, @params);
            return value;
        }

        /// <summary>
        /// Only looks up and never creates an object; it returns false both for an unknown key and
        /// for an object that has been collected.
        /// </summary>
        public Boolean TryGetValue(string key, out FrameOfReference value) {
            WeakReference wref = null;
            value = null;

            lock (_objects) {
                wref = null;
                if (_objects.TryGetValue(key, out wref)) {
                    value = ((FrameOfReference)wref.Target);
                }

                return value != null;
            }
        }

        private void CleanAbandonedItems() {
            List<String> toDelete = new List<string>();
            foreach (var kp in _objects) {
                if (!kp.Value.IsAlive)
                    toDelete.Add(kp.Key);
            }

            foreach (var key in toDelete) {
                _objects.Remove(key);
            }

            // A sweep that removes nothing doubles the threshold (10, 20, 40 and so on), while a
            // sweep that removes entries resets the baseline to the remaining count.
            if (toDelete.Count == 0) {
                _cleanupThreshold = _cleanupThreshold << 1;
            } else {
                _countAtLastClean = _objects.Count;
            }
        }
    }
}
