using System.ComponentModel;
using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents the definition of the <see cref="FlexChart{T}"/>'s legend.
    /// </summary>
    public class ChartLegend
    {
        internal const string DEFAULT_TITLE = "";
        internal const string DEFAULT_TITLE_ALIGN = "left";
        // the orientation a legend has unless set (the tree map's legend compares with it)
        internal const LegendOrientation DEFAULT_ORIENTATION = LegendOrientation.Auto;

        /// <summary>
        /// Initializes a new instance of the <see cref="ChartLegend"/> class. 
        /// </summary>
        internal ChartLegend()
        {
            Initialize();
        }

        void Initialize()
        {
            Position = Position.Right;
            // These constants back both the initial values and the [DefaultValue] attributes,
            // which keeps IsDefault consistent.
            Title = DEFAULT_TITLE;
            TitleAlign = DEFAULT_TITLE_ALIGN;
        }

        /// <summary>
        /// The position of the element.
        /// </summary>
        [DefaultValue(Position.Right)]
        public virtual Position Position { get; set; }

        /// <summary>
        /// Gets or sets the title of the chart legend.
        /// </summary>
        [DefaultValue(DEFAULT_TITLE)]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets alignment of the chart legend's title.
        /// </summary>
        [DefaultValue(DEFAULT_TITLE_ALIGN)]
        public string TitleAlign { get; set; }

        /// <summary>
        /// Gets or sets the orientation of the legend.
        /// </summary>
        public virtual LegendOrientation Orientation { get; set; }

        internal virtual bool IsDefault
        {
            get
            {
                // Orientation is not part of this check, so a legend that differs only in
                // Orientation still counts as default.
                return Position == Position.Right &&
                    Title == DEFAULT_TITLE &&
                    TitleAlign == DEFAULT_TITLE_ALIGN;
            }
        }
    }
}
