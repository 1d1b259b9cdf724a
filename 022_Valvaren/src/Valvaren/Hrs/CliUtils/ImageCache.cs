/*
 * Keeps weakly referenced IImage objects keyed by ImageId. It builds an object through the
 * supplied creator delegate on a miss, or after the garbage collector has reclaimed the earlier
 * one. Lookups and cleanups run under a lock on the dictionary, so the creator is also called
 * while that lock is held.
 */
using System;
using System.Collections.Generic;
using Valvaren.Hrs.DomainObjects;

namespace Valvaren.Hrs.CliUtils
{
internal class ImageCache
{
  public delegate IImage ObjectCreatorDelegate(ImageId key, object[] @params);

  private ObjectCreatorDelegate _objectCreator;
  private readonly Dictionary<ImageId, WeakReference> _objects;
  private int _countAtLastClean;
  private int _cleanupThreshold;

  public ImageCache(ObjectCreatorDelegate creator, int cleanupThreshold)
  {
    _objectCreator = creator;
    _objects = new Dictionary<ImageId, WeakReference>();
    _cleanupThreshold = cleanupThreshold;
  }

  /// <summary>
  /// Returns true when the creator ran and false when a live cached object was returned; a null
  /// result from the creator is stored and re-created on the next lookup.
  /// </summary>
  public bool FromKey(ImageId key, out IImage value, params object[] @params)
  {
    bool flag = false;
    lock (_objects)
    {
      WeakReference weakReference = null;
      value = null;
      if (_objects.TryGetValue(key, out weakReference))
      {
        value = (IImage) weakReference.Target;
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
        IImage value1 = _objectCreator.Invoke(key, @params);
        value = value1;
        _objects.Add(key, new WeakReference((object) value1));
      }
      if (_objects.Count - _countAtLastClean <= _cleanupThreshold)
        return flag;
      CleanAbandonedItems();
    }
    return flag;
  }

  public IImage FromKey(ImageId key, params object[] @params)
  {
    IImage out_ = (IImage) null;
    this.FromKey(key, out out_, @params);
    return out_;
  }

  private void CleanAbandonedItems()
  {
    List<ImageId> imageIdList = new List<ImageId>();
    foreach (KeyValuePair<ImageId, WeakReference> keyValuePair in _objects)
    {
      if (!keyValuePair.Value.IsAlive)
        imageIdList.Add(keyValuePair.Key);
    }
    foreach (ImageId key in imageIdList)
      _objects.Remove(key);
    // When nothing was removed, the threshold doubles, so with threshold 10 the next scan waits
    // until the count passes 20 instead of 10.
    if (imageIdList.Count > 0)
      _countAtLastClean = _objects.Count;
    else
      _cleanupThreshold <<= 1;
  }
}
}
