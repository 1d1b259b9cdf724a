/*
 * Immutable pairing of a raster image with its z coordinate, both fixed at construction and
 * exposed through virtual getters.
 */
namespace Ok.Rendering
{
  public class ImageStackRecord
  {
    private readonly RasterImage m_raster_image;
    private readonly double m_z_coord;

    public ImageStackRecord(RasterImage image, double zCoord)
    {
      m_raster_image = image;
      m_z_coord = zCoord;
    }

    public virtual RasterImage Image
    {
      get { return m_raster_image; }
    }

    public virtual double ZCoord
    {
      get { return m_z_coord; }
    }
  }
}
