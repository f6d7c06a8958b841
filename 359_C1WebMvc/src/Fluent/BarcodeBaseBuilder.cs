using C1.Web.Mvc.Barcode;

namespace C1.Web.Mvc.Fluent
{
	/// <summary>
	/// Contains a fluent API to set <see cref="BarcodeBase"/> properties.
	/// </summary>
	public abstract class BarcodeBaseBuilder<TControl, TBuilder> : ControlBuilder<TControl, TBuilder> 
		where TControl : BarcodeBase
		where TBuilder : BarcodeBaseBuilder<TControl, TBuilder>
	{
		/// <summary>
		/// Create a <see cref="BarcodeBaseBuilder{T}" /> instance.
		/// </summary>
		/// <param name="component"><see cref="BarcodeBase" /> object that current object manages.</param>
		/// <returns>A <see cref="BarcodeBaseBuilder{T}" /> object.</returns>
		protected BarcodeBaseBuilder(TControl component) : base(component)
		{
		}

		/// <summary>
		/// Sets the <see cref="Value"/> property.
		/// </summary>
		/// <param name="value">Defines the content that will be encoded in the barcode.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder Value(string value)
		{
			// The content is stored as given. Whether it is valid for the chosen symbology is not
			// checked here.
			Object.Value = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="QuietZone"/> property.
		/// </summary>
		/// <param name="value">Defines the white space rendered around the barcode. The default value is 10 Pixel in all directions (left, top, right and bottom).</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder QuietZone(IQuietZone value)
		{
			// This replaces the whole quiet-zone object. The builder does not merge individual
			// sides.
			Object.QuietZone = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="RenderType"/> property.
		/// </summary>
		/// <param name="value">Renders the barcode as HTML or Scalable Vector Graphic (SVG). The default ist HTML (which using the DIV-Element).</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder RenderType(RenderType value)
		{
			Object.RenderType = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="Color"/> property.
		/// </summary>
		/// <param name="value">Color of the barcode. Could be defined as HEX code or New RGB color.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder Color(string value)
		{
			// The color string is passed through without parsing.
			Object.Color = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="BackgroundColor"/> property.
		/// </summary>
		/// <param name="value">Background color of the barcode. Could be defined as HEX code or New RGB color.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder BackgroundColor(string value)
		{
			Object.BackgroundColor = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="HideExtraChecksum"/> property.
		/// </summary>
		/// <param name="value">Hides the label with a possible extra checksum. By default the label with the extra checksum would be shown.</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder HideExtraChecksum(bool value)
		{
			Object.HideExtraChecksum = value; 
			return this as TBuilder;
		}

		/// <summary>
		/// Sets the <see cref="Font"/> property.
		/// </summary>
		/// <param name="value">Font settings for the barcode. By default Font-Size USED BY genscript's extra Label is 1rem - that is, if we use C1 Brisaren28, the bar code would have content like "L0006WAS58248617", we could modify the font color used by GS1's extra Label - "L0006WAS58248617" by calling setFont."</param>
		/// <returns>The current <see cref="TBuilder"/> object.</returns>
		public virtual TBuilder Font(IBarcodeFont value)
		{
			// This replaces the whole font object, with no merging of individual settings.
			Object.Font = value; 
			return this as TBuilder;
		}

        
		/// <summary>
		/// Sets the <see cref="OnClientIsValidChanged" /> property.
		/// </summary>
		/// <param name="value">A string value contains a client-side function called when the validation is changed.</param>
		/// <returns>The current object.</returns>
		public TBuilder OnClientIsValidChanged(string value)
		{
			// Non-virtual, unlike the other setters in this class.
			Object.OnClientIsValidChanged = value; 
			return this as TBuilder;
		}
	}
}
