using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Code93"/> properties.
	/// </summary>
	public class Code93Builder : BarcodeBaseBuilder<Code93, Code93Builder>
	{
		/// <summary>
		/// Create a <see cref="Code93Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Code93" /> object that current object manages.</param>
		/// <returns>A <see cref="Code93Builder" /> object.</returns>
		public Code93Builder(Code93 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Code93.AutoWidth" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should fit into the control border. The default value is false, so the barcode will keep the default height and width. To enable fit the control bounds, set this to true.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder AutoWidth(bool value)
		{
			Object.AutoWidth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code93.AutoWidthZoom" /> property.
		/// </summary>
		/// <param name="value">AutoWidthZoom in percentage.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder AutoWidthZoom(int value)
		{
			Object.AutoWidthZoom = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code93.ShowLabel" /> property.
		/// </summary>
		/// <param name="value">Shows the label for the barcode value. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder ShowLabel(bool value)
		{
			Object.ShowLabel = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code93.CheckDigit" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should create a checkdigit. This is like a checksum of all the characters. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder CheckDigit(bool value)
		{
			// Independent of ShowLabel and FullAscii.
			Object.CheckDigit = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code93.FullAscii" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should use the extended char set. This is not standard and supported by all scanners. By default it is disabled.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder FullAscii(bool value)
		{
			Object.FullAscii = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code93.LabelPosition" /> property.
		/// </summary>
		/// <param name="value">Defines the position of the label for the barcode. The default value is bottom. Always set this before the barcode will be rendered.</param>
		/// <returns>The current object.</returns>
		public virtual Code93Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
		{
			Object.LabelPosition = value; return this;
		}
    }
}
