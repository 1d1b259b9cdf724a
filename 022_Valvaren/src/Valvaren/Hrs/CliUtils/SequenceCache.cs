/*
 * Caches ISequence objects per Guid through weak references, creating them with the given delegate
 * when absent or collected. Dead entries are pruned as the dictionary grows, with a cleanup
 * threshold that starts at 10.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.CliUtils
{
internal class SequenceCache
{
  public delegate ISequence ObjectCreatorDelegate(Guid key, object[] @params);

  private ObjectCreatorDelegate _objectCreator;
  private readonly Dictionary<Guid, WeakReference> _objects;
  private int _countAtLastClean;
  private int _cleanupThreshold;

  public SequenceCache(ObjectCreatorDelegate creator)
  {
    _objectCreator = creator;
    _objects = new Dictionary<Guid, WeakReference>();
    _cleanupThreshold = 10;
  }

  public bool FromKey(Guid key, out ISequence value, params object[] @params)
  {
    bool flag = false;
    lock (_objects)
    {
      WeakReference weakReference = null;
      value = null;
      // Reuses the existing dictionary entry when its target was collected, so re-creating an
      // object does not change the count used by the cleanup check.
      if (_objects.TryGetValue(key, out weakReference))
      {
        value = (ISequence) weakReference.Target;
        if (value == null)
        {
          flag = true;
          value = _objectCreator.Invoke(key, @params);
          weakReference.Target = (object) value;
        }
      }
      else
      {
        flag = true;
        ISequence value1 = _objectCreator.Invoke(key, @params);
        value = value1;
        _objects.Add(key, new WeakReference((object) value1));
      }
      if (_objects.Count - _countAtLastClean <= _cleanupThreshold)
        return flag;
      CleanAbandonedItems();
    }
    return flag;
  }

  public ISequence FromKey(Guid key, params object[] @params)
  {
    ISequence out_ = (ISequence) null;
    this.FromKey(key, out out_, @params);
    return out_;
  }

  /// <summary>
  /// Unlike FromKey, this never calls the creator: it returns false both for an unknown key and for
  /// an entry whose object has been collected.
  /// </summary>
  public bool TryGetValue(Guid key, out ISequence value)
  {
    lock (_objects)
    {
      WeakReference val = (WeakReference) null;
      value = (ISequence) null;
      if (_objects.TryGetValue(key, out val))
        value = (ISequence) val.Target;
      return value != null;
    }
  }

  private void CleanAbandonedItems()
  {
    List<Guid> guidList = new List<Guid>();
    foreach (KeyValuePair<Guid, WeakReference> keyValuePair in _objects)
    {
      if (!keyValuePair.Value.IsAlive)
        guidList.Add(keyValuePair.Key);
    }
    foreach (Guid key in guidList)
      _objects.Remove(key);
    // When nothing was removed the threshold doubles from 10 to 20, so a cache of live objects is
    // not rescanned on every later lookup; otherwise the baseline resets to the surviving count.
    if (guidList.Count > 0)
      _countAtLastClean = _objects.Count;
    else
      _cleanupThreshold <<= 1;
  }
}
}
