using System;
using System.Diagnostics;

namespace Valvaren.Hrs.Common.Control.Helpers
{
    /// <summary>
    /// This struct contains the resizing and selected cube faces
    /// </summary>
    public struct SelectedCubeFaces
    {
        /// <summary>
        /// Resizing cube face
        /// </summary>
        private CubeFace? _resizingCubeFace;

        /// <summary>
        /// First selected cube face
        /// </summary>
        private CubeFace? _firstSelectedCubeFace;

        /// <summary>
        /// Second selected cube face
        /// </summary>
        private CubeFace? _secondSelectedCubeFace;

        /// <summary>
        /// Initializes an instance of SelectedCubeFaces
        /// </summary>
        /// <param name="resizingFace">Resizing cube face</param>
        /// <param name="firstSelectedFace">First selected cube face</param>
        /// <param name="secondSelectedFace">Second selected cube face</param>
        public SelectedCubeFaces(CubeFace? resizingFace, CubeFace? firstSelectedFace, CubeFace? secondSelectedFace)
        {
            // No check is made here, so both selections may hold the same face, or the second may
            // be set while the first is empty.
            _resizingCubeFace = resizingFace;
            _firstSelectedCubeFace = firstSelectedFace;
            _secondSelectedCubeFace = secondSelectedFace;
        }

        /// <summary>
        /// Initializes an instance of SelectedCubeFaces with two selected faces and no resizing face
        /// </summary>
        public SelectedCubeFaces(CubeFace? first, CubeFace? second) : this(null, first, second)
        {
        }

        /// <summary>
        /// Get the resizing cube face
        /// </summary>
        public CubeFace? ResizingCubeFace
        {
            [DebuggerStepThrough]
            get { return _resizingCubeFace; }
        }

        /// <summary>
        /// Get the first selected cube face
        /// </summary>
        public CubeFace? FirstSelectedCubeFace
        {
            [DebuggerStepThrough]
            get { return _firstSelectedCubeFace; }
        }

        /// <summary>
        /// Get the second selected cube face
        /// </summary>
        public CubeFace? SecondSelectedCubeFace
        {
            [DebuggerStepThrough]
            get { return _secondSelectedCubeFace; }
        }

        /// <summary>
        /// Indicates whether the SelectedCubeFaces objects are the same
        /// </summary>
        /// <param name="left">First SelectedCubeFaces object</param>
        /// <param name="right">Second SelectedCubeFaces object</param>
        public static bool operator ==(SelectedCubeFaces left, SelectedCubeFaces right)
        {
            // Both operators defer to Equals so all three comparisons stay consistent.
            return left.Equals(right);
        }

        /// <summary>
        /// Indicates whether the SelectedCubeFaces objects are different
        /// </summary>
        /// <param name="left">First SelectedCubeFaces object</param>
        /// <param name="right">Second SelectedCubeFaces object</param>
        public static bool operator !=(SelectedCubeFaces left, SelectedCubeFaces right)
        {
            return !left.Equals(right);
        }

        /// <summary>
        /// Indicates whether the SelectedCubeFaces object is equal to another object
        /// </summary>
        /// <param name="obj">Object to evaluate to</param>
        public override bool Equals(object obj)
        {
            // A null, a boxed other type or any non-SelectedCubeFaces object gives false before
            // the unboxing cast is reached.
            return obj is SelectedCubeFaces && Equals((SelectedCubeFaces)obj);
        }

        /// <summary>
        /// Indicates whether the SelectedCubeFaces object is equal to another SelectedCubeFaces object
        /// </summary>
        /// <param name="other">SelectedCubeFaces object to evaluate to</param>
        public bool Equals(SelectedCubeFaces other)
        {
            // Lifted == treats two empty faces as equal and an empty face as unequal to any set
            // one. Order counts, so first A and second B does not equal first B and second A.
            return _resizingCubeFace == other._resizingCubeFace
                && _firstSelectedCubeFace == other._firstSelectedCubeFace
                && _secondSelectedCubeFace == other._secondSelectedCubeFace;

        }

        /// <summary>
        /// Returns the hash code evaluated with the corresponding method of each face multiplied by a different number
        /// </summary>
        public override int GetHashCode()
        {
            // Nullable GetHashCode gives 0 for an empty face, so a value with only the resizing
            // face set hashes to 13 times that face's hash. The sum wraps silently on overflow in
            // the default unchecked context. Different multipliers usually keep swapped first and
            // second faces from hashing alike.
            return (13 * _resizingCubeFace.GetHashCode()) + (19 * _firstSelectedCubeFace.GetHashCode()) + (23 * _secondSelectedCubeFace.GetHashCode());
        }
    }
}
