namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.ATR{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class ATRBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, ATR<T>, ATRBuilder<T>>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="ATRBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.ATR{T}" /> object to configure.
		/// </param>
		public ATRBuilder(ATR<T> obj)
			: base(obj)
		{
		}
	}
}
