/*
 * Keeps a live result of a binary LINQ operation over two observed operands. A delegate for each
 * operation shape is compiled once and shared through a static cache. Each instance subscribes to
 * both operands' PropertyChanged and recomputes its Value whenever either one fires, and the
 * inherited setter raises a notification only when the result differs.
 */
using System;
using System.Linq.Expressions;
using System.Reflection;
using System.Reflection.Emit;
using System.ComponentModel;
using System.Collections.Generic;
using Valvaren.Hrs.Logging;

namespace Valvaren.Hrs.LinqTracking.Internal
{
    /// <summary>
    /// Implements and caches the evaluation of a Linq Binary expression.
    /// </summary>
    /// <typeparam name="Ta">The type of the first operand.</typeparam>
    /// <typeparam name="Tb">The type of the second operand.</typeparam>
    /// <typeparam name="TResult">The type of the result.</typeparam>
    internal class BinaryExpressionTracker<Ta, Tb, TResult> : Algorithm<TResult>
    {
        #region Factories

        /// <summary>
        /// A static field of a generic class exists once per combination of Ta, Tb and TResult, so
        /// the key needs only the operation, the lifting flag and the method name.
        /// </summary>
        private static Dictionary<string, Func<Ta, Tb, TResult>> _operationCache = new Dictionary<string, Func<Ta, Tb, TResult>>();

        #endregion

        #region Private Members

        private IReadOnlyState<Ta> _a;
        private IReadOnlyState<Tb> _b;
        private Func<Ta, Tb, TResult> _operation;

        #endregion

        #region Construction

        public BinaryExpressionTracker(ExpressionType expressionType, IReadOnlyState<Ta> a, IReadOnlyState<Tb> b, bool isLiftedToNull, MethodInfo method)
        {
            _a = a;
            _b = b;

            // Subscribing before the first SetValue means every later operand change triggers a
            // recompute.
            _a.PropertyChanged += new PropertyChangedEventHandler(Operand_PropertyChanged);
            _b.PropertyChanged += new PropertyChangedEventHandler(Operand_PropertyChanged);

            // For an Add with no lifting and no method, the key is "Add:False:".
            string key = expressionType.ToString() + ":" + isLiftedToNull.ToString() + ":" + (method == null ? "" : method.Name);

            // The lock guards the shared dictionary, so concurrent constructions neither corrupt
            // it nor compile the same key twice.
            lock (_operationCache)
            {
                if (!_operationCache.TryGetValue(key, out _operation))
                {
                    ParameterExpression[] parameters = new[] { Expression.Parameter(typeof(Ta), "a"), Expression.Parameter(typeof(Tb), "b") };
                    BinaryExpression bodyExpression = Expression.MakeBinary(expressionType, parameters[0], parameters[1], isLiftedToNull, method);
                    // Compiling is the costly step, and later instances with the same key reuse
                    // this delegate.
                    _operation = (Func<Ta, Tb, TResult>)Expression.Lambda(bodyExpression, parameters).Compile();
                    _operationCache[key] = _operation;
                }
            }

            SetValue();
        }

        /// <summary>
        /// Wraps a plain operand in ConstantWrapper so both operands are handled as IReadOnlyState
        /// by the main constructor.
        /// </summary>
        public BinaryExpressionTracker(ExpressionType expressionType, IReadOnlyState<Ta> a, Tb b, bool isLiftedToNull, MethodInfo method)
            : this(expressionType, a, new ConstantWrapper<Tb>(b), isLiftedToNull, method)
        {
        }

        public BinaryExpressionTracker(ExpressionType expressionType, Ta a, IReadOnlyState<Tb> b, bool isLiftedToNull, MethodInfo method)
            : this(expressionType, new ConstantWrapper<Ta>(a), b, isLiftedToNull, method)
        {
        }

		#endregion

        #region Algorithm Members

        /// <summary>
        /// Sets the tracked value when initialized or updated.
        /// </summary>
        private void SetValue()
        {
            // Reads both operands' current values. The inherited setter ignores results equal to
            // the current one.
            Value = _operation(_a.Value, _b.Value);
        }

        #endregion

        #region Event Subscriptions

        /// <summary>
        /// Monitor the variables used to update the value. Regenerate value when an update occurs.
        /// </summary>
        private void Operand_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            SetValue();
        }

        #endregion

        #region Manipulators

        public static IReadOnlyState<TOtherResult> ToIReadOnlyState<TSourceResult, TOtherResult>(BinaryExpressionTracker<Ta, Tb, TSourceResult> source) where TSourceResult : TOtherResult
        {
            // Returns the tracker itself when it already implements IReadOnlyState of the
            // requested type, and otherwise wraps it in a TrackerConverter.
            return (source as IReadOnlyState<TOtherResult>) ?? new TrackerConverter<TSourceResult, TOtherResult>(source);
        }
        #endregion
    }
}
