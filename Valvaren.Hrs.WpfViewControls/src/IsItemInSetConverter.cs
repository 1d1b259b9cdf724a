using System;
using System.Collections;
using System.Globalization;
using System.Windows.Data;

namespace Valvaren.Hrs.WpfViewControls
{
    /// <summary>
    /// IMultiValueConverter that checks if the given target item is in the supplied collection.
    /// 
    /// Returns <see langword="true"/> if the target item is found among the input collection's
    /// items, <see langword="false"/> otherwise.
    /// 
    /// Exactly two inputs must be supplied.
    /// 
    /// The expected input order is
    /// <list type="number">
    /// <item><description>Target item</description></item>
    /// <item><description>Collection</description></item>
    /// </list>
    /// but since we don't know at compile-time which parameter is the collection, we gather that
    /// information at runtime.
    /// </summary>
    public class IsItemInSetConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length != 2)
            {
                throw new InvalidOperationException("Must be provided with exactly 2 arguments");
            }

            IEnumerable collection;
            Object target;

            // Either order is accepted, but the collection is found by type, so a string target
            // counts as an IEnumerable.
            if (values[0] is IEnumerable && !(values[1] is IEnumerable))
            {
                collection = (IEnumerable) values[0];
                target = values[1];
            }
            else if (values[1] is IEnumerable && !(values[0] is IEnumerable))
            {
                collection = (IEnumerable) values[1];
                target = values[0];
            }
            else
            {
                // Two enumerables, or two non-enumerables including two nulls, cannot be told
                // apart and are rejected.
                throw new InvalidOperationException("Values must be one IEnumerable and one non-IEnumerable");
            }
    
            foreach (object item in collection)
            {
                // The static Equals tolerates null on either side, so a null target matches a null
                // item in the collection.
                if (Equals(item, target))
                {
                    return true;
                }
            }

            // An empty collection always gives false.
            return false;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
