/*
 * Caches Study objects per long key through weak references, always building them with new
 * Study(key) and ignoring any extra parameters passed to FromKey.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.CliUtils
{
internal class StudyCache
{
  public delegate Study ObjectCreatorDelegate(long key, object[] @params);

  private ObjectCreatorDelegate _objectCreator;
  private readonly Dictionary<long, WeakReference> _objects = new Dictionary<long, WeakReference>();
  private int _countAtLastClean;
  private int _cleanupThreshold = 10;

  public StudyCache()
  {
    _objectCreator = new ObjectCreatorDelegate(ObjectCreator);
  }

  /// <summary>
  /// Returns true if a new Study was constructed and false if a live one came from the dictionary;
  /// construction happens while the lock is held.
  /// </summary>
  public bool FromKey(long key, out Study value, params object[] @params)
  {
    bool flag = false;
    lock (_objects)
    {
      WeakReference weakReference = null;
      value = (Study) null;
      if (_objects.TryGetValue(key, out weakReference))
      {
        value = (Study) weakReference.Target;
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
        Study value1 = _objectCreator.Invoke(key, @params);
        value = value1;
        _objects.Add(key, new WeakReference((object) value1));
      }
      // With threshold 10 and no prior cleanup, adding the eleventh key scans the dictionary. If
      // three entries are dead the baseline becomes 8, so the next scan waits until 19 entries.
      if (_objects.Count - _countAtLastClean <= _cleanupThreshold)
        return flag;
      CleanAbandonedItems();
    }
    return flag;
  }

  /// <summary>
  /// Convenience form that discards the created-or-reused flag.
  /// </summary>
  public Study FromKey(long key, params object[] @params)
  {
    Study out_ = (Study) null;
    this.FromKey(key, out out_, @params);
    return out_;
  }

  private Study ObjectCreator(long key, params object[] @params)
  {
    return new Study(key);
  }

  private void CleanAbandonedItems()
  {
    List<long> longList = new List<long>();
    foreach (KeyValuePair<long, WeakReference> keyValuePair in _objects)
    {
      if (!keyValuePair.Value.IsAlive)
        longList.Add(keyValuePair.Key);
    }
    foreach (long key in longList)
      _objects.Remove(key);
    if (longList.Count > 0)
      _countAtLastClean = _objects.Count;
    else
      _cleanupThreshold <<= 1;
  }
}
}
