/*
 * Design-time comparison contracts: a provider returns an IValueComparer by name, which gives a
 * bool for any two objects, alongside two int-backed enums.
 */
namespace C1.Util.Design {
    internal interface IValueComparer {
        bool Compare(object first, object second);
    }

    internal interface IComparerProvider {
        IValueComparer GetComparer(string name);
    }

    internal enum ItemKind : int {
        Primary = 0,
        Secondary = 1,
        Tertiary = 2,
        Quaternary = 3,
    }

    internal enum ComparisonMode : int {
        Default = 0,
        Ascending = 1,
        Descending = 2,
    }
}
