using System.ComponentModel;
using System.Collections.Generic;
using Microsoft.AspNetCore.Mvc.Rendering;
using C1.Web.Mvc.WebResources;
using static C1.Web.Mvc.WebResources.Definitions;

namespace C1.Web.Mvc
{
    /// <summary>
    /// Represents a multi-pane vertical stack of <see cref="AccordionPane"/>.
    /// </summary>
    [Scripts(typeof(Nav))]
    public class Accordion : Control
    {
        /// <summary>
        /// The panes list is created lazily and has no setter, so callers can only modify it in
        /// place.
        /// </summary>
        private IList<AccordionPane> _panes;

        #region ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="Accordion"/> class.
        /// </summary>
        /// <param name="helper">The <see cref="IHtmlHelper"/> object that is used to render the ASP.NET MVC view.
        /// For more information, see <see cref="Control.HtmlHelper"/>.</param>
        /// <param name="selector">The jQuery expression for the element to contain the control.</param>
        public Accordion(IHtmlHelper helper, string selector = null) : base(helper, selector)
        {
            Initialize();
        }
        #endregion ctor

        #region object model

        /// <summary>
        /// Gets a collection of <see cref="AccordionPane"/> items that represents all panes presented on Accordion control.
        /// </summary>
        public IList<AccordionPane> Panes
        {
            // The getter never returns null.
            get { return _GetPanes(); }
        }

        /// <summary>
        /// Gets or sets the index of the selected pane.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets value that indicates whether animation should be applied to expanding and collapsing panes.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets value that indicates whether the icons near the headers of the panes should be displayed.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowIcons { get; set; }

        /// <summary>
        /// Gets or sets value that indicates whether the pane must be switched automatically on click at the header whithout pressing the Ctrl button.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether all panes can be collapsed. 
        /// <para>Note that this property applies only when AutoSwitch is set to <c>false</c>.</para>
        /// </summary>
        public bool AllowCollapseAll { get; set; }

        /// <summary>
        /// Gets or sets a value that indicates whether multiple panes can be expanded at the same time.
        /// </summary>
        public bool AllowExpandMany { get; set; }

        /// <summary>
        /// Gets or sets a javascript function to call when the <see cref="SelectedIndex"/> property changes.
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }
        #endregion object model

        #region override
        internal override string ClientSubModule
        {
            get
            {
                // The accordion lives in the nav client module, unlike the input controls.
                return "nav.";
            }
        }

        /// <summary>
        /// These match the DefaultValue attributes. SelectedIndex -1 means no pane is selected.
        /// </summary>
        private void Initialize()
        {
            SelectedIndex = -1;
            IsAnimated = true;
            ShowIcons = true;
            AutoSwitch = true;
        }
        #endregion override

        #region private
        private IList<AccordionPane> _GetPanes()
        {
            // Creates the list on first access and returns the same instance from then on.
            return _panes ?? (_panes = new List<AccordionPane>());
        }
        #endregion
    }
}
