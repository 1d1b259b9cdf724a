/*
 * Roughly validates a volume and its images, then turns them into a VolumeImageSequence, yielding
 * either that sequence or a failure message but never both. Create runs its checks in a fixed
 * order: null volume, image count, pixel consistency and squareness, spatial orientation and
 * position, then tilt. It stops at the first failure. The pixel size, image size and normalized
 * row and column vectors found by earlier checks feed FromVolume, and the tilt test decides
 * whether the sequence is flagged as tilted. LogAndCreate wraps Create, logs debug details and any
 * failure warning, and returns only the sequence or null.
 */
using IntegerSize2 = Ok.Primitives.IntegerSize2;
using Valvaren.Hrs.DomainObjects;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using log4net;

namespace Valvaren.Hrs.Common.Policies
{
   /// <summary>
   /// Rough validation only. No guarantees of values, etc... just basic square pixel
   /// and rough alignment checks.
   /// </summary>
   public class ValidatedVolumeImageSequence : IEquatable<ValidatedVolumeImageSequence>
   {
      private static readonly ILog _Log = LogManager.GetLogger(typeof(ValidatedVolumeImageSequence));

      /// <summary>
      /// Exactly one of these two properties is non-null: CreateValid sets only the sequence and
      /// CreateInvalid sets only the message.
      /// </summary>
      public VolumeImageSequence NullableValidatedImages { get; private set; }
      public string NullableValidationFailureMessage { get; private set; }

      /// <summary>
      /// Returns null whenever validation fails, so callers see the reason only in the warning log.
      /// </summary>
      public static VolumeImageSequence LogAndCreate(
         IVolume3d volume,
         ICollection<IImage> volumeImages,
         bool tiltSupported,
         double maximumSupportedTiltInDegrees,
         double minimumSupportedTiltInDegrees,
         double acquisitionDirectionVarianceToleranceInDegrees)
      {
         string volumeInformation;

         // The detail line is built only for a non-null volume with at least
         // Volume3dExtensionMethods.MinimumImages images, and it is logged even if Create later
         // rejects the volume.
         if (volume != null && TryGetValidatedVolumeInformation(volume, volumeImages, maximumSupportedTiltInDegrees, minimumSupportedTiltInDegrees, out volumeInformation))
         {
            _Log.DebugFormat(
               CultureInfo.InvariantCulture,
               $"InternalVolumeValidator, {volumeInformation}");
         }

         var result = Create(
            volume,
            volumeImages,
            tiltSupported,
            maximumSupportedTiltInDegrees,
            minimumSupportedTiltInDegrees,
            acquisitionDirectionVarianceToleranceInDegrees);

         if (result.NullableValidationFailureMessage != null)
         {
            _Log.Warn(result.NullableValidationFailureMessage);
         }

         return result.NullableValidatedImages;
      }

