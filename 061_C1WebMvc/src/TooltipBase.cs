namespace C1.Web.Mvc
{
    using System.ComponentModel;

    /// <summary>
    /// Represents the class define how a tooltip will display if shown on hover. 
    /// </summary>
    public class TooltipBase
    {
        internal TooltipBase()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Derived classes such as ErrorTooltip run their own Initialize after this one and may
            // reset IsContentHtml.
            IsContentHtml = true;
            // Keep in step with DefaultValue(PopupPosition.Above).
            Position = PopupPosition.Above;
        }

        /// <summary>
        /// Gets or sets size (in pixels) to move the tooltip element to make it easier for the cursor to move over it.
        /// </summary>
        public int Gap { get; set; }

        /// <summary>
        /// Gets or sets the delay, in milliseconds, before hiding the tooltip after the mouse moves away.
        /// </summary>
        public int HideDelay { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether content is a HTML string. Default value is true.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        [DefaultValue(true)]
        public bool IsContentHtml { get; set; }

        /// <summary>
        /// Gets or sets the delay, in milliseconds, before showing the tooltip when the mouse moves over an element.
        /// </summary>
        public int ShowDelay { get; set; }

        /// <summary>
        /// Gets or sets the client event raised when a popup becomes visible.
        /// </summary>
        public string OnClientPopup { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether it shows popup at mouse position.
        /// </summary>
        public bool ShowAtMouse { get; set; }

        /// <summary>
        /// Gets or sets the CSS class name.
        /// </summary>
        public string CssClass { get; set; }

        /// <summary>
        /// Gets or sets the position of the tooltip relative to the hint. 
        /// </summary>
        [DefaultValue(PopupPosition.Above)]
        public PopupPosition Position { get; set; }
    }
}
