/*
 * Formats voxel dimensions as an in-plane X-by-Y size followed by slice spacing in millimetres.
 * The only input is the volume-properties state. The slice spacing is shown as the variable tag
 * when the spacing is unknown.
 */
using System;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  /// <summary>
  /// Defines the <see cref="DemographicsVoxelDimensionField"/> type.
  /// </summary>
  public class DemographicsVoxelDimensionField : SimpleDerivedStateCache<string>
  {
    /// <summary>
    /// Creates an instance of <see cref="DemographicsVoxelDimensionField"/>.
    /// </summary>
    /// <param name="volumeProperties">Volume properties.</param>
    public DemographicsVoxelDimensionField(IReadOnlyState<VolumeProperties> volumeProperties)
    {
      // A null state is rejected here; its value is not checked.
      if (volumeProperties == null)
      {
        throw new ArgumentNullException("volumeProperties");
      }
      _volumeProperties = volumeProperties;
      AcceptInput("VolumeProperties", _volumeProperties);
    }

    protected override String DoComputation()
    {
      var displayText = new StringBuilder(string.Empty);
      VolumeProperties volumeProperies = _volumeProperties.Value;

      // One voxel dimension is used for both X and Y, so the in-plane size always shows two equal
      // numbers.
      double voxelDimensionMM = volumeProperies.VoxelDimensionMM;
      displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.VoxelDimensionsXYFormat, voxelDimensionMM, voxelDimensionMM);

      // The variable tag is the default and remains when the slice spacing is null.
      string sliceSpacing = Localized.VariableTextTag;
      double? slienceSpacingMM = volumeProperies.SliceSpacingInMM;
      if (slienceSpacingMM.HasValue)
      {
        // The spacing is formatted on its own first, and the resulting string is then placed into
        // the outer pattern with the millimetre unit.
        sliceSpacing = string.Format(CultureInfo.CurrentUICulture, Localized.SliceSpacingFormat, slienceSpacingMM.Value);
      }
      displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.VoxelDimensionsSliceSpacingFormat, sliceSpacing, Localized.DistanceUnitsMm);

      return displayText.ToString();
    }

    private IReadOnlyState<VolumeProperties> _volumeProperties;
  }
}
