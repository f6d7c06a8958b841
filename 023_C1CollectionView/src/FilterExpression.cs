using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Text;
using C1.Core;

namespace C1.CollectionView
{
    /// <summary>
    /// Defines possible filter operators for filtering.
    /// </summary>
    public enum FilterOperation
    {
        /// <summary>
        /// Compare if values are equal.
        /// </summary>
        Equal,
        /// <summary>
        /// Compare if values are not equal.
        /// </summary>
        NotEqual,
        /// <summary>
        /// Compare if value of first argument is greater than value of second argument.
        /// </summary>
        GreaterThan,
        /// <summary>
        /// Compare if value of first argument is greater than or equal to value of second argument.
        /// </summary>
        GreaterThanOrEqual,
        /// <summary>
        /// Compare if value of first argument is less than value of second argument.
        /// </summary>
        LessThan,
        /// <summary>
        /// Compare if value of first argument is less than or equal to value of second argument.
        /// </summary>
        LessThanOrEqual,
        /// <summary>
        /// Compare if value in first string argument is equal to value of second argument.
        /// </summary>
        EqualText,
        /// <summary>
        /// Compare if value in first string argument is not equal to value of second argument.
        /// </summary>
        NotEqualText,
        /// <summary>
        /// Compare if first argument contains second argument.
        /// </summary>
        Contains,
        /// <summary>
        /// Compare if first argument starts with second argument.
        /// </summary>
        StartsWith,
        /// <summary>
        /// Compare if first argument ends with second argument.
        /// </summary>
        EndsWith,        
        /// <summary>
        /// Compare if values are equal to one of the values passed.
        /// </summary>
        IsOneOf,
    }

    /// <summary>
    /// Defines possible filter combinations for filtering.
    /// </summary>
    public enum FilterCombination
    {
        /// <summary>
        /// And Boolean operator
        /// </summary>
        And,
        /// <summary>
        ///  Or Boolean operator
        /// </summary>
        Or,
    }

    /// <summary>
    /// Represents abstract filter expression.
    /// </summary>
    public abstract class FilterExpression
    {
        /// <summary>
        /// Combines given set of <see cref="FilterExpression"/> using provided operator.
        /// </summary>
        /// <param name="combination">Boolean operator that identifies how filter expressions will be combined.</param>
        /// <param name="expressions">The filter expressions collection.</param>
        /// <returns>Combined filter expression.</returns>
        public static FilterExpression Combine(FilterCombination combination, params FilterExpression[] expressions)
        {
            // Walking the array backwards nests the tree to the right: A, B, C become A op (B op
            // C). An empty array returns null, which means no filter.
            FilterExpression result = null;
            foreach (var expr in expressions.Reverse())
            {
                if (result == null)
                    result = expr;
                else
                    result = new FilterBinaryExpression(combination, expr, result);
            }
            return result;
        }

        /// <summary>
        /// Translates given query string to a <see cref="FilterExpression"/> that can be used in collections filtering.
        /// </summary>
        /// <param name="query">The query string.</param>
        /// <param name="fields">Collection of fields over which the query will be evaluated.</param>
        /// <param name="treatSpacesAsAndOperator">True if characters as spaces should be treated as AND operator between search terms.</param>
        /// <param name="matchCase">True if result must match case of the query terms.</param>
        /// <param name="matchWholeWord">True if each term must match whole word of the query terms.</param>
        /// <returns>Filter expression.</returns>
        public static FilterExpression FromString(string query, IEnumerable<string> fields, bool treatSpacesAsAndOperator = true, bool matchCase = false, bool matchWholeWord = false)
        {
            query = query ?? "";
            // With splitting on, runs of spaces add no empty terms, so a blank query has no terms
            // and yields a null filter. With splitting off, the whole query, spaces included, is
            // one term.
            string[] terms = treatSpacesAsAndOperator ? query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { query };
            FilterExpression result = null;
            foreach (var term in terms)
            {
                var expressions = new List<FilterExpression>();
                foreach (var field in fields)
                {
                    // A field whose expression cannot be built is skipped, so a term only needs to
                    // match in the other fields.
                    try
                    {
                        expressions.Add(new FilterTextExpression(field, FilterOperation.Contains, term, matchCase, matchWholeWord));
                    }
                    catch { }
                }
                // Each term may match in any field, and all terms must match. With no usable
                // fields the OR is null, and the AND then holds a null side.
                var fe = Combine(FilterCombination.Or, expressions.ToArray());
                if (result == null)
                    result = fe;
                else
                    result = new FilterBinaryExpression(FilterCombination.And, result, fe);
            }
            return result;
        }



