#define CODE_ANALYSIS
using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Windows;
using System.Windows.Media;
using Valvaren.Hrs.CliUtils;

namespace Valvaren.Hrs.Configuration
{
	/// <summary>
	/// EventArgs for ConfigurationChange event.
	/// </summary>
	public sealed class HrsConfigurationEventArgs : EventArgs
	{
		/// <summary>
		/// Constructor
		/// </summary>
		public HrsConfigurationEventArgs(string configurationFile, ConfigurationLevel configurationLevel, string configurationGroup)
		{
			// Values are stored as given; null strings are not rejected.
			_configurationFile = configurationFile;
			_configurationLevel = configurationLevel;
			_configurationGroup = configurationGroup;
		}

		/// <summary>
		/// Name of the Configuration file from which the change was made.
		/// </summary>
		public string ConfigurationFile
		{
			get
			{
				return _configurationFile;
			}
		}

		/// <summary>
		/// ConfigurationLevel of the configuration file from which the change was made.
		/// </summary>
		public ConfigurationLevel ConfigurationLevel
		{
			get
			{
				return _configurationLevel;
			}
		}

		/// <summary>
		/// Group under which the change was made.
		/// </summary>
		public string ConfigurationGroup
		{
			get
			{
				return _configurationGroup;
			}
		}

		private string _configurationFile;
		private ConfigurationLevel _configurationLevel;
		private string _configurationGroup;

		/// <summary>
		/// Stops an instance being created without values.
		/// </summary>
		private HrsConfigurationEventArgs() 
		{
		}
	}

	/// <summary>
	/// Describes Display Context Startup Information.
	/// </summary>
	[Serializable]
	public class MonitorInformation
	{
		/// <summary>
		/// Create a new MonitorInformation object.
		/// </summary>
		/// <param name="displayArea">The size of the window in which Viewports are rendered, in pixel units of the monitor.</param>
		/// <param name="pixelDensity">The monitor size in mm. (expressed as diagonal measurement)</param>
		/// <param name="calibrated">Whether or not the monitor has been calibrated like a medical monitor.</param>
		/// <param name="index">Monitor display index.</param>
		/// <param name="tabIndex">The tab index of the display context.</param>
		public MonitorInformation(Rect displayArea, double pixelDensity, bool calibrated, int index, int tabIndex)
		{
			// This short form fills the rest with defaults: Guid.Empty, color depth 32, not
			// auxiliary, visible for Display Protocols, and both view context areas equal to
			// displayArea. Floating and Visible stay false, and all three heights stay 0.
			_displayArea = displayArea;
			_pixelDensity = pixelDensity;
			_calibrated = calibrated;
			_index = index;
			_tabIndex = tabIndex;
			_guid = Guid.Empty;
			_colorDepth = 32;
			_auxiliary = false;
			_visibleForDP = true;
			_viewContextArea = displayArea;
			_viewContextAreaInScreenCoordinates = displayArea;
		}

		/// <summary>
		/// Create a new MonitorInformation object.
		/// </summary>
		/// <param name="displayArea">The size of the window in which Viewports are rendered, in pixel units of the monitor.</param>
		/// <param name="viewContextArea">The size of the DisplayContext, in pixel units of the monitor, computed from the region below patient banner
		/// and above DICOS tool bar on the floating window or viewport area if there is no floating window.</param>
		/// <param name="viewContextAreaInScreenCoordinates">The size of the DisplayContext, in absoute screen pixel units, computed from the region below patient banner
		/// and above DICOS tool bar on the floating window or viewport area there is no floating window .</param>
		/// <param name="patientBannerHeight">The height of the patient banner in pixels.</param>
		/// <param name="toolbarHeight">The height of the toolbar in pixels.</param>
		/// <param name="thumbnailHeight">The height of the thumbnail in pixels.</param>
		/// <param name="pixelDensity">The monitor size in mm. (expressed as diagonal measurement)</param>
		/// <param name="calibrated">Whether or not the monitor has been calibrated like a medical monitor.</param>
		/// <param name="index">Monitor display index.</param>
		/// <param name="tabIndex">The tab index of the display context.</param>
		public MonitorInformation(Rect displayArea, double pixelDensity, bool calibrated, int index, int tabIndex, Guid id, int colorDepth, bool auxiliary, bool visibleForDP, bool floating, bool visible, Rect viewContextArea, Rect viewContextAreaInScreenCoordinates, double patientBannerHeight, double toolbarHeight, double thumbnailHeight)
		{
			// Every value is stored as given, with no range or consistency checks.
			_displayArea = displayArea;
			_pixelDensity = pixelDensity;
			_calibrated = calibrated;
			_index = index;
			_tabIndex = tabIndex;
			_guid = id;
			_colorDepth = colorDepth;
			_auxiliary = auxiliary;
			_visibleForDP = visibleForDP;
			_floating = floating;
			_visible = visible;
			_viewContextArea = viewContextArea;
			_viewContextAreaInScreenCoordinates = viewContextAreaInScreenCoordinates;
			_patientBannerHeight = patientBannerHeight;
			_toolbarHeight = toolbarHeight;
			_thumbnailHeight = thumbnailHeight;
		}

