using System.Drawing;

namespace C1.Web.Mvc.Fluent
{
    using System.Linq;

    /// <summary>
    /// Defines fluent interface for <see cref="ColorPicker" />.
    /// </summary>
	public class ColorPickerBuilder : InputBaseBuilder<ColorPicker, ColorPickerBuilder>
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ColorPickerBuilder" /> class.
		/// </summary>
		/// <param name="component">The component.</param>
		public ColorPickerBuilder(ColorPicker component) : base(component) { }

        /// <summary>
        /// Sets the <see cref="ColorPicker.ShowAlphaChannel" />.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.ShowAlphaChannel" />.</param>
        public ColorPickerBuilder ShowAlphaChannel(bool value)
		{
			Object.ShowAlphaChannel = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ColorPicker.ShowColorString"/>.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.ShowColorString" />.</param>
        public ColorPickerBuilder ShowColorString(bool value)
		{
			Object.ShowColorString = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ColorPicker.OnClientValueChanged"/>.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.OnClientValueChanged" />.</param>
        public ColorPickerBuilder OnClientValueChanged(string value)
		{
			Object.OnClientValueChanged = value;
			return this;
		}

        /// <summary>
        /// Sets the <see cref="ColorPicker.Palette"/>.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.Palette" />.</param>
        public ColorPickerBuilder Palette(params Color[] value)
        {
            // ToList copies the params array, so later changes to the caller's array do not affect
            // the palette.
            Object.Palette = value.ToList();
			return this;
		}

	    /// <summary>
        /// Sets the <see cref="ColorPicker.Palette"/>.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.Palette" />.</param>
        public ColorPickerBuilder Palette(System.Collections.Generic.List<Color> value)
        {
            // Unlike the params overload, this stores the caller's list itself, so later edits to
            // that list show in the palette.
            Object.Palette = value;
            return this;
        }	

        /// <summary>
        /// Sets the <see cref="ColorPicker.Value" />.
        /// </summary>
        /// <param name="value"><see cref="ColorPicker.Value" />.</param>
        public ColorPickerBuilder Value(Color value)
        {
            // A System.Drawing.Color is a struct, so it is copied.
            Object.Value = value;
            return this;
        }
	}
}
