// Stands in for the native half of Ok.Analysis (the Vy analysis library, C++, and its Voxar
// bridge): the structs the managed face holds, the VyLib entry points it calls, and the body and
// bone segmentations, which here are plain thresholds of the input's Hounsfield values (body from
// -500 HU, bone from 200 HU within the body domain when one is given). They leave aside the
// bounds' corner (the mask starts at the stack's first voxel), the anatomical region (one bone
// threshold for all) and the thread count (they run on the caller's thread); the bone memory
// prediction counts the stack's voxels and leaves aside the rescale values, region and thread count.
using System;
using System.Runtime.InteropServices;

public struct VyLinkCount
{
  internal int count;
  // 1 for an image stack, whose release also frees its arrays and drops its image links
  internal int kind;
}

public struct VyAborter
{
  internal VyLinkCount link;
  internal int aborted;
}

public struct SimpleVyAborter
{
  internal VyAborter aborter;
}

public struct VySBuffer
{
  internal IntPtr chars;
}

public struct VyException
{
  internal VySBuffer message;
}

public struct VyDCoord
{
  internal double x, y, z;
}

public struct VyDataContext
{
  public enum ModalityTag { ModalityCT = 1, ModalityMR = 2 }
}

public enum VyAnatRegion { RegionUnknown = 0, RegionThorax = 1, RegionAbdomen = 2, RegionThighs = 3, RegionHeadOrNeck = 4 }

public struct VyData
{
  public enum DataType { UInt8 = 0, Int16 = 1, UInt16 = 2 }
}

public unsafe struct VyImage
{
  // First, so that a VyImage* is also a VyLinkCount*.
  internal VyLinkCount link;
  internal int width, height;
  internal VyData.DataType dataType;
  internal byte* pixels;
  internal VyDataContext.ModalityTag modality;
  internal int paddingValue;
  internal bool hasPadding;
}

public unsafe struct VyImageStack
{
  internal VyLinkCount link;
  internal int count;
  internal VyImage** images;
  internal double* zPositions;
}

public struct VyTimer
{
  internal long startTicks;
}

public static unsafe class VyTimerStruct
{
  public static VyTimer* vyTimerNew()
  {
    VyTimer* timer = (VyTimer*)Marshal.AllocHGlobal(sizeof(VyTimer));
    timer->startTicks = DateTime.UtcNow.Ticks;
    return timer;
  }

  /// <summary>Seconds since the last reset.</summary>
  public static double VyTimerTime(VyTimer* timer)
  {
    return (DateTime.UtcNow.Ticks - timer->startTicks) / (double)TimeSpan.TicksPerSecond;
  }

  public static void vyTimerReset(VyTimer* timer)
  {
    timer->startTicks = DateTime.UtcNow.Ticks;
  }
}

public static unsafe class VyCountedHeapHooks
{
  public struct ReferenceState
  {
    internal long peak;
  }

  public static void vyMonitorCountedHeapEnd()
  {
  }

  public static double vyGetReferenceCountedHeapPeakMemory(ReferenceState* reference, bool reset)
  {
    if (reference == null)
      return 0;
    double peak = reference->peak;
    if (reset)
      reference->peak = 0;
    return peak;
  }
}

public static class VyVoxarLib
{
  public struct VxrBitTreeConvertor
  {
    internal int reserved;
  }
}

/// <summary>A segmentation mask, one byte a voxel, x fastest.</summary>
public unsafe struct VyMask
{
  internal int width, height, depth;
  internal byte* bits;
}

public static unsafe class VyLib
{
  internal static T* New<T>() where T : unmanaged
  {
    T* p = (T*)Marshal.AllocHGlobal(sizeof(T));
    *p = default(T);
    return p;
  }

  public static void operator_delete(void* p, int size)
  {
    if (p != null)
      Marshal.FreeHGlobal(new IntPtr(p));
  }

  public static SimpleVyAborter* SimpleVyAborterNew()
  {
    SimpleVyAborter* aborter = New<SimpleVyAborter>();
    aborter->aborter.link.count = 1;
    return aborter;
  }

  public static void VyAborterAbort(SimpleVyAborter* aborter)
  {
    aborter->aborter.aborted = 1;
  }

  /// <summary>Drops one link; the last one frees the object (a stack also frees its arrays and
  /// drops its links on its images).</summary>
  public static void VyLinkCountRelease(VyLinkCount* link)
  {
    if (link == null || --link->count > 0)
      return;
    if (link->kind == 1)
    {
      VyImageStack* stack = (VyImageStack*)link;
      for (int i = 0; i < stack->count; ++i)
        VyLinkCountRelease((VyLinkCount*)stack->images[i]);
      operator_delete(stack->images, 0);
      operator_delete(stack->zPositions, 0);
    }
    operator_delete(link, 0);
  }

  public static void vyDCoordSetValue(VyDCoord* coord, double x, double y, double z)
  {
    coord->x = x;
    coord->y = y;
    coord->z = z;
  }

  public static VySBuffer* VyExceptionSBufferRd(VyException* exception)
  {
    return &exception->message;
  }

  public static sbyte* VySBufferChars(VySBuffer* buffer)
  {
    return (sbyte*)buffer->chars;
  }

  /// <summary>An image over the caller's (pinned) pixels.</summary>
  public static VyImage* VyImageNew(int width, int height, VyData.DataType dataType, void* pixels, VyDataContext.ModalityTag modality, int? paddingValue)
  {
    VyImage* image = New<VyImage>();
    image->link.count = 1;
    image->width = width;
    image->height = height;
    image->dataType = dataType;
    image->pixels = (byte*)pixels;
    image->modality = modality;
    image->hasPadding = paddingValue.HasValue;
    image->paddingValue = paddingValue ?? 0;
    return image;
  }

