/*
 * Two plain data holders. Range is a mutable triple of min, max and increment. UIData is built
 * once with get-only properties for WndValue, LevelValue, two coefficients, their Range objects,
 * presets, a preset id and type, a type id, modality, units, histogram values and LUT values.
 * Neither type checks its input.
 */
using Valvaren.Hrs.ImagePresentation.UIImpl;
/// <summary>
/// The setters change the instance in place, so a Range that is shared through UIData can be
/// altered by any holder of it.
/// </summary>
internal class Range
{
    private double _min;
    private double _max;
    private double _increment;

    /// <summary>
    /// Nothing is validated: min may exceed max, and increment may be zero or negative.
    /// </summary>
    public Range(double min, double max, double increment)
    {
        _min = min;
        _max = max;
        _increment = increment;
    }

    public double Min
    {
        get
        {
            return _min;
        }
        set
        {
            _min = value;
        }
    }

    public double Max
    {
        get
        {
            return _max;
        }
        set
        {
            _max = value;
        }
    }

    public double Increment
    {
        get
        {
            return (_increment);
        }
        set
        {
            _increment = value;
        }
    }
};

/// <summary>
/// Fields are set only in the constructor, but every collection and Range is kept by reference, not
/// copied.
/// </summary>
internal class UIData
{
    private Range _wndValRange;
    private Range _levelValRange;
    private Range _coef1ValRange;
    private Range _coef2ValRange;
    private System.Collections.Generic.List<UIPreset> _uiPresets;
    /// <summary>
    /// WndValue and LevelValue are ints while their Range objects hold doubles; the coefficients
    /// are doubles throughout.
    /// </summary>
    private int _wndValue;
    private int _levelValue;
    private double _coef1Value;
    private double _coef2Value;
    private int _presetId;
    private uint _presetType;
    private uint _typeId;
    private string _modality;
    private string _units;
    /// <summary>
    /// Typed as IList, so an array of doubles is accepted as well as a List.
    /// </summary>
    private System.Collections.Generic.IList<double> _histogramValues;
    private System.Collections.Generic.List<uint> _lutValues;

    /// <summary>
    /// Arguments map one-to-one, in order, onto the fields; null is accepted for any reference
    /// argument and is returned unchanged by its property.
    /// </summary>
    public UIData(
        Range wndValRange, 
        Range levelValRange,
        Range coef1ValRange, 
        Range coef2ValRange,
        System.Collections.Generic.List<UIPreset> uiPresets,
        int wndValue, 
        int levelValue, 
        double coef1Value, 
        double coef2Value,
        int presetId,
        uint presetType,
        uint typeId,
        string modality,
        string units,
        System.Collections.Generic.IList<double> histogramValues,
        System.Collections.Generic.List<uint> lutValues)
    {
        _wndValRange = wndValRange;
        _levelValRange = levelValRange;
        _coef1ValRange = coef1ValRange;
        _coef2ValRange = coef2ValRange;
        _uiPresets = uiPresets;
        _wndValue = wndValue;
        _levelValue = levelValue;
        _coef1Value = coef1Value;
        _coef2Value = coef2Value;
        _presetId = presetId;
        _presetType = presetType;
        _typeId = typeId;
        _modality = modality;
        _units = units;
        _histogramValues = histogramValues;
        _lutValues = lutValues;
    }

    public Range WndValRange
    {
        get
        {
            return _wndValRange;
        }
    }

    public Range LevelValRange
    {
        get
        {
            return _levelValRange;
        }
    }

    public Range Coef1ValRange
    {
        get
        {
            return _coef1ValRange;
        }
    }

    public Range Coef2ValRange
    {
        get
        {
            return _coef2ValRange;
        }
    }

    /// <summary>
    /// Returns the stored list itself, so a caller that adds or removes presets changes this
    /// object's contents.
    /// </summary>
    public System.Collections.Generic.List<UIPreset> UIPresets
    {
        get
        {
            return _uiPresets;
        }
    }

    public int WndValue
    {
        get
        {
            return _wndValue;
        }
    }

    public int LevelValue
    {
        get
        {
            return _levelValue;
        }
    }

    public double Coef1Value
    {
        get
        {
            return _coef1Value;
        }
    }

    public double Coef2Value
    {
        get
        {
            return _coef2Value;
        }
    }

    public int PresetId
    {
        get
        {
            return _presetId;
        }
    }

    public uint PresetType
    {
        get
        {
            return _presetType;
        }
    }

    public uint TypeId
    {
        get
        {
            return _typeId;
        }
    }

    public string Modality
    {
        get
        {
            return _modality;
        }
    }

    public string Units
    {
        get
        {
            return _units;
        }
    }

    public System.Collections.Generic.IList<double> HistogramValues
    {
        get
        {
            return _histogramValues;
        }
    }

    /// <summary>
    /// Like the other collections, this is the list passed to the constructor, not a copy.
    /// </summary>
    public System.Collections.Generic.List<uint> LutValues
    {
        get
        {
            return _lutValues;
        }
    }
}
