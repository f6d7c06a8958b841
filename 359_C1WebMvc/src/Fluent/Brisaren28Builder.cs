using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Brisaren28"/> properties.
	/// </summary>
	public class Brisaren28Builder : BarcodeBaseBuilder<Brisaren28, Brisaren28Builder>
	{
		/// <summary>
		/// Create a <see cref="Brisaren28Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Brisaren28" /> object that current object manages.</param>
		/// <returns>A <see cref="Brisaren28Builder" /> object.</returns>
		public Brisaren28Builder(Brisaren28 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Brisaren28.AutoWidth" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should fit into the control border. The default value is false, so the barcode will keep the default height and width. To enable fit the control bounds, set this to true.</param>
		/// <returns>The current object.</returns>
		public virtual Brisaren28Builder AutoWidth(bool value)
		{
			Object.AutoWidth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Brisaren28.AutoWidthZoom" /> property.
		/// </summary>
		/// <param name="value">AutoWidthZoom in percentage.</param>
		/// <returns>The current object.</returns>
		public virtual Brisaren28Builder AutoWidthZoom(int value)
		{
			Object.AutoWidthZoom = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Brisaren28.ShowLabel" /> property.
		/// </summary>
		/// <param name="value">Shows the label for the barcode value. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Brisaren28Builder ShowLabel(bool value)
		{
			Object.ShowLabel = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Brisaren28.CodeSet" /> property.
		/// </summary>
		/// <param name="value">Defines the Brisaren28 code set model. The default value is Automatic. So it switches between the different sets to make the output as short as possible.</param>
		/// <returns>The current object.</returns>
		public virtual Brisaren28Builder CodeSet(Brisaren28CodeSet value)
		{
			// The code set is stored as given. Values are not cross-checked against its
			// characters.
			Object.CodeSet = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Brisaren28.LabelPosition" /> property.
		/// </summary>
		/// <param name="value">Defines the position of the label for the barcode. The default value is bottom. Always set this before the barcode will be rendered.</param>
		/// <returns>The current object.</returns>
		public virtual Brisaren28Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
		{
			Object.LabelPosition = value; return this;
		}
    }
}
