/*
 * Turns a nullable date held in an input state into display text, using a pattern and separator
 * chosen once at construction from the user's preferences. The constructor passes the date state
 * to AcceptInput, looks the pattern up in DateTimeHelper.DateFormatLookup and builds a private
 * copy of the UI culture's format info. DoComputation formats the current date, or returns an
 * empty string when no date is set.
 */
using Valvaren.Hrs.Framework.Cache;
using Valvaren.Hrs.Framework.Tools;
using Valvaren.Hrs.PresentationModel;
using System;
using System.Globalization;
using System.Text;
using System.Threading;

namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// Create a String value from Date and Time input
    /// </summary>
    public class DemographicsDateField : SimpleDerivedStateCache<String>
    {
        private readonly IReadOnlyState<DateTime?> _dateTime;
        private readonly string _dateFormat;
        private readonly DateTimeFormatInfo _dateFormatInfo;

        /// <summary>
        /// Create a new DemographicsDateField
        /// </summary>
        /// <param name="dateTime">object that holds the value to be formated</param>
        /// <param name="dateAndTimeFormat">User Preference date formatting</param>
        /// <exception cref="ArgumentException">if dateFormat is not a valid format</exception>
        public DemographicsDateField(IReadOnlyState<DateTime?> dateTime, IDateAndTimeFormat dateAndTimeFormat)
        {
            if (dateTime == null)
            {
                throw new ArgumentNullException("dateTime");
            }

            if (dateAndTimeFormat == null)
            {
                throw new ArgumentNullException("dateAndTimeFormat");
            }

            _dateTime = dateTime;
            AcceptInput("DateTime", _dateTime);
           
            // An unsupported DFormat is rejected here rather than failing later during formatting.
            bool result = DateTimeHelper.DateFormatLookup.TryGetValue(dateAndTimeFormat.DFormat, out _dateFormat);
            if (!result)
            {
                throw new ArgumentException(string.Format(CultureInfo.InvariantCulture, "The specified date format is not supported ({0})", dateAndTimeFormat.DFormat), "dateAndTimeFormat"); 
            }
          
            var culture = Thread.CurrentThread.CurrentUICulture;
            // Cloning gives a writable copy, so changing the separator leaves the thread's culture
            // untouched.
            _dateFormatInfo = (DateTimeFormatInfo) culture.DateTimeFormat.Clone();
            // In the patterns, '/' stands for the date separator, so a '.' separator turns
            // dd/MM/yyyy output into day.month.year.
            _dateFormatInfo.DateSeparator = dateAndTimeFormat.Separator;
        }

        /// <see cref="SimpleDerivedStateCache#DoComputation"/>
        protected override String DoComputation()
        {
            var builder = new StringBuilder(string.Empty);
            var date = _dateTime.Value;
            if (!date.HasValue)
            {
                return builder.ToString();
            }

            return date.Value.ToString(_dateFormat, _dateFormatInfo);
        }
    }
}