  /// <summary>A stack of the images at the given Z positions (pixel units); it holds a link on each.</summary>
  public static VyImageStack* VyImageStackNew(VyImage*[] images, double[] zPositions)
  {
    VyImageStack* stack = New<VyImageStack>();
    stack->link.count = 1;
    stack->link.kind = 1;
    stack->count = images.Length;
    stack->images = (VyImage**)Marshal.AllocHGlobal(Math.Max(1, images.Length) * sizeof(IntPtr));
    stack->zPositions = (double*)Marshal.AllocHGlobal(Math.Max(1, images.Length) * sizeof(double));
    for (int i = 0; i < images.Length; ++i)
    {
      stack->images[i] = images[i];
      ++images[i]->link.count;
      stack->zPositions[i] = zPositions[i];
    }
    return stack;
  }

  private static bool Sample(VyImage* image, int x, int y, double rescaleSlope, double rescaleIntercept, out double hounsfield)
  {
    hounsfield = 0;
    if (x < 0 || y < 0 || x >= image->width || y >= image->height)
      return false;
    int raw;
    long index = (long)y * image->width + x;
    switch (image->dataType)
    {
      case VyData.DataType.UInt8: raw = image->pixels[index]; break;
      case VyData.DataType.Int16: raw = ((short*)image->pixels)[index]; break;
      default: raw = ((ushort*)image->pixels)[index]; break;
    }
    if (image->hasPadding && raw == image->paddingValue)
      return false;
    hounsfield = raw * rescaleSlope + rescaleIntercept;
    return true;
  }

  public static VyMask* vyMaskNew(int width, int height, int depth)
  {
    VyMask* mask = New<VyMask>();
    mask->width = width;
    mask->height = height;
    mask->depth = depth;
    long count = (long)width * height * depth;
    mask->bits = (byte*)Marshal.AllocHGlobal(new IntPtr(Math.Max(1L, count)));
    for (long i = 0; i < count; ++i)
      mask->bits[i] = 0;
    return mask;
  }

  private static bool IsSet(VyMask* mask, int x, int y, int z)
  {
    return x < mask->width && y < mask->height && z < mask->depth && mask->bits[((long)z * mask->height + y) * mask->width + x] != 0;
  }

  /// <summary>
  /// The mask of size's voxels whose value (raw * slope + intercept), sampled from the nearest
  /// slice, is at least minimum and, with a domain, lie in it; voxel z is the Z position in pixel
  /// units. Returns null when the aborter aborts.
  /// </summary>
  private static VyMask* Threshold(VyImageStack* stack, VyDCoord* size, double rescaleSlope, double rescaleIntercept, double minimum, VyMask* domain, VyAborter* aborter)
  {
    VyMask* mask = vyMaskNew((int)size->x, (int)size->y, (int)size->z);
    for (int z = 0; z < mask->depth && stack->count > 0; ++z)
    {
      if (aborter != null && aborter->aborted != 0)
      {
        vyMaskDelete(mask);
        return null;
      }
      int nearest = 0;
      for (int k = 1; k < stack->count; ++k)
        if (Math.Abs(stack->zPositions[k] - z) < Math.Abs(stack->zPositions[nearest] - z))
          nearest = k;
      for (int y = 0; y < mask->height; ++y)
        for (int x = 0; x < mask->width; ++x)
        {
          double hounsfield;
          if (Sample(stack->images[nearest], x, y, rescaleSlope, rescaleIntercept, out hounsfield) && hounsfield >= minimum && (domain == null || IsSet(domain, x, y, z)))
            mask->bits[((long)z * mask->height + y) * mask->width + x] = 1;
        }
    }
    return mask;
  }

  public static VyMask* vyBodySegment(VyImageStack* stack, VyDCoord* corner, VyDCoord* size, double rescaleSlope, double rescaleIntercept, int threadCount, VyAborter* aborter)
  {
    return Threshold(stack, size, rescaleSlope, rescaleIntercept, -500.0, null, aborter);
  }

  public static VyMask* vyBoneSegment(VyImageStack* stack, VyDCoord* corner, VyDCoord* size, double rescaleSlope, double rescaleIntercept, VyAnatRegion region, VyMask* bodyDomain, int threadCount, VyAborter* aborter)
  {
    return Threshold(stack, size, rescaleSlope, rescaleIntercept, 200.0, bodyDomain, aborter);
  }

  /// <summary>
  /// Megabytes bone segmentation takes: the stack's voxels as 16-bit working values plus one bit a
  /// voxel for each of the body and bone masks.
  /// </summary>
  public static long vyBoneSegmentPredictMemoryMB(VyImageStack* stack, double rescaleSlope, double rescaleIntercept, VyAnatRegion region, int threadCount)
  {
    long depth = (long)Math.Floor(stack->zPositions[stack->count - 1]) + 1;
    long voxels = (long)stack->images[0]->width * stack->images[0]->height * depth;
    long bytes = voxels * 2 + voxels / 4;
    const long megabyte = 1024L * 1024L;
    return (bytes + megabyte - 1) / megabyte;
  }

  public static void vyMaskDelete(VyMask* mask)
  {
    if (mask == null)
      return;
    Marshal.FreeHGlobal(new IntPtr(mask->bits));
    Marshal.FreeHGlobal(new IntPtr(mask));
  }
}
