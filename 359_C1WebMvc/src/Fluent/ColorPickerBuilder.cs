namespace C1.Web.Mvc.Fluent
{
    using System.Collections.Generic;
    using System.Linq;

    /// <summary>
    /// Provides fluent API for configuring ColorPicker.
    /// </summary>
    public class ColorPickerBuilder : InputBaseBuilder<ColorPicker, ColorPickerBuilder>
    {
        /// <summary>Gets or sets an array of predefined colors.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder Paletter(params string[] value)
        {
#if NETCORE
            this.Object.Palette = value.ToList();
#else
            this.Object.Palette = value.ToList<string>();
#endif
            return this;
        }

        /// <summary>Gets or sets an array of predefined colors.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder Palette(List<string> value)
        {
            this.Object.Palette = value;
            return this;
        }

        /// <summary>Gets or sets the selected color or a list of selected colors.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder Value(string value)
        {
            this.Object.Value = value;
            return this;
        }

        /// <summary>ColorPickerBuilder</summary>
        /// <param name="component">C1 Component.</param>
        public ColorPickerBuilder(ColorPicker component)
            : base(component)
        {
        }

        /// <summary>Gets or sets whether the control should display a slider that allows users to adjust the opacity of the selected color.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder ShowAlphaChannel(bool value)
        {
            this.Object.ShowAlphaChannel = value;
            return this;
        }

        /// <summary>Gets or sets whether to show the selected color as a string instead of a colored swatch.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder ShowColorString(bool value)
        {
            this.Object.ShowColorString = value;
            return this;
        }

        /// <summary>Raises the valueChanged event.</summary>
        /// <param name="value">Property's new value</param>
        /// <returns>Current builder</returns>
        public ColorPickerBuilder OnClientValueChanged(string value)
        {
            this.Object.OnClientValueChanged = value;
            return this;
        }
    }
}
