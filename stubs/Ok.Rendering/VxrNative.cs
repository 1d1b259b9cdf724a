// Stands in for the native half of Ok.Rendering (the Vxr renderer library, C++): its structs,
// the Module1 entry points the managed face calls, and the NativeMethods it imports. The structs
// hold in unmanaged memory what the managed face hands to them; the renders live in VxrRenderers.cs.
using System;
using System.Runtime.InteropServices;
using Ok.Rendering;

public unsafe struct VxrRasterImage
{
  internal int width;
  internal int height;
  internal int bytesPerPixel;
  internal int stride;
  internal byte* origin;
  internal byte* ownedPixels;
}

public unsafe struct VxrMemoryRasterImage
{
  // First, so that a VxrMemoryRasterImage* is also a VxrRasterImage*.
  internal VxrRasterImage image;
  internal VxrRgbColorSpec* colorSpec;
}

public unsafe struct VxrRgbColorSpec
{
  public const int C5B6G5ID_ = 1;
  public const int C8B8G8ID_ = 2;
  public const int C8B8G8A8ID_ = 3;

  internal int id;
  internal int bytesPerPixel;
  internal uint redMask, greenMask, blueMask, alphaMask;

  public static VxrRgbColorSpec* New()
  {
    return VxrHeap.New<VxrRgbColorSpec>();
  }
}

public unsafe struct VxrBlockedBitTree
{
  internal int width, height, depth;
  internal byte* bits;
}

public unsafe struct VxrImageStack
{
  internal int count, capacity;
  internal VxrRasterImage** images;
  internal double* zCoords;
  internal ushort paddingValue;
  internal bool hasPadding;
}

public struct VxrMemoryManager
{
  internal long allocated;
}

public unsafe struct VxrMatrix34
{
  // Row-major 3x4 (the last row of the 4x4 is 0 0 0 1).
  internal fixed double m[12];
}

public struct VxrVector3
{
  internal float x, y, z;
}

public struct VxrAborter
{
  internal int aborted;
  internal long deadlineTicks;
}

public struct VxrLight
{
  internal VxrVector3 location;
  internal float ambient, diffuse, specular;
}

public struct VxrSlabMode
{
  public enum VxrSlabModeEnum { Maximum = 0, Minimum = 1, Mean = 2 }
}

public unsafe struct VxrRenderSpec
{
  public enum VxrIPRenderMode { e_vxr_ipm_mip = 0, e_vxr_ipm_minip = 1, e_vxr_ipm_meanip = 2 }

  internal VxrMatrix34 volumeToView;
  internal VxrRasterImage* canvas;
  internal void* zbufferContainer;
  internal bool zbufferEnabled;
  internal int superSampling;
  internal int slabMode;
  internal int sliceCount;
  internal float sliceSpacing;
  internal int ipMode;
  internal ushort unusedValue;
  internal VxrBlockedBitTree* sculpt;
  internal VxrBlockedBitTree* threshold;
  internal int objectCount;
  internal VxrSegmentedObject* objects;
  internal uint background;
  internal VxrLight* light;
  internal VxrMatrix34 patientToVolume;
  internal double clipLeft, clipTop, clipFront, clipRight, clipBottom, clipBack;
  internal bool clipped;
}

/// <summary>A segmented object of a VR render: its color/opacity table and the voxels it holds.</summary>
public unsafe struct VxrSegmentedObject
{
  internal NativeColorOpacityTable* colorTable;
  internal VxrBlockedBitTree* presence;
  internal bool visible, shaded;
  internal double dimmer;
}

public struct VxrImageStackSteppableRenderer
{
  // 0: tri-linear, 1: tri-cubic; the stand-in samples nearest-neighbour either way.
  internal int interpolation;
}

public struct VxrImageStackOrthoBTIPRenderer
{
  internal int reserved;
}

public struct VxrImageStackDownsizer
{
  internal int factor;
}

public struct VxrExtrudedShapeBitTreeGenerator
{
  internal int reserved;
}

/// <summary>Unmanaged allocations of the stand-in structs (zeroed, like the native new).</summary>
internal static unsafe class VxrHeap
{
  internal static T* New<T>() where T : unmanaged
  {
    T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
    *p = default(T);
    return p;
  }

