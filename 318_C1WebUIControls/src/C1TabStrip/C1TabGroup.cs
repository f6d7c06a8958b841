/*
 * Renders one level of tabs as a div that wraps a ul, with each tab of the owner added as a list
 * item. The list is built once by CreateChildControls, on first access to Controls or at render
 * time. It sets each tab's z-index by the tab strip's overlap order, marks the first and last
 * items of each row, and inserts break items where a tab forces a new line. Nested groups are
 * hidden and get a CSS class from their depth, and nothing is rendered when the owner has no tabs.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Web;
using System.Web.Compilation;
using System.Web.Configuration;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Security.Permissions;

namespace C1.Web.UI.Controls.C1TabStrip
{
    [ToolboxItem(false)]
    internal class C1TabGroup : WebControl
    {
        private ITabOwner _owner;
        private C1TabStrip _tabStrip;
        /// <summary>
        /// The ul that holds the tabs; it stays null until CreateChildControls runs, and Render
        /// checks this to decide whether to build.
        /// </summary>
        private WebControl _listCtrl;

        internal C1TabGroup()
            : base(System.Web.UI.HtmlTextWriterTag.Div)
        { }

        internal C1TabGroup(ITabOwner owner, C1TabStrip tabStrip)
            : base(System.Web.UI.HtmlTextWriterTag.Div)
        {
            this._owner = owner;
            this._tabStrip = tabStrip;
        }

        internal ITabOwner Owner
        {
            get
            {
                return this._owner;
            }
        }

		/// <summary>
		/// A CSS class name that will be applied to the tab group and used on the client side.
		/// </summary>
		[Description("CSS class name used for the tab group.")]
		[DefaultValue("")]
		public string GroupCssClass
		{
			get
			{
                // Unset values read as an empty string, so CreateChildControls can test the value
                // with IsNullOrEmpty.
                if (this.ViewState["GroupCssClass"] == null)
                {
                    return "";
                }
				return (string)this.ViewState["GroupCssClass"];
			}
			set
			{
				this.ViewState["GroupCssClass"] = value;
			}
		}

        public override ControlCollection Controls
        {
            get
            {
                // Building the children here means callers always see the populated list rather
                // than an empty collection.
                this.EnsureChildControls();
                return base.Controls;
            }
        }

        protected override void CreateChildControls()
        {

            // Clear current tabs
            Controls.Clear();

            // Create new WebControl list and set the items before the 
            // parent control is rendered
            _listCtrl = new WebControl(HtmlTextWriterTag.Ul);
            // For example, a GroupCssClass of "sub" gives "C1List sub", while an empty value gives
            // just "C1List".
            _listCtrl.CssClass = "C1List" + (string.IsNullOrEmpty(this.GroupCssClass) ?
                "" :
                " " + this.GroupCssClass
            );
            this.Controls.Add(_listCtrl);

            // Add all tabs to the parent
            int index = 0;
            int step = 1;
            // With three tabs, Descending assigns z-indexes 2, 1, 0 so earlier tabs stack above
            // later ones; otherwise they get 0, 1, 2.
            if (this._tabStrip.OverlapOrder == OverlapOrder.Descending)
            {
                index = this._owner.Tabs.Count - 1;
                step = -1;

            }
            for (int i = 0; i < this._owner.Tabs.Count; i++)
            {
                C1Tab tab = this._owner.Tabs[i];
                C1Tab nextTab = null;

                if (i + 1 < this._owner.Tabs.Count) {
                    nextTab = this._owner.Tabs[i + 1];
                }

                tab.TabStrip = _tabStrip;

                tab.Style.Add(HtmlTextWriterStyle.ZIndex, index.ToString());
                index += step;

                bool isFirst = false;
                bool isLast = false;

                if (i == 0) {
                    isFirst = true;
                }

                // A ForceNewLine on the first tab adds no break, because nothing comes before it.
                if (i > 0 && tab.ForceNewLine) {

                    if (this.DesignMode)
                    {
                        this._listCtrl.Controls.Add(new LiteralControl("<li class='C1Break'></li>"));
                    }
                    else
                    {
                        // Outside design mode the break item also carries a br element.
                        this._listCtrl.Controls.Add(new LiteralControl("<li class='C1Break'><br/></li>"));
                    }
                    isFirst = true;
                }

                if (i == this._owner.Tabs.Count - 1) {
                    isLast = true;
                }

                // The tab before a forced break ends its row, so it is marked last and flagged
                // with _breakNext.
                if (nextTab != null && nextTab.ForceNewLine) {
                    tab._breakNext = true;
                    isLast = true;
                }

                tab.CssClass = "C1ListItem";

                if (isFirst) {
                    tab.CssClass += " C1FirstItem";
                }
                if (isLast) {
                    tab.CssClass += " C1LastItem";
                }
                
                this._listCtrl.Controls.Add(tab);
            }


            ITabOwner o = this._owner;

            // Hide child groups = hide all sub lists
            if (o.Owner != null)
            {
                // Any group whose owner itself has an owner starts hidden.
                Style.Add(HtmlTextWriterStyle.Display, "none");
            }

            // Level is used to give different z-indeces to each level, so that tabs would be overlapped properly
            int level = 0;
            // The count includes the owner itself, so a top-level owner with no Owner yields
            // level1, and each nesting adds one.
            while (o != null)
            {
                o = o.Owner;
                level++;
            }
            this.CssClass = String.Format("level{0}", level);

        }

        protected override void Render(HtmlTextWriter writer)
        {

            // If Controls was never accessed, the list is built here before rendering.
            if (_listCtrl == null)
            {
                EnsureChildControls();
            }

            // Handling empty tabs
            if (this._owner.Tabs.Count == 0)
            {
                // With no tabs, not even the outer div is written.
                return;
            }

            base.Render(writer);
        }
    }
}