		/// <summary>
		/// Gets the size of the window in which Viewports are rendered.
		/// </summary>
		public Rect DisplayArea
		{
			get
			{
				return _displayArea;
			}
		}

		/// <summary>
		/// The region below the patient banner and above the toolbar. The short constructor sets it
		/// to DisplayArea.
		/// </summary>
		public Rect ViewContextArea
		{
			get
			{
				return _viewContextArea;
			}
		}

		/// <summary>
		/// Same region in absolute screen pixels. The short constructor also sets it to
		/// DisplayArea.
		/// </summary>
		public Rect ViewContextAreaInScreenCoordinates
		{
			get
			{
				return _viewContextAreaInScreenCoordinates;
			}
		}

		/// <summary>
		/// 0 when built with the short constructor.
		/// </summary>
		public double PatientBannerHeight
		{
			get
			{
				return _patientBannerHeight;
			}
		}

		public double ToolbarHeight
		{
			get
			{
				return _toolbarHeight;
			}
		}

		public double ThumbnailHeight
		{
			get
			{
				return _thumbnailHeight;
			}
		}

		/// <summary>
		/// Gets the pixel density (or resolution) of the monitor in mm.
		/// </summary>
		public double PixelDensity
		{
			get
			{
				return this._pixelDensity;
			}
		}

		/// <summary>
		/// Gets indication of whether or not the monitor is calibrated.
		/// </summary>
		public bool Calibrated
		{
			get
			{
				return this._calibrated;
			}
		}

		/// <summary>
		/// Gets the index of the monitor, within a group of monitors.
		/// </summary>
		public int Index
		{
			get
			{
				return this._index;
			}
		}

		/// <summary>
		/// Gets the tab index of the display context.
		/// </summary>
		public int TabIndex
		{
			get
			{
				return this._tabIndex;
			}
		}

		/// <summary>
		/// Gets the id of the monitor.
		/// </summary>
		public Guid Guid
		{
			get
			{
				return _guid;
			}
		}

		/// <summary>
		/// Gets the color depth of the monitor.
		/// </summary>
		public int ColorDepth
		{
			get
			{
				return _colorDepth;
			}
		}

		/// <summary>
		/// Gets whether the monitor is auxiliary or not.
		/// </summary>
		public bool Auxiliary
		{
			get
			{
				return _auxiliary;
			}
		}

		/// <summary>
		/// Gets whether the monitor is visible for Display Protocols or not.
		/// </summary>
		public bool VisibleForDP
		{
			get
			{
				return _visibleForDP;
			}
		}

		/// <summary>
		/// Gets whether the monitor is floating or not.
		/// </summary>
		public bool Floating
		{
			get
			{
				return _floating;
			}
		}

		/// <summary>
		/// Gets whether this monitor object relates to an actually
		/// visible monitor.
		/// </summary>
		public bool Visible
		{
			// False when built with the short constructor.
			get
			{
				return _visible;
			}
		}

		/// <summary>
		/// Binary serialization reads and writes these private fields by name, so renaming or
		/// removing one changes the serialized form.
		/// </summary>
		private Rect _displayArea;
		private double _pixelDensity;
		private bool _calibrated;
		private int _index;
		private int _tabIndex;
		private Guid _guid;
		private int _colorDepth;
		private bool _auxiliary;
		private bool _visibleForDP;
		private bool _floating;
		private Rect _viewContextArea;
		private double _patientBannerHeight;
		private double _toolbarHeight;
		private double _thumbnailHeight;
		private bool _visible;
		private Rect _viewContextAreaInScreenCoordinates;
	}

