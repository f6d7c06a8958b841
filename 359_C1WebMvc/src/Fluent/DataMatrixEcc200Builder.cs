using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="DataMatrixEcc200"/> properties.
	/// </summary>
	public class DataMatrixEcc200Builder : DataMatrixBaseBuilder<DataMatrixEcc200, DataMatrixEcc200Builder>
	{
		/// <summary>
		/// Create a <see cref="DataMatrixEcc200Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="DataMatrixEcc200" /> object that current object manages.</param>
		/// <returns>A <see cref="DataMatrixEcc200Builder" /> object.</returns>
		public DataMatrixEcc200Builder(DataMatrixEcc200 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc200.SymbolSize" /> property.
		/// </summary>
		/// <param name="value">Defines the size of the data matrix symbol. By default it's "Automatic" so the best size for the provided value will be selected.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc200Builder SymbolSize(Ecc200SymbolSize value)
		{
			// Automatic sizing is the documented default. An explicit size is not checked against
			// how much data the value holds.
			Object.SymbolSize = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc200.EncodingMode" /> property.
		/// </summary>
		/// <param name="value">Defines the character encodation schema for the whole symbol. By default "Automatic" will be used so the best shema will be used for this message.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc200Builder EncodingMode(Ecc200EncodingMode value)
		{
			Object.EncodingMode = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc200.StructuredAppend" /> property.
		/// </summary>
		/// <param name="value">Defines if a structure will be applied to all elements in a set of symbols. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc200Builder StructuredAppend(bool value)
		{
			// StructuredAppend, StructureNumber and FileIdentifier are set separately. The numbers
			// keep their values whatever this flag is set to.
			Object.StructuredAppend = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc200.StructureNumber" /> property.
		/// </summary>
		/// <param name="value">Defines the number of symbols in the structured append message.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc200Builder StructureNumber(int value)
		{
			// The number of symbols is stored without a range check.
			Object.StructureNumber = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="DataMatrixEcc200.FileIdentifier" /> property.
		/// </summary>
		/// <param name="value">Defines the file identifier within structured append.</param>
		/// <returns>The current object.</returns>
		public virtual DataMatrixEcc200Builder FileIdentifier(int value)
		{
			// The identifier is stored as given, with no range check.
			Object.FileIdentifier = value; return this;
		}
    }
}
