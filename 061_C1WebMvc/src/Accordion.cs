using System.Collections.Generic;
using System.Web.Mvc;
using System.ComponentModel;
using C1.Web.Mvc.WebResources;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Provides ASP.NET MVC interface for <see cref="Accordion"/>.
    /// </summary>
    [Scripts(typeof(Definitions.Nav))]
    public class Accordion : Control
    {
        private IList<AccordionPane> _panes;

        internal override string ClientSubModule
        {
            get
            {
                return "nav.";
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="Accordion"/> class.
        /// </summary>
        /// <param name="helper">An HtmlHelper object that is used to create a new instance.</param>
        /// <param name="selector">A CSS selector string to attach. If not set (null) <see cref="Control.Id"/> will be automatically generated and used as the selector string.</param>
        public Accordion(HtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            this.Initialize();
        }

        private void Initialize()
        {
            // -1 means no pane is selected at start. This must match DefaultValue(-1), because a
            // value equal to the default is likely left out of the client options.
            SelectedIndex = -1;
            // These three start true, matching their DefaultValue attributes. AllowCollapseAll and
            // AllowExpandMany have no attribute and stay false.
            IsAnimated = true;
            ShowIcons = true;
            AutoSwitch = true;
        }

        /// <summary>
        /// Gets the collection of <see cref="AccordionPane" />.
        /// </summary>
        public IList<AccordionPane> Panes
        {
            get
            {
                // Never returns null, because the list is created on first access and the same
                // instance is returned afterwards.
                return this._GetPanes();
            }
        }

        /// <summary>
        /// Gets or sets the index of selected pane.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether animation is used.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to show icons in header.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowIcons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the pane is automatically switched when mouse enter the tab.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the pane is automatically collapsed when it is expanded.
        /// </summary>
        public bool AllowCollapseAll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the user can expand many panes in the same time.
        /// </summary>
        public bool AllowExpandMany { get; set; }

        /// <summary>
        /// Gets or sets the name of the JavaScript function that will be called when the selected index of the accordion changed.
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }

        private IList<AccordionPane> _GetPanes()
        {
            // The list is created lazily, so an accordion that never touches Panes allocates no
            // list.
            return this._panes ?? (this._panes = new List<AccordionPane>());
        }
    }
}
