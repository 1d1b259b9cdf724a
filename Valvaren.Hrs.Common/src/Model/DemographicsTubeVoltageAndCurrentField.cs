/*
 * Builds the CT tube-voltage and tube-current text for the images of a 3D volume. The volume is
 * adapted into an image-collection state, which is the only registered input. For each property,
 * the distinct values over the non-null images decide the output. An empty set or a set holding
 * only null adds nothing. One value is shown with its units. Several values show the variable tag
 * with the units. The current part follows the voltage part, separated by the same-line spacer
 * when both exist.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Text;
using Valvaren.Hrs.Common.Cache;
using Valvaren.Hrs.DomainObjects;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  public class DemographicsTubeVoltageAndCurrentField : SimpleDerivedStateCache<string>
  {
    public DemographicsTubeVoltageAndCurrentField(IVolume3d volume3D)
    {
      if (volume3D == null)
      {
        throw new ArgumentNullException("volume3D");
      }

      _imageCollection = Valvaren.Hrs.Common.Cache.StateAdapters.ImagesFromVolume(volume3D);
      AcceptInput("ImageCollection", _imageCollection);
    }

    protected override string DoComputation()
    {
      var displayText = new StringBuilder();
      ImmutableCollection<IImage> images = _imageCollection.Value;

      // With no images the result is an empty string.
      if (images.Count == 0)
      {
        return string.Empty;
      }
      
      var tubeVoltages = (from image in images
                          where image != null
                          select image.TubeVoltage).Distinct();

      // The count is zero only when all images are null.
      if (tubeVoltages.Count() != 0)
      {
        // True only when the single distinct voltage is null, meaning no image carries a voltage.
        bool isTubeVoltageNotDefined = tubeVoltages.SequenceEqual(new double?[] { null });

        // First tube voltage is defined, so chart
        if (!isTubeVoltageNotDefined)
        {
          // A second distinct value, including null, gives the variable tag. For example, voltages
          // {120, 120} give the distinct set {120}, so 120 is shown, while {120, 140} give the
          // tag.
          if (tubeVoltages.Skip(1).Any())
          {
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.TubeVoltageForCTFormat,
                  Localized.VariableTextTag, Localized.VoltageUnits);
          }
          else
          {
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.TubeVoltageForCTFormat,
                  tubeVoltages.First(), Localized.VoltageUnits);
          }
        }
      }

      var tubeCurrents = (from image in images
                          where image != null
                          select image.TubeCurrent).Distinct();
      if (tubeCurrents.Count() != 0)
      {
        // Same test for current: true only when every non-null image lacks a current.
        bool isTubeCurrentNotDefined = tubeCurrents.SequenceEqual(new double?[] { null });

        // Second tube current is defined, so chart
        if (!isTubeCurrentNotDefined)
        {
          if (tubeCurrents.Skip(1).Any())
          {
            // The spacer is added only after existing voltage text, so current alone has no
            // leading spacer.
            if (displayText.Length > 0)
              displayText.Append(Localized.SameLineSpacer);
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture,
                  Localized.TubeCurrentForCTFormat,
                  Localized.VariableTextTag, Localized.CurrentUnits);
          }
          else
          {
            if (displayText.Length > 0)
              displayText.Append(Localized.SameLineSpacer);
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture,
                  Localized.TubeCurrentForCTFormat,
                  tubeCurrents.First(), Localized.CurrentUnits);
          }
        }
      }

      return displayText.ToString();
    }

    private IReadOnlyState<ImmutableCollection<IImage>> _imageCollection;
  }
}
