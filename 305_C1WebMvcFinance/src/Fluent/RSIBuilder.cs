namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.RSI{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class RSIBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, RSI<T>, RSIBuilder<T>>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="RSIBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.RSI{T}" /> object to configure.
		/// </param>
		public RSIBuilder(RSI<T> obj)
			: base(obj)
		{
		}
	}
}
