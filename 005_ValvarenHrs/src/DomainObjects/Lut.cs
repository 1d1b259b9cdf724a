using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Collections.ObjectModel;
using Spring.Context.Support;

namespace Valvaren.Hrs.DomainObjects
{
    /// <summary>
    /// Every concrete shape is listed as a known type because Shape is declared as the ILutShape
    /// interface. A shape class missing from this list cannot be serialized or deserialized inside
    /// a Lut.
    /// </summary>
    [DataContract(Name = "Lut", Namespace = Constants.Namespace)]
    [KnownType(typeof(LutShapeDicomMonochrome))]
    [KnownType(typeof(LutShapeDicomSigmoid))]
    [KnownType(typeof(LutShapeDicomColor))]
    [KnownType(typeof(LutShapeLinear))]
    [KnownType(typeof(LutShapeEqualizer))]
    [KnownType(typeof(LutShapeFunction))]
    public class Lut : IEquatable<Lut>, IExtensibleDataObject
    {
        /// <summary>
        /// 256 * 256 = 65,536 entries, one byte for each possible 16-bit index.
        /// </summary>
        private const int LUT_SIZE = 256 * 256;

        private ExtensionDataObject _extensionDataObject;

        private static IBrightnessTableProvider _brightnessTableProvider;

        /// <summary>
        /// The data contract serializer does not run constructors, so these defaults apply only to
        /// Luts created in code, never to deserialized ones.
        /// </summary>
        public Lut()
        {
            Window = 2000.0;
            Level = 100.0;
            // Name is the enum text, so a default Lut is named "Interactive".
            Name = LutType.Interactive.ToString();
            Shape = new LutShapeLinear();
            LutType = LutType.Interactive;
        }

        /// <summary>
        /// Initializes a new lookup table for the given window width, level, name and shape.
        /// </summary>
        /// <param name="window">The window width of the lookup table.</param>
        /// <param name="level">The level of the lookup table.</param>
        /// <param name="name">A name for a lookup table.</param>
        /// <param name="shape">The shape of a lookup table.</param>
        /// <param name="lutType">Specifies the type of the lookup table (interactive or series).</param>
        public Lut(double window, double level, string name, ILutShape shape, LutType lutType)
        {
            Window = window;
            Level = level;
            Name = name;
            // The shape is copied because its Inverted flag is settable. Without the copy, a
            // caller changing its own shape would also change this Lut's equality and hash. shape
            // must not be null. Name must not be null either, because Equals and GetHashCode call
            // it.
            Shape = shape.Clone();
            LutType = lutType;
        }

        /// <summary>
        /// Initializes a new lookup table for the given window width, level, name, shape and lut type.
        /// </summary>
        /// <param name="other">A second lookup table.</param>
        /// <param name="window">The window width of the lookup table.</param>
        /// <param name="level">The level of the lookup table.</param>
        /// <param name="name">A name for a lookup table.</param>
        /// <param name="shape">The shape of a lookup table.</param>
        /// <param name="lutType">Specifies the type of the lookup table (interactive or series).</param>
        public Lut(Lut other, double window, double level, string name, ILutShape shape, LutType lutType)
        {
            Window = window;
            Level = level;
            Name = name;
            // As in the constructor above, the shape is copied rather than shared.
            Shape = shape.Clone();
            LutType = lutType;
        }
        /// <summary>
        /// The window width of the lookup table.
        /// </summary>
        [DataMember(Name = "Window")]
        public double Window { get; private set; }

        /// <summary>
        /// The level of the lookup table.
        /// </summary>
        [DataMember(Name = "Level")]
        public double Level { get; private set; }

        /// <summary>
        /// A name for the lookup table.
        /// </summary>
        [DataMember(Name = "LutName")]
        public string Name { get; private set; }

        /// <summary>
        /// The non-linear transformation function of the lookup table.
        /// </summary>
        [DataMember(Name = "Shape")]
        public ILutShape Shape { get; private set; }

        /// <summary>
        /// Specifies the type of the lookup table (interactive or series).
        /// </summary>
        [DataMember(Name = "LutType")]
        public LutType LutType { get; private set; }

