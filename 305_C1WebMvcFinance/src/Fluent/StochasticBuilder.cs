using System.Collections.Generic;
using C1.Web.Mvc.Fluent;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.Stochastic{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class StochasticBuilder<T> : ExtraSeriesBuilder<T, Stochastic<T>, StochasticBuilder<T>>
	{
		/// <summary>
		/// Set style for the <see cref="Stochastic{T}.KLine"/>.
		/// </summary>
		/// <param name="stroke">Specifies the color used to paint the border of the line.</param>
		/// <param name="strokeWidth">Specifies the thickness of the border of the line.</param>
		/// <returns>Modified builder</returns>
		public StochasticBuilder<T> SetKLineStyle(string stroke = "", int? strokeWidth = null)
		{
			// Key "kLine" selects the K line entry in the series Styles dictionary.
			UpdateStyles("kLine", stroke, strokeWidth);
			return this;
		}

		/// <summary>
		/// Set style for the <see cref="Stochastic{T}.DLine"/>.
		/// </summary>
		/// <param name="stroke">Specifies the color used to paint the border of the line.</param>
		/// <param name="strokeWidth">Specifies the thickness of the border of the line.</param>
		/// <returns>Modified builder</returns>
		public StochasticBuilder<T> SetDLineStyle(string stroke = "", int? strokeWidth = null)
		{
			// Key "dLine" selects the D line entry; K and D styles are stored side by side.
			UpdateStyles("dLine", stroke, strokeWidth);
			return this;
		}

		/// <summary>
		/// Styles stays null until a line style is first set, then one dictionary is shared by both
		/// lines.
		/// </summary>
		private void UpdateStyles(string name, string stroke, int? strokeWidth)
		{
			if (Object.Styles == null)
			{
				Object.Styles = new Dictionary<string, SVGStyle>();
			}
			UpdateLineStyle(Object.Styles, name, stroke, strokeWidth);
		}

		/// <summary>
		/// Looks up the style under the given name and adds a new one if missing, so repeat calls
		/// update one entry and never add a duplicate key.
		/// </summary>
		internal static void UpdateLineStyle(IDictionary<string, SVGStyle> styles, string styleName, string stroke, int? strokeWidth)
		{
			SVGStyle lineStyle;
			if (!styles.TryGetValue(styleName, out lineStyle))
			{
				lineStyle = new SVGStyle();
				styles.Add(styleName, lineStyle);
			}
			// Both values are overwritten on every call; a default empty stroke or null width
			// replaces an earlier setting rather than keeping it.
			lineStyle.Stroke = stroke;
			lineStyle.StrokeWidth = strokeWidth;
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StochasticBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.Stochastic{T}" /> object to configure.
		/// </param>
		public StochasticBuilder(Stochastic<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the number of periods to include in the calculation for the <see cref="Stochastic{T}.KLine"/>.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="StochasticBuilder{T}"/> object.
		/// </returns>
		public StochasticBuilder<T> KPeriod(double value)
		{
			// Stored as given; no range check is made here on the period.
			this.Object.KPeriod = value; return this;
		}
		/// <summary>
		/// Sets the number of periods to include in the calculation for the <see cref="Stochastic{T}.DLine"/>.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="StochasticBuilder{T}"/> object.
		/// </returns>
		public StochasticBuilder<T> DPeriod(double value)
		{
			this.Object.DPeriod = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Stochastic{T}.KLine"/> values are smoothed using the configured moving average type before being used to calculate DataY values.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="StochasticBuilder{T}"/> object.
		/// </returns>
		public StochasticBuilder<T> SmoothingPeriod(double value)
		{
			// The smoothed K values feed the D line, so this changes both lines.
			this.Object.SmoothingPeriod = value; return this;
		}
	}
}