        /// <summary>
        /// Returns a value that indicates whether the current <see cref="FilterExpression"/> instance can be converted to SQL <see cref="FilterExpression"/> instance.
        /// </summary>
        /// <returns>true if the filter expression can be converted to SQL filter expression; otherwise, false.</returns>
        public bool CanConvertToSQLFilterExpression()
        {
            return CanConvertToSQLFilterExpression(this);
        }
        /// <summary>
        /// Only binary and operation nodes are accepted; a NOT or predicate node, or a null, gives
        /// false even though BuildExpressionBody does handle NOT.
        /// </summary>
        private static bool CanConvertToSQLFilterExpression(FilterExpression filterExpression)
        {
            var bfe = filterExpression as FilterBinaryExpression;
            if (bfe != null)
            {
                return CanConvertToSQLFilterExpression(bfe.LeftExpression) && CanConvertToSQLFilterExpression(bfe.RightExpression);
            }

            var ufe = filterExpression as FilterOperationExpression;
            if (ufe != null)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Translates the <see cref="FilterExpression"/> to a <see cref="Expression{TDelegate}"/> instance that can be used in SQL queries.
        /// </summary>
        /// <typeparam name="T">Type of object in SQL table.</typeparam>
        /// <returns>Expression of Func of T bool types.</returns>
        public Expression<Func<T, bool>> GetSQLFilterExpression<T>()
        {
            var param = Expression.Parameter(typeof(T), "dataItem");
            var expressionBody = BuildExpressionBody(param, this);
            return Expression.Lambda<Func<T, bool>>(expressionBody, param);
        }

        private static Expression BuildExpressionBody(ParameterExpression param, FilterExpression filterExpression)
        {
            var bfe = filterExpression as FilterBinaryExpression;
            if (bfe != null)
            {
                // Expression.Or and Expression.And are the non-short-circuit forms; on bool
                // operands they give the same result, and a query provider receives the logical
                // operator.
                if (bfe.FilterCombination == FilterCombination.Or)
                {
                    return Expression.Or(BuildExpressionBody(param, bfe.LeftExpression), BuildExpressionBody(param, bfe.RightExpression));
                }
                else
                {
                    return Expression.And(BuildExpressionBody(param, bfe.LeftExpression), BuildExpressionBody(param, bfe.RightExpression));
                }
            }

            var nfe = filterExpression as FilterNotExpression;
            if (nfe != null)
            {
                return Expression.Not(BuildExpressionBody(param, nfe.NotExpression));
            }

            // Text nodes are tested before plain operation nodes because FilterTextExpression
            // derives from FilterOperationExpression and would otherwise lose MatchCase.
            // MatchWholeWord is not used when building the expression.
            var te = filterExpression as FilterTextExpression;
            if (te != null)
            {
                return BuildOperationExpression(param, te.FilterPath, te.FilterOperation, te.Value, te.MatchCase);
            }            

            var ufe = filterExpression as FilterOperationExpression;
            if (ufe != null)
            {
                return BuildOperationExpression(param, ufe.FilterPath, ufe.FilterOperation, ufe.Value, false);
            }

            var pfe = filterExpression as FilterPredicateExpression;
            if (pfe != null)
            {
                throw new NotSupportedException("FilterPredicateExpression can not be used in SQL queries.");
            }

            // An unknown node, including null, becomes a constant true that lets every item
            // through.
            return Expression.Constant(true);
        }

        private static Expression BuildOperationExpression(ParameterExpression param, string propertyPath, FilterOperation filterOperation, object value, bool matchCase)
        {

            Expression result = Expression.Constant(false);
            var propertyAccess = param.GetPropertyPathExpression(propertyPath);
            //Evaluate type of target object.
            var valueType = value == null
                ? propertyAccess.Type.IsNullableType() || propertyAccess.Type.GetTypeInfo().IsClass ? propertyAccess.Type : typeof(object)
                : value.GetType();

            Expression constantExpression = Expression.Constant(value, valueType);
           
            switch (filterOperation)
            {
                case FilterOperation.EqualText:
                case FilterOperation.NotEqualText:
                case FilterOperation.Contains:
                case FilterOperation.StartsWith:
                case FilterOperation.EndsWith:
                    {
                        //Convert expressions in string if it is not.
                        if (!propertyAccess.Type.Equals(typeof(String)))
                        {
                            // Calls object.ToString, so the text form of dates and numbers depends
                            // on the value's own formatting.
                            var tempcheckNullExpression = Expression.Call(propertyAccess, typeof(Object).GetMethod("ToString",new Type[]{}));
                            if (propertyAccess.Type.GetTypeInfo().IsValueType)
                            {
                                propertyAccess = tempcheckNullExpression;
                            }
                            else
                            {
                                // Reference-typed properties that are null turn into an empty
                                // string instead of throwing when ToString is called.
                                propertyAccess = Expression.Condition(
                                    Expression.Equal(Expression.Convert(propertyAccess, typeof(object)), Expression.Constant(null)),
                                    Expression.Constant(String.Empty),
                                    tempcheckNullExpression);
                            }
                        }

                        var stringValue = value == null ? "" : value as string ?? value.ToString();

                        if (!matchCase)
                        {
                            // Both sides are lowered, so "ABC" matches "abc". The constant uses
                            // the current culture, while the property side runs wherever the query
                            // runs.
                            stringValue = stringValue.ToLower();
                            propertyAccess = Expression.Call(propertyAccess, typeof(String).GetMethod("ToLower", new Type[] { }));
                        }

                        constantExpression = Expression.Constant(stringValue, typeof(String));

                        if (filterOperation == FilterOperation.Contains || filterOperation == FilterOperation.StartsWith || filterOperation == FilterOperation.EndsWith)
                        {
                            // The enum member names Contains, StartsWith and EndsWith are used as
                            // the names of the matching string methods, so renaming them breaks
                            // this lookup.
                            result = Expression.Call(propertyAccess, typeof(String).GetMethod(filterOperation.ToString(), new[] { typeof(String) }), constantExpression);
                        }
                        else if (filterOperation == FilterOperation.EqualText)
                        {
                            var methodInfo = typeof(String).GetMethod("Equals", new[] { typeof(String) });
                            result = Expression.Call(propertyAccess, methodInfo, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.NotEqualText)
                        {
                            var methodInfo = typeof(String).GetMethod("Equals", new[] { typeof(String) });
                            result = Expression.Not(Expression.Call(propertyAccess, methodInfo, constantExpression));
                        }
                        break;
                    }

                case FilterOperation.Equal:
                case FilterOperation.NotEqual:
                case FilterOperation.GreaterThan:
                case FilterOperation.GreaterThanOrEqual:
                case FilterOperation.LessThan:
                case FilterOperation.LessThanOrEqual:
                    {
                        if (valueType != propertyAccess.Type)
                        {
                            // Values of another type are converted with the invariant culture, so
                            // "3.5" becomes 3.5 on a double property. Failed conversions throw;
                            // this case has no catch.
                            if (valueType.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                                value = Convert.ChangeType(value, propertyAccess.Type.GetNonNullableType(), CultureInfo.InvariantCulture);
                            // The converted value is cast to the property's exact type, including
                            // Nullable<T>, so the comparison operands have matching types.
                            constantExpression = Expression.Convert(Expression.Constant(value), propertyAccess.Type);
                        }
                        if (filterOperation == FilterOperation.Equal)
                        {
                            result = Expression.Equal(propertyAccess, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.NotEqual)
                        {
                            result = Expression.NotEqual(propertyAccess, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.GreaterThan)
                        {
                            result = Expression.GreaterThan(propertyAccess, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.GreaterThanOrEqual)
                        {
                            result = Expression.GreaterThanOrEqual(propertyAccess, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.LessThan)
                        {
                            result = Expression.LessThan(propertyAccess, constantExpression);
                        }
                        else if (filterOperation == FilterOperation.LessThanOrEqual)
                        {
                            result = Expression.LessThanOrEqual(propertyAccess, constantExpression);
                        }
                        break;
                    }
                case FilterOperation.IsOneOf:
                    {
                        // The value must be enumerable. Items that cannot be converted are kept as
                        // they are, and such items will fail to match, without throwing.
                        var valuesList = ((IEnumerable)value).Cast<object>().Select(i =>
                        {
                            if (i != null)
                            {
                                Type t = i.GetType();
                                try
                                {
                                    if (t.GetNonNullableType() != propertyAccess.Type.GetNonNullableType())
                                        i = Convert.ChangeType(i, propertyAccess.Type.GetNonNullableType(), CultureInfo.InvariantCulture);
                                }
                                catch { }
                            }
                            return i;
                        }).ToArray();
                        // The lookup depends on a public static IsOneOf(object[], object) existing
                        // on C1CollectionViewEx. Boxing the property to object is needed to fit
                        // the object parameter.
                        var methodInfo = typeof(C1CollectionViewEx).GetMethod("IsOneOf", new[] { typeof(object[]), typeof(object) });
                        if (propertyAccess.Type != typeof(object))
                            propertyAccess = Expression.Convert(propertyAccess, typeof(object));
                        result = Expression.Call(methodInfo, Expression.Constant(valuesList), propertyAccess);
                        break;
                    }
            }

            // If the operation matches no case, the result stays at the constant false and no item
            // passes.
            return result;
        }
    }

    /// <summary>
    /// Represents a filter expression that is combination of two other expressions using boolean operation.
    /// </summary>
    public class FilterBinaryExpression : FilterExpression
    {
        /// <summary>
        /// Initializes a new instance of FilterBinaryExpression class.
        /// </summary>
        /// <param name="combination">Combination filter if the filter consists of two expressions.</param>
        /// <param name="leftExpression">The left expression instance.</param>
        /// <param name="rightExpression">The right expression instance.</param>
        public FilterBinaryExpression(FilterCombination combination, FilterExpression leftExpression, FilterExpression rightExpression)
        {
            this.FilterCombination = combination;
            LeftExpression = leftExpression;
            RightExpression = rightExpression;
        }
        /// <summary>
        /// Gets or sets the combination filter in two expressions.
        /// </summary>
        public FilterCombination FilterCombination { get; private set; }
        /// <summary>
        /// Gets the left side of the expression.
        /// </summary>
        public FilterExpression LeftExpression { get; private set; }
        /// <summary>
        /// Gets the right side of the expression.
        /// </summary>
        public FilterExpression RightExpression { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // The text form is for display only and is not parsed back.
            return string.Format("{0} {1} {2}", LeftExpression, this.FilterCombination, RightExpression);
        }
    }

    /// <summary>
    /// Represents a filter expression that is a negation of other filter expression.
    /// </summary>
    public class FilterNotExpression : FilterExpression
    {
        /// <summary>
        /// Initializes a new instance of FilterNotExpression class.
        /// </summary>
        /// <param name="expression">The underlying filter expression instance.</param>
        public FilterNotExpression(FilterExpression expression)
        {
            NotExpression = expression;
        }
        /// <summary>
        /// Gets the underlying filter expression over which current expression is a negation.
        /// </summary>
        public FilterExpression NotExpression { get; private set; }

        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            return string.Format("NOT({0})", NotExpression);
        }
    }

    /// <summary>
    /// Represents filter expression for unary comparison operations.
    /// </summary>
    public class FilterOperationExpression : FilterExpression
    {
        /// <summary>
        /// Gets path of the property to filter on.
        /// </summary>
        public string FilterPath { get; protected set; }
        /// <summary>
        /// Gets or sets the <see cref="C1.CollectionView.FilterOperation"/> instance.
        /// </summary>
        public FilterOperation FilterOperation { get; set; }
        /// <summary>
        /// Gets or sets the expected filter result value.
        /// </summary>
        public object Value { get; set; }

        /// <summary>
        /// Initializes a new instance of FilterExpression class.
        /// </summary>
        /// <param name="filterPath">The filter path.</param>
        /// <param name="filterOperation">The filter operation performed.</param>
        /// <param name="value">The filter value.</param>
        public FilterOperationExpression(string filterPath, FilterOperation filterOperation, object value)
        {
            FilterPath = filterPath;
            this.FilterOperation = filterOperation;
            Value = value;
        }


        /// <summary>
        /// Returns a string that represents the current object.
        /// </summary>
        /// <returns>A string that represents the current object.</returns>
        public override string ToString()
        {
            // Shown as path.Operation(value), for example Name.Contains(abc).
            return string.Format("{0}.{1}({2})", FilterPath, this.FilterOperation, Value);
        }
    }

    /// <summary>
    /// Represents a filter expression for unary string comparison operations.
    /// </summary>
    public class FilterTextExpression : FilterOperationExpression
    {
        /// <summary>
        /// Gets and sets whether this case sensitive.
        /// </summary>
        public bool MatchCase { get; set; }
        /// <summary>
        /// Gets and sets whether this end by word.
        /// </summary>
        public bool MatchWholeWord { get; set; }

        /// <summary>
        /// Initializes a new instance of FilterTextExpression class.
        /// </summary>
        /// <param name="filterPath">The filter path.</param>
        /// <param name="filterOperation">The filter operation performed.</param>
        /// <param name="value">The filter value.</param>
        /// <param name="matchCase">Whether this case sensitive.</param>
        /// <param name="matchWholeWord">Whether this end by word.</param>
        public FilterTextExpression(string filterPath, FilterOperation filterOperation, object value, bool matchCase, bool matchWholeWord)
            : base(filterPath, filterOperation, value)
        {
            // MatchWholeWord is stored here, but the query expression built from this node does
            // not use it.
            MatchCase = matchCase;
            MatchWholeWord = matchWholeWord;
        }
    }

    /// <summary>
    /// Represents filter expression for unary comparison operations
    /// </summary>
    [Obsolete("Use FilterOperationExpression class instead.")]
    public class FilterUnaryExpression : FilterOperationExpression
    {
        /// <summary>
        /// Initializes a new instance of FilterUnaryExpression class.
        /// </summary>
        /// <param name="filterPath">The filter path.</param>
        /// <param name="filterOperation">The filter operation performed.</param>
        /// <param name="value">The filter value.</param>
        public FilterUnaryExpression(string filterPath, FilterOperation filterOperation, object value) : base(filterPath, filterOperation, value) { }
    }

    /// <summary>
    /// Represents filter expression for unary comparison operations
    /// </summary>
    [Obsolete("Use FilterOperationExpression class instead.")]
    public class FilterUnaryExpression<T> : FilterUnaryExpression
    {
        /// <summary>
        /// Initializes a new instance of FilterUnaryExpression class.
        /// </summary>
        /// <param name="filterPath">The filter path or the name of property.</param>
        /// <param name="filterOperation">The filter operation performed.</param>
        /// <param name="value">The filter value.</param>
        public FilterUnaryExpression(Expression<Func<T, object>> filterPath, FilterOperation filterOperation, object value)
            : base(filterPath.GetPropertyPath(), filterOperation, value) { }
    }

    /// <summary>
    /// Represents a filter expression that consists of filter predicate function.
    /// </summary>
    public class FilterPredicateExpression : FilterExpression
    {
        /// <summary>
        /// Initializes a new instance of FilterPredicateExpression class.
        /// </summary>
        /// <param name="predicate">The filter predicate function.</param>
        public FilterPredicateExpression(Func<object, bool> predicate)
        {
            // A predicate filter can run only in memory; building a query expression from it
            // throws NotSupportedException.
            Predicate = predicate;
        }

        /// <summary>
        /// Gets predicate function that will filter elements of collection.
        /// </summary>
        public Func<object, bool> Predicate { get; }
    }
}