        /// <summary>
        /// Returns the brightness table for a certain type of lookup table and a given volume.
        /// This is a convenience method which simply delegates the call to the
        /// BrightnessTableProvider set up in the application.
        /// </summary>
        /// <param name="volume">The current volume.</param>
        /// <returns>The brightness table for a certain type of lookup table and a given volume.</returns>
        public ReadOnlyCollection<byte> GetBrightnessTable(IVolume3d volume)
        {
            if (volume == null)
            {
                throw new ArgumentNullException("volume");
            }

            // A new array is allocated on every call, so each caller gets its own 64 KB table, and
            // the provider fills it in place.
            var brightnessTable = new byte[LUT_SIZE];
            if (!BrightnessTableProvider.TryGetBrightnessTable(this, volume, brightnessTable))
            {
                throw new InvalidOperationException("The brightness table could not be computed for this lookup table and volume.");
            }
            // Array.AsReadOnly wraps the array without copying it. The array is reachable only
            // through the wrapper, so no caller can write to it.
            return Array.AsReadOnly(brightnessTable);
        }

        /// <summary>
        /// Clones a lookup table.
        /// </summary>
        /// <returns>The clone.</returns>
        public Lut Clone()
        {
            // The constructor clones the shape again, so the result never shares a shape instance
            // with this Lut.
            return new Lut(Window, Level, Name, Shape.Clone(),LutType);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Uses exactly the members Equals compares, so equal Luts hash alike. The sums may
            // exceed the int range and wrap around, which is harmless for a hash in the default
            // unchecked context.
            return 13 + 17 * Window.GetHashCode() + 29 * Level.GetHashCode() + 23 * Name.GetHashCode() + 29 * Shape.GetHashCode() +
                   31 * LutType.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as Lut);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT to compare this lut with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(Lut other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==. Shape.Equals dispatches to the
            // shape's own override, which returns false for a shape of an unrelated class.
            return other != null && Window.Equals(other.Window) && Level.Equals(other.Level) &&
                   Name.Equals(other.Name) && Shape.Equals(other.Shape) && LutType.Equals(other.LutType);
        }



        /// <summary>
        /// The provider used to compute brightness tables. Loaded from the application context on first use.
        /// </summary>
        public static IBrightnessTableProvider BrightnessTableProvider
        {
            get
            {
                // The provider is loaded lazily. Code that assigns a provider through the setter
                // first, such as tests, never touches the Spring configuration.
                if (_brightnessTableProvider == null)
                {
                    var directory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
                    // ViewPresenters.xml is expected beside this assembly, not in the working
                    // directory, so the lookup does not depend on how the process was started.
                    var fileName = directory + @"\ViewPresenters.xml";
                    var context = new XmlApplicationContext(true, fileName);
                    // A missing file or definition fails here on first access. The cast throws
                    // InvalidCastException if the object named BrightnessTableProvider does not
                    // implement IBrightnessTableProvider.
                    _brightnessTableProvider = (IBrightnessTableProvider)context.GetObject("BrightnessTableProvider");
                }

                return _brightnessTableProvider;
            }

            set
            {
                // Assigning null makes the next read load the provider from the configuration file
                // again.
                _brightnessTableProvider = value;
            }
        }

        /// <summary>
        /// Holds members from newer versions of the contract that this class does not know, so a
        /// read-modify-write round trip keeps them.
        /// </summary>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// There is no parameterless constructor. The data contract serializer does not need one,
    /// because it creates instances without running constructors.
    /// </summary>
    [DataContract(Name = "FunctionParameter", Namespace = Constants.Namespace)]
    public class FunctionParameter : IEquatable<FunctionParameter>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        public FunctionParameter(string displayName, string name, Pair<double> range, double value, double defaultValue, bool hiddenInUI, IList<double> forbiddenValues)
        {
            DisplayName = displayName;
            Name = name;
            Range = range;
            Value = value;
            DefaultValue = defaultValue;
            HiddenInUI = hiddenInUI;
            ForbiddenValues = forbiddenValues;
        }

        /// <summary>
        /// A display value for the UI.
        /// </summary>
        [DataMember(Name = "DisplayName")]
        public string DisplayName { get; private set; }

        /// <summary>
        /// A name which can be referenced in a function expression.
        /// </summary>
        [DataMember(Name = "Name")]
        public string Name { get; private set; }

        /// <summary>
        /// The range of valid values.
        /// </summary>
        [DataMember(Name = "Range")]
        public Pair<double> Range { get; private set; }

