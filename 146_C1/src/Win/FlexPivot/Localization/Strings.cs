// Written from its callers (the panel and print document designers): the designer texts of C1.Win.FlexPivot,
// in English.
namespace C1.Win.FlexPivot.Localization
{
    internal static class Strings
    {
        internal static class Design
        {
            // {0}: the component's type name
            public static string About { get { return "About {0}"; } }
            public static string GridOptions { get { return "Grid Options"; } }
            public static string ShowTotalsRows { get { return "Show Row Totals"; } }
            public static string ShowTotalsColumns { get { return "Show Column Totals"; } }
            public static string ShowZeros { get { return "Show Zeros"; } }
            public static string TotalsBeforeData { get { return "Totals Before Data"; } }
            public static string DataSource { get { return "Data Source"; } }
        }
    }
}
