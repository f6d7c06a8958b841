using C1.Web.Mvc.Chart;
using System;
using Microsoft.AspNetCore.Razor.TagHelpers;
using System.Text.Encodings.Web;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// The ChartLegendTagHelper visualizes <see cref="ChartLegend" /> in <see cref="FlexChart{T}"/> or <see cref="FlexPie{T}"/>.
    /// By default, FlexChart and FlexPie display legends and set their Position property to Right.
    /// Set the position property to None to hide the legend or to Top, Bottom, Left, or Right to adjust position.
    /// </summary>
    [HtmlTargetElement("dorviro-legend")]
    public class ChartLegendTagHelper : SettingTagHelper<ChartLegend>
    {
        /// <summary>
        /// Name of appropriate <see cref="FlexChart{T}" /> or <see cref="FlexPie{T}"/> collection.
        /// </summary>
        /// <value>Value of "ChartLegends".</value>
        protected override string CollectionName
        {
            get
            {
                return _collectionName;
            }
        }

        /// <summary>
        /// Legend settings go into the "ChartLegends" collection.
        /// </summary>
        private string _collectionName = "ChartLegends";

        /// <summary>
        /// Gets or sets the legend position. By default, the legend is displayed on the right side of the chart.
        /// </summary>
        public virtual Position Position
        {
            get
            {
                // The getter reports None when unset, while the legend is shown on the right by
                // default.
                return InnerHelper.GetPropertyValue(nameof(Position), Position.None);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Position), value);
            }
        }

        /// <summary>
        /// Gets or sets the legend title. By default the legend has no title,
        /// but some series names are useful for this property.
        /// For example, if you had a line series representing daily low temperatures, and
        /// a second series representing daily high temperatures, you could set the
        /// legend's title to 'Range' to make the data easier to understand.
        /// </summary>
        public string Title
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(Title));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Title), value);
            }
        }

        /// <summary>
        /// Gets or sets the legend title alignment.
        /// The valid values for the property are "left", "center" and "right".
        /// </summary>
        public string TitleAlign
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(TitleAlign));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(TitleAlign), value);
            }
        }

        /// <summary>
        /// Gets or sets a value that determines whether the legend can be positioned automatically.
        /// </summary>
        /// <value>
        /// Possible values are:
        /// None = (0) The legend is positioned according to the <see cref="Position"/> property.
        /// Horizontal =(1) The legend can be positioned at the left, center, or right of the plot area (depending on the space available given the <see cref="Position"/> property).
        /// Vertical = (2) The legend can be positioned at the top, middle, or bottom of the plot area (depending on the space available given the <see cref="Position"/> property).
        /// Auto = (3) The legend is positioned at the left, center, or right of the plot area (if the legend's <see cref="Position"/> is set to Left or Right), or at the top, middle, or bottom of the plot area (if the legend's <see cref="Position"/> is set to Top or Bottom).
        /// </value>
        public virtual LegendOrientation Orientation
        {
            get
            {
                // Auto is the reported orientation when unset.
                return InnerHelper.GetPropertyValue(nameof(Orientation), LegendOrientation.Auto);
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(Orientation), value);
            }
        }

        /// <summary>
        /// Gets or sets a value regarding the maximum size of the legend.
        /// </summary>
        /// <value>
        /// Legend size can be percentage (eg: 50%) or pixels (eg: 800,600) or just pixel integer.
        /// </value>
        public virtual string MaxSize
        {
            get
            {
                return InnerHelper.GetPropertyValue<string>(nameof(MaxSize));
            }
            set
            {
                InnerHelper.SetPropertyValue(nameof(MaxSize), value);
            }
        }

        /// <summary>
        /// Tells children the name of the class's instance when attached to
        /// an 'owner' property.
        /// </summary>
        protected override string CustomDefaultPropertyName
        {
            get
            {
                // Nested child elements attach to this instance through the "Legend" property of
                // the owner.
                return "Legend";
            }
        }
    }
}