        /// <summary>
        /// The parameter's current value.
        /// </summary>
        [DataMember(Name = "CurrentValue")]
        public double Value { get; set; }

        /// <summary>
        /// The parameter's default value.
        /// </summary>
        [DataMember(Name = "DefaultValue")]
        public double DefaultValue { get; private set; }

        /// <summary>
        /// Specifies visibility in the UI.
        /// </summary>
        [DataMember(Name = "HiddenInUI")]
        public bool HiddenInUI { get; private set; }

        /// <summary>
        /// A list of values which cannot be assigned to the parameter.
        /// </summary>
        [DataMember(Name = "ForbiddenValues")]
        public IList<double> ForbiddenValues { get; private set; }

        /// <summary>
        /// Clones a function parameter.
        /// </summary>
        /// <returns>The clone.</returns>
        public FunctionParameter Clone()
        {
            // ForbiddenValues is copied into a new list, so edits to the clone's list do not reach
            // this one. A null list makes the List constructor throw ArgumentNullException.
            return new FunctionParameter(DisplayName, Name, Range, Value, DefaultValue, HiddenInUI, new List<double>(ForbiddenValues));
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // ForbiddenValues is left out of the hash, matching Equals. Value is settable and part
            // of the hash. Changing it while the parameter, or a FunctionInfo holding it, sits in
            // a hash-based collection loses that entry.
            return DisplayName.GetHashCode() ^ Name.GetHashCode() ^ Range.GetHashCode() ^ Value.GetHashCode() ^ DefaultValue.GetHashCode() ^ HiddenInUI.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as FunctionParameter);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The function parameter to compare this function parameter with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(FunctionParameter other)
        {
            // Value and DefaultValue are compared with ==, so a NaN value never equals itself
            // here, unlike Lut.Window. Forbidden values do not affect equality.
            return other != null && DisplayName == other.DisplayName && Name == other.Name && Range == other.Range && Value == other.Value && DefaultValue == other.DefaultValue && HiddenInUI == other.HiddenInUI;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    [DataContract(Name = "FunctionInfo", Namespace = Constants.Namespace)]
    [KnownType(typeof(FunctionParameter))]
    public class FunctionInfo : IEquatable<FunctionInfo>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        public FunctionInfo(Guid id, string name, string expression, bool autoScale, IList<FunctionParameter> parameters)
        {
            Id = id;
            Name = name;
            Expression = expression;
            AutoScale = autoScale;
            Parameters = parameters;
        }

        /// <summary>
        /// A unique ID identifying the function.
        /// </summary>
        [DataMember(Name = "Id")]
        public Guid Id { get; private set; }

        /// <summary>
        /// A display name for the UI.
        /// </summary>
        [DataMember(Name = "Name")]
        public string Name { get; private set; }

        /// <summary>
        /// A valid expression.
        /// </summary>
        [DataMember(Name = "FunctionExpression")]
        public string Expression { get; private set; }

        /// <summary>
        /// Specifies whether external auto-scaling occurs.
        /// </summary>
        [DataMember(Name = "AutoScale")]
        public bool AutoScale { get; private set; }

        /// <summary>
        /// The parameters that may be used in the function expression.
        /// </summary>
        [DataMember(Name = "FunctionParameters")]
        public IList<FunctionParameter> Parameters { get; private set; }

        /// <summary>
        /// The parameters that are visible in the UI.
        /// </summary>
        public IEnumerable<FunctionParameter> ParametersInUI
        {
            get
            {
                // Evaluated lazily on each enumeration, so it reflects the contents of Parameters
                // at that time.
                return Parameters.Where(p => !p.HiddenInUI);
            }
        }

        /// <summary>
        /// Clones a function info.
        /// </summary>
        /// <returns>The clone.</returns>
        public FunctionInfo Clone()
        {
            // Parameters are cloned one by one, so changing a cloned parameter's Value leaves this
            // instance untouched. Id is kept, so the clone identifies the same function.
            return new FunctionInfo(Id, Name, Expression, AutoScale, new List<FunctionParameter>(Parameters.Select(p => p.Clone()))); ;
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // XOR makes the hash independent of parameter order, in line with Equals. Parameters
            // with equal hashes cancel each other: for hashes a and a, the parameter part
            // contributes a ^ a = 0.
            return Parameters.Aggregate(Id.GetHashCode() ^ Name.GetHashCode() ^ Expression.GetHashCode() ^ AutoScale.GetHashCode(), (hc, fp) => hc ^ fp.GetHashCode());
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as FunctionInfo);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The function info to compare this function info with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(FunctionInfo other)
        {
            // Parameters are compared as multisets using FunctionParameter equality: both lists
            // hold the same number of parameters and each parameter occurs equally often in both.
            // Order is ignored, and the comparison is symmetric.
            return other != null && Id == other.Id && Name == other.Name && Expression == other.Expression && AutoScale == other.AutoScale &&
                   Parameters.Count == other.Parameters.Count &&
                   Parameters.All(p => Parameters.Count(q => q.Equals(p)) == other.Parameters.Count(q => q.Equals(p)));
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// Inverted carries no DataMember attribute, so it is not serialized, and a deserialized
    /// instance always has Inverted false.
    /// </summary>
    [DataContract(Name = "LutShapeDicomMonochrome", Namespace = Constants.Namespace)]
    public class LutShapeDicomMonochrome : ILutShape, IEquatable<LutShapeDicomMonochrome>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        public LutShapeDicomMonochrome(bool inverted)
        {
            Inverted = inverted;
        }

        public LutShapeDicomMonochrome()
            : this(false)
        {

        }
        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            // All three DICOM shapes show the same localized label.
            get { return Localized.External; }
        }

        /// <summary>
        /// Clones a LUT shape for DICOM monochrome LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            return new LutShapeDicomMonochrome(Inverted);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Hash and equality rest on Inverted alone, so all instances with the same flag are
            // interchangeable. Because Inverted is settable, changing it on a shape stored in a
            // hash-based collection loses that entry.
            return Inverted.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            // A shape of any other class becomes null under the cast and compares unequal.
            return Equals(obj as LutShapeDicomMonochrome);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeDicomMonochrome other)
        {
            return other != null && Inverted == other.Inverted;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// The same rules apply as for LutShapeDicomMonochrome: Inverted is not serialized, and it
    /// alone decides equality.
    /// </summary>
    [DataContract(Name = "LutShapeDicomSigmoid", Namespace = Constants.Namespace)]
    public class LutShapeDicomSigmoid : ILutShape, IEquatable<LutShapeDicomSigmoid>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        public LutShapeDicomSigmoid(bool inverted)
        {
            Inverted = inverted;
        }

        public LutShapeDicomSigmoid()
            : this(false)
        {

        }
        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            get { return Localized.External; }
        }

