/*
 * Declares the comparison operators a filter can apply to a value, and the two ways separate
 * filters are joined.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using Windows.Foundation;
using Windows.UI.Xaml.Interop;

namespace C1.Xaml
{
    #region enums
    internal enum FilterOperation
    {
        // binary operators
        Equal, NotEqual, GreaterThan, GreaterThanOrEqual, LessThan, LessThanOrEqual,
        EqualText, NotEqualText,
        // string
        Contains, StartsWith, EndsWith,
        // partitive
        IsOneOf
    }
    /// <summary>
    /// And requires both joined filters to match; Or requires either.
    /// </summary>
    internal enum FilterCombination
    {
        // combination of filters
        And, Or
    }
    #endregion
}
