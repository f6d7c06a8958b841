using C1.JsonNet;
using System.ComponentModel;

namespace C1.Web.Mvc.Chart
{
	/// <summary>
	/// Specifies the legend position relative to the plot area.
	/// </summary>
	public class ChartLegend
	{
        internal const string DEFAULT_TITLE = "";
        internal const string DEFAULT_TITLE_ALIGN = "left";
        internal const LegendOrientation DEFAULT_ORIENTATION = LegendOrientation.Auto;
        internal const string DEFAULT_MAXSIZE = "100px";

        internal virtual bool IsDefault
        {
            get
            {
                // IsDefault lets callers skip serializing an unchanged legend. Every property
                // compared here must keep the value set in Initialize.
                return Position == Position.Right && Title == DEFAULT_TITLE && TitleAlign == DEFAULT_TITLE_ALIGN && Orientation == DEFAULT_ORIENTATION && MaxSize == DEFAULT_MAXSIZE;
            }
        }

        #region ** ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartLegend"/> class.
        /// </summary>
        internal ChartLegend()
        {
            Initialize();
        }
        #endregion ** ctor

        #region ** object model

        void Initialize()
		{
			// Orientation is not set here and keeps the enum default, which IsDefault compares
			// against DEFAULT_ORIENTATION.
			Position = Position.Right;
            Title = DEFAULT_TITLE;
            TitleAlign = DEFAULT_TITLE_ALIGN;
			MaxSize = DEFAULT_MAXSIZE;
		}
		#endregion ** object model

		/// <summary>
		/// Gets or sets a value indicating the legend position relative to the plot area.
		/// </summary>
		[DefaultValue(Position.Right)]
		public virtual Position Position { get; set; }
        /// <summary>
        /// Gets or sets the title of the legend.
        /// </summary>
        [DefaultValue(DEFAULT_TITLE)]
        public string Title { get; set; }
        /// <summary>
        /// Gets or sets the align mode of the legend title.
        /// </summary>
        [DefaultValue(DEFAULT_TITLE_ALIGN)]
        public string TitleAlign { get; set; }
        /// <summary>
        /// Gets or sets the orientation of the legend.
        /// </summary>
        public virtual LegendOrientation Orientation { get; set; }
        /// <summary>
        /// Gets or sets the max size of the legend when position is left,right or top,bottom.
		/// If the set value is greater than half of the chart width or height, it fallbacks to the default value.
        /// </summary>
        [DefaultValue(DEFAULT_MAXSIZE)]
        public virtual string MaxSize { get; set; }
    }
}
