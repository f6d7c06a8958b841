using C1.JsonNet;
using C1.Web.Mvc.Serialization;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// ASP.NET MVC control that implements a dropdown editor for choosing colors.
    /// </summary>
    public class InputColor : DropDown
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputColor" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputColor(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after the DropDown defaults, so the IsRequired set here overrides the base
            // value.
            Initialize();
        }

        private void Initialize()
        {
            // Writes through the override declared below, whose declared default is true.
            IsRequired = true;
            ShowAlphaChannel = true;
        }
        #endregion

        /// <summary>
        /// Kept as an alias for IsRequired. Reads and writes always go to IsRequired, so the two
        /// can never differ.
        /// </summary>
        [C1Ignore, EditorBrowsable(EditorBrowsableState.Never)]
        [Obsolete("Deprecated: use IsRequired instead to avoid confusion with 'required' HTML attribute.")]
        public bool Required
        {
            get { return _GetRequired(); }
            set { _SetRequired(value); }
        }

        /// <summary>
        /// Gets or sets a value indicating whether a value is required.
        /// </summary>
        [DefaultValue(true)]
        public override bool IsRequired { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show number box for entering transparency level.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowAlphaChannel { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the text in element should be displayed as rgb/rgba string.
        /// </summary>
        public bool ShowColorString { get; set; }

        /// <summary>
        /// A function called when the color is changed.
        /// </summary>
        [Json("valueChanged")]
        public string OnClientValueChanged { get; set; }

        /// <summary>
        /// A function called when the user enters an invalid value.
        /// </summary>
        public string OnClientInvalidInput { get; set; }

        /// <summary>
        /// Gets or sets the selected color.
        /// </summary>
        public string Value { get; set; }

        /// <summary>
        /// Gets or sets the array of predefined colors.
        /// </summary>
        public List<string> Palette { get; set; }

        /// <summary>
        /// Backs the obsolete Required property.
        /// </summary>
        private bool _GetRequired()
        {
            return IsRequired;
        }

        private void _SetRequired(bool value)
        {
            IsRequired = value;
        }
    }
}
