using Microsoft.AspNetCore.Razor.TagHelpers;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Defines the default <see cref="DataLabel"/> applied to all data series associated with the chart. 
    /// </summary>
    /// <remarks>
    /// Data labels are displayed as different positions based on the 
    /// <see cref="DorviRo.ChartType"/>.
    /// <para>
    /// In other chart types, the labels display near each data point. 
    /// Column, Bar, Scatter, Bubble and Pie chart types allow for text to be positioned within a 
    /// specified area before or after the data item. Other chart types support other 
    /// locations. For example, Line and Area charts support either above or below 
    /// placement.
    /// </para>
    /// <para>
    /// If the DataLabel's default location for that ChartType is not large enough 
    /// to display the label, the location is automatically adjusted so that the 
    /// data label can be seen.
    /// </para>
    /// </remarks>
    [HtmlTargetElement("c1-flex-chart-datalabel")]
    public class DataLabelTagHelper : DataLabelBaseTagHelper<DataLabel>
    {
        /// <summary>
        /// Gets the name of the corresponding collection member in parent object via Reflection.
        /// It's used to instantiate the corresponding ComponentTagHelper via reflection.
        /// </summary>
        protected override string CollectionName => _collectionName;
        /// <summary>
        /// Must equal the name of the parent member found by reflection. It replaces the
        /// DataLabelBases name of the base helper.
        /// </summary>
        private string _collectionName = "DataLabels";

        /// <summary>
        /// Gets or sets position of the data labels for each series.
        /// </summary>
        public LabelPosition Position
        {
            // LabelPosition.None is the fallback when no position attribute is given.
            // ConnectingLine from the base helper has no effect when this is Center.
            get { return this.InnerHelper.GetPropertyValue<LabelPosition>(@"Position", LabelPosition.None); }
            set { this.InnerHelper.SetPropertyValue(@"Position", value); }
        }
    }
}
