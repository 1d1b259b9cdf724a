/*
 * Rewrites a lambda body so that property reads, and unary or binary operations over them, become
 * constructor calls on tracker types. The whole body is then wrapped in a call to that type's
 * static ToIReadOnlyState. Rewriting works bottom up: a node is rebuilt only when one of its
 * children was rebuilt, so subtrees without property reads stay plain values.
 * CreateTrackingExpression drives the visit and compares the returned body by reference to detect
 * whether anything was converted.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal class ExpressionConverter : ExpressionVisitor
    {
        internal static LambdaExpression CreateTrackingExpression(LambdaExpression expression, Type resultType)
        {
            //Get the body of the lambda expression.
            Expression exp = new ExpressionConverter().Visit(expression.Body);

            //If this does not have a converter, create one that just pipes the value through.
            if (exp == expression.Body)
            {
                // The wrapper is built over the body's own type, so a body such as x + 1 with an
                // int result becomes new ConstantWrapper<int>(x + 1).
                Type wrapperType = typeof(ConstantWrapper<>).MakeGenericType(expression.Body.Type);
                ConstructorInfo ctor = wrapperType.GetConstructor(new[] { expression.Body.Type });
                exp = Expression.New(ctor, expression.Body);
            }

            //Locate the ToIReadOnlyState converter on the body.
            MethodInfo converter = exp.Type.GetMethod("ToIReadOnlyState");
            // GetMethod must find a public static ToIReadOnlyState declared on exp.Type itself, or
            // converter is null here. Its two type arguments are the body type and the requested
            // result type, so a string body with an object result yields IReadOnlyState<object>.
            converter = converter.MakeGenericMethod(expression.Body.Type, resultType);

            //Call the converter to convert the body into an observable entity.
            var convertedExpression = Expression.Call(converter, exp);

            //Convert it back into a lambda expression.
            return Expression.Lambda(convertedExpression, expression.Parameters.ToArray());
        }

        protected override Expression VisitMemberAccess(MemberExpression m)
        {
            // Fields and static properties fall through and are returned as is, so any property
            // read beneath them is not converted.
            if (m.Member.MemberType == MemberTypes.Property && m.Expression != null && m.Member != null)
            {
                var subExp = Visit(m.Expression);
                Type propType = ((PropertyInfo)m.Member).PropertyType;

                Type propertyTrackerType = typeof(PropertyTracker<,>).MakeGenericType(m.Expression.Type, propType);
                // If the inner expression was not rewritten, the tracker is built from the plain
                // owner. For x.Address.City, the inner x.Address has become a PropertyTracker, so
                // City's tracker is looked up with an IReadOnlyState<Address> first parameter.
                Type retType = subExp == m.Expression ? m.Expression.Type : typeof(IReadOnlyState<>).MakeGenericType(m.Expression.Type);
                ConstructorInfo ctor = propertyTrackerType.GetConstructor(new[] { retType, typeof(PropertyInfo) });

                return Expression.New(ctor, subExp, Expression.Constant(m.Member, typeof(PropertyInfo)));
            }
            return m;
        }

        protected override Expression VisitBinary(BinaryExpression b)
        {
            var left = Visit(b.Left);
            var right = Visit(b.Right);
            var conversion = Visit(b.Conversion);

            if (left != b.Left || right != b.Right || conversion != b.Conversion)
            {
                if (b.NodeType == ExpressionType.Coalesce && b.Conversion != null)
                {
                    //A coalesce with a conversion lambda is returned unchanged rather than tracked.
                    return b;
                }

                Type newExpressionType = typeof(BinaryExpressionTracker<,,>).MakeGenericType(b.Left.Type, b.Right.Type, b.Type);
                // The constructor is looked up by the rewritten operand types: a tracked side is
                // passed as its tracker expression, and an untracked side as its plain type.
                ConstructorInfo newConstructor = newExpressionType.GetConstructor(new[] { typeof(ExpressionType), left.Type, right.Type, typeof(bool), typeof(MethodInfo) });
                
                // b.Method is null for built-in operators, so the constant is given the MethodInfo
                // type explicitly to allow null.
                return Expression.New(newConstructor, Expression.Constant(b.NodeType), left, right, Expression.Constant(b.IsLiftedToNull), Expression.Constant(b.Method, typeof(MethodInfo)));
            }

            return b;
        }

        protected override Expression VisitUnary(UnaryExpression u)
        {
            var operand = Visit(u.Operand);
            if (operand != u.Operand)
            {
                // Mirrors VisitBinary: only an operand that was rewritten causes a
                // UnaryExpressionTracker to be built over the original operand and result types.
                Type newExpressionType = typeof(UnaryExpressionTracker<,>).MakeGenericType(u.Operand.Type, u.Type);
                ConstructorInfo newConstructor = newExpressionType.GetConstructor(new[] { typeof(ExpressionType), operand.Type, typeof(MethodInfo) });

                return Expression.New(newConstructor, Expression.Constant(u.NodeType), operand, Expression.Constant(u.Method, typeof(MethodInfo)));
            }

            return u;
        }

        protected override Expression VisitLambda(LambdaExpression lambda)
        {
            var body = Visit(lambda.Body);
            if (body != lambda.Body)
            {
                // The new lambda keeps the original parameters, but its delegate type is inferred
                // from the rewritten body's type.
                return Expression.Lambda(body, lambda.Parameters.ToArray());
            }
            return lambda;
        }
    }
}
