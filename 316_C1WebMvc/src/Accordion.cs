using System.Collections.Generic;
using C1.Web.Mvc.Serialization;
using System.ComponentModel;
using IList = System.Collections.IList;

#if ASPNETCORE
using Microsoft.AspNetCore.Mvc;
#else
using System.Web.Mvc;
#endif

namespace C1.Web.Mvc
{
    public class Accordion : Control
    {
        private IList<AccordionPane> _panes;

        /// <summary>
        /// Initializes a new instance of the <see cref="Accordion"/> class.
        /// </summary>
        public Accordion()
        {
            Initialize();
        }

        private void Initialize()
        {
            SelectedIndex = -1;
            IsAnimated = true;
            ShowIcons = true;
            AutoSwitch = true;
        }

        #region object model

        /// <summary>
        /// Gets a list of <see cref="AccordionPane"/> objects that define content for each panel.
        /// </summary>
        [C1Ignore]
        public IList<AccordionPane> Panes
        {
            get { return _GetPanes(); }
        }
        #endregion

        #region options

        /// <summary>
        /// Gets or sets the index of the expanded <see cref="AccordionPane"/>.
        /// </summary>
        [DefaultValue(-1)]
        public int SelectedIndex { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the expansion and collapse of the panes is animated.
        /// </summary>
        [DefaultValue(true)]
        public bool IsAnimated { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to display the expander icons in the header of the <see cref="AccordionPane"/>.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowIcons { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether items are expanded automatically when you click on their header.
        /// </summary>
        [DefaultValue(true)]
        public bool AutoSwitch { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether all the panes can be collapsed at the same time.
        /// </summary>
        public bool AllowCollapseAll { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether multiple panes can be expanded at the same time.
        /// </summary>
        public bool AllowExpandMany { get; set; }

        #endregion options

        #region events

        /// <summary>
        /// Gets or sets the name of the function to use for handling the event raised when the value of the <see cref="SelectedIndex"/> property changes.
        /// </summary>
        public string OnClientSelectedIndexChanged { get; set; }

        #endregion events

        #region ** private implementations

        private IList<AccordionPane> _GetPanes()
        {
            return _panes ?? (_panes = new List<AccordionPane>());
        }

        #endregion ** private implementations
    }
}
