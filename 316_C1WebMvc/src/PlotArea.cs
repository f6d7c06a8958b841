using C1.Web.Mvc.Serialization;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents an HTML viewport inside the plot area of a chart.
	/// </summary>
	/// <remarks>Use <see cref="FlexChart{T}"/>.<see cref="FlexChartCore{T}.PlotAreas"/> property to define the plot areas and height and width must be valid.</remarks>
	public class PlotArea
	{
		private SVGStyle _style;

		private SVGStyle _GetStyle()
		{
			// Created on first read, so Style never returns null and edits made through it are
			// kept on this plot area.
			return _style ?? (_style = new SVGStyle());
		}

		private void _SetStyle(SVGStyle style)
		{
			_style = style;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="PlotArea"/> class.
		/// </summary>
		public PlotArea()
		{
			Initialize();
		}

		private void Initialize()
		{
		}

		/// <summary>
		/// Gets or sets the number of the column to display the plot area in.
		/// </summary>		
		[C1Description("PlotArea_Column")]
		public int Column
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the number of the row to display the plot area in.
		/// </summary>		
		[C1Description("PlotArea_Row")]
		public int Row
		{
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the width of the plot area.
		/// </summary>
		/// <remarks>
		/// The width can be specified as absolute size(such as 40 for 40 pixels), or as a percentage value(such as "40%").
		/// If it's percentage value, it levaes the extra width to first plot area. 
		/// </remarks>
		[C1Description("PlotArea_Width")]
		public string Width
		{
			// Held as a string so it can carry either a pixel count such as "40" or a percentage
			// such as "40%".
			get;
			set;
		}

		/// <summary>
		/// Gets or sets the height of the plot area.
		/// </summary>
		/// <remarks>
		/// The height can be specified as absolute size (such as 40 for 40 pixels), or as a percentage 
		/// value (such as "40%") . If it's percentage value,it levaes the extra height to the first row.
		/// </remarks>
		[C1Description("PlotArea_Height")]
		public string Height
		{
			get;
			set;
		}

		/// <summary>
		/// Gets the style for plot area.
		/// </summary>
		[C1TagHelperConverter(typeof(ComplexAsAttributeTagHelperConverter), "PlotArea")]
		[C1Description("PlotArea_Style")]
		public SVGStyle Style
		{
			get
			{
				return _GetStyle();
			}
			internal set
			{
				// Replaces the instance outright; a null assigned here is replaced by a new empty
				// style on the next read.
				_SetStyle(value);
			}
		}

		/// <summary>
		/// Gets or sets the name of the plot area.
		/// </summary>
		[C1Description("PlotArea_Name")]
		public string Name
		{
			get;
			set;
		}
	}
}
