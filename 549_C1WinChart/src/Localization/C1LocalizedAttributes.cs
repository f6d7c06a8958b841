// The chart's description and category attributes, bound to its Strings resources with the given text as the
// fallback; written from their callers (C1Description("key", "text"), C1Category("name")). The C1.Win.Chart pair is
// what the chart's files find first (before C1.Win's internal attributes of 266_C1); the Localization pair serves the
// qualified uses (Localization.C1Description).
namespace C1.Win.Chart
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Localization.Strings), key, description)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Localization.Strings), categoryName)
        {
        }
    }
}

namespace C1.Win.Chart.Localization
{
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1DescriptionAttribute : C1.Win.Localization.C1DescriptionAttribute
    {
        public C1DescriptionAttribute(string key, string description)
            : base(typeof(Strings), key, description)
        {
        }
    }

    [System.AttributeUsage(System.AttributeTargets.All)]
    internal class C1CategoryAttribute : C1.Win.Localization.C1CategoryAttribute
    {
        public C1CategoryAttribute(string categoryName)
            : base(typeof(Strings), categoryName)
        {
        }
    }
}