      /// <summary>
      /// Each check returns at the first failure, so later steps can rely on a non-null volume, at
      /// least two images, and consistent pixel and image sizes.
      /// </summary>
      public static ValidatedVolumeImageSequence Create(
         IVolume3d volume,
         ICollection<IImage> volumeImages,
         bool tiltSupported,
         double maximumSupportedTiltInDegrees,
         double minimumSupportedTiltInDegrees,
         double acquisitionDirectionVarianceToleranceInDegrees)
      {
          if (volume == null)
          {
              return CreateInvalid("Null volume is not valid");
          }

          // Rejecting small collections here means AverageAcquisitionDirection on the next line
          // always sees at least two images.
          if (volumeImages.Count < 2)
          {
              return CreateInvalid("A volume with less than 2 images is not valid");
          }

          var combinedAcquisitionDirection = volumeImages.AverageAcquisitionDirection();

         Size2 pixelSizeInMM;
         IntegerSize2 imageSizeInPixels;
          // On success the out values hold the single pixel size and image size shared by every
          // image; on failure they keep their defaults.
          string warning = GetPixelSquarenessFailureMessage(volume.ImageSizeInPixels, volumeImages, out pixelSizeInMM, out imageSizeInPixels);
          if (warning != null)
          {
              return CreateInvalid(warning);
          }

          /**
           * Obtain the row and column orhtogonal components from the method in the IVolume class.
           * 
           */
          Vector3 row;
          Vector3 column;
          // Also yields the normalized row and column vectors, which the tilt checks and
          // FromVolume both use.
          warning = GetSpacialInformationFailureMessage(
             volume,
             volumeImages,
             combinedAcquisitionDirection,
             acquisitionDirectionVarianceToleranceInDegrees,
             out row,
             out column);
          if (warning != null)
          {
             return CreateInvalid(warning);
          }

          // Normalizing once here matters because the Z test in GetTiltedVolumeFailureMessage
          // compares Math.Abs(Z) with 1, which only holds for a unit vector.
          var unitCombinedAcquisitionDirection = combinedAcquisitionDirection.Normalize();
         // A tilt below the minimum counts as untilted and skips every tilt rule, even when
         // tiltSupported is false.
         if (IsNotTilted(unitCombinedAcquisitionDirection, minimumSupportedTiltInDegrees, row, column))
         {
             var volumeImageSequence = FromVolume(volume, pixelSizeInMM, imageSizeInPixels, row, column, volumeImages, false);
             return CreateValid(volumeImageSequence);
         }

          warning = GetTiltedVolumeFailureMessage(volume, unitCombinedAcquisitionDirection, tiltSupported, maximumSupportedTiltInDegrees, row, column);
          if (warning != null)
          {
             return CreateInvalid(warning);
          }

          // Reaching this line means the tilt is at or above the minimum and passed every tilt
          // rule, so the sequence is marked tilted.
          var tiltedVolumeImageSequence = FromVolume(volume, pixelSizeInMM, imageSizeInPixels, row, column, volumeImages, true);
          return CreateValid(tiltedVolumeImageSequence);
      }

      /// <summary>
      /// The message is compared by value but the sequence by reference, and FromVolume always
      /// builds a new sequence. Two failures with the same message are therefore equal, while two
      /// successful validations of the same volume are not.
      /// </summary>
      public bool Equals(ValidatedVolumeImageSequence other)
      {
         if (ReferenceEquals(this, other))
         {
            return true;
         }

         if (ReferenceEquals(null, other))
         {
            return false;
         }

         return (NullableValidationFailureMessage == other.NullableValidationFailureMessage) &&
                ReferenceEquals(NullableValidatedImages, other.NullableValidatedImages);
      }

      private ValidatedVolumeImageSequence(string warning, VolumeImageSequence volumeImageSequence)
      {
         NullableValidationFailureMessage = warning;
         NullableValidatedImages = volumeImageSequence;
      }

      /// <summary>
      /// Tilt here comes from volume.NormalOrientation(), not from the row-cross-column normal that
      /// IsNotTilted uses, so the logged value can differ from the one that decides.
      /// </summary>
      private static bool TryGetValidatedVolumeInformation(
         IVolume3d volume,
         ICollection<IImage> volumeImages,
         double maximumSupportedTiltInDegrees,
         double minimumSupportedTiltInDegrees,
         out string volumeInformation)
      {
         volumeInformation = null;
         if (volume != null && volumeImages.Count >= Volume3dExtensionMethods.MinimumImages)
         {
            var combinedAcquisitionDirection = volumeImages.AverageAcquisitionDirection();
            var tilt = volume.NormalOrientation().TiltInDegrees(combinedAcquisitionDirection);
            // With a minimum of 1 degree, a tilt of 0.4 reports No and a tilt of exactly 1.0
            // reports Yes.
            var correctionApplied = tilt < minimumSupportedTiltInDegrees ? "No" : "Yes";

            volumeInformation = string.Format(
               CultureInfo.InvariantCulture,
               "Details: Images {0}; Row {1}; Column {2}; Avg acquisition {3}; Center {4}; Tilt (deg) {5}, Limits ({6}, {7}), Correction Applied: {8}",
               volumeImages.Count,
               volume.RowOrientation,
               volume.ColumnOrientation,
               combinedAcquisitionDirection,
               volume.Center,
               tilt,
               minimumSupportedTiltInDegrees,
               maximumSupportedTiltInDegrees,
               correctionApplied);
         }

         return volumeInformation != null;
      }

