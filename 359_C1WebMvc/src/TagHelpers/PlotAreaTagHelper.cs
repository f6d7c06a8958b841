using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Tag helper for the <see cref="PlotArea" /> class.
    /// </summary>
    [HtmlTargetElement("c1-plot-area")]
    public class PlotAreaTagHelper : SettingTagHelper<PlotArea>
    {
        private string _collectionName = "PlotAreas";
        /// <summary>
        /// Gets the name of collection property.
        /// </summary>
        protected override string CollectionName => _collectionName;

        /// <summary>
        /// Gets or sets the index of the column where this <see cref="PlotArea" /> is rendered. The first column index is zero.<br />The column cannot exceed the existing number of columns in the chart.
        /// </summary>
        /// <value>
        /// The index of the column containing this <see cref="PlotArea" />. The first column index is zero.
        /// </value>
        public int Column
        {
            // Reads as 0 when the attribute is absent, so a plot area with no column or row set
            // lands in the first cell.
            get { return InnerHelper.GetPropertyValue<int>("Column", 0); }
            set { InnerHelper.SetPropertyValue("Column", value); }
        }
        /// <summary>
        /// Gets or sets the index of the row where this <see cref="PlotArea" /> is rendered. The first row index is zero.<br />The row cannot exceed the existing number of rows in the chart.
        /// </summary>
        /// <value>
        /// The index of the row containing this <see cref="PlotArea" />. The first row index is zero.
        /// </value>
        public int Row
        {
            get { return InnerHelper.GetPropertyValue<int>("Row", 0); }
            set { InnerHelper.SetPropertyValue("Row", value); }
        }
        /// <summary>
        /// Gets or sets the width. Specify this value as a number or a star (weighting) proportion.
        /// </summary>
        /// <value>
        /// The width as a number or a star (weighting) proportion.
        /// </value>
        /// <remarks>
        /// You should specify the <see cref="P:C1.Web.Mvc.TagHelpers.PlotAreaTagHelper.Width" /> and <see cref="P:C1.Web.Mvc.TagHelpers.PlotAreaTagHelper.Height" /> attributes if you are using multiple plot areas in the chart.<br />Use the star proportion notation to specify the width and height of the each plot
        ///                             area. This is a proportional value meaning width="3*" and width="6*" would result in two plot areas with a 1/3 and 2/3 share of the available space
        ///                             respectively.
        /// </remarks>
        public string Width
        {
            // Kept as a string so it can hold a plain number or a star weight; for example
            // width="3*" and width="6*" give shares of 3/9 and 6/9. A null value means no width
            // was given.
            get { return InnerHelper.GetPropertyValue<string>("Width", null); }
            set { InnerHelper.SetPropertyValue("Width", value); }
        }
        /// <summary>
        /// Gets or sets the height. Specify this value as a number or a star (weighting) proportion.
        /// </summary>
        /// <value>
        /// The height as a number or a star (weighting) proportion.
        /// </value>
        /// <remarks>
        /// You should specify the <see cref="P:C1.Web.Mvc.TagHelpers.PlotAreaTagHelper.Width" /> and <see cref="P:C1.Web.Mvc.TagHelpers.PlotAreaTagHelper.Height" /> attributes if you are using multiple plot areas in the chart.<br />Use the star proportion notation to specify the width and height of the each plot
        ///                             area. This is a proportional value meaning width="3*" and width="6*" would result in two plot areas with a 1/3 and 2/3 share of the available space
        ///                             respectively.
        /// </remarks>
        public string Height
        {
            // Same notation as Width; with several plot areas, give both Width and Height to each
            // of them.
            get { return InnerHelper.GetPropertyValue<string>("Height", null); }
            set { InnerHelper.SetPropertyValue("Height", value); }
        }
        /// <summary>
        /// Gets or sets the style of the plot area.
        /// </summary>
        /// <value>
        /// The SVG style for the plot area.
        /// </value>
        public SVGStyle Style
        {
            // Null until a style is given, in which case no SVG style is set from this tag.
            get { return InnerHelper.GetPropertyValue<SVGStyle>("Style", null); }
            set { InnerHelper.SetPropertyValue("Style", value); }
        }
        /// <summary>
        /// Gets or sets the plot area name. This is used as a binding source for the axes.
        /// </summary>
        /// <value>
        /// The name of the plot area, as a string.
        /// </value>
        /// <remarks>
        /// <para>You can use the <see cref="P:C1.Web.Mvc.TagHelpers.PlotAreaTagHelper.Name" /> property to bind axes to different plot areas.</para>
        /// </remarks>
        public string Name
        {
            // Axes refer to this name to bind to the plot area, so renaming it here breaks any
            // axis that uses the old name.
            get { return InnerHelper.GetPropertyValue<string>("Name", null); }
            set { InnerHelper.SetPropertyValue("Name", value); }
        }
    }
}