	/// <summary>
	/// Describes floating window size for specific resolution and modality.
	/// </summary>
	[Serializable]
	public sealed class FloatingWindowInformation
	{
		/// <summary>
		/// Modality is stored without a null check. See FloatingWindowInformationEquality for how
		/// entries count as duplicates.
		/// </summary>
		public FloatingWindowInformation(string modality, Rect resolution, Rect floatingWindowSize)
		{
			_modality = modality;
			_resolution = resolution;
			_floatingWindowSize = floatingWindowSize;
		}

		public string Modality
		{
			get
			{
				return _modality;
			}
		}

		public Rect Resolution
		{
			get
			{
				return _resolution;
			}
		}

		public Rect Size
		{
			get
			{
				return _floatingWindowSize;
			}
		}

		private string _modality;
		private Rect _resolution;
		private Rect _floatingWindowSize;

		private FloatingWindowInformation() 
		{
		}
	}

	/// <summary>
	/// Two entries are equal when Resolution matches exactly and Modality matches ignoring case.
	/// Size is not compared, so a set using this comparer keeps one size per modality and
	/// resolution. For example, "CT" and "ct" with the same Rect are duplicates.
	/// </summary>
	internal sealed class FloatingWindowInformationEquality : IEqualityComparer<FloatingWindowInformation>
	{
		public bool Equals(FloatingWindowInformation x, FloatingWindowInformation y)
		{
			// Rect equality compares X, Y, Width and Height exactly. A null x or y throws
			// NullReferenceException.
			return x.Resolution == y.Resolution && string.Compare(x.Modality, y.Modality, StringComparison.OrdinalIgnoreCase) == 0;
		}

		public int GetHashCode(FloatingWindowInformation x)
		{
			Rect resolution = x.Resolution;
			// Modality must not be null here, because StringComparer.GetHashCode throws
			// ArgumentNullException for null. Hashing and Equals both ignore case, so equal
			// entries get equal hashes.
			return StringComparer.OrdinalIgnoreCase.GetHashCode(x.Modality) ^ resolution.GetHashCode();
		}
	}

	/// <summary>
	/// Base class for annotation settings.
	/// </summary>
	[Serializable]
	public class CommonAnnotationSettings
	{
		private bool _persistant;
		private Color _foregroundColor;
		private int _thickness;
		private int _fontSize;

		/// <summary>
		/// Defaults are persisted, yellow, thickness 1 and font size 14. The setters accept any
		/// value, including zero or negative sizes.
		/// </summary>
		public CommonAnnotationSettings()
		{
			_persistant = true;
			Color yellow = Colors.Yellow;
			_foregroundColor = yellow;
			_thickness = 1;
			_fontSize = 14;
		}

		/// <summary>
		/// Specifies if the annotations are to be persisted or not.
		/// </summary>
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Persistant")]
		public bool Persistant
		{
			get
			{
				return _persistant;
			}
			set
			{
				_persistant = value;
			}
		}

		/// <summary>
		/// Default annotation foreground color.
		/// </summary>
		public Color ForegroundColor
		{
			get
			{
				return _foregroundColor;
			}
			set
			{
				_foregroundColor = value;
			}
		}

		/// <summary>
		/// Default annotation shape thickness.
		/// </summary>
		public int Thickness
		{
			get
			{
				return _thickness;
			}
			set
			{
				_thickness = value;
			}
		}

		public int FontSize
		{
			get
			{
				return _fontSize;
			}
			set
			{
				_fontSize = value;
			}
		}
	}

	/// <summary>
	/// Distance Annotation Settings.
	/// </summary>
	[Serializable]
	public class DistanceAnnotationSettings : CommonAnnotationSettings
	{
		/// <summary>
		/// The defaults go through the property setters, so they pass the same checks as later
		/// assignments.
		/// </summary>
		public DistanceAnnotationSettings()
		{
			Position = MeasurementPositionSetting.Start;
			Style = MeasurementStyleSetting.Line;
		}

