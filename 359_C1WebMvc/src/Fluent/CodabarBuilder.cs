using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Codabar"/> properties.
	/// </summary>
	public class CodabarBuilder : BarcodeBaseBuilder<Codabar, CodabarBuilder>
	{
		/// <summary>
		/// Create a <see cref="CodabarBuilder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Codabar" /> object that current object manages.</param>
		/// <returns>A <see cref="CodabarBuilder" /> object.</returns>
		public CodabarBuilder(Codabar component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Codabar.AutoWidth" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should fit into the control border. The default value is false, so the barcode will keep the default height and width. To enable fit the control bounds, set this to true.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder AutoWidth(bool value)
		{
			// AutoWidth and AutoWidthZoom are independent settings. Setting the zoom does not turn
			// on AutoWidth.
			Object.AutoWidth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Codabar.AutoWidthZoom" /> property.
		/// </summary>
		/// <param name="value">AutoWidthZoom in percentage.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder AutoWidthZoom(int value)
		{
			// The value is a percentage stored as an int, for example 150 for one and a half
			// times. It is not range checked.
			Object.AutoWidthZoom = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Codabar.ShowLabel" /> property.
		/// </summary>
		/// <param name="value">Shows the label for the barcode value. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder ShowLabel(bool value)
		{
			Object.ShowLabel = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Codabar.CheckDigit" /> property.
		/// </summary>
		/// <param name="value">Shows an additional Check digit in the label - Only when the ShowLabel property is set to True.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder CheckDigit(bool value)
		{
			// Per the XML doc, this has a visible effect only when ShowLabel is true. The two
			// flags are set separately.
			Object.CheckDigit = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Codabar.LabelPosition" /> property.
		/// </summary>
		/// <param name="value">Defines the position of the label for the barcode. The default value is bottom. Always set this before the barcode will be rendered.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
		{
			Object.LabelPosition = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Codabar.NwRatio" /> property.
		/// </summary>
		/// <param name="value">Defines the width of the different areas of this barcode. The properties determine the width of the narrow and the wide bars. By default it's 1:2.5.</param>
		/// <returns>The current object.</returns>
		public virtual CodabarBuilder NwRatio(NarrowWideRatio value)
		{
			// This replaces the whole ratio object, with no merging.
			Object.NwRatio = value; return this;
		}
    }
}
