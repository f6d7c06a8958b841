using C1.Web.Mvc.Chart;
using C1.Web.Mvc.Serialization;

using System.ComponentModel;

namespace C1.Web.Mvc
{
	/// <summary>
	/// Represents a chart legend.
	/// </summary>
	[C1TagHelperName("dorviro-legend")]
	public class ChartLegend
	{
		/// <summary>
		/// IsDefault compares against these same constants, so changing a default here changes what
		/// counts as default.
		/// </summary>
		internal const string DEFAULT_TITLE = "";
		internal const string DEFAULT_TITLE_ALIGN = "left";
		/// <summary>
		/// Values set here must match the DefaultValue attributes and IsDefault; a mismatch makes a
		/// new legend look modified.
		/// </summary>
		private void Initialize()
		{
			this.Position = Position.Right;
			this.Title = "";
			this.TitleAlign = DEFAULT_TITLE_ALIGN;
		}
		/// <summary>
		/// Virtual so a subclass with a different default position, such as the tree map legend,
		/// can supply its own default rule.
		/// </summary>
		internal virtual bool IsDefault
		{
			get
			{
				// Orientation is not checked here, so a changed Orientation alone does not make
				// this legend non-default.
				return Position == Position.Right
					&& Title == "" 
					&& TitleAlign == DEFAULT_TITLE_ALIGN;
			}

		}
		/// <summary>
		/// Internal, so only code in the same assembly can create legends.
		/// </summary>
		internal ChartLegend() 
		{ 
			Initialize();
		}
		/// <summary>
		/// Gets or sets where the legend is positioned in relation to the plot area.
		/// </summary>
		[DefaultValue(Position.Right)]
		public virtual Position Position { get; set; }

		/// <summary>
		/// Gets or sets the Legend title.
		/// </summary>
		/// <remarks>
		/// Note: If you set a not empty string, the Legend titlewill then display when call chart render.
		/// </remarks>
		[DefaultValue(DEFAULT_TITLE)]
		public string Title { get; set; }

		/// <summary>
		/// Gets or sets whether the Legend title is left/center/right aligned.
		/// </summary>
		/// <remarks>
		/// possible alignment values are "left", "center", and "right".
		/// you can use this property with the Legend Title property, 
		/// for example, the Legend title property is "legend title", and legend title align property is "Center",
		/// then the applicable code can be like this:
		/// Html.C1().FlexChart().Legend(title, align).
		/// </remarks>
		[DefaultValue(DEFAULT_TITLE_ALIGN)]
		public string TitleAlign { get; set; }

		/// <summary>
		/// Gets or sets on which side the respective Legend position is determined. 
		/// </summary>
		/// <remarks>
		/// Valid values are "Auto", "Horizontal", "Vertical". 
		/// </remarks>
		public virtual LegendOrientation Orientation { get; set; }
	}
}
