/*
 * Defines a string-keyed id for configuration settings, plus five well-known ids covering the
 * image provider endpoint and the logging switch, level, file and timeline. The well-known ids are
 * built once in static fields and returned by static getters, so every read gives the same
 * instance.
 */
using System.Runtime.Serialization;

namespace Valvaren.Hrs.Framework.Dictionary.Services {
  /// <summary>
  ///  Identifiers for application's config services.
  /// </summary>
  public class ConfigurationId : DictionaryId<ConfigurationId> {
    /// <summary>
    /// Keeps unknown elements met during data contract deserialization so they can be written back
    /// out.
    /// </summary>
    private ExtensionDataObject _extensionDataObject;

    private static readonly ConfigurationId _imageProviderEndpoint = new ConfigurationId("image_provider_endpoint");
    private static readonly ConfigurationId _performLogging = new ConfigurationId("perform_logging");
    private static readonly ConfigurationId _loggingLevel = new ConfigurationId("logging_level");
    private static readonly ConfigurationId _loggingFile = new ConfigurationId("logging_file");
    private static readonly ConfigurationId _timelineLogging = new ConfigurationId("timeline_logging");


    public ConfigurationId(string id)
      : base(id) {
    }

    /// <summary>
    /// Sets no id of its own, leaving whatever the base class constructor gives.
    /// </summary>
    public ConfigurationId() {
    }

    #region IExtensibleDataObject Members
    public override ExtensionDataObject ExtensionData {
      get { return _extensionDataObject; }
      set { _extensionDataObject = value; }
    }
    #endregion

    #region "Accessors to internal cached objects"
    public static ConfigurationId ImageProviderEndpoint {
      get { return _imageProviderEndpoint; }
    }

    public static ConfigurationId PerformLogging {
      get { return _performLogging; }
    }

    public static ConfigurationId LoggingLevel {
      get { return _loggingLevel; }
    }

    public static ConfigurationId LoggingFile {
      get { return _loggingFile; }
    }

    public static ConfigurationId TimelineLogging {
      get { return _timelineLogging; }
    }
    #endregion
  }
}
