namespace Valvaren.Hrs.Services.Implementation {
  using System.Collections.Generic;
  using Valvaren.Hrs.DomainObjects;

  /// <summary>
  /// Counts the full images a processor has to send. A low-resolution preview sent for an image
  /// does not count it as loaded; a full image sent in the preview pass (no preview available) does.
  /// </summary>
  internal sealed class FullImagesToLoad {
    private readonly Dictionary<ImageId, bool> _loadedAsPreview = new Dictionary<ImageId, bool>();
    private readonly HashSet<ImageId> _loaded = new HashSet<ImageId>();

    /// <summary>Adds an image to load; asPreview marks its full image as loaded in the preview pass.</summary>
    public void ToLoad(ImageId imageId, bool asPreview) {
      lock (_loaded) {
        _loadedAsPreview[imageId] = asPreview;
      }
    }

    /// <summary>Notes an image sent; from the preview pass it counts only when its full image was sent.</summary>
    public void Loaded(ImageId imageId, bool asPreview) {
      lock (_loaded) {
        bool fullAsPreview;
        if (_loadedAsPreview.TryGetValue(imageId, out fullAsPreview) && (!asPreview || fullAsPreview)) {
          _loaded.Add(imageId);
        }
      }
    }

    public int AllImagesCount {
      get { lock (_loaded) { return _loadedAsPreview.Count; } }
    }

    public int LoadedImagesCount {
      get { lock (_loaded) { return _loaded.Count; } }
    }

    public bool AllImagesAreLoaded {
      get { lock (_loaded) { return _loaded.Count == _loadedAsPreview.Count; } }
    }
  }
}
