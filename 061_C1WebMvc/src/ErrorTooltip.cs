namespace C1.Web.Mvc
{
    using System.ComponentModel;

    /// <summary>
    /// Represents the tooltip used to display the tip for error bar. Default value is false.
    /// Define how a tooltip will display if shown on hover. 
    /// </summary>
    public class ErrorTooltip : TooltipBase
    {
        internal ErrorTooltip()
        {
            Initialize();
        }

        private void Initialize()
        {
            // Overrides the base default of true; the base Initialize has already run by now, so
            // this assignment wins.
            IsContentHtml = false;
        }

        /// <summary>
        /// Gets or sets a value indicating whether content is a HTML string. Default value is false.
        /// </summary>
        /// <value>
        /// The content.
        /// </value>
        [DefaultValue(false)]
        public bool IsContentHtml { get; set; }
    }
}
