/*
 * Shows the window and level values in a localized format, or an empty string when no window/level
 * is set.
 */
using System;
using System.Globalization;
using System.Text;
using Valvaren.Hrs.Framework.Cache;

namespace Valvaren.Hrs.Common.Model
{
  /// <summary>
  /// Defines the <see cref="DemographicsWindowLevelField"/> type.
  /// </summary>
  public class DemographicsWindowLevelField : SimpleDerivedStateCache<string>
  {
    /// <summary>
    /// Creates an instance of <see cref="DemographicsWindowLevelField"/>.
    /// </summary>
    /// <param name="windowLevel">Window and level values.</param>
    public DemographicsWindowLevelField(IReadOnlyState<WindowLevel?> windowLevel)
    {
      if (windowLevel == null)
      {
        throw new ArgumentNullException("windowLevel");
      }

      _windowLevel = windowLevel;

      // The nullable window/level state is this cache's only input.
      AcceptInput("WindowLevel", _windowLevel);
    }

    protected override String DoComputation()
    {
      var displayText = new StringBuilder();
      WindowLevel? windowLevel = _windowLevel.Value;
      // A null value leaves the text empty rather than showing placeholders.
      if (windowLevel != null)
      {
        displayText.AppendFormat(CultureInfo.CurrentUICulture, Localized.WindowLevelFormat, windowLevel.Value.Window, windowLevel.Value.Level);
      }
      return displayText.ToString();
    }

    private IReadOnlyState<WindowLevel?> _windowLevel;
  }
}
