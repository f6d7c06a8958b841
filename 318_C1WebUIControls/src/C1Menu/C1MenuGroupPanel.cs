/*
 * Builds and renders the panel that holds a list of menu items: either a C1Menu's top-level list
 * or the submenu or subgroup of a menu item. Its children are created lazily on first access to
 * FlowPanel or ScrollContainer. The UL flow panel sits directly in this panel for a C1Menu owner,
 * and inside a wrapper div and a scroll div for an item owner. AddAttributesToRender writes the
 * orientation and CSS classes taken from the owner. Render applies sizes, overflow and item
 * fitting, then restores this panel's own Width and Height.
 */
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

using System.ComponentModel;

namespace C1.Web.UI.Controls.C1Menu
{
	/// <summary>
	/// Represents a panel for submenu.
	/// </summary>
    public class C1MenuGroupPanel : UIElement
    {
        /// <summary>
        /// Only created when the owner is not a C1Menu; it stays null for the top-level panel.
        /// </summary>
        private HtmlGenericControl _subMenuContainer;
        /// <summary>
        /// The owner's type picks the layout: a C1Menu gives the top-level list, a C1MenuItemBase
        /// gives a nested group.
        /// </summary>
        internal Control _owner;

        private FlowPanel _flowPanel;
        private UIElement _scrollContainer;
        private bool _fitMenuItemsSize = false;

        /// <summary>
        /// Initializes an instance of the C1MenuGroupPanel class.
        /// </summary>
        /// <param name="ownerControl">Owner control of this C1MenuGroupPanel.</param>
        public C1MenuGroupPanel(Control ownerControl)
            : base(HtmlTextWriterTag.Div)
        {
            _owner = ownerControl;
        }

        /// <summary>
        /// Gets or sets alignment type of child element's floating.
        /// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public bool FlowRight
        {
            get
            {
                // A missing ViewState entry reads as false, so the list flows left until FlowRight
                // is set.
                return ViewState["FlowRight"] != null && (bool)ViewState["FlowRight"];
            }
            set
            {
                ViewState["FlowRight"] = value;
            }
        }

        internal FlowPanel FlowPanel
        {
            get
            {
                // Building the children here means callers can use the flow panel before the
                // control tree is otherwise built.
                InternalCreateControls();
                return _flowPanel;
            }
        }

        internal UIElement ScrollContainer
        {
            get
            {
                InternalCreateControls();
                return _scrollContainer;
            }
        }

        private void InternalCreateControls()
        {
            // _scrollContainer doubles as the "already built" flag, so the children are only built
            // once per instance.
            if (_scrollContainer == null)
            {
                _flowPanel = new FlowPanel(HtmlTextWriterTag.Ul);
                _flowPanel.CssClass = "C1List";
                // Copied at creation time; AddAttributesToRender copies it again because FlowRight
                // may change after the children exist.
                _flowPanel.FlowRight = FlowRight;
                
                if (_owner is C1Menu)
                {
                    // At top level the panel itself is the scroll container, so the UL becomes a
                    // direct child of this div.
                    _scrollContainer = this;
                }
                else
                {
                    // The resulting nesting is: this div, then div.C1SubMenuContainer, then the
                    // scroll div, then ul.C1List.
                    _subMenuContainer = new HtmlGenericControl("div");
                    _subMenuContainer.Attributes.Add("class", "C1SubMenuContainer");
                    _scrollContainer = new UIElement(HtmlTextWriterTag.Div);
                    _subMenuContainer.Controls.Add(_scrollContainer);
                    Controls.Add(_subMenuContainer);
                }

                _scrollContainer.Controls.Add(_flowPanel);
            }
        }

        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            EnsureChildControls();
            // Re-syncs FlowRight in case it was set after the children were built.
            _flowPanel.FlowRight = FlowRight;
            base.AddAttributesToRender(writer);

