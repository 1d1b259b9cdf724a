namespace Valvaren.Hrs.WpfViewControls
{
	using System;
	using System.Globalization;
	using System.Linq;
	using System.Windows.Data;

	/// <summary>
	/// Converts a set of values to true when every value is the boolean true.
	/// </summary>
	public class AllTrueMultiValueConverter : IMultiValueConverter
	{
		/// <summary>
		/// Returns true when all values are boolean true.
		/// </summary>
		/// <param name="values">The bound values.</param>
		/// <param name="targetType">The target type.</param>
		/// <param name="parameter">Unused parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>True if all values are true; otherwise false.</returns>
		public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
		{
			// A null array yields false. An empty array yields true. A value that is null, unset
			// or not a bool counts as false, so a binding that has not resolved yet leaves the
			// target disabled.
			return values != null && values.All(v => v is bool && (bool)v);
		}

		/// <summary>
		/// Back conversion is not supported.
		/// </summary>
		/// <param name="value">The value.</param>
		/// <param name="targetTypes">The target types.</param>
		/// <param name="parameter">Unused parameter.</param>
		/// <param name="culture">The culture.</param>
		/// <returns>Never returns.</returns>
		public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
		{
			// The converter is used only one-way, and any attempt to write back fails with this
			// exception.
			throw new NotSupportedException();
		}
	}
}
