using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a single tab inside the <see cref="C1.Web.Mvc.TabPanel"/>.
    /// </summary>
    public class Tab
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Tab"/> class. 
        /// </summary>
        public Tab()
        {
            Initialize();
        }

        /// <summary>
        /// Initializes property values using attributes if available.
        /// </summary>
        private void Initialize()
        {
            // IsVisible defaults to true to match its attribute; IsDisabled stays false.
            IsVisible = true;
        }
        /// <summary>
        /// Gets or sets a value indicating whether the tab is disabled.
        /// </summary>
        public bool IsDisabled { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the tab is visible.
        /// </summary>
        [DefaultValue(true)]
        public bool IsVisible { get; set; }

        /// <summary>
        /// Gets or sets an inner html content for the tab header.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Gets or sets a css selector for the pane associated with the tab.
        /// </summary>
        public string Pane { get; set; }
    }
}
