using System.ComponentModel;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc
{
	/// <summary>
	/// A chart legend whose default position is None instead of Right.
	/// </summary>
	class TreeMapLegend : ChartLegend
	{
		#region ** ctor
		/// <summary>
        /// Initializes a new instance of the <see cref="TreeMapLegend"/> class.
		/// </summary>
		public TreeMapLegend() : base()
		{
			// Overrides the Right position set by the base constructor.
			Position = Chart.Position.None;
		}
		#endregion ** ctor

		#region ** object model
		/// <summary>
		/// Gets or sets a value indicating the legend position relative to the plot area.
		/// </summary>
        [DefaultValue(Chart.Position.None)]
        public override Position Position
		{
			get
			{
                return base.Position;
			}
			set
			{
                base.Position = value;
			}
		}

        internal override bool IsDefault
        {
            get
            {
                // Unlike the base class, MaxSize is not part of this check.
                return Position == Chart.Position.None && Title == DEFAULT_TITLE && TitleAlign == DEFAULT_TITLE_ALIGN && Orientation == DEFAULT_ORIENTATION;
            }
        }
		#endregion ** object model
	}
}
