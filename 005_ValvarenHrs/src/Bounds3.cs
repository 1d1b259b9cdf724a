using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Runtime.Serialization;

namespace Valvaren.Hrs
{
    /// <summary>
    /// Axis Aligned Bounding box.
    /// </summary>
    /// <remarks>
    /// Boxes have eight corners. Each corner is placed (in 3d) by its relationship to the
    /// other corners and the dimensions of the bound. In order to keep everything sane the
    /// naming scheme will consider a virtual one point perspective model where the "Front"
    /// direction points towards the virtual vanishing point and "Back" is away from that.
    /// "Top" is in the same direction as "up" on a globe and "Bottom" is it's opposite.
    /// "Left" is to the left assuming you are looking in the "Front" direction from the front.
    ///
    /// Ascii art:
    ///
    ///     TLF ---- TRF
    ///    /       / |
    ///  TLB ----TRB |
    ///  |       |  |
    ///  | BLF - | BRF
    ///  |/      | /
    ///  BLB ----BRB
    ///  </remarks>
    [DataContract(Name = "Bound3", Namespace = "http://www.vendor.example/Valvaren.Hrs/2009/08")]
    public struct Bounds3 : IEquatable<Bounds3>, IExtensibleDataObject
    {
        /// <summary>
        /// Only this corner and the dimensions are serialized, and every face position is derived
        /// from them. The contract name and these member names define the serialized form, so
        /// renaming them breaks data written earlier.
        /// </summary>
        [DataMember(Name = "Dimensions")]
        private Vector3 _dimensions;
        [DataMember(Name = "TopLeftFront")]
        private Vector3 _topLeftFront;

        /// <summary>
        /// Holds members from newer serialized data that this type does not know, so they come back
        /// out when the value is written again.
        /// </summary>
        private ExtensionDataObject _extensionDataObject;

        public Bounds3(Vector3 dimensions)
            : this(new Vector3(0, 0, 0), dimensions)
        {
        }

