using System;
using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using C1.Web.Mvc.TagHelpers;
using C1.Web.Mvc.Localization;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// TagHelper for ColorPicker.
    /// Allows the user to select a color using either HTML color codes, RGB, or HSB values.
    /// </summary>
    [HtmlTargetElement("c1-color-picker")]
    public class ColorPickerTagHelper : InputBaseTagHelper<ColorPicker>
    {
        /// <summary>
        /// Gets or sets whether the control should display the Alpha channel textbox for
        /// colors with transparency.
        /// </summary>
        public Boolean ShowAlphaChannel
        {
            get { return TObject.ShowAlphaChannel; }
            set { TObject.ShowAlphaChannel = value; }
        }

        /// <summary>
        /// Gets or sets whether the control should display the textbox with a color string representation.
        /// </summary>
        public Boolean ShowColorString
        {
            get { return TObject.ShowColorString; }
            set { TObject.ShowColorString = value; }
        }

        /// <summary>
        /// Gets or sets a JavaScript function or the name of one in the global namespace that is called when the 
        /// Value property changes.
        /// </summary>
        public String ValueChanged
        {
            get { return TObject.OnClientValueChanged; }
            set { TObject.OnClientValueChanged = value; }
        }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public String Value
        {
            get { return TObject.Value; }
            set { TObject.Value = value; }
        }

        /// <summary>
        /// Gets or sets the colors to display in the palette at the bottom of the control window.
        /// </summary>
        public List<String> Palette
        {
            get { return TObject.Palette; }
            set { TObject.Palette = value; }
        }
    }

}
