/*
 * Decides whether one item filter's lambda matches, or is implied by, another's, and compares
 * whole sets of filters on that basis. AreEquivalent creates a fresh ExpressionPairVisitor for
 * each call. The visitor first tries structural equality of the two bodies, with parameters
 * matched by position. If that fails and both bodies are a single comparison of the same
 * expression against a constant, it accepts a subPredicate whose condition is narrower than the
 * predicate's. AllFiltersCovered applies this test per filter, and HaveSameExpressions compares
 * the expression sets without regard to order.
 */
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using C1.Data;

internal static class FilterExpressions
{
    public static bool AreEquivalent(LambdaExpression predicate, LambdaExpression subPredicate)
    {
        if (predicate == null)
        {
            throw new System.ArgumentNullException("predicate");
        }
        if (subPredicate == null)
        {
            throw new System.ArgumentNullException("subPredicate");
        }
        // Parameters are matched by position in the comparer's maps, so lambdas of different arity
        // cannot be paired.
        if (predicate.Parameters.Count != subPredicate.Parameters.Count)
        {
            throw new System.ArgumentException();
        }
        return new FilterExpressions.ExpressionPairVisitor().CompareLambdas(predicate, subPredicate);
    }

    /// <summary>
    /// Returns true when every filter has at least one subFilter that matches or implies it. An
    /// empty filters sequence yields true.
    /// </summary>
    public static bool AllFiltersCovered<T>(IEnumerable<global::C1.Data.IItemFilter<T>> filters, IEnumerable<global::C1.Data.IItemFilter<T>> subFilters)
    {
        return !filters.Any((global::C1.Data.IItemFilter<T> f1) => !subFilters.Any((global::C1.Data.IItemFilter<T> f2) => FilterExpressions.AreEquivalent(f1.Expression, f2.Expression)));
    }

    /// <summary>
    /// Duplicates and order are ignored, so [a, a, b] and [b, a] are equal sets. The
    /// NormalizeNullChecks option is handed to the comparer for both sides.
    /// </summary>
    public static bool HaveSameExpressions<T>(IEnumerable<global::C1.Data.IItemFilter<T>> filters, IEnumerable<global::C1.Data.IItemFilter<T>> otherFilters)
    {
        IEnumerable<Expression> expressions = filters.Select((global::C1.Data.IItemFilter<T> f) => f.Expression);
        IEnumerable<Expression> otherExpressions = otherFilters.Select((global::C1.Data.IItemFilter<T> f) => f.Expression);
        global::C1.LiveLinq.Expressions.ExpressionEqualityComparer comparer = new global::C1.LiveLinq.Expressions.ExpressionEqualityComparer(global::C1.LiveLinq.Expressions.ExpressionComparisonOptions.NormalizeNullChecks);
        HashSet<Expression> expressionSet = new HashSet<Expression>(expressions, comparer);
        return expressionSet.SetEquals(otherExpressions);
    }

    /// <summary>
    /// Holds per-comparison state: the two parameter maps and a stack of the body that the visited
    /// node is being matched against. CompareLambdas must run first, because AreEqual reads those
    /// maps.
    /// </summary>
    private class ExpressionPairVisitor : global::C1.LiveLinq.Expressions.ExpressionVisitor<bool>
    {
        private Dictionary<ParameterExpression, int> leftParameters;

        private Dictionary<ParameterExpression, int> rightParameters;

        private bool AreEqual(Expression left, Expression right)
        {
            return comparer.Equals(left, leftParameters, right, rightParameters);
        }

        public bool CompareLambdas(LambdaExpression predicate, LambdaExpression subPredicate)
        {
            leftParameters = global::C1.LiveLinq.Expressions.Lambda.GetParametersMap(predicate);
            rightParameters = global::C1.LiveLinq.Expressions.Lambda.GetParametersMap(subPredicate);
            return CompareBodies(predicate.Body, subPredicate.Body);
        }

        /// <summary>
        /// Plain structural equality wins first. Otherwise the other body is pushed so that the
        /// Visit overrides can read it through targets.Peek.
        /// </summary>
        private bool CompareBodies(Expression body, Expression otherBody)
        {
            if (comparer.Equals(body, leftParameters, otherBody, rightParameters))
            {
                return true;
            }
            // The pop in finally keeps the stack balanced even if a visit throws.
            targets.Push(otherBody);
            try
            {
                return Visit(body);
            }
            finally
            {
                targets.Pop();
            }
        }

        /// <summary>
        /// Any node kind other than a binary comparison counts as not implied.
        /// </summary>
        protected override bool DefaultVisit(Expression node)
        {
            return false;
        }

