using System;
using System.Globalization;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  /// <summary>
  /// Defines the <see cref="DemographicsField"/> type for displaying demographics fields.
  /// Does not display any text if the data is null or empty.
  /// </summary>
  public class DemographicsField : SimpleDerivedStateCache<string>
  {
    /// <summary>
    /// Creates an instance of <see cref="DemographicsField"/>.
    /// </summary>
    /// <param name="data">Data to be displayed if it is not null.</param>
    /// <param name="formatter">String formatter.</param>
    public DemographicsField(IReadOnlyState<string> data, string formatter)
    {
      if (data == null)
      {
        throw new ArgumentNullException("data");
      }

      // A formatter without "{0}" is rejected up front, because it would drop the data without any
      // error being raised.
      if (string.IsNullOrEmpty(formatter) || !formatter.Contains("{0}"))
      {
        throw new InvalidOperationException("The formatter should be a valid string");
      }

      _data = data;
      _formatter = formatter;

      AcceptInput("Data", _data);
    }

    protected override String DoComputation()
    {
      string displayText = string.Empty;
      // Null and empty data both give an empty string, never the formatter's fixed text on its
      // own.
      if (!string.IsNullOrEmpty(_data.Value))
      {
        displayText = string.Format(CultureInfo.CurrentUICulture, _formatter, _data.Value);
      }
      return displayText;
    }

    private string _formatter;
    private IReadOnlyState<string> _data;
  }
}
