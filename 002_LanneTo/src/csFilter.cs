/*
 * Extension methods that join two predicate expressions into one that is still an expression tree.
 * Each method rebuilds both bodies on one new parameter using ReplaceExpressionVisitor. This is
 * needed because each input lambda has its own parameter object, and a combined body cannot use
 * parameters from two different lambdas.
 */
using System;
using System.Linq.Expressions;

namespace LanneTo
{
    internal static class csFilter
    {

        /// <summary>
        /// Example: x =&gt; x.A &gt; 1 and y =&gt; y.B &lt; 2 become p =&gt; p.A &gt; 1 &amp;&amp;
        /// p.B &lt; 2, and the right side is only evaluated when the left is true.
        /// </summary>
        public static Expression<Func<T, bool>> AndAlso<T>(this Expression<Func<T, bool>> expr1, Expression<Func<T, bool>> expr2)
        {
            var parameter = Expression.Parameter(typeof(T));

            var leftVisitor = new ReplaceExpressionVisitor(expr1.Parameters[0], parameter);
            var left = leftVisitor.Visit(expr1.Body);

            var rightVisitor = new ReplaceExpressionVisitor(expr2.Parameters[0], parameter);
            var right = rightVisitor.Visit(expr2.Body);

            return Expression.Lambda<Func<T, bool>>(
                Expression.AndAlso(left, right), parameter);
        }

        /// <summary>
        /// Uses Expression.Or, which for bool operands is a logical OR that evaluates both sides,
        /// unlike the short-circuit AndAlso above.
        /// </summary>
        public static Expression<Func<T, bool>> Or<T>(this Expression<Func<T, bool>> expr1,
                                                      Expression<Func<T, bool>> expr2)
        {
            var parameter = Expression.Parameter(typeof(T));

            var leftVisitor = new ReplaceExpressionVisitor(expr1.Parameters[0], parameter);
            var left = leftVisitor.Visit(expr1.Body);

            var rightVisitor = new ReplaceExpressionVisitor(expr2.Parameters[0], parameter);
            var right = rightVisitor.Visit(expr2.Body);

            return Expression.Lambda<Func<T, bool>>(
                Expression.Or(left, right), parameter);
        }

        /// <summary>
        /// Rewrites a tree by swapping one given node for another and leaving every other node in
        /// place.
        /// </summary>
        internal class ReplaceExpressionVisitor : ExpressionVisitor
        {
            private readonly Expression _oldValue;
            private readonly Expression _newValue;

            public ReplaceExpressionVisitor(Expression oldValue, Expression newValue)
            {
                _oldValue = oldValue;
                _newValue = newValue;
            }

            public override Expression Visit(Expression node)
            {
                // The comparison is by reference, so only that exact parameter instance is
                // swapped; every other node is visited recursively by the base class.
                if (node == _oldValue)
                    return _newValue;

                return base.Visit(node);
            }
        }
    }
}