        /// <summary>
        /// Clones a LUT shape for DICOM Sigmoid LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            return new LutShapeDicomSigmoid(Inverted);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Inverted.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LutShapeDicomSigmoid);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeDicomSigmoid other)
        {
            return other != null && Inverted == other.Inverted;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// The same rules apply as for LutShapeDicomMonochrome: Inverted is not serialized, and it
    /// alone decides equality.
    /// </summary>
    [DataContract(Name = "LutShapeDicomColor", Namespace = Constants.Namespace)]
    public class LutShapeDicomColor : ILutShape, IEquatable<LutShapeDicomColor>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        public LutShapeDicomColor(bool inverted)
        {
            Inverted = inverted;
        }

        public LutShapeDicomColor()
            : this(false)
        {

        }
        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            get { return Localized.External; }
        }

        /// <summary>
        /// Clones a LUT shape for DICOM color LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            return new LutShapeDicomColor(Inverted);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Inverted.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LutShapeDicomColor);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeDicomColor other)
        {
            return other != null && Inverted == other.Inverted;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// Inverted has no DataMember attribute, so a deserialized linear shape is never inverted.
    /// </summary>
    [DataContract(Name = "LutShapeLinear", Namespace = Constants.Namespace)]
    public class LutShapeLinear : ILutShape, IEquatable<LutShapeLinear>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new linear LUT shape with the specified orientation.
        /// </summary>
        /// <param name="inverted">Specifies whether the mapping target is inverted.</param>
        public LutShapeLinear(bool inverted)
        {
            Inverted = inverted;
        }

        /// <summary>
        /// Initializes a new linear LUT shape with the default orientation.
        /// </summary>
        public LutShapeLinear()
            : this(false)
        {

        }
        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            // The plain shapes return an empty label, while the DICOM and function shapes supply
            // text.
            get { return string.Empty; }
        }

