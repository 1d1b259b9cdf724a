using System;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// A control point of a 3D preset's transfer function as the preset files store it: the data
    /// value (0 to 1 over the preset's range) and the colour with its opacity there.
    /// </summary>
    [DataContract(Name = "ColorOpacityPoint", Namespace = "http://schemas.example/Valvaren.Hrs/2009/08")]
    public sealed class ColorOpacityPoint : IEquatable<ColorOpacityPoint>
    {
        public ColorOpacityPoint(double value, FloatColor color)
        {
            Value = value;
            Color = color;
        }

        [DataMember(Name = "Value")]
        public double Value { get; private set; }

        [DataMember(Name = "Color")]
        public FloatColor Color { get; private set; }

        public bool Equals(ColorOpacityPoint other)
        {
            return other != null && Value == other.Value && Color.Equals(other.Color);
        }

        public override bool Equals(object obj)
        {
            return Equals(obj as ColorOpacityPoint);
        }

        public override int GetHashCode()
        {
            return Value.GetHashCode() ^ Color.GetHashCode();
        }
    }
}