            if (_owner is C1MenuItemBase)
            {
                C1MenuItemBase item = (C1MenuItemBase)_owner;


                _flowPanel.Orientation = C1Menu.DetermineNestedGroupOrientation(((INestedGroupSupport)item).NestedGroupOrientation, item);
                string compoundCssClass = DetermineCompoundCssClass(item, _flowPanel.Orientation);

                // A group shares its parent's level, while a submenu sits one deeper. For example,
                // an item whose CalculateCurretLevel returns 0 gives a submenu marked C1Level1.
                int level = item.CalculateCurretLevel() + (item is C1MenuItemGroup ? 0 : 1);
                // The leading space is added only when the custom class is non-empty, so no stray
                // space is written.
                string nestedGroupCssClass = ((INestedGroupSupport)item).NestedGroupCssClass == "" ? "" : " " + ((INestedGroupSupport)item).NestedGroupCssClass;
                // For example, a vertical submenu of a level-0 item with no custom class renders
                // as "C1Level1 C1SubMenu C1SubMenu-C1Vertical".
                writer.AddAttribute(HtmlTextWriterAttribute.Class, (item is C1MenuItemGroup ? "C1SubGroup" :
                    "C1Level" + level + " C1SubMenu") + " " + compoundCssClass + nestedGroupCssClass);

                if (!(item is C1MenuItemGroup))
                {
                    // Submenus are written hidden; only groups are displayed inline with their
                    // parent.
                    writer.AddStyleAttribute(HtmlTextWriterStyle.Display, "none");
                }
            }
            else if (_owner is C1Menu)
            {
                C1Menu menu = (C1Menu)_owner;
                _flowPanel.Orientation = menu.DetermineTopOrientation();
            }
        }

