namespace Ok.Rendering
{
  using System;
  using System.Diagnostics.CodeAnalysis;
  using System.Runtime.InteropServices;
  using Ok.Primitives;
  
  /// <summary>
  /// C# wrapper for fusion VR raycasting.
  /// </summary>
  /// <remarks>
  /// Implements <code>IVrRaycaster</code> to carry out fusion renderer raycasting services.
  /// </remarks>
  public partial class VrFusionRaycaster : IVrRaycaster
  {
    #region Private Fields

    /// <summary>
    /// Fusion VR render specification.
    /// </summary>
    /// <remarks>
    /// Used for establishing rendering parameters.
    /// </remarks>
    private readonly RenderSpecHandle _raycasterSpec;

    /// <summary>
    /// Native target finder.
    /// </summary>
    /// <remarks>
    /// Carries out raycasting services.
    /// </remarks>
    private readonly TargetFinderHandle _raycaster;

    #endregion

    #region Private Methods

    /// <summary>
    /// Handles the deallocation of managed and native memory.
    /// </summary>
    private void FreeResources()
    {
    }

    /// <summary>
    /// Obtains target coordinates using the fusion VR raycaster.
    /// </summary>
    /// <param name="imageStack">Image stack being rendered.</param>
    /// <param name="pointOfInterest">The ray input point.</param>
    /// <param name="pointHit">The target point of intersection.</param>
    /// <returns>True if an intersection was found, else False.</returns>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    private unsafe bool TryGetTargetCoordinate(ImageStack imageStack, Vector3 pointOfInterest, out Vector3 pointHit)
    {
      try
      {
        // The 0.8f argument is passed to the native finder as is; the IP raycaster passes 0f in
        // this position.
        return _raycaster.Pointer()->TryGetTargetCoordinate(
          _raycasterSpec.Pointer(),
          imageStack,
          pointOfInterest,
          0.8f,
          out pointHit
        );
      }
      finally
      {
        // Keeps the stack and this raycaster reachable until the native call returns.
        GC.KeepAlive(imageStack);
        GC.KeepAlive(this);
      }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Obtains target coordinates using the fusion VR raycaster.
    /// </summary>
    /// <param name="renderCanvas">Image to render volume.</param>
    /// <param name="volumeToViewTransform">Transform from volume coordinates back to world coordinates.</param>
    /// <param name="colorOpacityCurves">Color opacity curves.</param>
    /// <param name="presenceSegmentedObjects">Bit volumes that represent 3D Paintbrush objects.</param>
    /// <param name="sculptObject">Bit volume that represents 3D Sculpt object.</param>
    /// <param name="thresholdSegmentedObject">Bit volume that represents Segment by Threshold object</param>
    /// <param name="objectVisibilities">Whether or not to display objects.</param>
    /// <param name="clippedVolumeBounds">Collection of bounding limits.</param>
    /// <param name="imageStack">Image stack being rendered.</param>
    /// <param name="pointOfInterest">The ray input point.</param>
    /// <param name="pointHit">The target point of intersection.</param>
    /// <returns>True if an intersection was found, else False.</returns>
    [SuppressMessage("Microsoft.Reliability", "CA2004:RemoveCallsToGCKeepAlive")]
    [return: MarshalAs(UnmanagedType.U1)]
    public virtual bool TryGetTargetCoordinate(RasterImage renderCanvas, Matrix44 volumeToViewTransform, IColorOpacityCurve[] colorOpacityCurves, BitVolume[] presenceSegmentedObjects, BitVolume sculptObject, BitVolume thresholdSegmentedObject, bool[] objectVisibilities, Bounds3 clippedVolumeBounds, ImageStack imageStack, Vector3 pointOfInterest, out Vector3 pointHit)
    {
      // setup the target finder before retrieving the target coordinate
      if (!this.SetupTargetFinder(
        renderCanvas,
        volumeToViewTransform,
        colorOpacityCurves,
        presenceSegmentedObjects,
        sculptObject,
        thresholdSegmentedObject,
        objectVisibilities,
        clippedVolumeBounds
      ))
      {
        // A failed setup throws instead of returning false, so false always means that no
        // intersection was found.
        throw new InvalidOperationException("Failed to set up VR raycaster");
      }

      // All the inputs used during setup are kept reachable until the target lookup ends, because
      // the native finder may still refer to them.
      try
      {
        // setup succeeded so retrieve the target coordinate from the raycaster
        return TryGetTargetCoordinate(imageStack, pointOfInterest, out pointHit);
      }
      finally
      {
        GC.KeepAlive(renderCanvas);
        GC.KeepAlive(colorOpacityCurves);
        GC.KeepAlive(presenceSegmentedObjects);
        GC.KeepAlive(sculptObject);
        GC.KeepAlive(thresholdSegmentedObject);
        GC.KeepAlive(this);
      }
    }

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Releases the target finder before the render spec it was configured with, with each step
    /// guarded by a finally.
    /// </summary>
    protected virtual void Dispose([MarshalAs(UnmanagedType.U1)]bool disposing)
    {
      if (disposing)
      {
        try
        {
          FreeResources();
        }
        finally 
        {
          try
          {
            this._raycaster.Dispose();
          }
          finally 
          {
            try
            {
              _raycasterSpec.Dispose();
            }
            finally
            { 
            }
          }
        }
      }
    }

    public void Dispose()
    {
      // Suppressing finalization is safe here because Dispose(true) releases both native handles.
      Dispose(true);
      GC.SuppressFinalize(this);
    }
    #endregion
  }
}
