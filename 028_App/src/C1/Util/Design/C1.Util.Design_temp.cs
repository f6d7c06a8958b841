/*
 * Declares internal ordinal enums plus a name-keyed lookup, IComparerLocator, that hands out
 * IValueComparer objects for equality checks.
 */
namespace C1.Util.Design
{
    internal enum ExpressionKind
    {
        First, Second, Third, Fourth
    }

    internal interface IValueComparer 
    {
        bool AreEqual(object x, object y);
    }

    internal interface IComparerLocator
    {
        IValueComparer GetComparer(string name);
    }

    internal enum SortOrder
    {
        First, Second, Third
    }
}