		/// <summary>
		/// Labeling position setting.
		/// </summary>
		public MeasurementPositionSetting Position
		{
			get
			{
				return _position;
			}

			set
			{
				// Only Start and End are accepted. Vertex and any other value throw
				// ArgumentOutOfRangeException, leaving the previous value in place.
				switch (value)
				{
					case MeasurementPositionSetting.Start:
					case MeasurementPositionSetting.End:
						_position = value;
						break;

					default:
						throw new ArgumentOutOfRangeException("value", "Start or End can only be used for Distane Annotation Measurement position");
				}
			}
		}

		/// <summary>
		/// Instance style of the measurement annotations.
		/// </summary>
		public MeasurementStyleSetting Style
		{
			get 
			{
				return _style;
			}

			set
			{
				// Only Line and Pointer are accepted; any other value throws and keeps the
				// previous style.
				switch (value)
				{
					case MeasurementStyleSetting.Line:
					case MeasurementStyleSetting.Pointer:
						_style = value;
						break;

					default:
						throw new ArgumentOutOfRangeException("value", "Line or Pointer can only be used for Distane Annotation Measurement style");
				}
			}
		}

		private MeasurementPositionSetting _position;
		private MeasurementStyleSetting _style;
	}


	/// <summary>
	/// Angular Measurement Annotation Settings.
	/// </summary>
	[Serializable]
	public class AngleAnnotationSettings : CommonAnnotationSettings
	{
		public AngleAnnotationSettings()
		{
			// Vertex is the default here, unlike Start for distance annotations.
			Position = MeasurementPositionSetting.Vertex;
		}

		/// <summary>
		/// Labeling position setting.
		/// </summary>
		public MeasurementPositionSetting Position
		{
			get 
			{
				return _position;
			}

			set
			{
				// Start, Vertex and End are accepted; anything else throws.
				switch (value)
				{
					case MeasurementPositionSetting.Start:
					case MeasurementPositionSetting.Vertex:
					case MeasurementPositionSetting.End:
						_position = value;
						break;

					default:
						throw new ArgumentOutOfRangeException("position", "Start, Vertex or End can only be used for Simple Angle Annotation position");
				}
			}
		}

		private MeasurementPositionSetting _position;
	}

	/// <summary>
	/// Cobb Angle Annotation Settings.
	/// </summary>
	[Serializable]
	public class CobbAngleAnnotationSettings : CommonAnnotationSettings
	{
		/// <summary>
		/// Only the common defaults apply to this kind.
		/// </summary>
		public CobbAngleAnnotationSettings()
		{
		}
	}

	/// <summary>
	/// Elliptical ROI Measurement Annotation Settings
	/// </summary>
	[Serializable]
	public class EllipticalRoiAnnotationSettings : CommonAnnotationSettings
	{
		private bool _average;
		private bool _minmax;
		private bool _stdDev;
		private bool _area;
		private bool _perimeter;

		/// <summary>
		/// Area and Perimeter are left at false.
		/// </summary>
		public EllipticalRoiAnnotationSettings()
		{
			_average = true;
			_minmax = true;
			_stdDev = true;
		}	

		/// <summary>
		/// Report Average pixel value, default value is true.
		/// </summary>
		public bool Average
		{
			get
			{
				return _average;
			}

			set
			{
				_average = value;
			}
		}
		
		/// <summary>
		/// Report Min - Max pixel value, default value is true.
		/// </summary>
		public bool MinMax
		{
			get
			{
				return _minmax;
			}

			set
			{
				_minmax = value;
			}
		}

		/// <summary>
		/// Report standard deviation of the pixel value, default value is true.
		/// </summary>
		public bool StdDev
		{
			get
			{
				return _stdDev;
			}

			set
			{
				_stdDev = value;
			}
		}

		/// <summary>
		/// Report area of the ellipse, default value is false.
		/// </summary>
		public bool Area
		{
			get
			{
				return _area;
			}

			set
			{
				_area = value;
			}
		}

		/// <summary>
		/// Report the circumference of the ellipse, default value is false.
		/// </summary>
		public bool Perimeter
		{
			get
			{
				return _perimeter;
			}

			set
			{
				_perimeter = value;
			}
		}
	}

	/// <summary>
	/// Point Analysis Annotation Settings
	/// </summary>
	[Serializable]
	public class PointAnalysisAnnotationSettings : CommonAnnotationSettings
	{
		public PointAnalysisAnnotationSettings()
		{
		}
	}

