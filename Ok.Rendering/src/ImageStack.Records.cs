using System;
using Ok.Primitives;

namespace Ok.Rendering
{
  public partial class ImageStack
  {
    /// <summary>
    /// Number of images (slices) in the stack.
    /// </summary>
    public int NumberOfImages
    {
      get { return this.m_records.Count; }
    }

    /// <summary>
    /// A voxel value that marks "no data"; the renderers skip it.
    /// </summary>
    public unsafe ushort PaddingValue
    {
      get { return this.m_image_stack->paddingValue; }
      set
      {
        this.m_image_stack->paddingValue = value;
        this.m_image_stack->hasPadding = true;
      }
    }

    /// <summary>
    /// The first voxel of the stack, in volume coordinates.
    /// </summary>
    public Vector3 MinimumPoint
    {
      get { return NumberOfImages == 0 ? new Vector3(0, 0, 0) : new Vector3(0, 0, m_records[0].ZCoord); }
    }

    /// <summary>
    /// The last voxel of the stack, in volume coordinates.
    /// </summary>
    public Vector3 MaximumPoint
    {
      get
      {
        if (NumberOfImages == 0)
          return new Vector3(0, 0, 0);
        RasterImage image = m_records[0].Image;
        return new Vector3(image.Width - 1, image.Height - 1, m_records[m_records.Count - 1].ZCoord);
      }
    }

    /// <summary>
    /// The voxels the stack covers.
    /// </summary>
    public Bounds3 Bounds
    {
      get
      {
        Vector3 minimum = MinimumPoint, maximum = MaximumPoint;
        if (NumberOfImages == 0)
          return new Bounds3(minimum, new Vector3(0, 0, 0));
        return new Bounds3(minimum, new Vector3(maximum.X - minimum.X + 1, maximum.Y - minimum.Y + 1, maximum.Z - minimum.Z + 1));
      }
    }

    /// <summary>
    /// Inserts an image at its Z position, keeping the stack ordered by Z; an image already at
    /// that Z is replaced.
    /// </summary>
    public unsafe void InsertImage(RasterImage image, double zPosition)
    {
      if (image == null) throw new ArgumentNullException("image");
      int index = 0;
      while (index < m_records.Count && m_records[index].ZCoord < zPosition)
        ++index;
      if (index < m_records.Count && m_records[index].ZCoord == zPosition)
        RemoveImage(index);
      m_records.Insert(index, new ImageStackRecord(image, zPosition));
      NativeMethods.VxrImageStack_Insert(this.m_image_stack, index, image.UnmanagedImage, zPosition);
    }

    /// <summary>
    /// Removes the image at the given index.
    /// </summary>
    public unsafe void RemoveImage(int index)
    {
      m_records.RemoveAt(index);
      NativeMethods.VxrImageStack_Remove(this.m_image_stack, index);
    }

    /// <summary>
    /// Removes the image at the given Z position, if there is one.
    /// </summary>
    public void RemoveImage(double zPosition)
    {
      int index = m_records.FindIndex(record => record.ZCoord == zPosition);
      if (index != -1)
        RemoveImage(index);
    }

    /// <summary>
    /// Moves every image by offset along Z.
    /// </summary>
    public unsafe void ReBaseImageZPositions(double offset)
    {
      for (int i = 0; i < m_records.Count; ++i)
      {
        m_records[i] = new ImageStackRecord(m_records[i].Image, m_records[i].ZCoord + offset);
        NativeMethods.VxrImageStack_SetZ(this.m_image_stack, i, m_records[i].ZCoord);
      }
    }

    /// <summary>
    /// Removes every image.
    /// </summary>
    public void Reset()
    {
      while (m_records.Count > 0)
        RemoveImage(m_records.Count - 1);
    }

    /// <summary>
    /// lower: the last image at or below zPosition; higher: the first at or above it; -1 for none.
    /// </summary>
    private void GetIndicesAroundZ(double zPosition, out int lower, out int higher)
    {
      lower = -1;
      higher = -1;
      for (int i = 0; i < m_records.Count; ++i)
      {
        if (m_records[i].ZCoord <= zPosition)
          lower = i;
        if (m_records[i].ZCoord >= zPosition && higher == -1)
          higher = i;
      }
    }

    private unsafe void FreeImageStack()
    {
      if (m_have_ownership)
        NativeMethods.VxrImageStack_Delete(this.m_image_stack);
      this.m_image_stack = null;
    }
  }
}
