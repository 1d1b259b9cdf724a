/*
 * Produces the display text for a nullable date-time input as a formatted date part and time part,
 * joined by a localized pattern. The constructor checks the date and time format codes against the
 * `DateTimeHelper` lookup tables, and throws if either code is not supported. It builds a date
 * formatter from the current UI culture, with the configured separator, and uses the culture's own
 * formatter for the time. `DoComputation` runs on the registered input and returns an empty string
 * when there is no date.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Text;
using System.Threading;
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Model
{
  public class DemographicsDateTimeField : SimpleDerivedStateCache<string>
  {
    public DemographicsDateTimeField(IReadOnlyState<DateTime?> dateTime, IDateAndTimeFormat dateAndTimeFormat)
    {
      if (dateTime == null)
      {
        throw new ArgumentNullException("dateTime");
      }
      if (dateAndTimeFormat == null)
      {
        throw new ArgumentNullException("dateAndTimeFormat");
      }

      // Save the input DateTime state
      _dateTime = dateTime;
      // Registers the date-time state as this cache's input under the name "DateTime", so the
      // computation depends on it.
      AcceptInput("DateTime", _dateTime);

      // Validate the given date format and save the formatter
      string tempFormatString;
      // `DFormat` must be a key in `DateFormatLookup`. Otherwise an `ArgumentException` names the
      // unsupported code, and the object is never built.
      bool success = DateTimeHelper.DateFormatLookup.TryGetValue(dateAndTimeFormat.DFormat,
                                        out tempFormatString);
      if (!success)
      {
        string message = string.Format(CultureInfo.InvariantCulture, "The specified date format is not supported ({0})", dateAndTimeFormat.DFormat);
        throw new ArgumentException(message, "dateAndTimeFormat");
      }
      _dateFormat = tempFormatString;

      // The culture is captured once, from the constructing thread's UI culture, and not from the
      // thread that later computes.
      CultureInfo cultureInfo = Thread.CurrentThread.CurrentUICulture;
      // The format info is cloned so that replacing `DateSeparator` changes only this field's
      // formatter and not the culture's shared format info. That shared info may also be
      // read-only, and setting a property on it would throw.
      _dateFormatInfo = (DateTimeFormatInfo)cultureInfo.DateTimeFormat.Clone();

      // Set correct date seperator
      _dateFormatInfo.DateSeparator = dateAndTimeFormat.Separator;

      // Validate the given time format and save the formatter
      success = DateTimeHelper.TimeFormatLookup.TryGetValue(dateAndTimeFormat.TFormat, out tempFormatString);
      if (!success)
      {
        string message = string.Format(CultureInfo.InvariantCulture, "The specified time format is not supported ({0})", dateAndTimeFormat.TFormat);
            
        throw new ArgumentException(message, "dateAndTimeFormat");
      }
      _timeFormat = tempFormatString;
      // The time part uses the culture's format info unchanged, so the custom separator affects
      // only the date part.
      _timeFormatInfo = cultureInfo.DateTimeFormat;
    }

    [SuppressMessage("Microsoft.Maintainability", "CA1502:AvoidExcessiveComplexity", Justification = "Warning caused because of localization. This can be solved later before release.")]
    protected override String DoComputation()
    {
      var displayText = new StringBuilder(string.Empty);
      // A null date-time gives an empty string.
      if (_dateTime.Value.HasValue)
      {
        DateTime date = _dateTime.Value.Value;
        string formattedDate = date.ToString(_dateFormat, _dateFormatInfo);
        string formattedTime = date.ToString(_timeFormat, _timeFormatInfo);
        
        // The localized pattern receives the date first and the time second.
        displayText.AppendFormat(
                      CultureInfo.CurrentUICulture, Localized.StringStringConcatenateFormat,
                      formattedDate,
                      formattedTime);
      }
      return displayText.ToString();
    }

    private readonly IReadOnlyState<DateTime?> _dateTime;
    private readonly string _dateFormat;
    private readonly string _timeFormat;
    private readonly DateTimeFormatInfo _dateFormatInfo;
    private readonly DateTimeFormatInfo _timeFormatInfo;
  }
}
