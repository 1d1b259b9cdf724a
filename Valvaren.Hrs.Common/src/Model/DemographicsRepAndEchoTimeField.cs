/*
 * Builds the repetition-time and echo-time text for the images of a 3D volume. The constructor
 * adapts the volume into an image-collection state and registers it as the only input. For each of
 * the two properties, `DoComputation` collects the distinct values over the non-null images.
 * Nothing is shown when that set is empty or holds only null. A single value is shown itself, and
 * several values are shown as the variable tag. The two parts are joined by the same-line spacer.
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
  public class DemographicsRepAndEchoTimeField : SimpleDerivedStateCache<string>
  {
    public DemographicsRepAndEchoTimeField(IVolume3d volume3D)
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
      var displayText = new StringBuilder(string.Empty);
      ImmutableCollection<IImage> images = _imageCollection.Value;

      // An empty collection gives an empty string at once.
      if (images.Count == 0)
      {
        return string.Empty;
      }

      var distinctRepTimes = (from image in images
                              where image != null
                              select image.RepTime).Distinct();
      // The count is zero when every image in the collection is null.
      if (distinctRepTimes.Count() != 0)
      {
        // True only when the sole distinct value is null, which means no image has a repetition
        // time; in that case nothing is appended.
        bool isRepTimeDefined = distinctRepTimes.SequenceEqual(new double?[] { null });
        if (!isRepTimeDefined)
        {
          // More than one distinct value selects the variable tag, and a null counts as a value.
          // For example, repetition times {2000, 2000, null} give the distinct set {2000, null},
          // which has two entries, so the tag is shown.
          if (distinctRepTimes.Skip(1).Any())
          {
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.RepTimeForMRFormat,
                  Localized.VariableTextTag);
          }
          else
          {
            // Exactly one distinct, non-null value is shown directly.
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.RepTimeForMRFormat,
                  distinctRepTimes.First());
          }
        }
      }

      var distinctEchoTimes = (from image in images
                               where image != null
                               select image.EchoTime).Distinct();
      if (distinctEchoTimes.Count() != 0)
      {
        // Same rule as for repetition time: true only when every non-null image lacks an echo
        // time.
        bool isEchoTimeDefined = distinctEchoTimes.SequenceEqual(new double?[] { null });
        if (!isEchoTimeDefined)
        {
          if (distinctEchoTimes.Skip(1).Any())
          {
            // The spacer is added only when repetition-time text is already present, so the text
            // never starts with a spacer.
            if (displayText.Length > 0)
              displayText.Append(Localized.SameLineSpacer);
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.EchoTimeForMRFormat,
                  Localized.VariableTextTag);
          }
          else
          {
            if (displayText.Length > 0)
              displayText.Append(Localized.SameLineSpacer);
            displayText.AppendFormat(
                  CultureInfo.CurrentUICulture, Localized.EchoTimeForMRFormat,
                  distinctEchoTimes.First());
          }
        }
      }

      return displayText.ToString();
    }

    private IReadOnlyState<ImmutableCollection<IImage>> _imageCollection;
  }
}
