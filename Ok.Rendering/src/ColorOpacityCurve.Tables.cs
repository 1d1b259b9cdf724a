/*
 * Builds a native packed color table and a native opacity table from four equally long byte
 * arrays, one entry per voxel value. The handles own both tables, and the memory-pressure valve is
 * set up once they exist. The MakeManagedCopy overloads read either table back into a managed
 * array.
 */
using System;

namespace Ok.Rendering
{
  public partial class ColorOpacityCurve
  {
    /// <summary>
    /// Builds the two native tables from one red, green, blue and opacity value per voxel value.
    /// </summary>
    public unsafe ColorOpacityCurve(byte[] red, byte[] green, byte[] blue, byte[] alpha)
    {
      if (red == null) throw new ArgumentNullException("red");
      if (green == null) throw new ArgumentNullException("green");
      if (blue == null) throw new ArgumentNullException("blue");
      if (alpha == null) throw new ArgumentNullException("alpha");
      int count = red.Length;
      // Red's length sets the count, and all four arrays must match it because each index fills
      // one entry in both tables.
      if (green.Length != count || blue.Length != count || alpha.Length != count)
        throw new ArgumentException("The color and opacity tables differ in length");

      NativeColorOpacityTable* colorTable = VxrHeap.New<NativeColorOpacityTable>();
      colorTable->Initialize();
      // The range covers voxel values 0 through count-1; for example, 256-entry arrays give
      // 0..255.
      colorTable->range = new VxrIntRange(0, count - 1);
      colorTable->entries = (uint*)VxrHeap.Bytes((long)count * sizeof(uint));
      colorTable->offsetEntries = colorTable->entries;
      colorTable->allocatedCount = count;
      NativeObject* opacityTable = VxrHeap.New<NativeObject>();
      opacityTable->Initialize();
      opacityTable->range = new VxrIntRange(0, count - 1);
      opacityTable->entries = VxrHeap.Bytes(count);
      opacityTable->offsetEntries = opacityTable->entries;
      opacityTable->allocatedCount = count;
      // Color entries pack alpha, red, green and blue from the high byte down, so alpha 255, red
      // 16, green 32 and blue 48 give 0xFF102030; the opacity entry holds alpha alone.
      for (int i = 0; i < count; ++i)
      {
        *colorTable->EntryAt(i) = (uint)alpha[i] << 24 | (uint)red[i] << 16 | (uint)green[i] << 8 | blue[i];
        *opacityTable->EntryAt(i) = alpha[i];
      }

      m_unmanaged_color_opacity_table = new ReleasableResourceHandle(colorTable);
      m_unmanaged_opacity_table = new ReleasableObjectHandle(opacityTable);
      // The valve is created after both handles hold their tables, and SetMemoryPressure runs
      // last.
      m_pressure_valve = new MemoryPressureValve();
      SetMemoryPressure();
    }

    private static unsafe uint[] MakeManagedCopy(ReleasableResourceHandle table)
    {
      NativeColorOpacityTable* native = table.Pointer();
      // The copy's length comes from the table's Size.
      uint[] copy = new uint[native->Size];
      for (int i = 0; i < copy.Length; ++i)
        copy[i] = *native->EntryAt(i);
      return copy;
    }

    private static unsafe byte[] MakeManagedCopy(ReleasableObjectHandle table)
    {
      NativeObject* native = table.Pointer();
      byte[] copy = new byte[native->Size];
      for (int i = 0; i < copy.Length; ++i)
        copy[i] = *native->EntryAt(i);
      return copy;
    }
  }
}
