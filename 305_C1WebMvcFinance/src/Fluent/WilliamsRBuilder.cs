namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.WilliamsR{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class WilliamsRBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, WilliamsR<T>, WilliamsRBuilder<T>>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="WilliamsRBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.WilliamsR{T}" /> object to configure.
		/// </param>
		public WilliamsRBuilder(WilliamsR<T> obj)
			: base(obj)
		{
		}
	}
}
