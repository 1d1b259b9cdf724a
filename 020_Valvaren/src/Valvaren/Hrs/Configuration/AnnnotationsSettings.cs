/*
 * Holds the defaults for annotations: style, cursor kind, spine label settings, measurement units,
 * numeric sizes and an autosave flag. The constructor sets every field except the autosave flag,
 * which therefore starts false. Of all the setters, only CursorSetting checks its input.
 * CODE_ANALYSIS is defined because SuppressMessageAttribute is conditional on that symbol; without
 * it the suppression below would not be kept on the compiled type.
 */
#define CODE_ANALYSIS

using System;
using System.Diagnostics.CodeAnalysis;

namespace Valvaren.Hrs.Configuration
{
    /// <summary>
    /// Serializable, so the private fields at the end of the class, not the properties, are what
    /// serialization captures.
    /// </summary>
    [Serializable]
    [SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Annnotations")]
    public class AnnnotationsSettings
    {
        public AnnnotationsSettings()
        {
            _styleSettings = new AnnnotationsStyleSettings();
            // Assigned through the property rather than the field, so the default goes through the
            // same Arrow/Cross check as any later assignment.
            CursorSetting = AnnotationCursorSetting.Cross;
            _spineLabelSettings = new SpineLabelSettings();
            _measureMentUnits = AnnotationMeasurementUnits.Mm;

            // The default sizes are a precision of 1, a text label distance of 5, a handle radius
            // of 2 and a thickness sensitivity of 0.5. The setters below accept any value,
            // including zero or negatives.
            _meadurementPrecision = 1;
            _textLabelDistance = 5;
            _handleRadius = 2;
            _thicknessSensitivity = 0.5;
        }

        /// <summary>
        /// No null check is made, so assigning null replaces the default style object with null.
        /// </summary>
        public AnnnotationsStyleSettings StyleSettings
        {
            get
            {
                return _styleSettings;
            }
            set
            {
                _styleSettings = value;
            }
        }

        public AnnotationCursorSetting CursorSetting
        {
            get
            {
                return _cursorSetting;
            }
            set
            {
                // Only these two cursor kinds are accepted. Any other value, such as an undefined
                // integer cast to the enum, throws and leaves the previous setting unchanged.
                if (value == AnnotationCursorSetting.Arrow
                    || value == AnnotationCursorSetting.Cross)
                {
                    _cursorSetting = value;
                }
                else
                {
                    throw new ArgumentOutOfRangeException("setting", "Arrow or Cross can only be used for Annotation cursor setting");
                }
            }
        }

        /// <summary>
        /// As with StyleSettings, the default object from the constructor can be replaced by any
        /// instance, or by null.
        /// </summary>
        public SpineLabelSettings SpineLabelSettings
        {
            get
            {
                return _spineLabelSettings;
            }
            set
            {
                _spineLabelSettings = value;
            }
        }

        public AnnotationMeasurementUnits MeasurementUnits
        {
            get
            {
                return _measureMentUnits;
            }
            set
            {
                _measureMentUnits = value;
            }
        }

        /// <summary>
        /// Not assigned in the constructor, so it is false until set.
        /// </summary>
        public bool AutosaveAnnotationForAlreadyReportedStudies
        {
            get { return _autoSaveForReportedStudies; }
            set { _autoSaveForReportedStudies = value; }
        }

        /// <summary>
        /// Decimal digits.
        /// </summary>
        public int MeasurementPrecision
        {
            get
            {
                return _meadurementPrecision;
            }
            set
            {
                _meadurementPrecision = value;
            }
        }

        /// <summary>
        /// Stored as given, with no range check.
        /// </summary>
        public int TextLabelDistance
        {
            get
            {
                return _textLabelDistance;
            }
            set
            {
                _textLabelDistance = value;
            }
        }

        public int HandleRadius
        {
            get
            {
                return _handleRadius;
            }
            set
            {
                _handleRadius = value;
            }
        }

        /// <summary>
        /// Stored as a double with no check. The default of 0.5 comes from the constructor.
        /// </summary>
        public double ThicknessSensitivity
        {
            get
            {
                return _thicknessSensitivity;
            }
            set
            {
                _thicknessSensitivity = value;
            }
        }

        private AnnnotationsStyleSettings _styleSettings;

        private AnnotationCursorSetting _cursorSetting; //Enum

        private SpineLabelSettings _spineLabelSettings;

        private AnnotationMeasurementUnits _measureMentUnits; //Enum

        private bool _autoSaveForReportedStudies;

        private int _meadurementPrecision;

        private int _textLabelDistance;

        private int _handleRadius;

        private double _thicknessSensitivity;
    }
}
