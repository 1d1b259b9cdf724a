/*
 * Tracks the result of one unary operator, such as a negation or conversion, applied to an
 * observed operand. The constructor subscribes to the operand, gets a compiled operator delegate
 * from a static cache shared per T/TResult pair, then computes the first Value. Every
 * PropertyChanged from the operand recomputes Value by calling the delegate with the operand's
 * current Value.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Reflection;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    internal class UnaryExpressionTracker<T, TResult> : Algorithm<TResult>
    {
        static Dictionary<string, Func<T, TResult>> _operationCache = new Dictionary<string, Func<T, TResult>>();

        IReadOnlyState<T> _operand;
        Func<T, TResult> _operation;

        public UnaryExpressionTracker(ExpressionType expressionType, IReadOnlyState<T> operand, MethodInfo method)
        {
            _operand = operand;
            _operand.PropertyChanged += Operand_PropertyChanged;

            // Get a key for caching.
            var cacheKey = expressionType.ToString() + ":" + (method == null ? "" : method.Name);

            // Shared by all instances of this closed type, so lookup and insert stay under one
            // lock.
            lock (_operationCache)
            {
                // See if the value is in the cache; otherwise, get it.
                if (_operationCache.TryGetValue(cacheKey, out _operation))
                {
                    // Cached value found - do nothing!
                }
                else
                {
                    // Create a parameter expression
                    var parameters = new[] { Expression.Parameter(typeof(T), "operand") };

                    // Get the expression
                    var operationExpression = Expression.MakeUnary(expressionType, parameters[0], typeof(TResult), method);

                    // Compile returns an untyped Delegate, which is cast to the expected
                    // signature.
                    _operation = Expression.Lambda(operationExpression, parameters).Compile() as Func<T, TResult>;

                    _operationCache[cacheKey] = _operation;
                }
            }

            // Runs after the delegate is assigned, because SetValue calls it.
            SetValue();
        }

        /// <summary>
        /// A plain operand is wrapped in ConstantWrapper so both constructors share one code path.
        /// </summary>
        public UnaryExpressionTracker(ExpressionType expressionType, T operand, MethodInfo method)
            : this(expressionType, new ConstantWrapper<T>(operand), method)
        {

        }

        private void SetValue()
        {
            Value = _operation(_operand.Value);
        }

        private void Operand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetValue();
        }

        public static IReadOnlyState<TOtherResult> ToIReadOnlyState<TSourceResult, TOtherResult>(UnaryExpressionTracker<T, TSourceResult> source) where TSourceResult : TOtherResult
        {
            if (source is IReadOnlyState<TOtherResult>)
                return (IReadOnlyState<TOtherResult>)source;
            return new TrackerConverter<TSourceResult, TOtherResult>(source);
        }
    }
}
