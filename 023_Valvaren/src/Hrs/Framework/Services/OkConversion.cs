/*
 * Static conversions between Valvaren.Hrs geometry, enum and volume types and their Ok library
 * counterparts, used wherever data crosses into Ok analysis or rendering. Each method is stateless
 * and independent. Most copy field by field into a new object. The enum mappers throw on values
 * they don't list, and the bit-volume methods copy voxel masks and shrink them to an image stack's
 * bounds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;

using Ok.Analysis;
using Ok.Primitives;
using Ok.Rendering;

using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Framework.Services
{
  /// <summary>
  /// Class contans methods to convert between our types and Ok's.
  /// </summary>
  public static class OkConversion
  {
    /// <summary>
    /// Copies all 16 elements by row i and column j into a new Ok matrix, so indexing keeps the
    /// same meaning on both sides.
    /// </summary>
    public static Ok.Primitives.Matrix44 ToOkMatrix(Valvaren.Hrs.Matrix44 input)
    {
      Ok.Primitives.Matrix44 output = new Ok.Primitives.Matrix44();

      for (int i = 0; i < 4; ++i)
      {
        for (int j = 0; j < 4; ++j)
        {
          output[i, j] = input.Element(i, j);
        }
      }

      return output;
    }

    public static Valvaren.Hrs.Matrix44 FromOkMatrix(Ok.Primitives.Matrix44 input)
    {
      if (input == null)
      {
        throw new ArgumentNullException("input");
      }

      double[] output = new double[16];

      for (int i = 0; i < 4; ++i)
      {
        for (int j = 0; j < 4; ++j)
        {
          // Flattens row by row: element (i, j) goes to index i*4 + j, so (1, 2) lands at index 6,
          // and the Valvaren.Hrs.Matrix44 constructor receives the values in that row-major order.
          output[i*4 + j] = input[i, j];
        }
      }

      return new Valvaren.Hrs.Matrix44(output);
    }

    public static Ok.Primitives.Vector3 ToOkVector3(Valvaren.Hrs.Vector3 input)
    {
      return new Ok.Primitives.Vector3(input.X, input.Y, input.Z);
    }

    public static Valvaren.Hrs.Vector3 FromOkVector3(Ok.Primitives.Vector3 input)
    {
      return new Valvaren.Hrs.Vector3(input.X, input.Y, input.Z);
    }

    public static Ok.Rendering.ProjectionMode ToOkProjectionMode(Valvaren.Hrs.ProjectionMode projectionMode)
    {
      // Only Average, Maximum and Minimum are mapped; any other value throws ArgumentException.
      switch(projectionMode)
      {
        case Valvaren.Hrs.ProjectionMode.Average:
          return Ok.Rendering.ProjectionMode.Average;

        case Valvaren.Hrs.ProjectionMode.Maximum:
          return Ok.Rendering.ProjectionMode.Maximum;

        case Valvaren.Hrs.ProjectionMode.Minimum:
          return Ok.Rendering.ProjectionMode.Minimum;

        default:
          throw new ArgumentException("Unknown SlabRenderingMode specified");
      }
    }

    public static IList<Ok.Primitives.Vector3> ToIListOkVector3(ImmutableCollection<Valvaren.Hrs.Vector3> collection)
    {
      List<Ok.Primitives.Vector3> list = new List<Ok.Primitives.Vector3>();
      // Converts in the collection's enumeration order; an empty collection yields an empty list.
      foreach (var i in collection)
      {
        list.Add(ToOkVector3(i));
      }
      return list;
    }

    public static Ok.Primitives.Bounds3 ToOkBounds3(Valvaren.Hrs.Bounds3 input)
    {
      // Ok bounds are built from an origin corner (Left, Top, Front) and a size vector, while
      // FromOkBounds3 passes the six edge coordinates instead.
      return new Ok.Primitives.Bounds3(new Ok.Primitives.Vector3(input.Left, input.Top, input.Front), ToOkVector3(input.Dimensions));
    }

    public static Valvaren.Hrs.Bounds3 FromOkBounds3(Ok.Primitives.Bounds3 input)
    {
      return new Valvaren.Hrs.Bounds3(input.Left, input.Top, input.Front, input.Right, input.Bottom, input.Back);
    }

    public static Ok.Primitives.Modality ToOkModality(Valvaren.Hrs.DomainObjects.Modality input)
    {
      // Only CT and MR have Ok equivalents, matched with Equals; every other modality becomes
      // Modality.Any.
      if(input.Equals(Valvaren.Hrs.DomainObjects.Modalities.CT))
      {
        return Ok.Primitives.Modality.CT;
      }

      if(input.Equals(Valvaren.Hrs.DomainObjects.Modalities.MR))
      {
        return Ok.Primitives.Modality.MR;
      }

      return Ok.Primitives.Modality.Any;
    }

    /// <summary>
    /// Converts BitVolume to an Ok.Rendering.BitVolume
    /// </summary>
    /// <param name="bitVolume">The bit volume to convert; null yields null</param>
    public static Ok.Rendering.BitVolume ToOkBitVolume(Valvaren.Hrs.Framework.Primitives.BitVolume bitVolume)
    {
      // Short-circut
      if (bitVolume == null)
      {
        return null;
      }

      Ok.Rendering.BitVolume okBitVol = new Ok.Rendering.BitVolume(bitVolume.Width, bitVolume.Height, bitVolume.Depth, false);
      // Starts from a new Ok volume of the same size and sets only the voxels that are set in the
      // source. It visits every position, so a 512 × 512 × 300 mask costs about 78.6 million IsSet
      // calls.
      for (int z = 0; z < bitVolume.Depth; ++z)
      {
        for (int y = 0; y < bitVolume.Height; ++y)
        {
          for (int x = 0; x < bitVolume.Width; ++x)
          {
            if (bitVolume.IsSet(x, y, z))
            {
              okBitVol.Set(x, y, z);
            }
          }
        }
      }
      return okBitVol;
    }

    /// <summary>
    /// Downsizes ok bitvolume to image stack (imagestack dimensions might be smaller than image dimensions)
    /// </summary>
    /// <param name="bitVolume"></param>
    /// <param name="imageStackBounds"></param>
    /// <returns></returns>
    /// <exception cref="InvalidOperationException">If the bit volume cannot be resized 
    /// to supplied image stack bounds (including due to exception while resizing).</exception>
    public static Ok.Rendering.BitVolume DownsizeOkBitVolume(Ok.Rendering.BitVolume bitVolume,
      Ok.Primitives.Bounds3 imageStackBounds)
    {
      Valvaren.Hrs.Framework.Tools.PreconditionHelper.CheckNotNull(bitVolume, "bitVolume");
      Valvaren.Hrs.Framework.Tools.PreconditionHelper.CheckNotNull(imageStackBounds, "imageStackBounds");

      try
      {
        // The int casts truncate the double dimensions, so 255.9 becomes 255.
        return bitVolume.WithBoundsDownsized((int)imageStackBounds.Dimensions.X,
          (int)imageStackBounds.Dimensions.Y,
          (int)imageStackBounds.Dimensions.Z);
      }
      catch (RenderingException re)
      {
        // Only RenderingException is wrapped, kept as the inner exception with both objects named
        // in the message; other exceptions pass through unchanged.
        throw new InvalidOperationException(
          string.Format(CultureInfo.InvariantCulture, "Unable to resize bit volume ({0}) to specified bounds ({1})",
            bitVolume, imageStackBounds), re
        );
      }
    }

    public static Ok.Analysis.AnatomicalRegion ToOkAnatomicalRegion(DomainObjects.AnatomicalRegion region)
    {
      // Maps the four listed regions one to one; any other value throws NotSupportedException.
      switch(region)
      {
        case DomainObjects.AnatomicalRegion.All:
          return Ok.Analysis.AnatomicalRegion.All;

        case DomainObjects.AnatomicalRegion.Thorax:
          return Ok.Analysis.AnatomicalRegion.Thorax;

        case DomainObjects.AnatomicalRegion.Abdomen:
          return Ok.Analysis.AnatomicalRegion.Abdomen;

        case DomainObjects.AnatomicalRegion.HeadAndNeck:
          return Ok.Analysis.AnatomicalRegion.HeadAndNeck;

        default:
          throw new NotSupportedException("Unknown enum value.");
      }
    }
  }
}
