using System;
using System.Collections.Generic;
using System.Linq;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Helpers over enum types.
    /// </summary>
    public static class EnumHelpers
    {
        /// <summary>
        /// Every value the enum declares, in declaration (numeric) order.
        /// </summary>
        public static IEnumerable<T> GetEnumValues<T>()
        {
            return Enum.GetValues(typeof(T)).Cast<T>();
        }
    }
}
