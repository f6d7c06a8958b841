using System;

using C1.JsonNet;
using Microsoft.AspNetCore.Html;
using Microsoft.AspNetCore.Mvc.Rendering;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides a drop-down calendar to let users select a date range.
    /// </summary>
    public class InputDateRange : InputDateBase
    {
        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="InputDateRange" /> class.
        /// </summary>
        /// <param name="helper">HtmlHelper object used to get MVC context</param>
        /// <param name="selector">
        /// jQuery selector string, DOM element, or jQuery object to be used as the host element.
        /// </param>
        public InputDateRange(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            // Runs after InputDateBase has set MonthCount to 1 and SelectionMode to Day, and
            // replaces both.
            Initialize();
        }

        private void Initialize()
        {
            // Two months fit a range that crosses a month boundary. This matches DefaultValue(2)
            // on the override.
            MonthCount = 2;
            SelectionMode = DateSelectionMode.Range;
        }
        #endregion
        /// <summary>
        /// Gets or sets the number of months to show in the drop-down calendar.
        /// </summary>
        [System.ComponentModel.DefaultValue(2)]
        public override int MonthCount { get; set; }

        /// <summary>
        /// Gets or sets the selection mode determining what the user can select (day, month, month range, etc).
        /// </summary>
        [Json(2)]
        [System.ComponentModel.DefaultValue(DateSelectionMode.Range)]
        public override DateSelectionMode SelectionMode { get; set; }
    }
}
