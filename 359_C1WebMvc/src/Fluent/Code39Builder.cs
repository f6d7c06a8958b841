using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="Code39"/> properties.
	/// </summary>
	public class Code39Builder : BarcodeBaseBuilder<Code39, Code39Builder>
	{
		/// <summary>
		/// Create a <see cref="Code39Builder" /> instance.
		/// </summary>
		/// <param name="component"><see cref="Code39" /> object that current object manages.</param>
		/// <returns>A <see cref="Code39Builder" /> object.</returns>
		public Code39Builder(Code39 component) : base(component)
        {
        }
		/// <summary>
		/// Sets the <see cref="Code39.AutoWidth" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should fit into the control border. The default value is false, so the barcode will keep the default height and width. To enable fit the control bounds, set this to true.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder AutoWidth(bool value)
		{
			Object.AutoWidth = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.AutoWidthZoom" /> property.
		/// </summary>
		/// <param name="value">AutoWidthZoom in percentage.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder AutoWidthZoom(int value)
		{
			Object.AutoWidthZoom = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.ShowLabel" /> property.
		/// </summary>
		/// <param name="value">Shows the label for the barcode value. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder ShowLabel(bool value)
		{
			Object.ShowLabel = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.CheckDigit" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should create a checkdigit. This is like a checksum of all the characters. By default hidden.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder CheckDigit(bool value)
		{
			// CheckDigit and FullAscii are separate flags, and neither setter changes the other.
			Object.CheckDigit = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.FullAscii" /> property.
		/// </summary>
		/// <param name="value">Defines if the barcode should use the extended char set. This is not standard and supported by all scanners. By default it is disabled.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder FullAscii(bool value)
		{
			Object.FullAscii = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.LabelPosition" /> property.
		/// </summary>
		/// <param name="value">Defines the position of the label for the barcode. The default value is bottom. Always set this before the barcode will be rendered.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder LabelPosition(C1.Web.Mvc.Barcode.LabelPosition value)
		{
			Object.LabelPosition = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.NwRatio" /> property.
		/// </summary>
		/// <param name="value">Defines the width of the different areas of this barcode. The properties determine the width of the narrow and the wide bars. By default it's 1:2.5.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder NwRatio(NarrowWideRatio value)
		{
			Object.NwRatio = value; return this;
		}
		/// <summary>
		/// Sets the <see cref="Code39.LabelWithStartAndStopCharacter" /> property.
		/// </summary>
		/// <param name="value">Determines whether or not the start / stop character is labeled. By default it's enabled.</param>
		/// <returns>The current object.</returns>
		public virtual Code39Builder LabelWithStartAndStopCharacter(bool value)
		{
			Object.LabelWithStartAndStopCharacter = value; return this;
		}
    }
}
