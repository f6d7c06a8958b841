namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.MacdHistogram{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class MacdHistogramBuilder<T> : MacdBaseBuilder<T, MacdHistogram<T>, MacdHistogramBuilder<T>>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="MacdHistogramBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.MacdHistogram{T}" /> object to configure.
		/// </param>
		public MacdHistogramBuilder(MacdHistogram<T> obj)
			: base(obj)
		{
		}
	}
}
