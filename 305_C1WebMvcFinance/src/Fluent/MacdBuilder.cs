using System.Collections.Generic;

namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.Macd{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class MacdBuilder<T> : MacdBaseBuilder<T, Macd<T>, MacdBuilder<T>>
	{
		/// <summary>
		/// Set style for the <see cref="MacdBase{T}.MacdLine"/>.
		/// </summary>
		/// <param name="stroke">Specifies the color used to paint the border of the main rectangle.</param>
		/// <param name="strokeWidth">Specifies the thickness of the border of the main rectangle.</param>
		/// <returns>Modified builder</returns>
		public MacdBuilder<T> SetMacdLineStyle(string stroke = "", int? strokeWidth = null)
		{
			// Uses the style key "macdLine"; the key must match the name used when the styles are
			// read, or the style is ignored.
			UpdateStyles("macdLine", stroke, strokeWidth);
			return this;
		}

		/// <summary>
		/// Set style for the <see cref="MacdBase{T}.SignalLine"/>.
		/// </summary>
		/// <param name="stroke">Specifies the color used to paint the border of the main rectangle.</param>
		/// <param name="strokeWidth">Specifies the thickness of the border of the main rectangle.</param>
		/// <returns>Modified builder</returns>
		public MacdBuilder<T> SetSignalLineStyle(string stroke = "", int? strokeWidth = null)
		{
			// Writes under the "signalLine" key of the same Styles dictionary used for the MACD
			// line.
			UpdateStyles("signalLine", stroke, strokeWidth);
			return this;
		}

		/// <summary>
		/// Creates the Styles dictionary on first use so a series with no custom styles can keep it
		/// null.
		/// </summary>
		private void UpdateStyles(string name, string stroke, int? strokeWidth)
		{
			if (Object.Styles == null)
			{
				Object.Styles = new Dictionary<string, SVGStyle>();
			}
			// Reuses the Stochastic helper so both builders update line styles the same way.
			StochasticBuilder<T>.UpdateLineStyle(Object.Styles, name, stroke, strokeWidth);
		}

		/// <summary>
		/// Creates a new instance of the <see cref="MacdBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.Macd{T}" /> object to configure.
		/// </param>
		public MacdBuilder(Macd<T> obj)
			: base(obj)
		{
		}
	}
}
