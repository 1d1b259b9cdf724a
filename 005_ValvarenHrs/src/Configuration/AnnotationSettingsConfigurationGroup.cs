namespace Valvaren.Hrs.Configuration
{
	/// <summary>
	/// Contains configuration group names and keys for the VR, MIP annotation, and manipulation visibility configurations.
	/// </summary>
	/// <remarks>
	/// do not add name space or any other class as those supporting plug in classes cannot evaluate namespace. 
	/// </remarks>
	internal struct AnnotationSettingsConfigurationGroup
	{
		
		/// <summary>
		/// The file and group names are read as plain strings, so changing them points the settings
		/// at other configuration entries.
		/// </summary>
		private static string _configurationFile = "EMViewer";
		public static string ConfigurationFile
		{
			get { return _configurationFile; }
		}

		private static string _configurationGroup = "ANNOTATION";
		public static string ConfigurationGroup
		{
			get { return _configurationGroup; }
		}
		private static string _autoFlagPersistentAnnotation = "FLAG_ON_PERSISTENT";

		public static string AutoFlagPersistentAnnotation
		{
			// Keys are qualified with the group name, e.g. "ANNOTATION.FLAG_ON_PERSISTENT".
			get { return ConfigurationGroup + "." + _autoFlagPersistentAnnotation; }
		}

		private static string _savedDerivedImage = "SAVE_DERIVED_IMAGE";
		public static string SaveDerivedImage
		{
			get { return ConfigurationGroup + "." + _savedDerivedImage; }
		}

		private static string _zeusLicence = "ZEUS_LICENCE";		
		public static string ZeusLicence
		{
			get { return ConfigurationGroup + "." + _zeusLicence; }
		}

		private static string _savedDerivedSeries = "SAVE_DERIVED_SERIES";
		public static string SaveDerivedSeries
		{
			get { return ConfigurationGroup + "." + _savedDerivedSeries; }
		}


		/// <summary>
		/// This key already holds a dot, so the full key is
		/// "ANNOTATION.SHOW.UNABLE_TO_MODIFY_WARNING" with three parts.
		/// </summary>
		private static string _studyIsNotModifiable = "SHOW.UNABLE_TO_MODIFY_WARNING";
		public static string StudyIsNotModifiable
		{
			get { return ConfigurationGroup + "." + _studyIsNotModifiable; }
		}
	}
}