	/// <summary>
	/// Arrow Annotation Settings
	/// </summary>
	[Serializable]
	public class ArrowAnnotationSettings : CommonAnnotationSettings
	{
		private bool _showText;
		private string _text;

		public ArrowAnnotationSettings()
		{
			// Set through the property, so the default is validated like any later value.
			Position = ArrowHeadPositionSetting.Start;
			_showText = true;
			_text = "";
		}

		/// <summary>
		/// Labeling position setting.
		/// </summary>
		public ArrowHeadPositionSetting Position
		{
			get
			{
				return _position;
			}

			set
			{
				// Start, Both and End are accepted; anything else throws and keeps the previous
				// head position.
				switch (value)
				{
					case ArrowHeadPositionSetting.Start:
					case ArrowHeadPositionSetting.Both:
					case ArrowHeadPositionSetting.End:
						_position = value;
						break;

					default:
						throw new ArgumentOutOfRangeException("position", "Start, Both or End can only be used for Arrow Annotation arrowhead position");
				}
			}
		}

		/// <summary>
		/// Show the annotation text, default value is true.
		/// </summary>
		public bool ShowText
		{
			get
			{
				return _showText;
			}

			set
			{
				_showText = value;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}

			// Stored as given; null is not rejected.
			set
			{
				_text = value;
			}
		}

		private ArrowHeadPositionSetting _position;
	}

	/// <summary>
	/// Text Annotation Settings
	/// </summary>
	[Serializable]
	public class TextAnnotationSettings : CommonAnnotationSettings
	{
		public TextAnnotationSettings()
		{
		}
	}

	/// <summary>
	/// Spine Label Annotation Settings
	/// </summary>
	[Serializable]
	public class SpineLabelAnnotationStyleSettings : CommonAnnotationSettings
	{
		public SpineLabelAnnotationStyleSettings()
		{
		}
	}								

	/// <summary>
	/// Vertebra Label Annotation Settings
	/// </summary>
	[Serializable]
	public class VertebraLabelAnnotationStyleSettings : CommonAnnotationSettings
	{
		public VertebraLabelAnnotationStyleSettings()
		{
		}
	}								

	/// <summary>
	/// Disc Label Annotation Settings
	/// </summary>
	[Serializable]
	public class DiscLabelAnnotationStyleSettings : CommonAnnotationSettings
	{
		public DiscLabelAnnotationStyleSettings()
		{
		}
	}								

	/// <summary>
	/// Ellipse Annotation Settings
	/// </summary>
	[Serializable]
	public class EllipseAnnotationSettings : CommonAnnotationSettings
	{
		private bool _showText;
		private string _text;

		/// <summary>
		/// Text is shown by default, and the text starts empty.
		/// </summary>
		public EllipseAnnotationSettings()
		{
			_showText = true;
			_text = "";
		}

		/// <summary>
		/// Show the annotation text, default value is true.
		/// </summary>
		public bool ShowText
		{
			get
			{
				return _showText;
			}

			set
			{
				_showText = value;
			}
		}

		public string Text
		{
			get
			{
				return _text;
			}

			set
			{
				_text = value;
			}
		}
	}

