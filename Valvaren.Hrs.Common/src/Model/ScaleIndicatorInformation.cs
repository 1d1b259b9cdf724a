/*
 * Immutable value type describing a scale indicator: start and end points, its length in pixels
 * and in centimeters, and a tick direction. It compares and hashes by all of these values plus a
 * validity flag. The flag tells a constructed instance apart from the struct's default value.
 */
namespace Valvaren.Hrs.Common.Model
{
    /// <summary>
    /// A default instance has zeroed fields and IsValid false, because only the constructor sets
    /// the flag.
    /// </summary>
    public struct ScaleIndicatorInformation: System.IEquatable<ScaleIndicatorInformation>
    {
        private Vector2 _start;
        private Vector2 _end;
        private int _lengthInPixels;
        private int _lengthInCentimeters;
        private int _tickDirection;
        private bool _isValid;

        public ScaleIndicatorInformation(Vector2 start, Vector2 end, int lengthInPixels, int lengthInCentimeters, int tickDirection)
        {
            this._start = start;
            this._end = end;
            this._lengthInPixels = lengthInPixels;
            this._lengthInCentimeters = lengthInCentimeters;
            this._tickDirection = tickDirection;
            // Setting the flag here means any constructed instance reports valid, even one built
            // from all-zero arguments.
            this._isValid = true;
        }

        public override bool Equals(object obj)
        {
            // The type test rejects null and other types before the unbox and typed comparison.
            return obj is ScaleIndicatorInformation && Equals((ScaleIndicatorInformation)obj);
        }

        public bool Equals(ScaleIndicatorInformation other)
        {
            // IsValid takes part, so a default instance never equals one constructed with zeros.
            return other.Start.Equals(Start)
                   && other.End.Equals(End)
                   && other.LengthInPixels.Equals(LengthInPixels)
                   && other.LengthInCentimeters.Equals(LengthInCentimeters)
                   && other.TickDirection.Equals(TickDirection)
                   && other.IsValid.Equals(IsValid);
        }

        public static bool operator ==(ScaleIndicatorInformation left, ScaleIndicatorInformation right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ScaleIndicatorInformation left, ScaleIndicatorInformation right)
        {
            return !left.Equals(right);
        }

        public override int GetHashCode()
        {
            // Combines the same six fields Equals compares, each weighted by a different prime.
            return 13
                   + 17 * Start.GetHashCode()
                   + 19 * End.GetHashCode()
                   + 23 * LengthInPixels.GetHashCode()
                   + 29 * LengthInCentimeters.GetHashCode()
                   + 37 * TickDirection.GetHashCode()
                   + 43 * IsValid.GetHashCode();
        }

        public Vector2 Start
        {
            get { return _start; }
        }
        public Vector2 End
        {
            get { return _end; }
        }
        public int LengthInPixels
        {
            get { return _lengthInPixels; }
        }
        public int LengthInCentimeters
        {
            get { return _lengthInCentimeters; }
        }
        public int TickDirection
        {
            get { return _tickDirection; }
        }
        /// <summary>
        /// False only for a default or uninitialised struct, never after the constructor runs.
        /// </summary>
        public bool IsValid
        {
            get { return _isValid; }
        }
    }
}