        private string DetermineCompoundCssClass(C1MenuItemBase c1MenuItem, Orientation orientation)
        {
            // Orientations other than Horizontal and Vertical leave the base class name without a
            // suffix.
            string compoundCssClass = c1MenuItem is C1MenuItemGroup ? "C1SubGroup" : "C1SubMenu";
            
            if (orientation == Orientation.Horizontal)
            {
                compoundCssClass += "-C1Horizontal";
            }
            else if (orientation == Orientation.Vertical)
            {
                compoundCssClass += "-C1Vertical";
            }
            
            return compoundCssClass;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            // Render overwrites Width and Height from the owner for output only; the saved values
            // are put back once the markup is written.
            Unit savedWidth = Width;
            Unit savedHeight = Height;

            bool nestedGroupCheckable = false;

            if (_flowPanel != null)
            {
                if (_owner != null)
                {
                    if (_owner is C1Menu)
                    {
                        C1Menu menu = (C1Menu)_owner;
                        nestedGroupCheckable = menu.NestedGroupCheckable;
                        _flowPanel.Orientation = menu.DetermineTopOrientation();
                        // The scroll content size falls back to the menu's own size when no scroll
                        // content size is set.
                        _flowPanel.Width = menu.ScrollSettings.ScrollContentWidth == Unit.Empty ? menu.Width : menu.ScrollSettings.ScrollContentWidth;
                        _flowPanel.Height = menu.ScrollSettings.ScrollContentHeight == Unit.Empty ? menu.Height : menu.ScrollSettings.ScrollContentHeight;
                        Width = menu.Width;
                        Height = menu.Height;

                        // Overflow is hidden only in InsideBrowser scroll mode, and only when the
                        // menu has at least one explicit dimension.
                        if (!(menu.ScrollSettings.ScrollMode != DOMScrollMode.InsideBrowser || menu.Width.IsEmpty && menu.Height.IsEmpty))
                        {
                            _scrollContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
                        }

                        //Expand all items in menu to the width of menu.
                        if (_fitMenuItemsSize)
                        {
                            if (menu.Width != Unit.Empty && _flowPanel.Orientation == Orientation.Vertical)
                            {
                                for (int i = 0; i < menu.Items.Count; i++)
                                {
                                    // Only items with an empty width take the menu width;
                                    // explicitly sized items keep theirs.
                                    menu.Items[i].Width = menu.Items[i].Width.IsEmpty ? menu.Width : menu.Items[i].Width;
                                }
                            }

                            if (menu.Height != Unit.Empty && _flowPanel.Orientation == Orientation.Horizontal)
                            {
                                for (int i = 0; i < menu.Items.Count; i++)
                                {
                                    menu.Items[i].Height = menu.Items[i].Height.IsEmpty ? menu.Height : menu.Items[i].Height;
                                }
                            }
                        }
                    }
                    else if (_owner is C1MenuItemBase)
                    {
                        C1MenuItemBase parentItem = (C1MenuItemBase)_owner;
                        nestedGroupCheckable = ((INestedGroupSupport)parentItem).NestedGroupCheckable;

                        // This is the same rule as at top level: InsideBrowser mode plus at least
                        // one nested group dimension hides overflow.
                        if (!(((INestedGroupSupport)parentItem).NestedGroupWidth.IsEmpty && ((INestedGroupSupport)parentItem).NestedGroupHeight.IsEmpty || parentItem.ScrollSettings.ScrollMode != DOMScrollMode.InsideBrowser))
                        {
                            _scrollContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
                        }

                        if (((INestedGroupSupport)parentItem).NestedGroupWidth != Unit.Empty)
                        {
                            Width = ((INestedGroupSupport)parentItem).NestedGroupWidth;
                            _scrollContainer.Style.Add(HtmlTextWriterStyle.Width, ((INestedGroupSupport)parentItem).NestedGroupWidth.ToString());
                            // The width goes on this panel, the scroll div and the wrapper so that
                            // all three render the same size.
                            _subMenuContainer.Style.Add(HtmlTextWriterStyle.Width, ((INestedGroupSupport)parentItem).NestedGroupWidth.ToString());
                        }
                        if (((INestedGroupSupport)parentItem).NestedGroupHeight != Unit.Empty)
                        {
                            Height = ((INestedGroupSupport)parentItem).NestedGroupHeight;
                            _scrollContainer.Style.Add(HtmlTextWriterStyle.Height, ((INestedGroupSupport)parentItem).NestedGroupHeight.ToString());
                            _subMenuContainer.Style.Add(HtmlTextWriterStyle.Height, ((INestedGroupSupport)parentItem).NestedGroupHeight.ToString()); 
                        }

                        // The orientation is recomputed here so the fitting checks below compare
                        // against the value actually rendered.
                        _flowPanel.Orientation = C1Menu.DetermineNestedGroupOrientation(((INestedGroupSupport)parentItem).NestedGroupOrientation, parentItem);

                        // Unlike the top level, there is no fallback to the nested group size, so
                        // an empty scroll content size stays empty.
                        _flowPanel.Width = parentItem.ScrollSettings.ScrollContentWidth;
                        _flowPanel.Height = parentItem.ScrollSettings.ScrollContentHeight;

                        //Expand all items in menu to the width of menu.
                        if (_fitMenuItemsSize)
                        {
                            if (((INestedGroupSupport)parentItem).NestedGroupWidth != Unit.Empty && _flowPanel.Orientation == Orientation.Vertical)
                            {
                                for (int i = 0; i < parentItem.Items.Count; i++)
                                {
                                    // Empty item widths are filled with the nested group width,
                                    // mirroring the top-level case.
                                    parentItem.Items[i].Width = parentItem.Items[i].Width.IsEmpty ? ((INestedGroupSupport)parentItem).NestedGroupWidth : parentItem.Items[i].Width;
                                }
                            }

                            if (((INestedGroupSupport)parentItem).NestedGroupHeight != Unit.Empty && _flowPanel.Orientation == Orientation.Horizontal)
                            {
                                for (int i = 0; i < parentItem.Items.Count; i++)
                                {
                                    parentItem.Items[i].Height = parentItem.Items[i].Height.IsEmpty ? ((INestedGroupSupport)parentItem).NestedGroupHeight : parentItem.Items[i].Height;
                                }
                            }
                        }
                    }
                }  
            }

            // The class is reset on every render, so the checkable marker follows the owner's
            // current NestedGroupCheckable value.
            _scrollContainer.CssClass = "C1ScrollContainer" + (nestedGroupCheckable ? " C1CheckableSupport" : "");

            base.Render(writer);

            // Restores the sizes saved at the start, so the owner-derived sizes apply only to this
            // render's output.
            Width = savedWidth;
            Height = savedHeight;
        }
    }
}
