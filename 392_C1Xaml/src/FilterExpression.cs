/*
 * Builds filter trees out of node objects (AND/OR pairs, negations, path/operation/value tests,
 * text tests with case and whole-word flags, and delegate predicates) and turns a tree into a
 * System.Linq.Expressions boolean body over a given parameter. Combine and FromString assemble
 * trees. BuildExpressionBody walks a tree recursively, maps each node kind to an Expression node,
 * and hands leaf tests to BuildOperationExpression. That method resolves the property path,
 * reconciles the value's type with the member's type, and emits a string-method call, a regex
 * match or a comparison. The ParameterExpression overload handles the plain cases and rejects
 * predicates; the Expression overload also honours the text flags and predicates, and it retries a
 * failed comparison with run-time conversion of the member.
 */
namespace C1.Xaml
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Linq.Expressions;
    using System.Reflection;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Abstract base with no instance members: every node type below derives from it, and the
    /// static builders dispatch on the node's runtime type with as and is checks.
    /// </summary>
    internal abstract class FilterExpression
    {
        /// <summary>
        /// Folds the array from right to left, so the result nests to the right: for [A, B, C] it
        /// yields A op (B op C). An empty array returns null, and a single element is returned
        /// unchanged without wrapping.
        /// </summary>
        public static FilterExpression Combine(FilterCombination combination,
            params FilterExpression[] expressions)
        {
            FilterExpression result = null;
            foreach (var e in expressions.Reverse())
            {
                if (result == null)
                {
                    result = e;
                }
                else
                {
                    // e goes on the left, so the original left-to-right order of the operands is
                    // kept.
                    result = new FilterBinaryExpression(combination, e, result);
                }
            }
            return result;
        }

        /// <summary>
        /// Turns free text into a tree in which each space-separated word must be contained in at
        /// least one of the fields. For "red car" over Name and Color it builds (Name contains red
        /// OR Color contains red) AND (Name contains car OR Color contains car).
        /// </summary>
        public static FilterExpression FromString(string query,
                                                  IEnumerable<string> fields,
                                                  bool treatSpacesAsAndOperator = true,
                                                  bool matchCase = false,
                                                  bool matchWholeWord = false)
        {
            // A null query is treated as empty. With splitting on, an empty or all-space query
            // yields no parts and the method returns null; with splitting off, it yields one empty
            // part.
            query = query ?? "";
            string[] queryParts = treatSpacesAsAndOperator ?
                query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) :
                new[] { query };

            FilterExpression result = null;
            foreach (var part in queryParts)
            {
                var filterExpressions = new List<FilterExpression>();

                foreach (var field in fields)
                {
                    try
                    {
                        // Each field gets its own FilterTextExpression with the flags passed
                        // through, but the flags only take effect in the Expression overload of
                        // BuildExpressionBody. An exception while creating a node is swallowed,
                        // and that field is left out of the OR.
                        filterExpressions.Add(new FilterTextExpression(field,
                                                                   FilterOperation.Contains,
                                                                   part,
                                                                   matchCase, matchWholeWord));
                    }
                    catch
                    {
                    }
                }

                // With an empty field list, Combine returns null for every part, so the method
                // returns null.
                var expr = FilterExpression.Combine(FilterCombination.Or, filterExpressions.ToArray());
                if (result == null)
                {
                    result = expr;
                }
                else
                {
                    // Parts chain to the left: three words give (w1 AND w2) AND w3, where each
                    // word is the OR group over the fields.
                    result = new FilterBinaryExpression(FilterCombination.And, result, expr);
                }
            }

            return result;
        }

        /// <summary>
        /// Maps the tree recursively to a boolean body for the given parameter. Binary nodes become
        /// Expression.Or or Expression.And, which evaluate both operands instead of
        /// short-circuiting. Text nodes fall into the FilterOperationExpression branch, so their
        /// case and whole-word flags are ignored here. Predicate nodes throw NotSupportedException,
        /// and a null or unrecognised node yields the constant true, so a missing filter matches
        /// everything.
        /// </summary>
        public static Expression BuildExpressionBody(ParameterExpression param,
                                                     FilterExpression filterExpression)
        {
            var binaryExpression = filterExpression as FilterBinaryExpression;
            if (binaryExpression != null)
            {
                if (binaryExpression.FilterCombination == FilterCombination.Or)
                {
                    return Expression.Or(BuildExpressionBody(param, binaryExpression.LeftExpression),
                                         BuildExpressionBody(param, binaryExpression.RightExpression));
                }

                return Expression.And(BuildExpressionBody(param, binaryExpression.LeftExpression),
                                      BuildExpressionBody(param, binaryExpression.RightExpression));
            }

            var notExpression = filterExpression as FilterNotExpression;
            if (notExpression != null)
            {
                return Expression.Not(BuildExpressionBody(param, notExpression.NotExpression));
            }

            var operationExpression = filterExpression as FilterOperationExpression;
            if (operationExpression != null)
            {
                return BuildOperationExpression(param, operationExpression.FilterPath,
                                                operationExpression.FilterOperation,
                                                operationExpression.Value);
            }

            if (filterExpression is FilterPredicateExpression)
            {
                throw new NotSupportedException("FilterPredicateExpression can not be used in SQL queries.");
            }

            return Expression.Constant(true, typeof(bool));
        }

        /// <summary>
        /// Builds one leaf test. left reads the member at propertyPath from param through
        /// GetPropertyPathExpression. For a null value, the constant gets the member's type when
        /// IsNullableType reports it or the member is a class, and object otherwise. Text
        /// operations call string methods on left, so the member must be a string here. An
        /// operation not listed in the switch leaves the initial constant false.
        /// </summary>
        static private Expression BuildOperationExpression(ParameterExpression param,
                                                           string propertyPath,
                                                           FilterOperation filterOperation,
                                                           object value)
        {
            Expression result = Expression.Constant(false, typeof(bool));
            Expression left = param.GetPropertyPathExpression(propertyPath);
            Type valueType = value == null
                ? (left.Type.IsNullableType() || left.Type.GetTypeInfo().IsClass ? left.Type : typeof(object))
                : value.GetType();
            Expression right = Expression.Constant(value, valueType);

            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    {
                        // The value becomes text: a string as is, any other object through
                        // ToString, and null as the empty string. For example, the value 42
                        // searches for "42".
                        string newValue = value as string ?? ((value != null) ? value.ToString() : "");
                        right = Expression.Constant(newValue, typeof(string));

                        if (filterOperation == FilterOperation.Contains
                            || filterOperation == FilterOperation.StartsWith
                            || filterOperation == FilterOperation.EndsWith)
                        {
                            // The enum member's name is used as the string method name, so
                            // Contains, StartsWith and EndsWith must keep names that match
                            // String's single-string overloads. The match is case-sensitive.
                            result = Expression.Call(left, typeof(string).GetMethod(filterOperation.ToString(), new[] { typeof(string) }), right);
                        }
                        else if (filterOperation == FilterOperation.EqualText)
                        {
                            var method = typeof(string).GetMethod("Equals", new[] { typeof(string) });
                            result = Expression.Call(left, method, right);
                        }
                        else if (filterOperation == FilterOperation.NotEqualText)
                        {
                            var method = typeof(string).GetMethod("Equals", new[] { typeof(string) });
                            result = Expression.Not(Expression.Call(left, method, right));
                        }
                    }
                    break;

                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                    {
                        // Both sides of a comparison need the same type. If their
                        // GetNonNullableType forms still differ, the value is converted with
                        // Convert.ChangeType in the invariant culture (for an int member, the
                        // string "5" becomes 5). The constant is then cast to the member's exact
                        // type. A value that cannot be converted makes ChangeType throw.
                        if (valueType != left.Type)
                        {
                            if (valueType.GetNonNullableType() != left.Type.GetNonNullableType())
                            {
                                value = Convert.ChangeType(value, left.Type.GetNonNullableType(),
                                                           CultureInfo.InvariantCulture);
                            }

                            right = Expression.Convert(Expression.Constant(value), left.Type);
                        }

                        if (filterOperation == FilterOperation.Equal)
                        {
                            result = Expression.Equal(left, right);
                        }
                        else if (filterOperation == FilterOperation.NotEqual)
                        {
                            result = Expression.NotEqual(left, right);
                        }
                        else if (filterOperation == FilterOperation.GreaterThan)
                        {
                            result = Expression.GreaterThan(left, right);
                        }
                        else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                        {
                            result = Expression.GreaterThanOrEqual(left, right);
                        }
                        else if (filterOperation == FilterOperation.LessThan)
                        {
                            result = Expression.LessThan(left, right);
                        }
                        else if (filterOperation == FilterOperation.LessThanOrEqual)
                        {
                            result = Expression.LessThanOrEqual(left, right);
                        }
                    }
                    break;
            }

            return result;
        }

        // Args:
        //   param - parameter should be used for building expression
        //   filterExpression - input filter expression for building body of lambda
        public static Expression BuildExpressionBody(Expression param, FilterExpression filterExpression)
        {
            // Unlike the ParameterExpression overload, this one builds text nodes with their match
            // flags, supports predicate nodes, and retries leaf tests with forced conversion.
            // Recursive calls stay on this overload.
            var binaryExpression = filterExpression as FilterBinaryExpression;
            if (binaryExpression != null)
            {
                if (binaryExpression.FilterCombination == FilterCombination.Or)
                {
                    return Expression.Or(BuildExpressionBody(param, binaryExpression.LeftExpression),
                                         BuildExpressionBody(param, binaryExpression.RightExpression));
                }

                return Expression.And(BuildExpressionBody(param, binaryExpression.LeftExpression),
                                      BuildExpressionBody(param, binaryExpression.RightExpression));
            }

            var notExpression = filterExpression as FilterNotExpression;
            if (notExpression != null)
            {
                Expression result = null;
                try
                {
                    result = Expression.Not(BuildExpressionBody(param, notExpression.NotExpression));
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                return result;
            }

            // FilterTextExpression must be tested before FilterOperationExpression. It derives
            // from that class, so the later branch would also catch it and drop MatchCase and
            // MatchWholeWord.
            var textExpression = filterExpression as FilterTextExpression;
            if (textExpression != null)
            {
                Expression result = null;
                try
                {
                    // The first attempt converts the value to the member's type. Expression
                    // factories throw InvalidOperationException when no operator exists for the
                    // operands. For example, GreaterThan on a string member with the int 10 turns
                    // the value into "10", but strings have no > operator. The second attempt
                    // instead converts the member's value at run time to the value's type.
                    result = BuildOperationExpression(param, textExpression.FilterPath,
                                                textExpression.FilterOperation,
                                                textExpression.Value,
                                                textExpression.MatchCase,
                                                textExpression.MatchWholeWord, false);
                }
                catch (InvalidOperationException)
                {
                    result = BuildOperationExpression(param, textExpression.FilterPath,
                                                textExpression.FilterOperation,
                                                textExpression.Value,
                                                textExpression.MatchCase,
                                                textExpression.MatchWholeWord, true);
                }
                return result;
            }

            var operationExpression = filterExpression as FilterOperationExpression;
            if (operationExpression != null)
            {
                Expression result = null;
                try
                {
                    // Plain operation nodes are built with matchCase false, so their text
                    // operations are case-insensitive through upper-casing, and they never match
                    // whole words.
                    result = BuildOperationExpression(param, operationExpression.FilterPath,
                                                operationExpression.FilterOperation,
                                                operationExpression.Value,
                                                false, false, false);
                }
                catch (InvalidOperationException)
                {
                    result = BuildOperationExpression(param, operationExpression.FilterPath,
                                                operationExpression.FilterOperation,
                                                operationExpression.Value,
                                                false, false, true);
                }
                return result;
            }

            var predicateExpression = filterExpression as FilterPredicateExpression;
            if (predicateExpression != null)
            {
                Expression result = null;
                try
                {
                    // The delegate's target and method are called directly with param. For a
                    // static method the target is null, and no instance is passed.
                    result = Expression.Call(predicateExpression.Predicate.Target == null ? null : Expression.Constant(predicateExpression.Predicate.Target),
                                             predicateExpression.Predicate.GetMethodInfo(),
                                             param);
                }
                catch (InvalidOperationException)
                {
                    throw;
                }
                return result;
            }

            // A null or unrecognised node yields true, the same as in the other overload.
            return Expression.Constant(true, typeof(bool));
        }

        /// <summary>
        /// Like the other BuildOperationExpression, but text tests first turn the member into a
        /// non-null string, can ignore case by upper-casing both sides, and can match whole words
        /// through a regex. forceConvertion moves the conversion from the value to the member.
        /// </summary>
        static private Expression BuildOperationExpression(Expression param,
                                                           string propertyPath,
                                                           FilterOperation filterOperation,
                                                           object value,
                                                           bool matchCase,
                                                           bool matchWholeWord,
                                                           bool forceConvertion)
        {
            Expression result = Expression.Constant(false, typeof(bool));
            Expression left = param.GetPropertyPathExpression(propertyPath);
            Type valueType = value == null
                ? (left.Type.IsNullableType() || left.Type.GetTypeInfo().IsClass ? left.Type : typeof(object))
                : value.GetType();
            Expression right = Expression.Constant(value, valueType);

            // The member is boxed, passed at run time to Convert.ChangeType with the constant's
            // type and a null format provider (so the current culture applies), then cast to that
            // type. For example, a string member holding "42" compared with the int 10 becomes
            // (int)ChangeType("42", int) > 10. A member value that cannot be converted throws when
            // the filter runs, not here.
            if (forceConvertion)
            {
                left = Expression.Call(typeof(System.Convert).GetMethod("ChangeType", new[] { typeof(object), typeof(Type), typeof(IFormatProvider) })
                    , new Expression[] { Expression.Convert(left, typeof(object)), Expression.Constant(right.Type, typeof(Type)), Expression.Constant(null, typeof(IFormatProvider)) });
                left = Expression.Convert(left, right.Type);
            }

            // Looked up once per call and used only when the member is already a string.
            var stringIsNullOrEmptyMethod = typeof(string).GetMethod("IsNullOrEmpty", new[] { typeof(string) });
            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    {
                        if (!left.Type.Equals(typeof(string)))
                        {
                            var c = Expression.Call(left, typeof(object).GetMethod("ToString", new Type[] { }));
                            if (left.Type.GetTypeInfo().IsValueType)
                            { //for value-type (not-nullable) left just use left.ToString()
                                left = c;
                            }
                            else
                            {
                                //left may return "null" from left.ToString()
                                //convert it to "cannot be null" by writing condition : IF (left==null) THEM "" ELSE left.ToString()
                                left = Expression.Condition(
                                    Expression.Equal(Expression.Convert(left, typeof(object)), Expression.Constant(null)),
                                    Expression.Constant(string.Empty), c);
                            }
                        }
                        else
                        {
                            // A null string member is replaced by the empty string, so the ToUpper
                            // and string-method calls below never run on null.
                            left = Expression.Condition(Expression.Call(stringIsNullOrEmptyMethod, left),
                                Expression.Constant(string.Empty), left);
                        }

                        string newValue = value as string ?? ((value != null) ? value.ToString() : "");

                        // Case is ignored by upper-casing both the member text and the value,
                        // using the current culture. newValue is upper-cased too, so the
                        // whole-word pattern is built from the same form. When matchCase is true,
                        // right stays the constant built from the raw value.
                        if (!matchCase)
                        {
                            newValue = newValue.ToUpper();
                            right = Expression.Constant(newValue.ToUpper(), typeof(string));

                            left = Expression.Call(left, typeof(string).GetMethod("ToUpper", new Type[] { }));
                        }

                        if (filterOperation == FilterOperation.Contains
                            || filterOperation == FilterOperation.StartsWith
                            || filterOperation == FilterOperation.EndsWith)
                        {
                            // The regex is built once here, without options, and embedded as a
                            // constant; IsMatch then runs on each item's normalised member text.
                            // The pattern has no IgnoreCase, so case-insensitivity comes only from
                            // the upper-casing above.
                            if (matchWholeWord)
                            {
                                var pattern = GetPatternFromFilterOperation(filterOperation, newValue);
                                var regex = new Regex(pattern);
                                var method = (regex).GetType().GetMethod("IsMatch", new[] { typeof(string) });
                                result = Expression.Call(Expression.Constant(regex), method, left);
                            }
                            else
                            {
                                result = Expression.Call(left, typeof(string).GetMethod(filterOperation.ToString(), new[] { typeof(string) }), right);
                            }
                        }
                        else if (filterOperation == FilterOperation.EqualText)
                        {
                            // EqualText and NotEqualText compare the whole text and ignore
                            // matchWholeWord.
                            var method = typeof(string).GetMethod("Equals", new[] { typeof(string) });
                            result = Expression.Call(left, method, right);
                        }
                        else if (filterOperation == FilterOperation.NotEqualText)
                        {
                            var method = typeof(string).GetMethod("Equals", new[] { typeof(string) });
                            result = Expression.Not(Expression.Call(left, method, right));
                        }
                    }
                    break;

                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                    {
                        // Same value conversion as in the other overload. Under forceConvertion
                        // left already has the value's type, so this step is skipped.
                        if (valueType != left.Type)
                        {
                            if (valueType.GetNonNullableType() != left.Type.GetNonNullableType())
                            {
                                value = Convert.ChangeType(value, left.Type.GetNonNullableType(),
                                                           CultureInfo.InvariantCulture);
                            }

                            right = Expression.Convert(Expression.Constant(value), left.Type);
                        }

                        if (filterOperation == FilterOperation.Equal)
                        {
                            result = Expression.Equal(left, right);
                        }
                        else if (filterOperation == FilterOperation.NotEqual)
                        {
                            result = Expression.NotEqual(left, right);
                        }
                        else if (filterOperation == FilterOperation.GreaterThan)
                        {
                            result = Expression.GreaterThan(left, right);
                        }
                        else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                        {
                            result = Expression.GreaterThanOrEqual(left, right);
                        }
                        else if (filterOperation == FilterOperation.LessThan)
                        {
                            result = Expression.LessThan(left, right);
                        }
                        else if (filterOperation == FilterOperation.LessThanOrEqual)
                        {
                            result = Expression.LessThanOrEqual(left, right);
                        }
                    }
                    break;
            }

            return result;
        }

        /// <summary>
        /// Escapes the query, so regex metacharacters in it match literally. For Contains, a match
        /// must start and end where whitespace meets non-whitespace or at either end of the text:
        /// "CAT" matches "THE CAT SAT" but not "CATS". StartsWith anchors the query at the start
        /// between word boundaries, so "CAT SAT" matches and "CATS" does not. EndsWith anchors at
        /// the end and allows one more character, so "THE CAT", "THE CAT." and "THE CATS" all
        /// match. Other operations return an empty pattern.
        /// </summary>
        private static string GetPatternFromFilterOperation(FilterOperation operation, string query)
        {
            string pattern = string.Empty;
            switch (operation)
            {
                case FilterOperation.Contains:
                    pattern = string.Format(@"(?:(?<=^|\s)(?=\S)|(?<=\S|^)(?=\s)){0}(?:(?<=\S)(?=\s|$)|(?<=\s)(?=\S|$))",
                        System.Text.RegularExpressions.Regex.Escape(query));
                    break;

                case FilterOperation.StartsWith:
                    pattern = string.Format(@"^(\b{0}\b)",
                        System.Text.RegularExpressions.Regex.Escape(query));
                    break;

                case FilterOperation.EndsWith:
                    pattern = string.Format(@"(\b{0}(\b|.))$",
                        System.Text.RegularExpressions.Regex.Escape(query));
                    break;
            }
            return pattern;
        }
    }

    /// <summary>
    /// Class that represent group-expression that combine two expressions with AND or OR combination.
    /// </summary>
    internal class FilterBinaryExpression : FilterExpression
    {
        /// <summary>
        /// Stores the operands and the combination as given, without null checks;
        /// BuildExpressionBody turns a null operand into true.
        /// </summary>
        public FilterBinaryExpression(FilterCombination combination,
                                      FilterExpression leftExpression,
                                      FilterExpression rightExpression)
        {
            this.FilterCombination = combination;
            this.LeftExpression = leftExpression;
            this.RightExpression = rightExpression;
        }

        public FilterCombination FilterCombination { get; private set; }

        public FilterExpression LeftExpression { get; private set; }

        public FilterExpression RightExpression { get; private set; }

        /// <summary>
        /// Operands print through their own ToString with no parentheses, so grouping in nested
        /// trees is not visible in the text.
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0} {1} {2}", this.LeftExpression, this.FilterCombination, this.RightExpression);
        }
    }

    /// <summary>
    /// Class that represent inversion of negative expression.
    /// </summary>
    internal class FilterNotExpression : FilterExpression
    {
        /// <summary>
        /// Wraps one operand, which BuildExpressionBody negates with Expression.Not.
        /// </summary>
        public FilterNotExpression(FilterExpression expression)
        {
            this.NotExpression = expression;
        }

        public FilterExpression NotExpression { get; private set; }

        public override string ToString()
        {
            return string.Format("NOT({0})", this.NotExpression);
        }
    }

    /// <summary>
    /// Class that represent opertaion filter expression where filter path for single value is specified
    /// </summary>
    internal class FilterOperationExpression : FilterExpression
    {
        /// <summary>
        /// Gets or sets path for single value like Item.KeyA.KeyB.
        /// </summary>
        public string FilterPath { get; protected set; }

        /// <summary>
        /// Gets or sets filter operation.
        /// </summary>
        public FilterOperation FilterOperation { get; set; }

        /// <summary>
        /// Compared against the member at FilterPath. BuildOperationExpression may convert it to
        /// the member's type, and text operations use its ToString, reading null as the empty
        /// string.
        /// </summary>
        public object Value { get; set; }

        public FilterOperationExpression(string filterPath, FilterOperation filterOperation, object value)
        {
            this.FilterPath = filterPath;
            this.FilterOperation = filterOperation;
            this.Value = value;
        }

        public override string ToString()
        {
            // For example, "Name.Contains(abc)".
            return string.Format("{0}.{1}({2})", this.FilterPath, this.FilterOperation, this.Value);
        }
    }

    /// <summary>
    /// Class that represent text filter expression .
    /// </summary>
    internal class FilterTextExpression : FilterOperationExpression
    {
        /// <summary>
        /// Only the Expression overload reads these flags. A false MatchCase upper-cases both
        /// sides; a true MatchWholeWord turns Contains, StartsWith and EndsWith into a regex test.
        /// </summary>
        public bool MatchCase { get; set; }

        public bool MatchWholeWord { get; set; }

        public FilterTextExpression(string filterPath, FilterOperation filterOperation,
                                    object value, bool matchCase, bool matchWholeWord)
            : base(filterPath, filterOperation, value)
        {
            this.MatchCase = matchCase;
            this.MatchWholeWord = matchWholeWord;
        }
    }

    /// <summary>
    /// Class that represent filter expression with filter path and single value to compare.
    /// </summary>
    [Obsolete("Use FilterOperationExpression class instead.")]
    internal class FilterUnaryExpression : FilterOperationExpression
    {
        /// <summary>
        /// Adds nothing to its base class.
        /// </summary>
        public FilterUnaryExpression(string filterPath, FilterOperation filterOperation, object value)
            :base(filterPath, filterOperation, value)
        {
        }
    }

    [Obsolete("Use FilterOperationExpression class instead.")]
    internal class FilterUnaryExpression<T> : FilterUnaryExpression
    {
        /// <summary>
        /// ExpressionEx.GetPropertyPath turns the path lambda into a path string before the base
        /// constructor runs.
        /// </summary>
        public FilterUnaryExpression(Expression<Func<T, object>> filterPath, FilterOperation filterOperation, object value)
            : base(ExpressionEx.GetPropertyPath<T, object>(filterPath), filterOperation, value)
        {
        }
    }

    /// <summary>
    /// Class that represent filter expression as predicate.
    /// </summary>
    class FilterPredicateExpression : FilterExpression
    {
        /// <summary>
        /// The Expression overload of BuildExpressionBody calls this delegate directly on the
        /// parameter; the ParameterExpression overload throws for this node.
        /// </summary>
        public Func<object, bool> Predicate { get; }

        public FilterPredicateExpression(Func<object, bool> predicate)
        {
            this.Predicate = predicate;
        }
    }
}