        /// <summary>
        /// The left operands must be equal after normalization, so x &gt; 5 against y &gt;= 7
        /// fails. Only the operators and constants may then differ.
        /// </summary>
        protected override bool VisitBinary(BinaryExpression node)
        {
            BinaryExpression other = targets.Peek() as BinaryExpression;
            if (other == null)
            {
                return false;
            }
            node = NormalizeBinary(node);
            other = NormalizeBinary(other);
            if (node == null || other == null || !AreEqual(node.Left, other.Left))
            {
                return false;
            }
            if (AreEqual(node, other))
            {
                return true;
            }
            return IsImpliedComparison(node.NodeType, node.Right, other.NodeType, other.Right);
        }

        /// <summary>
        /// Puts the constant on the right, so 5 &lt; x becomes x &gt; 5. A node with no constant on
        /// either side returns null. So does one whose operator cannot be mirrored, such as 5 + x.
        /// </summary>
        private BinaryExpression NormalizeBinary(BinaryExpression node)
        {
            if (global::C1.LiveLinq.Expressions.ExpressionExtensions.StripConversion(node.Right).NodeType == ExpressionType.Constant)
            {
                return node;
            }
            if (global::C1.LiveLinq.Expressions.ExpressionExtensions.StripConversion(node.Left).NodeType == ExpressionType.Constant)
            {
                ExpressionType? mirrored = MirrorComparison(node.NodeType);
                if (mirrored.HasValue)
                {
                    // Operands are swapped while the lifting, method and conversion of the
                    // original node are kept.
                    return Expression.MakeBinary(mirrored.Value, node.Right, node.Left, node.IsLiftedToNull, node.Method, node.Conversion);
                }
            }
            return null;
        }

        private ExpressionType? MirrorComparison(ExpressionType nodeType)
        {
            switch (nodeType)
            {
                case ExpressionType.Equal:
                    return ExpressionType.Equal;
                case ExpressionType.NotEqual:
                    return ExpressionType.NotEqual;
                case ExpressionType.GreaterThan:
                    return ExpressionType.LessThan;
                case ExpressionType.GreaterThanOrEqual:
                    return ExpressionType.LessThanOrEqual;
                case ExpressionType.LessThan:
                    return ExpressionType.GreaterThan;
                case ExpressionType.LessThanOrEqual:
                    return ExpressionType.GreaterThanOrEqual;
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns true when every value satisfying the other comparison also satisfies this one.
        /// Only Equal, GreaterThan and GreaterThanOrEqual on this side can succeed, so any LessThan
        /// form returns false.
        /// </summary>
        private bool IsImpliedComparison(ExpressionType nodeType, Expression right, ExpressionType otherNodeType, Expression otherRight)
        {
            if (nodeType == ExpressionType.Equal)
            {
                if (otherNodeType == ExpressionType.Equal)
                {
                    return AreEqual(right, otherRight);
                }
                return false;
            }
            if (nodeType != ExpressionType.GreaterThan && nodeType != ExpressionType.GreaterThanOrEqual)
            {
                return false;
            }
            if (otherNodeType == ExpressionType.Equal || otherNodeType == ExpressionType.GreaterThan || otherNodeType == ExpressionType.GreaterThanOrEqual)
            {
                int? comparison = CompareConstants(right, otherRight);
                // A strict predicate needs a strictly smaller constant. For example, x > 5 is
                // implied by x >= 7 or x == 7 (5 < 7), but not by x >= 5, which admits 5.
                if (nodeType == ExpressionType.GreaterThan && otherNodeType != ExpressionType.GreaterThan)
                {
                    return comparison < 0;
                }

                // Here x > 5 against x > 5 gives 0 and returns true, and so does x >= 5 against x
                // == 5. A null comparison makes both this test and the one above false.
                return comparison <= 0;
            }
            return false;
        }

        /// <summary>
        /// Conversions are stripped, and both sides must be constants, otherwise null is returned.
        /// Values that Comparer.Default cannot compare also yield null, because the exception is
        /// swallowed.
        /// </summary>
        private int? CompareConstants(Expression left, Expression right)
        {
            ConstantExpression leftConstant = global::C1.LiveLinq.Expressions.ExpressionExtensions.StripConversion(left) as ConstantExpression;
            ConstantExpression rightConstant = global::C1.LiveLinq.Expressions.ExpressionExtensions.StripConversion(right) as ConstantExpression;
            if (leftConstant != null && rightConstant != null)
            {
                try
                {
                    return System.Collections.Comparer.Default.Compare(leftConstant.Value, rightConstant.Value);
                }
                catch
                {
                }
            }

            return null;
        }

        private global::C1.LiveLinq.Expressions.ExpressionEqualityComparer comparer = new global::C1.LiveLinq.Expressions.ExpressionEqualityComparer(global::C1.LiveLinq.Expressions.ExpressionComparisonOptions.NormalizeNullChecks);

        private Stack<Expression> targets = new Stack<Expression>();
    }
}