      private static VolumeImageSequence FromVolume(
         IVolume3d volume,
         Size2 pixelSizeInMM,
         IntegerSize2 imageSizeInPixels,
         Vector3 row,
         Vector3 column,
         IEnumerable<IImage> volumeImages,
         bool isTilted)
      {
         // The default instance is kept unless both slope and intercept are present; a lone slope
         // or a lone intercept is ignored.
         var rescaleSlopeAndIntercept = new RescaleSlopeAndIntercept();

         if (volume.RescaleSlope != null && volume.RescaleIntercept != null)
         {
            rescaleSlopeAndIntercept = new RescaleSlopeAndIntercept(volume.RescaleSlope.Value, volume.RescaleIntercept.Value, volume.RescaleType);
         }

         return new VolumeImageSequence(
            new Guid(volume.Id),
            volume.Sequence.Study.Id,
            pixelSizeInMM,
            imageSizeInPixels,
            volume.Modality,
            rescaleSlopeAndIntercept,
            volume.AnatomicalRegion,
            isTilted,
            row,
            column,
            volumeImages);
      }

      private static ValidatedVolumeImageSequence CreateInvalid(string warning)
      {
         return new ValidatedVolumeImageSequence(warning, null);
      }

      private static ValidatedVolumeImageSequence CreateValid(
         VolumeImageSequence volumeImageSequence)
      {
         return new ValidatedVolumeImageSequence(null, volumeImageSequence);
      }

      /// <summary>
      /// Yields a value only when every image produces the same one under the type's equality. An
      /// empty collection or any two distinct values give null. For example, pixel sizes {0.5x0.5,
      /// 0.5x0.5} give 0.5x0.5, while {0.5x0.5, 0.6x0.6} give null.
      /// </summary>
      private static T? TryGetSingleImagePropertyValue<T>(
         IEnumerable<IImage> images,
         Func<IImage,T> getProperty) where T: struct
      {
         var properties = images.Select(getProperty).Distinct().ToArray();
         if (properties.Count() != 1)
         {
            return null;
         }

         return properties.Single();
      }

      /// <summary>
      /// Row and column are always assigned, even when a check fails. Only the first failing check
      /// in the chain is reported.
      /// </summary>
      private static string GetSpacialInformationFailureMessage(
       IVolume3d volume, 
       ICollection<IImage> volumeImages,
       Vector3 acquisitionDirection,
       double acquisitionDirectionVarianceToleranceInDegrees,
       out Vector3 row, 
       out Vector3 column)
      {
          string result = null;
          row = volume.RowOrientation.Normalize();
          column = volume.ColumnOrientation.Normalize();
          if (row.IsZero())
          {
              result = "A volume with a zero row vector is not valid";
          }
          else if (column.IsZero())
          {
              result = "A volume with a zero column vector is not valid";
          }
          else if (!volumeImages.ImageOrthogonalityWithinTolerance())
          {
              result = "A non-orthogonal image is not valid";
          }
          else if (!acquisitionDirection.ImagesWithinPositionTolerance(volumeImages.AverageImagePosition(), volumeImages))
          {
              result = "Volume images are not within position tolerance";
          }
          else if (volumeImages.MaximumAcquisitionDirectionVariance(acquisitionDirection) > acquisitionDirectionVarianceToleranceInDegrees)
          {
              result = "Volume images are not within acquisition direction variance tolerance";
          }

          return result;
      }

