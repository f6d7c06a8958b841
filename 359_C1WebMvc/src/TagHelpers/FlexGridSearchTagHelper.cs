using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Mvc.Rendering;
using Microsoft.AspNetCore.Razor.TagHelpers;

namespace C1.Web.Mvc.TagHelpers
{
    /// <summary>
    /// Taghelper for the <see cref="FlexGridSearch"/> control.
    /// </summary>
    [HtmlTargetElement("bratetra-search")]
    public class FlexGridSearchTagHelper : ControlTagHelper<FlexGridSearch>
    {
        #region ** options

        /// <summary>
        /// Gets or sets the name of the FlexGrid control that this <see cref="FlexGridSearch"/> control should use.
        /// </summary>
        public string Grid
        {
            // Holds the name of the target grid control, not a reference to it. The name has to
            // match the grid's name for the link to resolve.
            get { return TObject.Grid; }
            set { TObject.Grid = value; }
        }

        /// <summary>
        /// Gets or sets the search string.
        /// </summary>
        public string Text
        {
            get { return TObject.Text; }
            set { TObject.Text = value; }
        }

        /// <summary>
        /// Gets or sets the delay in milliseconds between when the user starts typing and when the search gets updated.
        /// </summary>
        public int Delay
        {
            // The value is in milliseconds. A larger delay means fewer search updates while the
            // user is typing.
            get { return TObject.Delay; }
            set { TObject.Delay = value; }
        }

        /// <summary>
        /// Gets or sets the text to display in the search box when it has no value and does not have the focus.
        /// </summary>
        public string Placeholder
        {
            get { return TObject.Placeholder; }
            set { TObject.Placeholder = value; }
        }

        /// <summary>
        /// Gets or sets the CSS class used to highlight matches.
        /// </summary>
        public string CssMatch
        {
            // Holds a CSS class name, which has to be defined in the page's styles for matches to
            // look different.
            get { return TObject.CssMatch; }
            set { TObject.CssMatch = value; }
        }

        /// <summary>
        /// Gets or sets a boolean value indicating whether to search columns that define bindings that 
        /// cannot be converted to strings. (<see cref="FlexGridSearch"/>)
        /// </summary>
        public bool SearchAllColumns
        {
            // Controls whether columns whose bindings cannot be turned into strings are included
            // in the search.
            get { return TObject.SearchAllColumns; }
            set { TObject.SearchAllColumns = value; }
        }
        #endregion
    }
}
