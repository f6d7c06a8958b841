using System;
using System.Linq;
using C1.Properties;
using C1.Web.Mvc.Localization;
using C1.Web.Mvc.Serialization;
using C1.JsonNet;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Defines a range of dates used to optionally restrict user input in a date or date range selection scenario.
    /// The start date allows selection from the first date selectable onward and the end date allows selection up to 
    /// the last date in the range.
    /// </summary>
    public class InputDateRange : InputDateBase
    {
        /// <summary>
        /// Initializes the new instance of the <see cref="InputDateRange"/> class.
        /// </summary>
        public InputDateRange()
        {
            // Defaults are set in the constructor so a new range picker shows two months and
            // selects ranges even when no property is assigned.
            this.Initialize();
        }
        private void Initialize()
        {
            // Keep this value equal to the DefaultValue attribute on MonthCount, or designers and
            // serializers will treat the real default as a changed value.
            this.MonthCount = 2;
            // Must match the DefaultValue attribute on SelectionMode; it overrides the base
            // default so range selection needs no explicit setting.
            this.SelectionMode = DateSelectionMode.Range;
        }

        /// <summary>
        /// Gets or sets the number of months to be displayed at a time while displaying the range calendar.
        /// </summary>
        [C1Ignore]
        [DefaultValue(2)]
        public override int MonthCount
        {
            // Overridden only to change the declared default to two.
            get; set;
        }

        /// <summary>
        /// Gets or sets the selection mode for the range calendar.
        /// </summary>
        /// <remarks>
        /// To define the SelectionMode for the InputDateRange control, use one of the following:
        /// <see cref="DateSelectionMode.SingleDate"/>, <see cref="DateSelectionMode.Range"/> or 
        /// <see cref="DateSelectionMode.None"/>.
        /// </remarks>
        [C1Ignore]
        [Json(2)]
        [DefaultValue(DateSelectionMode.Range)]
        public override DateSelectionMode SelectionMode
        {
            get; set;
        }
    }
}