      /// <summary>
      /// Both sizes must be consistent across the images before squareness is judged, because the
      /// squareness test needs a single pixel size and a single image size.
      /// </summary>
      private static string GetPixelSquarenessFailureMessage(IntegerSize2 volumeImageSizeInPixels, ICollection<IImage> volumeImages, out Size2 pixelSizeInMM, out IntegerSize2 imageSizeInPixels)
      {
         string result = null;
         pixelSizeInMM = new Size2();
         imageSizeInPixels = new IntegerSize2();
         // The volume's own pixel dimensions are only checked to be at least 1; the image size
         // used later comes from the images themselves.
         if (volumeImageSizeInPixels.Width < 1 || volumeImageSizeInPixels.Height < 1)
         {
            result = "A volume with image dimensions of less than 1 pixel is not valid";
         }
         else
         {
            var pixelSizeTest = TryGetSingleImagePropertyValue(volumeImages, i => i.PixelSize);
            var imageSizeInPixelsTest = TryGetSingleImagePropertyValue(volumeImages, i => i.SizeInPixels);
            if (pixelSizeTest == null)
            {
               result = "A volume with inconsistent pixel size is not valid";
            }
            else if (imageSizeInPixelsTest == null)
            {
               result = "A volume with inconsistent image size in pixels is not valid";
            }
            else
            {
               pixelSizeInMM = pixelSizeTest.Value;
               imageSizeInPixels = imageSizeInPixelsTest.Value;
               if (PixelsAreNotSquareEnough(pixelSizeInMM, imageSizeInPixels))
               {
                  result = "Pixel size not square";
               }
            }
         }

         return result;
      }

      /// <summary>
      /// The normal is row cross column, and the comparison with the minimum is strict. With a
      /// minimum of 0.5 degrees, a tilt of exactly 0.5 is treated as tilted.
      /// </summary>
      private static bool IsNotTilted(Vector3 normalizedAcquisitionDirection, double minimumSupportedTiltInDegrees, Vector3 row, Vector3 column)
      {
          var normal = row.CrossProduct(column).Normalize();
          var tiltAngle = normal.TiltInDegrees(normalizedAcquisitionDirection);
          return tiltAngle < minimumSupportedTiltInDegrees;
      }

      /// <summary>
      /// A tilted volume is accepted only for transverse acquisition. The unit direction must lie
      /// along ±Z, the normalized column and the raw volume column must have no X part, and the
      /// normalized row must lie along ±X, all within Helpers.SingleEpsilon. Checks run in order
      /// and the first failure wins.
      /// </summary>
      private static string GetTiltedVolumeFailureMessage(IVolume3d volume, Vector3 acquisitionDirection, bool tiltSupported, double maximumSupportedTiltInDegrees, Vector3 row, Vector3 column)
      {
         string result = null;

         if (!tiltSupported)
         {
            result = "Tilt not supported";
         }
         else if (volume.NormalOrientation().TiltInDegrees(acquisitionDirection) > maximumSupportedTiltInDegrees)
         {
            result = "A volume with excessive tilt is not valid";
         }
         else if (!Math.Abs(acquisitionDirection.Z).IsEqual(1, Helpers.SingleEpsilon))
         {
            result = "Images tilted but not in transverse acquisition";
         }
         else if (Math.Abs(column.X) > Helpers.SingleEpsilon)
         {
            result = "Images sheared but not tilted";
         }
         else if (Math.Abs(volume.ColumnOrientation.X) > Helpers.SingleEpsilon)
         {
            result = "Patient column must be in acquisition direction";
         }
         else if (!Math.Abs(row.X).IsEqual(1, Helpers.SingleEpsilon))
         {
            result = "Patient row must be orthogonal to acquisition direction";
         }

         return result;
      }

      /// <summary>
      /// Fails when the width-height difference, multiplied by the larger image dimension, exceeds
      /// half a millimetre. For example, 512 pixels of 0.700 by 0.701 mm give 512 × 0.001 = 0.512,
      /// which fails, while 0.700 by 0.7005 give 0.256, which passes.
      /// </summary>
      private static bool PixelsAreNotSquareEnough(Size2 pixelSize, IntegerSize2 imageSizeInPixels)
      {
         var pixelSizeVariance = Math.Abs(pixelSize.Width - pixelSize.Height);
         return Math.Max(imageSizeInPixels.Width, imageSizeInPixels.Height) * pixelSizeVariance > 0.5;
      }
   }
}
