using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="DataMatrixBase"/> properties.
	/// </summary>
	public abstract class DataMatrixBaseBuilder<TControl, TBuilder> : BarcodeBaseBuilder<TControl, TBuilder>
		where TControl : DataMatrixBase
		where TBuilder : DataMatrixBaseBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Create a <see cref="DataMatrixBaseBuilder{T}" /> instance.
		/// </summary>
		/// <param name="component"><see cref="DataMatrixBase" /> object that current object manages.</param>
		/// <returns>A <see cref="DataMatrixBaseBuilder{T}" /> object.</returns>
		protected DataMatrixBaseBuilder(TControl component) : base(component)
		{
		}

    }
}
