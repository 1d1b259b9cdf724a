using System;
using System.Globalization;
using System.Windows.Data;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// A [IValueConverter] implementation that delegates to inline method parameters.
    /// 
    /// Note: the motivation for this class is to reduce the amount of boilerplate code required
    /// to create new converters. However, this is at a search-ability cost: declarative
    /// converters such as BooleanToVisibilityConverter can have instances declared concretely
    /// in XAML, in line with their usage, whilst we must define the converter in C# (e.g. in
    /// our own Resources.cs) and then use [StaticExtension] to look up the same instance.
    /// </summary>
    public class GenericConverter<TValue, TTarget> : IValueConverter
    {
        private readonly Func<TValue, TTarget> _convert;
        private readonly Func<TTarget, TValue> _convertBack;

        public GenericConverter(Func<TValue, TTarget> convert)
            : this(convert, null) { }

        public GenericConverter(Func<TValue, TTarget> convert, Func<TTarget, TValue> convertBack)
        {
            // Only convert is required; a null convertBack is allowed and makes ConvertBack throw
            // instead.
            if (convert == null) throw new ArgumentNullException("convert");

            _convert = convert;
            _convertBack = convertBack;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A direct cast, so a value of another type throws InvalidCastException, and null
            // throws when TValue is a value type.
            return _convert((TValue)value);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way converters built with the single-argument constructor end up here.
            if (_convertBack == null) throw new NotSupportedException();
            return _convertBack((TTarget)value);
        }
    }
}
