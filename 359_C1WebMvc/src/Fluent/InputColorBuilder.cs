using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
#if MVC5
// the MVC 5 InputColor (061) holds its value and palette as colours
using ColorValue = System.Drawing.Color;
#else
using ColorValue = System.String;
#endif

namespace C1.Web.Mvc.Fluent
{
    /// <summary>
    /// Fluent builder for an InputColor control; every setter writes one property on the wrapped
    /// control and returns this builder so calls can be chained.
    /// </summary>
    public class InputColorBuilder : DropDownBuilder<InputColor, InputColorBuilder>
    {
        /// <summary>
        /// Copies the params array into a new list, so later changes to the caller's array do not
        /// reach the control.
        /// </summary>
        public InputColorBuilder Paletter(params ColorValue[] value)
        {
            Object.Palette = value.ToList();
            return this;
        }

        /// <summary>
        /// Stores the caller's list as is, so later changes to that list are seen by the control.
        /// </summary>
        public InputColorBuilder Palette(List<ColorValue> value)
        {
            Object.Palette = value;
            return this;
        }

        public InputColorBuilder Value(ColorValue value)
        {
            Object.Value = value;
            return this;
        }

        public InputColorBuilder(InputColor component) : base(component) { }

        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute."), EditorBrowsable(EditorBrowsableState.Never)] 
        public InputColorBuilder Required(bool value)
        {
            Object.Required = value;
            return this;
        }

        public override InputColorBuilder IsRequired(bool value)
        {
            Object.IsRequired = value;
            return this;
        }

        /// <summary>
        /// Chained calls run in order, so a later call to the same setter overwrites an earlier
        /// one.
        /// </summary>
        public InputColorBuilder ShowAlphaChannel(bool value)
        {
            Object.ShowAlphaChannel = value;
            return this;
        }

        public InputColorBuilder ShowColorString(bool value)
        {
            Object.ShowColorString = value;
            return this;
        }

        public InputColorBuilder OnClientValueChanged(string value)
        {
            Object.OnClientValueChanged = value;
            return this;
        }

        public InputColorBuilder OnClientInvalidInput(string value)
        {
            Object.OnClientInvalidInput = value;
            return this;
        }

    }
}
