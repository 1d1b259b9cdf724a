/*
 * Walks an expression tree looking for a property access. CanTrack returns true as soon as one is
 * found, and false when the walk ends without finding any.
 */
using System.Linq.Expressions;
using System.Reflection;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// Determines whether or not an expression is valid to track observable values.
    /// </summary>
    internal class ExpressionValidator : ExpressionVisitor
    {
        private bool _canTrack;

        public bool Trackable
        {
            get { return this._canTrack; }
            private set { this._canTrack = value; }
        }

        internal static bool CanTrack(Expression expression)
        {
            ExpressionValidator validator = new ExpressionValidator();
            validator.Visit(expression);
            return validator.Trackable;
        }

        /// <summary>
        /// Once Trackable is true, later nodes are returned without visiting their children, which
        /// ends the walk early.
        /// </summary>
        protected override Expression Visit(Expression exp)
        {
            if (!this.Trackable)
                return base.Visit(exp);
            return exp;
        }

        protected override Expression VisitMemberAccess(MemberExpression m)
        {
            if (m.Member.MemberType == MemberTypes.Property)
            {
                // Any property access counts here, static ones included, even though
                // ExpressionConverter only rewrites properties that have an owning expression.
                this.Trackable = true;
            }

            return base.VisitMemberAccess(m);
        }
    }
}
