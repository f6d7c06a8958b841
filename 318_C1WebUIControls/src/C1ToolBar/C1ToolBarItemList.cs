using System;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Represents a nested list element that renders a collection of toolbar items.
    /// </summary>
    public class C1ToolBarItemList : UIElement
    {
        internal C1ToolBarItemCollection _items;

        private IC1ToolBarItemCollectionOwner _owner;
        private HtmlGenericControl wrap;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToolBarItemList"/> class.
        /// </summary>
        public C1ToolBarItemList(IC1ToolBarItemCollectionOwner owner, C1ToolBarItemCollection items)
        {
            _owner = owner;
            _items = items;
            // The list subscribes to its collection's events so its rendered child controls follow
            // later adds and removes.
            this._items.OnBeforeCollectionChanged += new EventHandler(items_OnBeforeCollectionChanged);
            this._items.OnCollectionChanged += new EventHandler(items_OnCollectionChanged);
        }

        void items_OnCollectionChanged(object sender, EventArgs e)
        {
            C1ToolBarItemCollectionChangedEventArgs a = (C1ToolBarItemCollectionChangedEventArgs)e;
            if (a != null)
            {
                // Before the child controls exist there is nothing to update; CreateChildControls
                // adds every current item at that time.
                if (!base.ChildControlsCreated)
                    return;

                Control c = a.Item as Control;
                if (c == null)
                    return;

                if (a.Status == ChangeStatus.ItemAdd)
                {
                    // Insert relies on Index having been set before the change, so the control
                    // lands at the item's collection position.
                    this.wrap.Controls.AddAt(a.Item.Index, c);
                }
                else if (a.Status == ChangeStatus.ItemRemove)
                    this.wrap.Controls.Remove(c);
            }
        }

        void items_OnBeforeCollectionChanged(object sender, EventArgs e)
        {
        }

        #region Properties

        /// <summary>
        /// Gets the HTML tag that is rendered for this element.
        /// </summary>
        protected override HtmlTextWriterTag TagKey
        {
            get
            {
                return HtmlTextWriterTag.Div;
            }
        }

        /// <summary>
        /// AddAttributesToRender
        /// </summary>
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            C1ToolBarConstant.CSS.CSSGroup group = new C1ToolBarConstant.CSS.CSSGroup();
            group.Add("C1tbNestedList");
            group.Add("C1tbDropDown-NestedList");
            // The fixed classes go first and any user CssClass follows. Each call prepends them
            // again, so a second render repeats the classes.
            this.CssClass = string.Format("{0} {1}", group.ToString(), this.CssClass);
            base.AddAttributesToRender(writer);
            // Ensures the ul wrapper exists before the contents render.
            this.EnsureChildControls();
        }

        #endregion

        #region Methods

        ///<summary>      
        /// Called by the ASP.NET page framework to notify server controls that use composition-based implementation 
        /// to create any child controls they contain in preparation for posting back or rendering.
        ///</summary>     
        protected override void CreateChildControls()
        {
            if (base.ChildControlsCreated)
                return;

            this.wrap = new HtmlGenericControl("ul");
            wrap.ID = "dic";
            wrap.Attributes.Add("class", "C1tbList");
            // Every item is cast to C1ToolBarItem; an item of another type throws here.
            foreach (C1ToolBarItem child in this._items)
            {
                wrap.Controls.Add(child);
            }
            this.Controls.Add(wrap);
        }

        #endregion
    }
}
