/*
 * Declares the client resource bundles for the financial chart: All brings in the FinancialChart
 * scripts and styles, and FinancialChart lists five embedded scripts and derives from the shared
 * Chart definition.
 */
namespace C1.Web.Mvc.Finance.WebResources
{
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal abstract class Definitions
    {
        /// <summary>
        /// FinancialChart here resolves to the nested class below, because the nearer nested name
        /// wins C# lookup.
        /// </summary>
        [C1.Web.Mvc.WebResources.Scripts(typeof(FinancialChart))]
        [C1.Web.Mvc.WebResources.Styles(typeof(FinancialChart))]
        public abstract class All
        {
        }

        [C1.Web.Mvc.WebResources.Scripts(
            FinanceWebResourcesHelper.WijmoJs + "wijmo.chart.finance",
            FinanceWebResourcesHelper.WijmoJs + "wijmo.chart.finance.analytics",
            FinanceWebResourcesHelper.Shared + "Chart.Finance",
            FinanceWebResourcesHelper.Mvc + "Chart.Finance",
            FinanceWebResourcesHelper.Mvc + "Cast.Finance")]
        public abstract class FinancialChart : C1.Web.Mvc.WebResources.Definitions.Chart
        {
        }
    }
}
