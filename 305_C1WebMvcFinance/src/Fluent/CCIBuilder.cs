namespace C1.Web.Mvc.Finance.Fluent
{
	/// <summary>
	/// Provides methods that help you to declaratively create a <see cref="Finance.CCI{T}" />.
	/// </summary>
	/// <typeparam name="T">Type of items in the <see cref="C1.Web.Mvc.SeriesBase{T,TSeries,TSeriesBuilder}.Data"/>.</typeparam>
	public class CCIBuilder<T> : SingleOverlayIndicatorBaseBuilder<T, CCI<T>, CCIBuilder<T>>
	{
		/// <summary>
		/// Creates a new instance of the <see cref="CCIBuilder{T}" /> class.
		/// </summary>
		/// <param name="obj">
		/// The <see cref="Finance.CCI{T}" /> object to configure.
		/// </param>
		public CCIBuilder(CCI<T> obj)
			: base(obj)
		{
		}

		/// <summary>
		/// Sets the constant value used in the CCI formula <see cref="CCI{T}.Constant"/>.
		/// </summary>
		/// <param name="value">
		/// A <see cref="double"/> value.
		/// </param>
		/// <returns>
		/// The current <see cref="CCIBuilder{T}"/> object.
		/// </returns>
		public CCIBuilder<T> Constant(double value)
		{
			// Stored as given; the builder applies no default or range check.
			this.Object.Constant = value; return this;
		}
	}
}
