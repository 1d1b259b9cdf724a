using System.Collections.Generic;

namespace Valvaren.Hrs.Framework.Tools
{
  /// <summary>
  /// Read-only name/value lookup over a dictionary supplied by the subclass.
  /// </summary>
  public abstract class ConfigNodeBase : IConfigNode
  {
    private IDictionary<string, string> _config;

    /// <summary>
    /// protected constructor
    /// </summary>
    protected ConfigNodeBase(IDictionary<string, string> values)
    {
      // The dictionary is kept as given, not copied, so later changes to it show through.
      this._config = values;
    }

    /// <summary>
    /// Gets a String from the configuration data
    /// </summary>
    public string GetString(string name, string defaultValue)
    {
      string retVal;
      // A name with no value attribute is stored as null and returns null here, not the default.
      if (!this._config.TryGetValue(name, out retVal))
      {
        retVal = defaultValue;
      }
      return retVal;
    }

    /// <summary>
    /// Gets the number of configuration items in this node
    /// </summary>
    public int Count
    {
      get { return this._config.Count; }
    }
  }
}
