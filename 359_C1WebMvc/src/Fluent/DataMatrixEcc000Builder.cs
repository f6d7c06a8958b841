using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="DataMatrixEcc000"/> properties.
	/// </summary>
	public class DataMatrixEcc000Builder : DataMatrixBaseBuilder<DataMatrixEcc000, DataMatrixEcc000Builder>
	{
		/// <summary>
		/// Create a <see cref="DataMatrixEcc000Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="DataMatrixEcc000" /> object that current object manages.</param>
		/// <returns>A <see cref="DataMatrixEcc000Builder" /> object.</returns>
		public DataMatrixEcc000Builder(DataMatrixEcc000 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc000.Version" /> property.
		/// </summary>
		/// <param name="value">Use the version property to specify which character encodation schema should be used for encoding the given value. By default Version 000-140 will be used.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc000Builder Version(DataMatrixVersion value)
		{
			// The version enum is stored as given, with no check against SymbolSize.
			Object.Version = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc000.SymbolSize" /> property.
		/// </summary>
		/// <param name="value">Defines the size of the data matrix symbol. Every Size creates a bigger area for the data element storage. By default 10x10 size will be used.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc000Builder SymbolSize(Ecc000_140SymbolSize value)
		{
			// Only the Ecc000_140SymbolSize enum is accepted. The sizes for ECC 200 use a
			// different enum, on DataMatrixEcc200Builder.
			Object.SymbolSize = value; return this;
		}
    }
}
