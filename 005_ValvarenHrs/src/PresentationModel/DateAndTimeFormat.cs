/*
 * Reads the date format, time format and separator from the HrsConfiguration singleton once,
 * during construction, and exposes them as properties that only the constructor sets. The two
 * integers it reads back are cast directly to DateFormatSettings and TimeFormatSettings.
 */
using Valvaren.Hrs.Configuration;

namespace Valvaren.Hrs.PresentationModel {
    public class DateAndTimeFormat : IDateAndTimeFormat {
        public DateAndTimeFormat() {
            int tempDateFormatSetting = 0;
            int tempTimeFormatSetting = 0;
            string tempSeparator = null; 

            HrsConfiguration.Instance.TryGetDateTimeFormat(out tempDateFormatSetting, out tempTimeFormatSetting, out tempSeparator);
            DFormat = (DateFormatSettings)tempDateFormatSetting;
            TFormat = (TimeFormatSettings)tempTimeFormatSetting;
            Separator = tempSeparator;
        }

        public DateFormatSettings DFormat { get; private set; }

        public TimeFormatSettings TFormat { get; private set; }

        public string Separator { get; private set; }
    }
}
