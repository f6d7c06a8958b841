using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Code49"/> properties.
	/// </summary>
	public class Code49Builder : BarcodeBaseBuilder<Code49, Code49Builder>
	{
		/// <summary>
		/// Create a <see cref="Code49Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Code49" /> object that current object manages.</param>
		/// <returns>A <see cref="Code49Builder" /> object.</returns>
		public Code49Builder(Code49 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Code49.ShowLabel" /> property.
		/// </summary>
		/// <param name="value">Shows the label for the barcode value. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Code49Builder ShowLabel(bool value)
		{
			Object.ShowLabel = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code49.Grouping" /> property.
		/// </summary>
		/// <param name="value">Defines whether grouping is used or not. By default it's false.</param>
		/// <returns>The current object.</returns>
		public virtual Code49Builder Grouping(bool value)
		{
			// Grouping and GroupIndex are set separately. GroupIndex keeps its value whatever
			// Grouping is set to.
			Object.Grouping = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code49.GroupIndex" /> property.
		/// </summary>
		/// <param name="value">Defines the groupplace after which the change to the new group will take place. By default is set to -1 so all symbols will be placed in one group.</param>
		/// <returns>The current object.</returns>
		public virtual Code49Builder GroupIndex(int value)
		{
			// -1 is the documented default meaning a single group. Other values are not range
			// checked here.
			Object.GroupIndex = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code49.LabelPosition" /> property.
		/// </summary>
		/// <param name="value">Defines the position of the label for the barcode. The default value is bottom. Always set this before the barcode will be rendered.</param>
		/// <returns>The current object.</returns>
		public virtual Code49Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
		{
			Object.LabelPosition = value; return this;
		}
    }
}
