/*
 * Formats a series description and an optional series number on one line, with either part left
 * out when it is absent. Both states are registered as inputs.
 */
using System;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  public class DemographicsSeriesInformationField : SimpleDerivedStateCache<string>
  {
    public DemographicsSeriesInformationField(IReadOnlyState<string> description, IReadOnlyState<long?> number)
    {
      if (description == null)
      {
        throw new ArgumentNullException("description");
      }
      if (number == null)
      {
        throw new ArgumentNullException("number");
      }

      _description = description;
      _number = number;

      AcceptInput("Description", _description);
      AcceptInput("Number", _number);
    }

    protected override String DoComputation()
    {
      var displayText = new StringBuilder();
      // An empty or null description adds no text at all.
      if (!string.IsNullOrEmpty(_description.Value))
      {
        displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.SingleStringFormat, _description.Value);
        // The spacer goes in only when both parts exist. For example, a description "Axial" with
        // number 5 gives the description, the spacer, then the number text.
        if (_number.Value != null)
        {
          displayText.Append(Localized.SameLineSpacer);
        }
      }

      // The number is shown with or without a description.
      if (_number.Value != null)
      {
        displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.SeriesNumberFormat, _number.Value);
      }
      return displayText.ToString();
    }

    private IReadOnlyState<string> _description;
    private IReadOnlyState<long?> _number;
  }
}
