/*
 * Immutable value describing an unfilled ellipse with a centre, size, rotation angle and outline
 * pen, which Draw passes to IDrawContext.DrawHollowEllipse. Equality and hashing compare all four
 * fields, with a separate branch for the default value, whose pen is null.
 */
using System;
using System.Windows.Media;
using Valvaren.Hrs.Framework.Presentation;

namespace Valvaren.Hrs.Framework.Primitives.Presentation
{
    public struct RotatedHollowEllipse : IDrawingPrimitive, IEquatable<RotatedHollowEllipse>
    {
        private Vector2 _center;
        private Size2 _size;
        private Double _angle;
        private Pen _pen;

        /// <summary>
        /// Pen must be non-null; centre, size and angle are stored without checks.
        /// </summary>
        public RotatedHollowEllipse(Vector2 center, Size2 size, Double angle, Pen pen)
        {
            if (pen == null)
            {
                throw new ArgumentNullException("pen");
            }

            _center = center;
            _size = size;
            _angle = angle;
            _pen = pen;
        }

        public void Draw(IDrawContext drawContext)
        {
            // The angle is narrowed from double to float here, while Equals and GetHashCode use
            // the full double. Two angles that differ only beyond float precision therefore draw
            // alike yet compare unequal.
            drawContext.DrawHollowEllipse(Center, Size, (float) Angle, Pen);
        }

        public override bool Equals(object obj)
        {
            return ((obj is RotatedHollowEllipse) && Equals((RotatedHollowEllipse) obj));
        }

        public override int GetHashCode()
        {
            Int32 hash = 13 + 17 * _center.GetHashCode() + 19 * _size.GetHashCode() + 23 * _angle.GetHashCode();
            if (_pen != null)
            {
                hash += 29 * _pen.GetHashCode();
            }

            return hash;
        }

        public Boolean Equals(RotatedHollowEllipse other)
        {
            // A constructed instance always has a pen. The else branch is reached only by
            // default(RotatedHollowEllipse), and it matches another value only if that value's pen
            // is also null.
            if (_pen != null)
            {
                return (_center.Equals(other._center) && _size.Equals(other._size) && _angle.Equals(other._angle) && _pen.Equals(other._pen));
            }
            else
            {
                return (_center.Equals(other._center) && _size.Equals(other._size) && _angle.Equals(other._angle) && other._pen == null);
            }
        }

        public static bool operator ==(RotatedHollowEllipse ellipseA, RotatedHollowEllipse ellipseB)
        {
            return ellipseA.Equals(ellipseB);
        }

        public static bool operator !=(RotatedHollowEllipse ellipseA, RotatedHollowEllipse ellipseB)
        {
            return (!ellipseA.Equals(ellipseB));
        }

        public Vector2 Center
        {
            get
            {
                return _center;
            }
        }

        public Size2 Size
        {
            get
            {
                return _size;
            }
        }

        public Double Angle
        {
            get
            {
                return _angle;
            }
        }

        public Pen Pen
        {
            get
            {
                return _pen;
            }
        }
    }
}
