using System;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    public static class ExpressionTracking
    {
        //A cache for compiled delegate functions that have already been compiled at some point.
        private static Dictionary<Hash, Delegate> _compiledExpressionCache = new Dictionary<Hash, Delegate>();

        public static bool CanTrack(this LambdaExpression expression)
        {
            return ExpressionValidator.CanTrack(expression);
        }

        public static Func<IReadOnlyState<TResult>> CompileTrackingDelegate<TResult>(this Expression<Func<TResult>> expression)
        {
            return (Func<IReadOnlyState<TResult>>)Compile(
                expression,
                typeof(Func<IReadOnlyState<TResult>>),
                typeof(TResult));
        }

        public static Func<T, IReadOnlyState<TResult>> CompileTrackingDelegate<T, TResult>(this Expression<Func<T, TResult>> expression)
        {
            return (Func<T, IReadOnlyState<TResult>>)Compile(
                expression,
                typeof(Func<T, IReadOnlyState<TResult>>),
                typeof(TResult));
        }

        public static Func<T1, T2, IReadOnlyState<TResult>> CompileTrackingDelegate<T1, T2, TResult>(this Expression<Func<T1, T2, TResult>> expression)
        {
            return (Func<T1, T2, IReadOnlyState<TResult>>)Compile(
                expression,
                typeof(Func<T1, T2, IReadOnlyState<TResult>>),
                typeof(TResult));
        }

        public static Func<T1, T2, T3, IReadOnlyState<TResult>> CompileTrackingDelegate<T1, T2, T3, TResult>(this Expression<Func<T1, T2, T3, TResult>> expression)
        {
            return (Func<T1, T2, T3, IReadOnlyState<TResult>>)Compile(
                expression,
                typeof(Func<T1, T2, T3, IReadOnlyState<TResult>>),
                typeof(TResult));
        }

        public static Func<T1, T2, T3, T4, IReadOnlyState<TResult>> CompileTrackingDelegate<T1, T2, T3, T4, TResult>(this Expression<Func<T1, T2, T3, T4, TResult>> expression)
        {
            return (Func<T1, T2, T3, T4, IReadOnlyState<TResult>>)Compile(
                expression,
                typeof(Func<T1, T2, T3, T4, IReadOnlyState<TResult>>),
                typeof(TResult));
        }

        private static Delegate Compile(LambdaExpression expression, Type delegateType, Type resultType)
        {
            Delegate result;
            //Generate a unique hash code for the expression.
            Hash hash = expression.GetSHA1Hash(delegateType);
            //A captured object is compiled into the delegate, so a lambda holding one is never cached.
            bool holdsObject = expression.HoldsObject();

            //We will need to lock here until we get confirmation about thread safety of the Compile method.
            //While it appears the call itself is thread safe, the amount of side effects are not well documented.
            //By locking, we are ensuring a cached expression will only run through the compile routine once.
            lock (_compiledExpressionCache)
            {
                //If we have this expression already cached, pull out the previous compilation instead.
                if (holdsObject || !_compiledExpressionCache.TryGetValue(hash, out result))
                {
                    // Conversion and compilation happen inside the lock, so concurrent callers
                    // wait rather than compile twice.
                    var convertedExp = ExpressionConverter.CreateTrackingExpression(expression, resultType);

                    result = convertedExp.Compile();
                    if (!holdsObject)
                        _compiledExpressionCache[hash] = result;
                }
            }
            return result;
        }
    }
}
