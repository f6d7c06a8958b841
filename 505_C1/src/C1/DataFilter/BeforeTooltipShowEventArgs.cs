using System.ComponentModel;

namespace C1.DataFilter
{
    /// <summary>
    /// Provides event data for the event raised before a tooltip is shown.
    /// </summary>
    public class BeforeTooltipShowEventArgs : CancelEventArgs
    {
        /// <summary>
        /// This constructor is internal, so only this assembly builds these arguments. Handlers can
        /// change only ToolTip and Cancel.
        /// </summary>
        internal BeforeTooltipShowEventArgs(Filter filter, object value)
        {
            // This overwrites the string.Empty initializer, so Value can end up null.
            Value = value;
            this.Filter = filter;
        }

        /// <summary>
        /// Gets the value the tooltip is shown for.
        /// </summary>
        public object Value { get; private set; } = string.Empty;

        /// <summary>
        /// Gets or sets the text of the tooltip.
        /// </summary>
        public string ToolTip { get; set; } = string.Empty;

        /// <summary>
        /// Gets the filter the tooltip belongs to.
        /// </summary>
        public Filter Filter { get; private set; }
    }
}
