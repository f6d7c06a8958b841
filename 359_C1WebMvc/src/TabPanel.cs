using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;
using Microsoft.AspNetCore.Mvc.Rendering;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Web.Mvc
{
    /// <summary>
    /// The TabPanel control enables applications to display tabbed panel.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class TabPanel : Control
    {
        /// <summary>
        /// Created lazily on first read of Tabs, so an unused panel allocates no list.
        /// </summary>
        private IList<Tab> _tabs;

        /// <summary>
        /// Client module prefix; the nav module hosts this control's client script.
        /// </summary>
        internal override string ClientSubModule
        {
            get { return "nav."; }
        }

        /// <summary>
        /// Create TabPanel with specified <see cref="IHtmlHelper"/> and jQuery selector.
        /// </summary>
        /// <param name="helper">
        /// <see cref="IHtmlHelper"/> object used by current <see cref="Control"/>.
        /// </param>
        /// <param name="selector">
        /// jQuery selector used to attach the target element. 
        /// </param>
        public TabPanel(IHtmlHelper helper, string selector = null)
            : base(helper, selector)
        {
            Initialize();
        }

        /// <summary>
        /// These values must stay in step with the DefaultValue attributes on the properties.
        /// </summary>
        private void Initialize()
        {
            AutoSwitch = true;
            IsAnimated = true;
            // -1 means no tab is selected at start.
            SelectedIndex = -1;
        }

        /// <summary>
        /// Gets or sets a value indicating whether selection changes
        /// based on click or focus events.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to animate when hiding or showing a <see cref="Tab"/>.
        /// </summary>
        /// <remarks>
        /// The default value is true.
        /// When this property is set to false, the <see cref="Tab"/> will be show and hide immediately.
        /// </remarks>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets the index of the selected <see cref="Tab"/>.
        /// </summary>
        /// <remarks>
        /// Set selected index will update the <see cref="P:C1.Web.Mvc.Tab.IsSelected"/> property
        /// of each <see cref="Tab"/>. The refresh method will be called once instead
        /// in spite of you set the multiple <see cref="P:C1.Web.Mvc.Tab.IsSelected"/> property of <see cref="Tab"/>.
        /// When you want to change the selected tab, set the <see cref="P:C1.Web.Mvc.Tab.IsSelected"/>
        /// property of the <see cref="Tab"/> is a good way.
        /// The default sets the value is -1 which means the panel set all tabs to unselected.
        /// </remarks>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets the <see cref="Tab"/> in this <see cref="TabPanel"/> control.
        /// </summary>
        public IList<Tab> Tabs
        {
            // Never returns null; callers may add tabs straight away.
            get { return _GetTabs(); }
        }

        #region Client Side Event

        /// <summary>
        /// Gets or sets a JavaScript function or the name of a JavaScript function that
        /// is called when the <see cref="P:C1.Web.Mvc.TabPanel.SelectedIndex"/> is changed.
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }

        #endregion //public

        #region ** private

        private IList<Tab> _GetTabs()
        {
            // Lazy creation; the same list instance is returned on every later call.
            return _tabs ?? (_tabs = new List<Tab>());
        }
        #endregion
    }
}