  internal static byte* Bytes(long count)
  {
    byte* p = (byte*)Marshal.AllocHGlobal(new IntPtr(Math.Max(1L, count)));
    for (long i = 0; i < count; ++i)
      p[i] = 0;
    return p;
  }

  internal static void Free(void* p)
  {
    if (p != null)
      Marshal.FreeHGlobal(new IntPtr(p));
  }
}

internal static unsafe partial class Module1
{
  // copy-assignments of the native value types
  internal static void tr(VxrIntRange* r, VxrIntRange* t) { *r = *t; }
  internal static void vv(VxrIntBBox3* r, VxrIntBBox3* t) { *r = *t; }
  internal static void vx(VxrMaterialProperties* r, VxrMaterialProperties* t) { *r = *t; }
  internal static void wg(std.NativeCopyable* r, std.NativeCopyable* t) { *r = *t; }
  internal static void so(std.NativeAssignable* r, std.NativeAssignable* t) { *r = *t; }
  internal static void yd(std.NativeMovable* r, std.NativeMovable* t) { *r = *t; }

  // deleting destructors of the lookup tables
  internal static void* ug(NativeColorOpacityTable* table, uint flags)
  {
    // This stub ignores flags and always frees the table, along with its entries when it owns
    // them. A Windows C++ deleting destructor frees the object's storage only when bit 0 of flags
    // is set; with that bit clear, it only destroys the object in place.
    if (table->ownsEntries)
      VxrHeap.Free(table->entries);
    VxrHeap.Free(table);
    return table;
  }

  internal static void* uh(NativeObject* table, uint flags)
  {
    // As in ug, flags is ignored here and the table is always freed, whereas a deleting destructor
    // frees its storage only when bit 0 of flags is set.
    if (table->ownsEntries)
      VxrHeap.Free(table->entries);
    VxrHeap.Free(table);
    return table;
  }

  // the memory manager and the MPR renderers
  internal static VxrMemoryManager* zg() { return VxrHeap.New<VxrMemoryManager>(); }

  internal static VxrImageStackSteppableRenderer* wk(VxrMemoryManager* memoryManager, uint flags)
  {
    VxrImageStackSteppableRenderer* renderer = VxrHeap.New<VxrImageStackSteppableRenderer>();
    renderer->interpolation = 0;
    return renderer;
  }

  internal static VxrImageStackSteppableRenderer* wj(VxrMemoryManager* memoryManager, uint flags)
  {
    VxrImageStackSteppableRenderer* renderer = VxrHeap.New<VxrImageStackSteppableRenderer>();
    renderer->interpolation = 1;
    return renderer;
  }

  // the image stack
  internal static VxrImageStack* yy() { return VxrHeap.New<VxrImageStack>(); }

  // the raster image
  internal static int zs(VxrRasterImage* image) { return image == null ? 0 : image->width; }
  internal static int zt(VxrRasterImage* image) { return image == null ? 0 : image->height; }
  internal static int zo(VxrRasterImage* image) { return image == null ? 0 : image->bytesPerPixel; }
  internal static int zp(VxrRasterImage* image) { return image == null ? 0 : image->stride; }
  internal static byte* zq(VxrRasterImage* image) { return image == null ? null : image->origin; }

  internal static byte* zr(VxrRasterImage* image, int x, int y)
  {
    if (image == null || image->origin == null)
      return null;
    return image->origin + (long)y * image->stride + (long)x * image->bytesPerPixel;
  }

  internal static void zv(VxrRasterImage* image, bool useValue, int value)
  {
    for (int y = 0; y < image->height; ++y)
    {
      byte* row = zr(image, 0, y);
      for (int x = 0; x < image->width; ++x)
        for (int b = 0; b < image->bytesPerPixel; ++b)
          row[x * image->bytesPerPixel + b] = useValue ? (byte)(value >> (8 * b)) : (byte)0;
    }
  }

  internal static void zu(VxrRasterImage* destination, VxrRasterImage* source)
  {
    int height = Math.Min(destination->height, source->height);
    int rowBytes = Math.Min(destination->width, source->width) * destination->bytesPerPixel;
    for (int y = 0; y < height; ++y)
      Buffer.MemoryCopy(zr(source, 0, y), zr(destination, 0, y), rowBytes, rowBytes);
  }

