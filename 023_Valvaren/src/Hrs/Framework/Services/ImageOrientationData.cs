/*
 * Derives image geometry once from a view-to-patient matrix: pixel spacing, aspect ratio, unit row
 * and column directions, and where view point (0,0) lands.
 */
namespace Valvaren.Hrs.Framework.Services {
  /// <summary>
  /// This class is used by many classes to clean up parameter usage.
  /// </summary>
  public class ImageOrientationData {
    private Vector2 _pixelSpacing;
    private Vector2 _pixelAspectRatio;
    private Vector3 _rowImageOrientation;
    private Vector3 _columnImageOrientation;
    private Vector3 _imagePosition;
    public ImageOrientationData(Matrix44 viewToPatientTransform) {
      Vector3 columnVector = viewToPatientTransform.Transform33(new Vector2(1, 0));
      Vector3 rowVector = viewToPatientTransform.Transform33(new Vector2(0, 1));
      // Spacing is each mapped unit step's length: steps of length 0.5 along x and 0.7 along y
      // give spacing (0.5, 0.7) and aspect ratio (1, 0.5/0.7), about (1, 0.714).
      Size2 sliceSpacing = new Size2(columnVector.Magnitude(), rowVector.Magnitude());
      _pixelSpacing = new Vector2(sliceSpacing.Width, sliceSpacing.Height);
      _pixelAspectRatio = new Vector2(1, sliceSpacing.Width / sliceSpacing.Height);
      // The mapped x step gives the row orientation and the y step the column orientation.
      _rowImageOrientation = columnVector.Normalize();
      _columnImageOrientation = rowVector.Normalize();
      _imagePosition = viewToPatientTransform.Transform(new Vector2(0, 0));
    }

    public Vector2 PixelSpacing {
      get { return _pixelSpacing; }
    }

    public Vector2 PixelAspectRatio {
      get { return _pixelAspectRatio; }
    }

    public Vector3 RowImageOrientation {
      get { return _rowImageOrientation; }
    }

    public Vector3 ColumnImageOrientation {
      get { return _columnImageOrientation; }
    }

    public Vector3 ImagePosition {
      get { return _imagePosition; }
    }
  }
}
