using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Base class of the extra chart series.
    /// </summary>
    /// <typeparam name="T">Type of the data item.</typeparam>
    public abstract class ExtraSeriesTagHelper<T, TControl> : ChartSeriesBaseTagHelper<T, TControl>
        where TControl : ExtraSeries<T>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Reflection looks for a parent member named ExtraSeriess. ErrorBarTagHelper overrides
        /// this with Series.
        /// </summary>
        private string _collectionName = "ExtraSeriess";
    }
}
