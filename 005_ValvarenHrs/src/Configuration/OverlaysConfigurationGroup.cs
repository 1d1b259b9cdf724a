/*
 * Supplies the configuration file name and the fixed key strings that the overlay settings classes
 * pass to HrsConfiguration when reading site-level values. Every member is a static read-only
 * property that returns a constant string. The private constructor prevents instances, so the
 * class serves only as a lookup of names.
 */
using Valvaren.Hrs.PresentationModel;

namespace Valvaren.Hrs.Configuration
{
	public sealed class OverlaysConfigurationGroup
	{
		public static string ConfigurationFile { get { return "EMTextOverlays"; } }

		public static string TextOverlaysMode
		{
			get { return "OVERLAY.TEXT.MODE"; }
		}

		public static string FontName
		{
			get { return "OVERLAY.TEXT.DEFAULT.FONT_NAME"; }
		}

		public static string MaxFontSize
		{
			get { return "OVERLAY.TEXT.DEFAULT.MAX_FONT_HEIGHT"; }
		}

		public static string MinFontSize
		{
			get { return "OVERLAY.TEXT.DEFAULT.MIN_FONT_HEIGHT"; }
		}

		public static string ShowAnnotations
		{
			get { return "OVERLAY.ANNOTATION.SHOW"; }
		}

		public static string ShowScale
		{
			get { return "OVERLAY.SCALE.SHOW"; }
		}

		public static string ShowMGNavigationIndicator
		{
			get { return "OVERLAY.MG_NAVIGATION_INDICATOR.SHOW"; }
		}

		public static string ImageViewportSizeFull
		{
			get { return "OVERLAY.TEXT.IMAGE_VIEWPORT_SIZE.FULL"; }
		}

		public static string ImageViewportSizeMinimum
		{
			get { return "OVERLAY.TEXT.IMAGE_VIEWPORT_SIZE.MINIMUM"; }
		}

		public static string ImageViewportPercentage
		{
			get { return "OVERLAY.TEXT.DEFAULT.IMAGE_VIEWPORT_PERCENTAGE"; }
		}

		public static string TextOverlaysColor
		{
			get { return "OVERLAY.TEXT.COLOR"; }
		}

		/// <summary>
		/// This is a prefix, not a complete key: GetTextFontSize appends a modality and a dot, and
		/// GetFont then appends the position and a suffix, which gives, after upper-casing, a key
		/// such as OVERLAY.TEXT.GENERAL.TOP_LEFT.MAX_FONT_HEIGHT.
		/// </summary>
		public static string TextOverlaysFontSize
		{
			get{ return "OVERLAY.TEXT.";}
		}

		public static string OrientationFontName { get { return "OVERLAY.TEXT.ORIENTATION.FONT_NAME"; } }

		public static string OrientationMaxFontSize { get { return "OVERLAY.TEXT.ORIENTATION.MAX_FONT_HEIGHT"; } }

		public static string OrientationMinFontSize { get { return "OVERLAY.TEXT.ORIENTATION.MIN_FONT_HEIGHT"; } }

		public static string OrientationViewportPercentage
		{
			get { return "OVERLAY.TEXT.ORIENTATION.IMAGE_VIEWPORT_PERCENTAGE"; }
		}
		    
		#region Constructors

		private OverlaysConfigurationGroup()
        {
            // private constructor
		}

		#endregion
	}
}