  // the blocked bit tree (one byte a voxel here)
  internal static VxrBlockedBitTree* NewBitTree(int width, int height, int depth)
  {
    VxrBlockedBitTree* tree = VxrHeap.New<VxrBlockedBitTree>();
    tree->width = width;
    tree->height = height;
    tree->depth = depth;
    tree->bits = VxrHeap.Bytes((long)width * height * depth);
    return tree;
  }

  internal static void DeleteBitTree(VxrBlockedBitTree* tree)
  {
    if (tree == null)
      return;
    VxrHeap.Free(tree->bits);
    VxrHeap.Free(tree);
  }

  private static long VoxelIndex(VxrBlockedBitTree* tree, int x, int y, int z)
  {
    return ((long)z * tree->height + y) * tree->width + x;
  }

  internal static int wt(VxrBlockedBitTree* tree) { return tree->width; }
  internal static int wu(VxrBlockedBitTree* tree) { return tree->height; }
  internal static int wv(VxrBlockedBitTree* tree) { return tree->depth; }

  internal static bool xm(VxrBlockedBitTree* tree, int x, int y, int z)
  {
    if (x < 0 || y < 0 || z < 0 || x >= tree->width || y >= tree->height || z >= tree->depth)
      return false;
    return tree->bits[VoxelIndex(tree, x, y, z)] != 0;
  }

  internal static void xn(VxrBlockedBitTree* tree, int x, int y, int z)
  {
    if (x < 0 || y < 0 || z < 0 || x >= tree->width || y >= tree->height || z >= tree->depth)
      return;
    tree->bits[VoxelIndex(tree, x, y, z)] = 1;
  }

  private static VxrBlockedBitTree* Combine(VxrBlockedBitTree* a, VxrBlockedBitTree* b, Func<bool, bool, bool> rule)
  {
    VxrBlockedBitTree* result = NewBitTree(a->width, a->height, a->depth);
    for (int z = 0; z < a->depth; ++z)
      for (int y = 0; y < a->height; ++y)
        for (int x = 0; x < a->width; ++x)
          if (rule(xm(a, x, y, z), b != null && xm(b, x, y, z)))
            xn(result, x, y, z);
    return result;
  }

  internal static VxrBlockedBitTree* xr(VxrBlockedBitTree* tree) { return Combine(tree, null, (p, q) => !p); }
  internal static VxrBlockedBitTree* xl(VxrBlockedBitTree* a, VxrBlockedBitTree* b) { return Combine(a, b, (p, q) => p || q); }
  internal static VxrBlockedBitTree* xk(VxrBlockedBitTree* a, VxrBlockedBitTree* b) { return Combine(a, b, (p, q) => p && q); }
  internal static VxrBlockedBitTree* xj(VxrBlockedBitTree* a, VxrBlockedBitTree* b) { return Combine(a, b, (p, q) => p != q); }

  /// <summary>Grows the set by the given voxels toward -x, +x, -y, +y, -z, +z (a box dilation).</summary>
  internal static VxrBlockedBitTree* xi(VxrBlockedBitTree* tree, int left, int right, int top, int bottom, int front, int back)
  {
    VxrBlockedBitTree* result = NewBitTree(tree->width, tree->height, tree->depth);
    for (int z = 0; z < tree->depth; ++z)
      for (int y = 0; y < tree->height; ++y)
        for (int x = 0; x < tree->width; ++x)
          if (xm(tree, x, y, z))
            for (int k = z - front; k <= z + back; ++k)
              for (int j = y - top; j <= y + bottom; ++j)
                for (int i = x - left; i <= x + right; ++i)
                  xn(result, i, j, k);
    return result;
  }

  internal static bool xf(VxrBlockedBitTree* a, VxrBlockedBitTree* b)
  {
    if (a->width != b->width || a->height != b->height || a->depth != b->depth)
      return false;
    long count = (long)a->width * a->height * a->depth;
    for (long i = 0; i < count; ++i)
      if ((a->bits[i] != 0) != (b->bits[i] != 0))
        return false;
    return true;
  }
}