        /// <summary>
        /// Clones a LUT shape for linear LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            return new LutShapeLinear(Inverted);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            // Linear and equalizer shapes with the same flag hash alike but never compare equal,
            // since each Equals casts to its own class.
            return Inverted.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LutShapeLinear);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeLinear other)
        {
            return other != null && Inverted == other.Inverted;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

    }

    /// <summary>
    /// Inverted has no DataMember attribute, so a deserialized equalizer shape is never inverted.
    /// </summary>
    [DataContract(Name = "LutShapeEqualizer", Namespace = Constants.Namespace)]
    public class LutShapeEqualizer : ILutShape, IEquatable<LutShapeEqualizer>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new equalizer LUT shape with the specified orientation.
        /// </summary>
        /// <param name="inverted">Specifies whether the mapping target is inverted.</param>
        public LutShapeEqualizer(bool inverted)
        {
            Inverted = inverted;
        }

        /// <summary>
        /// Initializes a new equalizer LUT shape with the default orientation.
        /// </summary>
        public LutShapeEqualizer()
            : this(false)
        {

        }

        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// Clones a LUT shape for equalizer LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            return new LutShapeEqualizer(Inverted);
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Inverted.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LutShapeEqualizer);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeEqualizer other)
        {
            return other != null && Inverted == other.Inverted;
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }

    /// <summary>
    /// Only FunctionInfo is serialized. Inverted has no DataMember attribute and comes back false
    /// after deserialization.
    /// </summary>
    [DataContract(Name = "LutShapeFunction", Namespace = Constants.Namespace)]
    [KnownType(typeof(FunctionInfo))]
    public class LutShapeFunction : ILutShape, IEquatable<LutShapeFunction>, IExtensibleDataObject
    {
        private ExtensionDataObject _extensionDataObject;

        /// <summary>
        /// Initializes a new Function LUT shape.
        /// </summary>
        /// <param name="inverted">Specifies whether the mapping target is inverted.</param>
        /// <param name="functionInfo">The function info describing the function's signature.</param>
        public LutShapeFunction(bool inverted, FunctionInfo functionInfo)
        {
            // functionInfo is stored as given, not cloned, so the caller and this shape share its
            // parameters. It must be non-null for LabelInUI, Clone and GetHashCode.
            FunctionInfo = functionInfo;
            Inverted = inverted;
        }

        /// <summary>
        /// Initializes a new default Function LUT shape with the specified function info.
        /// </summary>
        /// <param name="functionInfo">The function info describing the function's signature.</param>
        public LutShapeFunction(FunctionInfo functionInfo)
            : this(false, functionInfo)
        {

        }

        /// <summary>
        /// The function info with all parameters.
        /// </summary>
        [DataMember(Name = "FunctionInfo")]
        public FunctionInfo FunctionInfo { get; private set; }

        /// <summary>
        /// Specifies whether the mapping target is inverted.
        /// </summary>
        public bool Inverted { get; set; }

        /// <summary>
        /// A label for the UI.
        /// </summary>
        public string LabelInUI
        {
            get { return FunctionInfo.Name; }
        }

        /// <summary>
        /// Clones a LUT shape for function LUTs.
        /// </summary>
        /// <returns>The clone.</returns>
        public ILutShape Clone()
        {
            // Cloning FunctionInfo also clones each parameter, so the copy shares no mutable state
            // with this shape.
            return new LutShapeFunction(Inverted, FunctionInfo.Clone());
        }

        /// <summary>
        /// Returns the hash code.
        /// </summary>
        public override int GetHashCode()
        {
            return Inverted.GetHashCode() ^ FunctionInfo.GetHashCode();
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="obj">The object to compare this object with.</param>
        /// <returns>True, if the two object are considered equal. Otherwise false.</returns>
        public override bool Equals(object obj)
        {
            return Equals(obj as LutShapeFunction);
        }

        /// <summary>
        /// Determines whether two objects are equal.
        /// </summary>
        /// <param name="other">The LUT shape to compare this LUT shape with.</param>
        /// <returns>True, if the two obj  ects are considered equal. Otherwise false.</returns>
        public bool Equals(LutShapeFunction other)
        {
            // The static object.Equals call accepts a null FunctionInfo on either side and
            // otherwise defers to FunctionInfo.Equals.
            return other != null && Inverted == other.Inverted && Equals(FunctionInfo, other.FunctionInfo);
        }

        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }
    }
}
