/*
 * Describes one image sequence as a volume and derives two summaries from it: the volume
 * information and the volume properties. Images are stored in the order given and re-sorted by
 * LocationAlongNormal each time ImagesSortedInViewDirection runs. Both Create methods call that
 * first, so an empty sequence makes either of them throw InvalidOperationException. In the sorted
 * list, the first image is the volume origin and the last is its far end. The distance between
 * them, divided by the smaller pixel dimension, gives the Z extent in voxels.
 * CreateVolumeProperties also builds the volume-to-patient transform, the bounding box in patient
 * coordinates and the slice spacing.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using System;
using System.Linq;
using Valvaren.Hrs.Common.Transform;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.DomainObjectFramework;
using Valvaren.Hrs.Framework.Primitives;
using Valvaren.Hrs.Framework.Services;
using Valvaren.Hrs.Framework.Tools;

namespace Valvaren.Hrs.Common.Policies
{
  public class VolumeImageSequence
  {
    /// <summary>
    /// Stored as passed and never sorted in place, so every query sorts it again.
    /// </summary>
    private readonly System.Collections.Generic.IEnumerable<IImage> _unsortedImages;

    public VolumeImageSequence(Guid sequenceId, long studyId, Size2 pixelSizeInMM, IntegerSize2 imageSizeInPixels,
      Modality modality, RescaleSlopeAndIntercept rescaleSlopeAndIntercept,
      AnatomicalRegion anatomicalRegion, bool isTilted, Vector3 row, Vector3 column,
      System.Collections.Generic.IEnumerable<IImage> unsortedImages)
    {
      PreconditionHelper.CheckNotNull(modality, "modality");
      PreconditionHelper.CheckNotNull(unsortedImages, "unsortedImages");
      SequenceId = sequenceId;
      StudyId = studyId;
      PixelSizeInMM = pixelSizeInMM;
      ImageSizeInPixels = imageSizeInPixels;
      Modality = modality;
      RescaleSlopeAndIntercept = rescaleSlopeAndIntercept;
      AnatomicalRegion = anatomicalRegion;
      IsTilted = isTilted;
      Row = row;
      Column = column;
      _unsortedImages = unsortedImages;
    }
   
    public ImmutableCollection<IImage> ImagesSortedInViewDirection()
    {
      if (!_unsortedImages.Any())
      {
        throw new InvalidOperationException("The image sequence is empty.");
      }
      // Ascending order puts the smallest LocationAlongNormal first. OrderBy is stable, so images
      // at equal locations keep their input order.
      return new ImmutableCollection<IImage>(_unsortedImages.OrderBy(image => image.LocationAlongNormal));
    }

    public VolumeInformation CreateVolumeInformation()
    {
      // Sorted once and reused for the origin, the Z extent and the image id list, so all three
      // follow the same order.
      var imagesSortedInViewDirection = ImagesSortedInViewDirection();

      return new VolumeInformation
        (
          SequenceId,
          StudyId,
          ImageDataSizeInKilobytes(),
          ImageSizeInPixels,
          VoxelDimensionInMM,
          NearestLocationAlongNormal(imagesSortedInViewDirection),
          GetZExtentInVoxels(imagesSortedInViewDirection),
          Modality,
          RescaleSlopeAndIntercept,
          AnatomicalRegion,
          IsTilted,
          ImmutableCollection.Create(imagesSortedInViewDirection.Select(image => image.Id))
        );
    }

    public VolumeProperties CreateVolumeProperties()
    {
      var imagesSortedInViewDirection = ImagesSortedInViewDirection();
      var voxelDimensionInMM = PixelSizeInMM.Width;
      var volumeOrigin = NearestLocationAlongNormal(imagesSortedInViewDirection);
      var transform = VolumeToPatientTransform.ComputeTransform(volumeOrigin, Row, Column, voxelDimensionInMM, IsTilted);
      // Distances between consecutive image positions, rounded to two decimals and deduplicated.
      // This needs at least two images: with one, the list is empty and Min below throws
      // InvalidOperationException.
      var interImageDistancesInMM = Valvaren.Hrs.Framework.Tools.ExtensionMethods.Zip(imagesSortedInViewDirection.Take(imagesSortedInViewDirection.Count()-1),
        imagesSortedInViewDirection.Skip(1), (front, back) => Math.Round((back.Position - front.Position).Magnitude(), 2))
        .Distinct().ToList();
      var zStep = interImageDistancesInMM.Min();
      // A step is reported only for uniform spacing. Gaps of 1.25, 1.25 and 1.25 give a single
      // value, so zStepInMM is 1.25. Gaps of 1.25 and 2.5 give null, while zStep still holds the
      // smallest gap, 1.25.
      double? zStepInMM = interImageDistancesInMM.Count.Equals(1) ? (double?)zStep : null;
      // Counts the n-1 intervals between the first and last pixel. For example, 512 pixels at 0.5
      // mm give 255.5 mm.
      var imageSizeInMM = new Size2(
                          (ImageSizeInPixels.Width-1) * voxelDimensionInMM,
                          (ImageSizeInPixels.Height-1) * voxelDimensionInMM
                        );
      var ringOriginInPatientCoordinate = NearestLocationAlongNormal(imagesSortedInViewDirection);
      var furthestLocationAlongNormal = FurthestLocationAlongNormal(imagesSortedInViewDirection);
      // The far corner is the last image position, shifted along Row by the image width and along
      // Column by the image height.
      var ringExtremeInPatientCoordinate = furthestLocationAlongNormal + Row.ScalarMultiply(imageSizeInMM.Width) +
                                           Column.ScalarMultiply(imageSizeInMM.Height);
      var deltaVector = (ringExtremeInPatientCoordinate.Subtract(ringOriginInPatientCoordinate));
      // Per-axis absolute size of the diagonal, so it stays positive whichever way the axes point.
      var patientCoordinateOriginToDiagonalExtentInPatientCoordinate = new Vector3(Math.Abs(deltaVector.X),
                                                                 Math.Abs(deltaVector.Y),
                                                                 Math.Abs(deltaVector.Z));
      
      // Midpoint of the origin and the far corner.
      var ringCenterInPatientCoordinate = ringOriginInPatientCoordinate.Add(ringExtremeInPatientCoordinate).ScalarMultiply(0.5);
      // Inclusive voxel index bounds. The Z upper bound can be fractional when the slice distance
      // is not a whole number of voxels.
      var volumeExtentInVoxels = new Bounds3(0, 0, 0, ImageSizeInPixels.Width-1, ImageSizeInPixels.Height-1,
                                             GetZExtentInVoxels(imagesSortedInViewDirection));
      
      return new VolumeProperties(transform,
                                  ringCenterInPatientCoordinate,
                                  patientCoordinateOriginToDiagonalExtentInPatientCoordinate,
                                  volumeExtentInVoxels,
                                  voxelDimensionInMM,
                                  zStepInMM,
                                  zStep
                                  );
    }

    public Vector3 Row { get; private set; }

    public Vector3 Column { get; private set; }

    public Size2 PixelSizeInMM { get; private set; }

    public IntegerSize2 ImageSizeInPixels { get; private set; } 

    public bool IsTilted { get; private set; }

    public Guid SequenceId { get; private set; }

    public long StudyId { get; private set; }

    public Modality Modality { get; private set; }


    public RescaleSlopeAndIntercept RescaleSlopeAndIntercept { get; private set; }

    public AnatomicalRegion AnatomicalRegion { get; private set; }

    private uint ImageDataSizeInKilobytes()
    {
      // Size of a single image, not of the whole sequence.
      var bytesPerImage = (uint) (ImageSizeInPixels.Area() * VolumeServiceHelpers.SupportedBytesPerChannel);
      var imageSizeInKb = bytesPerImage/1024;
      // Rounds up to whole kilobytes. For example, 2049 bytes gives 2049/1024 = 2, and the
      // remainder of 1 raises it to 3.
      if (bytesPerImage % 1024 > 0) //round up if there was a remainder
      {
        imageSizeInKb++;
      }
      return imageSizeInKb;
    }

    /// <summary>
    /// Relies on the caller passing images already sorted by ImagesSortedInViewDirection.
    /// </summary>
    private static Vector3 NearestLocationAlongNormal(System.Collections.Generic.IEnumerable<IImage> orderedImages)
    {
      return orderedImages.First().Position;
    }

    private static Vector3 FurthestLocationAlongNormal(System.Collections.Generic.IEnumerable<IImage> orderedImages)
    {
      return orderedImages.Last().Position;
    }

    private double GetZExtentInVoxels(ImmutableCollection<IImage> orderedImages)
    {
      var firstLoc = NearestLocationAlongNormal(orderedImages);
      var lastLoc = FurthestLocationAlongNormal(orderedImages);
      var zExtentInMM = (lastLoc - firstLoc).Magnitude();

      // For example, first and last positions 10 mm apart with a pixel size of 0.5 x 0.8 mm use
      // the minimum, 0.5, giving 20 voxels.
      var zExtentInVoxels = zExtentInMM/VoxelDimensionInMM;
      return zExtentInVoxels;
    }
    
    private double VoxelDimensionInMM { get { return PixelSizeInMM.Minimum; } }
  }
}