        /// <summary>
        /// Initializes a new instance of the bounds class
        /// using the top left front corner and it's other
        /// dimensions.
        /// </summary>
        /// <param name="topLeftFront">The top left front corner.</param>
        /// <param name="dimensions">The dimensions of the bound.</param>
        public Bounds3(Vector3 topLeftFront, Vector3 dimensions)
        {
            // Dimensions are always stored as non-negative, so Left <= Right, Top <= Bottom and
            // Front <= Back hold for every instance. Clamp and Contains depend on this.
            _dimensions = new Vector3(
                Math.Abs(dimensions.X),
                Math.Abs(dimensions.Y),
                Math.Abs(dimensions.Z));
            //topLeftFront values might be the bottom right back corner, if we were given a negative dimension
            _topLeftFront = new Vector3(
                dimensions.X < 0 ? topLeftFront.X - _dimensions.X : topLeftFront.X,
                dimensions.Y < 0 ? topLeftFront.Y - _dimensions.Y : topLeftFront.Y,
                dimensions.Z < 0 ? topLeftFront.Z - _dimensions.Z : topLeftFront.Z);

            // A struct constructor must assign every field, including this one.
            _extensionDataObject = null;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="T:Bounds3"/> class using
        /// the smallest and largest bounds in each dimension.
        /// </summary>
        /// <param name="minX">The minimum X.</param>
        /// <param name="minY">The minimum Y.</param>
        /// <param name="minZ">The minimum Z.</param>
        /// <param name="maxX">The maximum X.</param>
        /// <param name="maxY">The maximum Y.</param>
        /// <param name="maxZ">The maximum Z.</param>
        public Bounds3(double minX, double minY, double minZ, double maxX, double maxY, double maxZ)
            : this(new Vector3(minX, minY, minZ), new Vector3(maxX - minX, maxY - minY, maxZ - minZ))
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Bounds3"/> class
        /// using the given corners to infer the left, top, right, bottom, front and back positions.
        /// </summary>
        /// <param name="corners">The corners for the bounds.</param>
        /// <remarks>Eight corners are required, as well as the assumption that they are axis aligned.</remarks>
        public Bounds3(ICollection<Vector3> corners)
        {
            if (corners == null)
            {
                throw new ArgumentNullException("corners");
            }

            // The count check makes the input non-empty, so the MaxValue and MinValue starting
            // values are always replaced by real coordinates.
            if (corners.Count != 8)
            {
                //We need eight corners for this to work.
                throw new NotSupportedException("");
            }

            //Shift everything in to the upper left corner
            double left = double.MaxValue;
            double top = double.MaxValue;
            double front = double.MaxValue;
            double right = double.MinValue;
            double bottom = double.MinValue;
            double back = double.MinValue;
            foreach (var point in corners)
            {
                if (point.X < left)
                {
                    left = point.X;
                }
                if (point.Y < top)
                {
                    top = point.Y;
                }
                if (point.Z < front)
                {
                    front = point.Z;
                }
                
                if (point.X > right)
                {
                    right = point.X;
                }
                if (point.Y > bottom)
                {
                    bottom = point.Y;
                }
                if (point.Z > back)
                {
                    back = point.Z;
                }
            }
            // Top is the smallest Y and Bottom the largest, so Y grows downward here.
            // GetNormal(Top) points to -Y for the same reason.
            _topLeftFront = new Vector3(left, top, front);
            _dimensions = new Vector3(right - left, bottom - top, back - front);
            _extensionDataObject = null;

            // The extremes alone accept any eight points. Every corner of the resulting box must
            // match an input point within SingleEpsilon, which rejects sets that are not the
            // corners of one axis-aligned box.
            if (Corners().Any(c => !corners.Contains(c, Helpers.SingleEpsilon)))
            {
                throw new ArgumentException("Corners where not axis aligned.");
            }
        }

        /// <summary>
        /// Gets the top position of the bounding box.
        /// </summary>
        /// <value>The top.</value>
        public double Top { get { return _topLeftFront.Y; } }
        /// <summary>
        /// Gets the left position of the bounding box.
        /// </summary>
        /// <value>The left.</value>
        public double Left { get { return _topLeftFront.X; } }
        /// <summary>
        /// Gets the front of the bounding box.
        /// </summary>
        /// <value>The front.</value>
        public double Front { get { return _topLeftFront.Z; } }
        /// <summary>
        /// Gets the bottom of the bounding box.
        /// </summary>
        /// <value>The bottom.</value>
        public double Bottom { get { return _topLeftFront.Y + _dimensions.Y; } }
        /// <summary>
        /// Gets the right of the bounding box.
        /// </summary>
        /// <value>The right.</value>
        public double Right { get { return _topLeftFront.X + _dimensions.X; } }
        /// <summary>
        /// Gets the back of the bounding box.
        /// </summary>
        /// <value>The back.</value>
        public double Back { get { return _topLeftFront.Z + _dimensions.Z; } }
        /// <summary>
        /// Gets the dimensions.
        /// </summary>
        /// <value>The dimensions.</value>
        public Vector3 Dimensions { get { return _dimensions; } }
        /// <summary>
        /// Gets the center of the bounding box.
        /// </summary>
        /// <value>The center.</value>
        public Vector3 Center
        {
            get
            {
                // With corner (0,0,0) and dimensions (4,2,6), the center is (2,1,3).
                Vector3 halfDim = Dimensions.ScalarMultiply(0.5);
                return _topLeftFront.Add(halfDim);
            }
        }
        /// <summary>
        /// Gets the radius of any bounds that would
        /// cover the four corners on any given slice.
        /// </summary>
        public double CornerRadius { get { return Dimensions.Magnitude() * 0.5; } }
        /// <summary>
        /// Gets the radius of the largest sphere we could fit
        /// fully inside the bounds.
        /// </summary>
        /// <value>The radius in the smallest dimension of the bounds.</value>
        public double MinimalRadius { get { return Helpers.Min(Dimensions.X, Dimensions.Y, Dimensions.Z) * 0.5; } }
        /// <summary>
        /// Gets the radius in the largest dimension of the bounds.
        /// </summary>
        /// <value>The radius in the largest dimension of the bounds.</value>
        public double MaximalRadius { get { return Helpers.Max(Dimensions.X, Dimensions.Y, Dimensions.Z) * 0.5; } }
        /// <summary>
        /// Gets or sets the extension data object.
        /// </summary>
        /// <value>The extension data object.</value>
        public ExtensionDataObject ExtensionData
        {
            get { return _extensionDataObject; }
            set { _extensionDataObject = value; }
        }

        /// <summary>
        /// Gets the unit vector for a specified face.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <returns>An axis aligned unit vector pointing away form the given face.</returns>
        public static Vector3 GetNormal(CubeFace face)
        {
            // Front and Top face toward the smaller Z and Y values, so their normals are negative.
            switch (face)
            {
                case CubeFace.Back:
                    //Towards positive Z
                    return new Vector3(0, 0, 1);
                case CubeFace.Front:
                    //Towards negative Z
                    return new Vector3(0, 0, -1);
                case CubeFace.Left:
                    //Towards negative X
                    return new Vector3(-1, 0, 0);
                case CubeFace.Right:
                    //Towards positive X
                    return new Vector3(1, 0, 0);
                case CubeFace.Top:
                    //Towards nagative Y
                    return new Vector3(0, -1, 0);
                case CubeFace.Bottom:
                    //Towards positive Y
                    return new Vector3(0, 1, 0);
                default:
                    throw new ArgumentException("Invalid face", "face");
            }
        }

        /// <summary>
        /// Gets the center of the given face.
        /// </summary>
        /// <param name="face">The face.</param>
        /// <returns>The center of the face.</returns>
        [System.Diagnostics.DebuggerStepThrough]
        public Vector3 GetFaceCenter(CubeFace face)
        {
            switch (face)
            {
                case CubeFace.Front:
                    return new Vector3((Left + Right)*0.5, (Top + Bottom) * 0.5, Front);
                case CubeFace.Back:
                    return new Vector3((Left + Right)*0.5, (Top + Bottom) * 0.5, Back);
                case CubeFace.Top:
                    return new Vector3((Left + Right)*0.5, Top, (Front + Back) * 0.5);
                case CubeFace.Bottom:
                    return new Vector3((Left + Right) * 0.5, Bottom, (Front + Back) * 0.5);
                case CubeFace.Left:
                    return new Vector3(Left, (Top + Bottom) * 0.5, (Front + Back) * 0.5);
                case CubeFace.Right:
                    return new Vector3(Right, (Top + Bottom) * 0.5, (Front + Back) * 0.5);
                default:
                    throw new ArgumentException("Invalid face", "face");
            }
        }

        public Vector3 GetCorner(CubeCorner corner)
        {
            switch (corner)
            {
                case CubeCorner.TopLeftFront:
                    return new Vector3(Left, Top, Front);
                case CubeCorner.TopLeftBack:
                    return new Vector3(Left, Top, Back);
                case CubeCorner.TopRightFront:
                    return new Vector3(Right, Top, Front);
                case CubeCorner.TopRightBack:
                    return new Vector3(Right, Top, Back);
                case CubeCorner.BottomLeftFront:
                    return new Vector3(Left, Bottom, Front);
                case CubeCorner.BottomLeftBack:
                    return new Vector3(Left, Bottom, Back);
                case CubeCorner.BottomRightFront:
                    return new Vector3(Right, Bottom, Front);
                case CubeCorner.BottomRightBack:
                    return new Vector3(Right, Bottom, Back);
                default:
                    throw new ArgumentException("Invalid corner", "corner");
            }
        }

        /// <summary>
        /// Corners come back in the order Enum.GetValues lists CubeCorner, which is the numeric
        /// order of its values.
        /// </summary>
        public IEnumerable<Vector3> Corners()
        {
            foreach (CubeCorner corner in Enum.GetValues(typeof(CubeCorner)))
            {
                yield return GetCorner(corner);
            }

        }

        public Line3 GetEdge(CubeFace face, int edge)
        {
            // The range is checked before indexing the corner array, so bad input raises
            // ArgumentException and never IndexOutOfRangeException.
            if (edge < 0 || edge > 3)
            {
                throw new ArgumentException("Edge must be in the range 0 to 3", "edge");
            }

            CubeCorner[] corners = CubeHelper.GetCornersFromFace(face).ToArray();

            Vector3 edgeStart = GetCorner(corners[edge]);
            // Edge k joins corner k to corner k+1. The modulo wraps edge 3 back to the first
            // corner so the four edges close the face.
            Vector3 edgeEnd = GetCorner(corners[(edge + 1) % 4]);
            return new Line3(edgeStart, edgeEnd);
        }

        public Line3 GetEdge(CubeEdge edge)
        {
            Pair<CubeCorner> edgeParts = CubeHelper.GetCornersFromEdge(edge);
            return new Line3(GetCorner(edgeParts.First), GetCorner(edgeParts.Second));
        }

        /// <summary>
        /// These are the four top edges, then the four bottom edges, then the four vertical edges.
        /// Each edge is yielded once.
        /// </summary>
        public IEnumerable<Line3> Edges()
        {
            yield return new Line3(new Vector3(Left, Top, Back), new Vector3(Right, Top, Back));
            yield return new Line3(new Vector3(Right, Top, Front), new Vector3(Right, Top, Back));
            yield return new Line3(new Vector3(Right, Top, Front), new Vector3(Left, Top, Front));
            yield return new Line3(new Vector3(Left, Top, Back), new Vector3(Left, Top, Front));
            yield return new Line3(new Vector3(Left, Bottom, Back), new Vector3(Right, Bottom, Back));
            yield return new Line3(new Vector3(Right, Bottom, Front), new Vector3(Right, Bottom, Back));
            yield return new Line3(new Vector3(Right, Bottom, Front), new Vector3(Left, Bottom, Front));
            yield return new Line3(new Vector3(Left, Bottom, Back), new Vector3(Left, Bottom, Front));
            yield return new Line3(new Vector3(Left, Top, Front), new Vector3(Left, Bottom, Front));
            yield return new Line3(new Vector3(Right, Top, Back), new Vector3(Right, Bottom, Back));
            yield return new Line3(new Vector3(Left, Top, Back), new Vector3(Left, Bottom, Back));
            yield return new Line3(new Vector3(Right, Top, Front), new Vector3(Right, Bottom, Front));
        }

        /// <summary>
        /// Gets the nodes from the corners of the cube.
        /// </summary>
        /// <returns>The nodes which make up the corners of the cube.</returns>
        public IEnumerable<Vector3> Nodes()
        {
            // These are the four back corners, then the four front corners.
            yield return new Vector3(Left, Top, Back);
            yield return new Vector3(Left, Bottom, Back);
            yield return new Vector3(Right, Bottom, Back);
            yield return new Vector3(Right, Top, Back);
            yield return new Vector3(Left, Top, Front);
            yield return new Vector3(Left, Bottom, Front);
            yield return new Vector3(Right, Bottom, Front);
            yield return new Vector3(Right, Top, Front);
        }

        public Vector3 FindClosestNode(Vector3 closestTo)
        {
            Vector3 closestNode = new Vector3();
            double closestDistance = double.PositiveInfinity;

            foreach (var node in Nodes())
            {
                // The comparison is strict, so on a tie the earlier node in Nodes order is kept.
                // If no distance is below infinity, for example when a coordinate is NaN, the
                // initial value is returned.
                if (node.Distance(closestTo) < closestDistance)
                {
                    closestNode = node;
                    closestDistance = node.Distance(closestTo);
                }
            }

            return closestNode;
        }

        /// <summary>
        /// Computes the closest point in the bounding box.
        /// </summary>
        /// <param name="point">The point to clamp inside the bounding box.</param>
        /// <returns>The closest point to <paramref name="point"/> that is inside
        /// the <see cref="Bounds3"/>.</returns>
        public Vector3 Clamp(Vector3 point)
        {
            // Each axis is clamped on its own. A point outside the box maps to the nearest point
            // on its surface, and a point inside is returned unchanged.
            return new Vector3(Helpers.Clamp(point.X, Left, Right),
                Helpers.Clamp(point.Y, Top, Bottom),
                Helpers.Clamp(point.Z, Front, Back));
        }

        /// <summary>
        /// Determines whether <paramref name="point"/> is in the <see cref="Bounds3"/>.
        /// </summary>
        /// <param name="point">The point.</param>
        /// <returns>True if the point is inside or on the surface of the bounds.</returns>
        public bool Contains(Vector3 point)
        {
            // The bounds are inclusive, so a point on a face, edge or corner counts as contained.
            return point.X >= Left && point.X <= Right &&
                point.Y >= Top && point.Y <= Bottom &&
                point.Z >= Front && point.Z <= Back;
        }

        /// <summary>
        /// Each side is tested against the other's edges, because one direction alone can miss some
        /// arrangements, such as one box lying wholly inside the other.
        /// </summary>
        public bool Overlap(Bounds3 bounds)
        {
            return OverlapInternal(bounds) || bounds.OverlapInternal(this);
        }

        private bool OverlapInternal(Bounds3 otherBounds)
        {
            // A lambda inside a struct's instance method cannot capture this, so a copy is
            // captured instead.
            Bounds3 thisBounds = this;
            Vector3 center = thisBounds.Center;
            // This is true when, for any edge of the other box, the point on that edge nearest
            // this box's center lies inside this box.
            return otherBounds.Edges().Any((line) => thisBounds.Contains(line.NearestPoint(center)));
        }

        public bool TryGetIntersectionWithPlane(Plane plane, out IEnumerable<Vector3> points)
        {
            List<Vector3> intersectionList = new List<Vector3>();

            // Each of the twelve edges is tested on its own and the results are not deduplicated.
            // A plane through a corner can report that point once for each edge touching it.
            foreach (Line3 line in Edges())
            {
                Vector3 intersection;
                if (plane.TryGetLineIntersection(line, Helpers.DoubleEpsilon, true, out intersection))
                {
                    intersectionList.Add(intersection);
                }
            }

            // The out value is always set, even when nothing intersects, and is then an empty
            // list.
            points = intersectionList;
            return intersectionList.Count > 0;
        }

        public Bounds3 Deflated(double deflateBy)
        {
            double halfX = (Right - Left) / 2;
            double halfY = (Bottom - Top) / 2;
            double halfZ = (Back - Front)/ 2;
            // When deflateBy reaches half the size on an axis, both sides collapse to the middle
            // of that axis instead of crossing. On X from 0 to 10, deflating by 3 gives 3 to 7,
            // and deflating by 6 gives 5 to 5.
            double left = (halfX > deflateBy) ? Left + deflateBy : Right - halfX;
            double top = (halfY > deflateBy) ? Top + deflateBy : Bottom - halfY;
            double front = (halfZ > deflateBy) ? Front + deflateBy : Back-halfZ;
            double right = (halfX > deflateBy) ? Right - deflateBy : Right - halfX;
            double bottom = (halfY > deflateBy) ? Bottom - deflateBy : Bottom - halfY;
            double back = (halfZ > deflateBy) ? Back - deflateBy : Back - halfZ;

            return new Bounds3(left, top, front, right, bottom, back);
        }

        /// <summary>
        /// A negative deflate passes the half-size test on every axis, so each side moves outward.
        /// X from 0 to 10 inflated by 2 becomes -2 to 12.
        /// </summary>
        public Bounds3 Inflated(double inflateBy)
        {
            return Deflated(-inflateBy);
        }

        /// <summary>
        /// Determines whether the specified <see cref="T:System.Object"/> is equal to the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <param name="obj">The <see cref="T:System.Object"/> to compare with the current <see cref="T:System.Object"/>.</param>
        /// <returns>
        /// True if the specified object is equal to the current object; otherwise, false.
        /// </returns>
        public override bool Equals(object obj)
        {
            // Any other type, and null, compare unequal.
            return obj is Bounds3 && Equals((Bounds3)obj);
        }

        public bool Equals(Bounds3 other)
        {
            // Positions and sizes are compared within SingleEpsilon, not exactly.
            return other._topLeftFront.Equals(_topLeftFront, Helpers.SingleEpsilon)
                && other._dimensions.Equals(_dimensions, Helpers.SingleEpsilon);
        }

        /// <summary>
        /// Serves as a hash function for a particular type.
        /// </summary>
        /// <returns>
        /// A hash code for the current <see cref="T:System.Object"/>.
        /// </returns>
        public override int GetHashCode()
        {
            // unchecked lets the weighted sum wrap around rather than throw on overflow.
            return unchecked(11 + (17 * _dimensions.GetHashCode()) + (19 * _topLeftFront.GetHashCode()));
        }

        /// <summary>
        /// Returns a <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </summary>
        /// <returns>
        /// A <see cref="T:System.String"/> that represents the current <see cref="T:System.Object"/>.
        /// </returns>
        public override string ToString()
        {
            // InvariantCulture keeps the decimal separator the same on every machine.
            return string.Format(CultureInfo.InvariantCulture, "Bounds3({0},{1},{2})({3},{4},{5})",
                Left, Top, Front, Right, Bottom, Back);
        }

        /// <summary>
        /// Performs value equality on the two given bounding boxes.
        /// </summary>
        /// <param name="firstBounds3">The first bounding box.</param>
        /// <param name="secondBounds3">The second bounding box.</param>
        /// <returns>True if the first bounding box has the same size and the same location
        /// as the second bounding box.</returns>
        public static bool operator ==(Bounds3 firstBounds3, Bounds3 secondBounds3)
        {
            return firstBounds3.Equals(secondBounds3);
        }

        /// <summary>
        /// Performs value inequality on the two given bounding boxes.
        /// </summary>
        /// <param name="firstBounds3">The first bounding box.</param>
        /// <param name="secondBounds3">The second bounding box.</param>
        /// <returns>True if the first bounding box does not have the same size and the same location
        /// as the second bounding box.</returns>
        public static bool operator !=(Bounds3 firstBounds3, Bounds3 secondBounds3)
        {
            return !firstBounds3.Equals(secondBounds3);
        }
    }
}
