using System.Collections.Generic;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Maps the user preference date and time settings to format strings.
    /// </summary>
    public static class DateTimeHelper
    {
        /// <summary>
        /// Format strings for each date format setting.
        /// </summary>
        public static readonly ImmutableDictionary<DateFormatSettings, string> DateFormatLookup =
            new ImmutableDictionary<DateFormatSettings, string>(new Dictionary<DateFormatSettings, string>
            {
                { DateFormatSettings.DdMmmYy, "dd/MMM/yy" },
                { DateFormatSettings.DdMmmYyyy, "dd/MMM/yyyy" },
                { DateFormatSettings.MmmDdYy, "MMM/dd/yy" },
                { DateFormatSettings.MmmDdYyyy, "MMM/dd/yyyy" },
                { DateFormatSettings.MmDdYy, "MM/dd/yy" },
                { DateFormatSettings.MmDdYyyy, "MM/dd/yyyy" },
                { DateFormatSettings.DdMmYy, "dd/MM/yy" },
                { DateFormatSettings.DdMmYyyy, "dd/MM/yyyy" },
                { DateFormatSettings.YyMmDd, "yy/MM/dd" },
                { DateFormatSettings.YyyyMmDd, "yyyy/MM/dd" },
                { DateFormatSettings.YyMmDdCompact, "yyMMdd" },
                { DateFormatSettings.YyyyMmDdCompact, "yyyyMMdd" },
                { DateFormatSettings.DdMmmmYy, "dd/MMMM/yy" },
                { DateFormatSettings.DdMmmmYyyy, "dd/MMMM/yyyy" },
                { DateFormatSettings.MmmmDdYy, "MMMM dd\\/yy" },
                { DateFormatSettings.MmmmDdYyyy, "MMMM dd, yyyy" }
            });

        /// <summary>
        /// Format strings for each time format setting.
        /// </summary>
        public static readonly ImmutableDictionary<TimeFormatSettings, string> TimeFormatLookup =
            new ImmutableDictionary<TimeFormatSettings, string>(new Dictionary<TimeFormatSettings, string>
            {
                { TimeFormatSettings.HhMm, "HH:mm" },
                { TimeFormatSettings.HhMmP, "h:mm tt" },
                { TimeFormatSettings.HhMmSs, "HH:mm:ss" },
                { TimeFormatSettings.HhMmSsP, "h:mm:ss tt" },
                { TimeFormatSettings.LocalTime, "HH:mm" }
            });
    }
}
