using System;
using C1.Web.Mvc.Chart;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Provides a fluent interface for items contained within the <see cref="PlotArea"/> type.
	/// </summary>
	public class PlotAreaBuilder : BaseBuilder<PlotArea, PlotAreaBuilder>
	{
		/// <summary>
		/// Creates one of these.
		/// </summary>
		/// <param name="obj"></param>
		public PlotAreaBuilder(PlotArea obj) : base(obj)
		{
		}
		/// <summary>
		/// Sets the <see cref="PlotArea.Column"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PlotAreaBuilder Column(int value)
		{
			// Column and row indexes are not bounds checked here.
			Object.Column = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="PlotArea.Row"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PlotAreaBuilder Row(int value)
		{
			Object.Row = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="PlotArea.Width"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PlotAreaBuilder Width(string value)
		{
			// Width and height are strings, so their format is not validated here.
			Object.Width = value;
			return this;
		}
		/// <summary>
		/// Sets the <see cref="PlotArea.Height"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PlotAreaBuilder Height(string value)
		{
			Object.Height = value;
			return this;
		}
		/// <summary>
		/// Configures the <see cref="PlotArea.Style"></see> property.
		/// </summary>
		/// <param name="build"></param>
		public PlotAreaBuilder Style(Action<SVGStyleBuilder> build)
		{
			// The callback edits the existing Style object in place.
			build(new SVGStyleBuilder(Object.Style));
			return this;
		}
		/// <summary>
		/// Sets the <see cref="PlotArea.Name"></see> property.
		/// </summary>
		/// <param name="value"></param>
		public PlotAreaBuilder Name(string value)
		{
			// The name is stored as given; duplicates are not detected here.
			Object.Name = value;
			return this;
		}
	}
}