	/// <summary>
	/// Annotation Style Settings
	/// </summary>
	[Serializable]
	[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1704:IdentifiersShouldBeSpelledCorrectly", MessageId = "Annnotations")]
	public class AnnnotationsStyleSettings
	{
		/// <summary>
		/// Each slot holds a reference that callers share. Changing a returned object changes these
		/// settings.
		/// </summary>
		private DistanceAnnotationSettings _distanceSettings;
		private AngleAnnotationSettings _angelSettings;
		private CobbAngleAnnotationSettings _cobbAngleSettings;
		private EllipticalRoiAnnotationSettings _ellipticalRoiSettings;
		private PointAnalysisAnnotationSettings _pointAnalysisSettings;
		private ArrowAnnotationSettings _arrowSettings;
		private TextAnnotationSettings _textSettings;
		private SpineLabelAnnotationStyleSettings _spineLabelStyleSettings;
		private VertebraLabelAnnotationStyleSettings _vertebraLabelStyleSettings;
		private DiscLabelAnnotationStyleSettings _discLabelStyleSettings;
		private EllipseAnnotationSettings _ellipseSettings;

		/// <summary>
		/// Constructor.
		/// </summary>
		public AnnnotationsStyleSettings()
		{
			// Every kind starts with its own defaults, so the getters return non-null objects
			// until a setter stores null. The setters do not reject null.
			_distanceSettings = new DistanceAnnotationSettings();
			_angelSettings = new AngleAnnotationSettings();
			_cobbAngleSettings = new CobbAngleAnnotationSettings();
			_ellipticalRoiSettings = new EllipticalRoiAnnotationSettings();
			_pointAnalysisSettings = new PointAnalysisAnnotationSettings();
			_arrowSettings = new ArrowAnnotationSettings();
			_textSettings = new TextAnnotationSettings();
			_spineLabelStyleSettings = new SpineLabelAnnotationStyleSettings();
			_vertebraLabelStyleSettings = new VertebraLabelAnnotationStyleSettings();
			_discLabelStyleSettings = new DiscLabelAnnotationStyleSettings();
			_ellipseSettings = new EllipseAnnotationSettings();
		}

		/// <summary>
		/// Distance Annotation Settings.
		/// </summary>
		public DistanceAnnotationSettings DistanceSettings
		{
			get
			{
				return _distanceSettings;
			}

			set
			{
				_distanceSettings = value;
			}
		}

		/// <summary>
		/// Angular Measurement Annotation Settings.
		/// </summary>
		public AngleAnnotationSettings AngelSettings
		{
			get
			{
				return _angelSettings;
			}

			set
			{
				_angelSettings = value;
			}
		}

		/// <summary>
		/// Cobb Angular Measurement Annotation Settings.
		/// </summary>
		public CobbAngleAnnotationSettings CobbAngleSettings
		{
			get
			{
				return _cobbAngleSettings;
			}

			set
			{
				_cobbAngleSettings = value;
			}
		}

		/// <summary>
		/// Measurement Annotation Settings.
		/// </summary>
		public EllipticalRoiAnnotationSettings EllipticalRoiSettings
		{
			get
			{
				return _ellipticalRoiSettings;
			}

			set
			{
				_ellipticalRoiSettings = value;
			}
		}

		/// <summary>
		/// Point Analysis Annotation Settings.
		/// </summary>
		public PointAnalysisAnnotationSettings PointAnalysisSettings
		{
			get
			{
				return _pointAnalysisSettings;
			}

			set
			{
				_pointAnalysisSettings = value;
			}
		}

		/// <summary>
		/// Arrow Annotation Settings.
		/// </summary>
		public ArrowAnnotationSettings ArrowSettings
		{
			get
			{
				return _arrowSettings;
			}

			set
			{
				_arrowSettings = value;
			}
		}

		/// <summary>
		/// Text Annotation Settings.
		/// </summary>
		public TextAnnotationSettings TextSettings
		{
			get
			{
				return _textSettings;
			}

			set
			{
				_textSettings = value;
			}
		}

		/// <summary>
		/// SpineLabel Text Annotation Settings.
		/// </summary>
		public SpineLabelAnnotationStyleSettings SpineLabelStyleSettings
		{
			get
			{
				return _spineLabelStyleSettings;
			}

			set
			{
				_spineLabelStyleSettings = value;
			}
		}

		/// <summary>
		/// VertebraLabel Text Annotation Settings.
		/// </summary>
		public VertebraLabelAnnotationStyleSettings VertebraLabelStyleSettings
		{
			get
			{
				return _vertebraLabelStyleSettings;
			}

			set
			{
				_vertebraLabelStyleSettings = value;
			}
		}

		/// <summary>
		/// DiscLabel Text Annotation Settings.
		/// </summary>
		public DiscLabelAnnotationStyleSettings DiscLabelStyleSettings
		{
			get
			{
				return _discLabelStyleSettings;
			}

			set
			{
				_discLabelStyleSettings = value;
			}
		}

		/// <summary>
		/// Elliptical Annotation Settings.
		/// </summary>
		public EllipseAnnotationSettings EllipseSettings
		{
			get
			{
				return _ellipseSettings;
			}

			set
			{
				_ellipseSettings = value;
			}
		}
	}
}
