using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="TabPanel"/>.
    /// </summary>
    [Scripts(typeof(Definitions.Nav))]
    public class TabPanel : Control
    {
        private IList<Tab> _tabs;

        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the TabPanel class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">A CSS selector string to attach. If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.</param>
        public TabPanel(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            // These start values must agree with the DefaultValue attributes. A SelectedIndex of
            // -1 means no tab is selected at start.
            this.AutoSwitch = true;
            this.IsAnimated = true;
            this.SelectedIndex = -1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the tab is automatic switch when mouse hover on it. 
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether animation is used.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or the index of selected tab.
        /// </summary>
		[DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets the collection of <see cref="Lib.Tab"/>.
        /// </summary>
        public IList<Tab> Tabs
        {
            get
            {
                // Never null, since the same lazily created list is returned each time and callers
                // can add tabs to it directly.
                return this._GetTabs();
            }
        }

        /// <summary>
        /// Gets or sets the name of a JavaScript function that will be called when the index of the selected tab is changed.
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }


        private IList<Tab> _GetTabs()
        {
            return this._tabs ?? (this._tabs = new List<Tab>());
        }
    }
}
