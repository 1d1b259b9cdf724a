using System;
using System.Linq.Expressions;

using Valvaren.Hrs.LinqTracking.Internal;
using System.Windows;

namespace Valvaren.Hrs.LinqTracking
{
    /// <summary>
    /// Defines extension methods for the HRS environment that allow tracking LINQ expression states
    /// for properties and collections and their changes with low overhead.
    /// </summary>
    /// <remarks>
    /// <para>
    ///   The extension methods defined by this class make it simple and straightforward to create
    ///   objects that track changes in their underlying values. Any .NET expression and related
    ///   collections are supported.
    /// </para>
    /// <para>
    ///   Note that the expressions that are defined by these extension methods should never have
    ///   <em>side effects</em>; tracking objects may be designed to discard delegate calls when
    ///   the result is assumed to be the same as before, and that may lead to no side effects being
    ///   executed.
    /// </para>
    /// </remarks>
    public static class StateTracking
    {
        #region Static states

        /// <summary>
        /// Operator to track changes of the state returned by the specified expression.
        /// </summary>
        /// <typeparam name="TResult">
        /// Specifies the return type of the expression to track.
        /// </typeparam>
        /// <param name="expression">
        /// The expression to track.
        /// </param>
        /// <returns>
        /// A <see cref="IReadOnlyState<TResult>"/> object that tracks states of the given
        /// expression and offers the resulting states to the user.
        /// </returns>
        public static IReadOnlyState<TResult> Track<TResult>(this Expression<Func<TResult>> expression)
        {
            // The tracking delegate is compiled and then invoked at once. Each call therefore
            // builds a new tracker and does not share a previous one.
            return ExpressionTracking.CompileTrackingDelegate<TResult>(expression)();
        }

        /// <summary>
        /// Operator to track changes of the state returned by the specified expression.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object the expression is applied to.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Specifies the return type of the expression to track.
        /// </typeparam>
        /// <param name="expression">
        /// The expression to track.
        /// </param>
        /// <returns>
        /// A <see cref="IReadOnlyState<TResult>"/> object that tracks states of the given
        /// expression and offers the resulting states to the user.
        /// </returns>
        public static IReadOnlyState<TResult> Track<T, TResult>(Expression<Func<T, TResult>> expression, T t)
        {
            // The same as the extension form below, but called as a static method with the
            // expression first.
            return ExpressionTracking.CompileTrackingDelegate(expression)(t);
        }

        /// <summary>
        /// Operator to track changes of the state returned by the specified expression.
        /// </summary>
        /// <typeparam name="T">
        /// The type of the object the expression is applied to.
        /// </typeparam>
        /// <typeparam name="TResult">
        /// Specifies the return type of the expression to track.
        /// </typeparam>
        /// <param name="t">
        /// The object to apply the specified expression to.
        /// </param>
        /// <returns>
        /// A <see cref="IReadOnlyState<TResult>"/> object that tracks states of the given
        /// expression and offers the resulting states to the user.
        /// </returns>
        public static IReadOnlyState<TResult> Track<T, TResult>(this T t, Expression<Func<T, TResult>> expression)
        {
            // The argument t goes to the compiled delegate, which builds the tracker that observes
            // it.
            return ExpressionTracking.CompileTrackingDelegate<T, TResult>(expression)(t);
        }
        #endregion

        #region Overloads for states which combine the result of multiple input states

        /// <summary>
        /// Defines a method that computes the state that is produced by two source states
        /// (<paramref name="t1"/> and <paramref name="t2"/>) and the specified expression.
        /// </summary>
        /// <typeparam name="T1">Type argument to the first state.</typeparam>
        /// <typeparam name="T2">Type argument to the second state.</typeparam>
        /// <typeparam name="TResult">Type argument to the expression applied to the source states.</typeparam>
        /// <param name="t1">The first source state.</param>
        /// <param name="t2">The second source state.</param>
        /// <param name="expression">The function to invoke whenever any of the source states changes.</param>
        /// <returns>
        /// The result of the specified expression.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="expression"/> is null.
        /// </exception>
        public static IReadOnlyState<TResult> Track<T1, T2, TResult>(this T1 t1, T2 t2, Expression<Func<T1, T2, TResult>> expression)
        {
            // Both inputs go into one compiled delegate, so the tracker can react to a change in
            // either of them.
            return ExpressionTracking.CompileTrackingDelegate<T1, T2, TResult>(expression)(t1, t2);
        }


        /// <summary>
        /// Defines a method that computes the state that is produced by three source states
        /// (<paramref name="t1"/>, <paramref name="t2"/> and <paramref name="t3"/>) and the specified
        /// expression.
        /// </summary>
        /// <typeparam name="T1">Type argument to the first state.</typeparam>
        /// <typeparam name="T2">Type argument to the second state.</typeparam>
        /// <typeparam name="T3">Type argument to the third state.</typeparam>
        /// <typeparam name="TResult">Type argument to the expression applied to the source states.</typeparam>
        /// <param name="t1">The first source state.</param>
        /// <param name="t2">The second source state.</param>
        /// <param name="t3">The third source state.</param>
        /// <param name="expression">The function to invoke whenever any of the source states changes.</param>
        /// <returns>
        /// The result of the specified expression.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="expression"/> is null.
        /// </exception>
        public static IReadOnlyState<TResult> Track<T1, T2, T3, TResult>(this T1 t1, T2 t2, T3 t3, Expression<Func<T1, T2, T3, TResult>> expression)
        {
            // Three inputs feed one tracker, with the same compile-then-invoke step as the
            // two-input overload.
            return ExpressionTracking.CompileTrackingDelegate<T1, T2, T3, TResult>(expression)(t1, t2, t3);
        }


        /// <summary>
        /// Defines a method that computes the state that is produced by four source states
        /// (<paramref name="t1"/>, <paramref name="t2"/>, <paramref name="t3"/> and 
        /// <paramref name="t4"/>) and the specified expression.
        /// </summary>
        /// <typeparam name="T1">Type argument to the first state.</typeparam>
        /// <typeparam name="T2">Type argument to the second state.</typeparam>
        /// <typeparam name="T3">Type argument to the third state.</typeparam>
        /// <typeparam name="T4">Type argument to the fourth state.</typeparam>
        /// <typeparam name="TResult">Type argument to the expression applied to the source states.</typeparam>
        /// <param name="t1">The first source state.</param>
        /// <param name="t2">The second source state.</param>
        /// <param name="t3">The third source state.</param>
        /// <param name="t4">The fourth source state.</param>
        /// <param name="expression">The function to invoke whenever any of the source states changes.</param>
        /// <returns>
        /// The result of the specified expression.
        /// </returns>
        /// <exception cref="ArgumentNullException">
        /// Thrown if <paramref name="expression"/> is null.
        /// </exception>
        public static IReadOnlyState<TResult> Track<T1, T2, T3, T4, TResult>(this T1 t1, T2 t2, T3 t3, T4 t4, Expression<Func<T1, T2, T3, T4, TResult>> expression)
        {
            // Four inputs feed one tracker, with the same compile-then-invoke step as the
            // two-input overload.
            return ExpressionTracking.CompileTrackingDelegate<T1, T2, T3, T4, TResult>(expression)(t1, t2, t3, t4);
        }
        #endregion
    }
}
