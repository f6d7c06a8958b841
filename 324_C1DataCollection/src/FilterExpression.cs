// Written for the build from its callers (C1FilterDataCollection, ScopedFilterExpressionEx,
// IDataCollectionEx and 250's binding-list classes), after the older twin in
// 023_C1CollectionView/src/FilterExpression.cs: the filter expression tree the data collections
// filter by, and the sort and group descriptions. In this version an And/Or node holds any number of
// operands (FilterNaryExpression) and predicates also receive the item's index.
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.DataCollection
{
    /// <summary>
    /// Filter operations. Greater, GreatorEqual, Less, LessEqual and In are the names the binding-list
    /// filter parser gives the same operations; the String* operations are the text comparisons a
    /// binding list's filter string expresses.
    /// </summary>
    public enum FilterOperation
    {
        Equal,
        NotEqual,
        GreaterThan,
        GreaterThanOrEqual,
        LessThan,
        LessThanOrEqual,
        EqualText,
        NotEqualText,
        Contains,
        StartsWith,
        EndsWith,
        IsOneOf,
        Greater = GreaterThan,
        GreatorEqual = GreaterThanOrEqual,
        Less = LessThan,
        LessEqual = LessThanOrEqual,
        In = IsOneOf,
        StringEqual = IsOneOf + 1,
        StringNotEqual,
        StringContains,
        StringStartsWith,
        StringEndsWith,
    }

    public enum FilterCombination
    {
        And,
        Or,
    }

    /// <summary>
    /// Base class of the filter expressions.
    /// </summary>
    public abstract class FilterExpression
    {
        /// <summary>
        /// Combines the given expressions with the given operator; null operands are skipped, so one
        /// operand is returned as it is and none gives null (no filter).
        /// </summary>
        public static FilterExpression Combine(FilterCombination combination, params FilterExpression[] expressions)
        {
            var operands = expressions.Where(e => e != null).ToList();
            if (operands.Count == 0)
                return null;
            if (operands.Count == 1)
                return operands[0];
            return new FilterNaryExpression(combination, operands);
        }

        /// <summary>
        /// Translates a query to a filter: each term must be contained in one of the fields.
        /// </summary>
        public static FilterExpression FromString(string query, IEnumerable<string> fields, bool treatSpacesAsAndOperator = true, bool matchCase = false, bool matchWholeWord = false)
        {
            query = query ?? "";
            string[] terms = treatSpacesAsAndOperator ? query.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries) : new string[] { query };
            var termExpressions = terms.Select(term => Combine(FilterCombination.Or,
                fields.Select(field => (FilterExpression)new FilterTextExpression(field, FilterOperation.Contains, term, matchCase, matchWholeWord)).ToArray()));
            return Combine(FilterCombination.And, termExpressions.ToArray());
        }
    }

    /// <summary>
    /// Combines any number of expressions with And or Or.
    /// </summary>
    public class FilterNaryExpression : FilterExpression
    {
        public FilterNaryExpression(FilterCombination combination, IEnumerable<FilterExpression> expressions)
        {
            FilterCombination = combination;
            Expressions = expressions.ToList();
        }

        public FilterCombination FilterCombination { get; private set; }

        public IReadOnlyList<FilterExpression> Expressions { get; private set; }

        public override string ToString()
        {
            return "(" + string.Join(" " + FilterCombination + " ", Expressions) + ")";
        }
    }

    /// <summary>
    /// Combines two expressions with And or Or.
    /// </summary>
    public class FilterBinaryExpression : FilterNaryExpression
    {
        public FilterBinaryExpression(FilterCombination combination, FilterExpression leftExpression, FilterExpression rightExpression)
            : base(combination, new[] { leftExpression, rightExpression })
        {
        }

        public FilterExpression LeftExpression => Expressions[0];

        public FilterExpression RightExpression => Expressions[1];
    }

    /// <summary>
    /// Negates an expression.
    /// </summary>
    public class FilterNotExpression : FilterExpression
    {
        public FilterNotExpression(FilterExpression expression)
        {
            NotExpression = expression;
        }

        public FilterExpression NotExpression { get; private set; }

        public override string ToString()
        {
            return $"Not({NotExpression})";
        }
    }

    /// <summary>
    /// Compares the value at a property path with a value.
    /// </summary>
    public class FilterOperationExpression : FilterExpression
    {
        public FilterOperationExpression(string filterPath, FilterOperation filterOperation, object value)
        {
            FilterPath = filterPath;
            FilterOperation = filterOperation;
            Value = value;
        }

        public string FilterPath { get; protected set; }

        public FilterOperation FilterOperation { get; set; }

        public object Value { get; set; }

        public override string ToString()
        {
            return $"{FilterPath} {FilterOperation} {Value}";
        }
    }

    /// <summary>
    /// Compares the text at a property path with a text, with or without case and whole words.
    /// </summary>
    public class FilterTextExpression : FilterOperationExpression
    {
        public FilterTextExpression(string filterPath, FilterOperation filterOperation, object value, bool matchCase, bool matchWholeWord)
            : base(filterPath, filterOperation, value)
        {
            MatchCase = matchCase;
            MatchWholeWord = matchWholeWord;
        }

        public bool MatchCase { get; set; }

        public bool MatchWholeWord { get; set; }
    }

    /// <summary>
    /// Filters by a predicate over the item and its index.
    /// </summary>
    public class FilterPredicateExpression : FilterExpression
    {
        public FilterPredicateExpression(Func<object, bool> predicate)
            : this((item, index) => predicate(item))
        {
        }

        public FilterPredicateExpression(Func<object, int, bool> predicate)
        {
            Predicate = predicate;
        }

        public Func<object, int, bool> Predicate { get; }
    }

    /// <summary>
    /// Describes a sort level: a property path and a direction.
    /// </summary>
    public class SortDescription
    {
        public SortDescription(string sortPath)
            : this(sortPath, SortDirection.Ascending)
        {
        }

        public SortDescription(string sortPath, SortDirection direction)
        {
            SortPath = sortPath;
            Direction = direction;
        }

        public string SortPath { get; private set; }

        public SortDirection Direction { get; private set; }
    }

    /// <summary>
    /// Describes a group level: a property path.
    /// </summary>
    public class GroupDescription
    {
        public GroupDescription(string groupPath)
        {
            GroupPath = groupPath;
        }

        public string GroupPath { get; private set; }
    }
}
