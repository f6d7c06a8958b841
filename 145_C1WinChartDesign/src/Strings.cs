using System.Reflection;

namespace C1.Win.Chart
{
    // Written from its callers (TreeMapDesigner here; 483's FinancialChartDesigner reads it as Chart.Strings): the
    // designers' about-verb text, looked up as the chart's other strings are.
    internal static class Strings
    {
        public static string AboutChartVerb
        {
            get { return C1.Win.Localization.StringsManager.GetString(MethodBase.GetCurrentMethod(), "About {0}..."); }
        }
    }
}
