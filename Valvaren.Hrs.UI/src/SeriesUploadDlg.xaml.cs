/*
 * Turns the values of a MultiBinding into the upload dialog's header icon, header text, header
 * visibility, progress text, status text and status brush. Convert reads the ConverterParameter as
 * a command string and switches on it. A null parameter, null values or an unknown command gives
 * Binding.DoNothing. The only state kept between calls is the default foreground brush cached by
 * statusColor. ConvertBack throws, so bindings that use this converter must be one-way.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Valvaren.Hrs.Services.SaveDerivedSeries;
using Valvaren.Hrs.UILogic;

namespace Valvaren.Hrs.UI
{
    /// <summary>
    /// MultiBinding converter. The ConverterParameter selects the output. values[0] is the caption
    /// or job state and values[1] is the flag, index or fallback, depending on the command.
    /// </summary>
    internal class SeriesUploadConverter : IMultiValueConverter
    {
        /// <summary>
        /// Taken from values[1] on the first statusColor call made while it is null, and then kept
        /// for the life of this converter instance.
        /// </summary>
        private Brush _defaultForegroundColor;
 
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // Binding.DoNothing makes WPF leave the target property at its current value instead
            // of setting a new one.
            if (parameter == null || values == null)
            {
                return Binding.DoNothing;
            }

            // The cast throws InvalidCastException if the parameter is not a string.
            var command = (string)parameter;
            switch (command)
            {
                case "headerIcon":
                {
                    // Both inputs are required. UploadFailed always shows the error icon, and any other
                    // caption shows the warning icon only when values[1] is true.
                    if (values[0] == null || values[1] == null)
                    {
                        return Binding.DoNothing;
                    }

                    const string ErrorIcon = "Resources/error.ico";
                    const string WarningIcon = "Resources/warning.ico";

                    // These are unboxing casts, so values[0] must be a boxed SavedDerivedCaption
                    // and values[1] a boxed bool. Any other type throws InvalidCastException.
                    var savedDerivedCaption = (SavedDerivedCaption)values[0];
                    string imagePath;
                    if (savedDerivedCaption == SavedDerivedCaption.UploadFailed)
                    {
                        imagePath = ErrorIcon;
                    }
                    else if ((bool)values[1])
                    {
                        imagePath = WarningIcon;
                    }
                    else
                    {
                        // With neither an error nor a warning, no icon is produced and the image
                        // keeps its current source.
                        return Binding.DoNothing;
                    }

                    // This is a relative pack URI resolved against the application's resources.
                    // DecodePixelWidth limits the decoded size to 32 pixels.
                    var bitmap = new BitmapImage(new Uri(imagePath, UriKind.Relative)) { DecodePixelWidth = 32 };
                    return bitmap;
                }
                case "headerText":
                {
                    // The inputs and rules are the same as for headerIcon, so text appears in the
                    // same cases where an icon does.
                    if (values[0] == null || values[1] == null)
                    {
                        return Binding.DoNothing;
                    }

                    var savedDerivedCaption = (SavedDerivedCaption)values[0];
                    switch (savedDerivedCaption)
                    {
                        case SavedDerivedCaption.UploadFailed:
                            {
                                return Localized._derivedSeriesDlgErrorMsg;
                            }
                        // These three captions share one warning message, and every other
                        // non-error caption uses the second message. No header text appears
                        // without the flag.
                        case SavedDerivedCaption.AlwaysWarnings:
                        case SavedDerivedCaption.ObliqueOnlyWarningsAndErrors:
                        case SavedDerivedCaption.CoronalSagittalWarningsAndOblique:
                            {
                                if ((bool)values[1])
                                {
                                    return Localized._derivedSeriesDlgWarningMsg1;
                                }
                                return Binding.DoNothing;
                            }
                        default:
                            {
                                if ((bool)values[1])
                                {
                                    return Localized._derivedSeriesDlgWarningMsg2;
                                }

                                return Binding.DoNothing;
                            }
                    }
                }
                case "headerVisibility":
                {
                    if (values[0] == null || values[1] == null)
                    {
                        return Binding.DoNothing;
                    }

                    var savedDerivedCaption = (SavedDerivedCaption)values[0];
                    // The header is visible in the same two cases where headerIcon returns an
                    // image. It returns Collapsed rather than DoNothing so that a header shown
                    // earlier is hidden again.
                    if (savedDerivedCaption == SavedDerivedCaption.UploadFailed)
                    {
                        return Visibility.Visible;
                    }

                    if ((bool)values[1])
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                }
                case "currentImage":
                {
                    // With as, a value that is not a boxed int becomes null rather than throwing.
                    // For example, values of 3 and 10 are formatted into the localized in-progress
                    // text as its {0} and {1}.
                    var sourceIndex = values[0] as int?;
                    var uploadeed = values[1] as int?;
                    // A null index formats as empty text instead of failing.
                    return String.Format(Localized._derivedSeriesInProgressFormatText, sourceIndex, uploadeed);
                }
                case "uploadState":
                {
                    // A value that is not a boxed JobState gives null here, so the status text is
                    // left unchanged.
                    var jobState = values[0] as JobState?;
                    if (!jobState.HasValue)
                    {
                        return Binding.DoNothing;
                    }

                    // Final states show fixed text. Other states fall through and show the
                    // percentage in values[1].
                    switch (jobState.Value)
                    {
                        case JobState.CompletedSuccessfully:
                        {
                            return Localized._derivedSeriesCompletedStatusText;
                        }
                        case JobState.CompletedWithErrors:
                        {
                            return Localized._derivedSeriesErrorStatusText;
                        }
                        case JobState.Canceled:
                            {
                                return Localized._derivedSeriesCanceledStatusText;
                            }
                    }

                    // For example, a boxed 45 gives "45%". A non-null value that is not an int
                    // becomes null through as and formats as just "%".
                    if (values[1] != null)
                    {
                        return String.Format("{0}%", values[1] as int?);
                    }

                    return Binding.DoNothing;
                }
                case "statusColor":
                {
                    // The first foreground that is passed in is cached and reused for states that
                    // are not final, even if later bindings pass a different brush.
                    if (_defaultForegroundColor == null)
                    {
                        _defaultForegroundColor = values[1] as Brush;
                    }

                    // The switch works on a nullable value, so null and every state not listed
                    // here fall through to the cached default brush.
                    switch (values[0] as JobState?)
                    {
                        case JobState.CompletedWithErrors:
                        {
                            return Brushes.Red;
                        }
                        case JobState.Canceled:
                        {
                            return Brushes.White;
                        }
                        case JobState.CompletedSuccessfully:
                        {
                            return Brushes.Lime;
                        }
                    }

                    // If no brush was ever cached because values[1] was not a Brush, the
                    // foreground is left as it is.
                    return _defaultForegroundColor ?? Binding.DoNothing;
                }

                default:
                {
                    return Binding.DoNothing;
                }
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes,
                                    object parameter, System.Globalization.CultureInfo culture)
        {
            // This converter works one way only, so a binding that writes back from target to
            // source would throw here.
            throw new NotSupportedException();
        }
    }
}
