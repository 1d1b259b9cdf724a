/*
 * Holds a 4x4 matrix of doubles as sixteen separate fields, one per cell, read row by row from _a
 * to _p, so cell (r, c) is the field at position 4*r + c in that sequence. The constructor sets
 * the diagonal to give the identity, the two-index indexer maps each (row, col) pair onto one
 * field for reading and writing, and ToString prints all sixteen in the same row order. The fields
 * are the only state, and every indexer access outside rows and columns 0 to 3 throws.
 */
namespace Ok.Primitives {
    using System;
    using System.Diagnostics.CodeAnalysis;

    #region Matrix44 class

    /// <summary>
    /// This class describes a 4x4 matrix of <see langword="double"/>
    /// values, initialized to the identity matrix.
    /// </summary>
    [Serializable]
    public class Matrix44 {
        #region instance private fields

        /*
         * Matrix44: 4x4-dimensioned Matrix.
         * Description:
         *   Similar to a 16-element 1-dimensional array.
         * Implementation Notes:
         *   The field variables a ... p are ordered as follows:
         *   / a, b, c, d \   / m[0,0], m[0,1], m[0,2], m[0,3] \
         *   | e, f, g, h |   | m[1,0], m[1,1], m[1,2], m[1,3] |
         *   | i, j, k, l | = | m[2,0], m[2,1], m[2,2], m[2,3] |
         *   \ m, n, o, p /   \ m[3,0], m[3,1], m[3,2], m[3,3] /
         *   This class provides a 2-dimensional array indexer for
         *   convenience.
         */
        private double _a;
        private double _b;
        private double _c;
        private double _d;

        private double _e;
        private double _f;
        private double _g;
        private double _h;

        private double _i;
        private double _j;
        private double _k;
        private double _l;

        /// <summary>
        /// The last row _m to _p is row 3, so _m here is the cell [3, 0] and not a name for the
        /// matrix.
        /// </summary>
        private double _m;
        private double _n;
        private double _o;
        private double _p;

        #endregion

        /// <summary>
        /// Default constructor.
        /// </summary>
        public Matrix44() {
            // Only the four diagonal fields are assigned; the other twelve keep the default 0.0,
            // which together make the identity matrix. The float literal 1.0f widens exactly to
            // the double 1.0.
            _a = _f = _k = _p = 1.0f;
        }

        #region indexer method

        /// <summary>
        /// Indexer to simulate the multidimensional array access.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1023:IndexersShouldNotBeMultidimensional",
            Justification = "This is a multidemensional object")]
        [SuppressMessage("Microsoft.Design", "CA1065:DoNotRaiseExceptionsInUnexpectedLocations",
            Justification = "I'm lazy.  This should be fixed by creating methods.")]
        public double this[int row, int col] {
            // Reads by an outer switch on the row and an inner switch on the column; for example
            // [2, 3] takes case 2, then case 3, and returns _l. A row or column outside 0 to 3,
            // negatives included, throws InvalidOperationException rather than
            // IndexOutOfRangeException, so callers must catch that type.
            get {
                switch(row) {
                case 0:
                    switch(col) {
                    case 0:
                        return _a;
                    case 1:
                        return _b;
                    case 2:
                        return _c;
                    case 3:
                        return _d;
                    default:
                        // The message carries both indices, so [0, 4] reports "Matrix44: Invalid
                        // index (0,4)".
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }

                // Row 1 maps columns 0 to 3 onto _e, _f, _g and _h, following the row-by-row field
                // order.
                case 1:
                    switch(col) {
                    case 0:
                        return _e;
                    case 1:
                        return _f;
                    case 2:
                        return _g;
                    case 3:
                        return _h;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }

                case 2:
                    switch(col) {
                    case 0:
                        return _i;
                    case 1:
                        return _j;
                    case 2:
                        return _k;
                    case 3:
                        return _l;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }

                case 3:
                    switch(col) {
                    case 0:
                        return _m;
                    case 1:
                        return _n;
                    case 2:
                        return _o;
                    case 3:
                        return _p;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }
                // The row is checked before the column, so an invalid row throws here whatever the
                // column is; [5, 0] and [5, 9] both end up here.
                default:
                    throw new System.InvalidOperationException(
                        "Matrix44: Invalid index (" + row + "," + col + ")");
                }
            }

            // Writes through the same row-then-column map as the getter, and the two maps must
            // stay identical: if one changed, a value written at [r, c] would be read back from a
            // different cell. Invalid indices throw before any field is assigned, so the matrix is
            // left unchanged.
            set {
                switch(row) {
                case 0:
                    switch(col) {
                    case 0:
                        _a = value;
                        break;
                    case 1:
                        _b = value;
                        break;
                    case 2:
                        _c = value;
                        break;
                    case 3:
                        _d = value;
                        break;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }
                    // Each row case ends with break because C# does not let control fall through
                    // into the next case; the inner break only leaves the column switch.
                    break;
                case 1:
                    switch(col) {
                    case 0:
                        _e = value;
                        break;
                    case 1:
                        _f = value;
                        break;
                    case 2:
                        _g = value;
                        break;
                    case 3:
                        _h = value;
                        break;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }
                    break;
                case 2:
                    switch(col) {
                    case 0:
                        _i = value;
                        break;
                    case 1:
                        _j = value;
                        break;
                    case 2:
                        _k = value;
                        break;
                    case 3:
                        _l = value;
                        break;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }
                    break;
                case 3:
                    switch(col) {
                    case 0:
                        _m = value;
                        break;
                    case 1:
                        _n = value;
                        break;
                    case 2:
                        _o = value;
                        break;
                    case 3:
                        _p = value;
                        break;
                    default:
                        throw new System.InvalidOperationException(
                            "Matrix44: Invalid index (" + row + "," + col + ")");
                    }
                    break;
                default:
                    throw new System.InvalidOperationException(
                        "Matrix44: Invalid index (" + row + "," + col + ")");
                }
            }
        }

        #endregion

        /// <summary>
        /// Basic conversion method for the matrix.
        /// </summary>
        /// <returns>A string containing the matrix in outline form.</returns>
        public override string ToString() {
            // Prints the rows in order as nested braces, so a new matrix gives "{ { 1, 0, 0, 0 },
            // { 0, 1, 0, 0 }, { 0, 0, 1, 0 }, { 0, 0, 0, 1 } }". Each double is converted by
            // string concatenation, which uses the current culture, so the decimal separator can
            // differ between machines.
            return "{ { " + _a + ", " + _b + ", " + _c + ", " + _d + " }, { "
                + _e + ", " + _f + ", " + _g + ", " + _h + " }, { "
                + _i + ", " + _j + ", " + _k + ", " + _l + " }, { "
                + _m + ", " + _n + ", " + _o + ", " + _p + " } }";
        }
    }

    #endregion
}
