/*
 * Renders a div that wraps a ul flow panel holding the items of a toolbar or toolbar group. The
 * panel's children are built lazily, the first time FlowPanel or ScrollContainer is read, and the
 * div itself serves as the scroll container. The flow panel's orientation follows the owning
 * toolbar. During rendering, only a toolbar owner also sets sizes: the flow panel gets the scroll
 * content size, and the outer div is made 10 px smaller in each dimension than the toolbar.
 */
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace C1.Web.UI.Controls.C1ToolBar
{
    /// <summary>
    /// Represent the UIElement that will display the scroll button on both ToolBar and ToolBarGroup.
    /// </summary>
    public class C1ToolBarScrollPanel : UIElement
    {
        internal IC1ToolBarItemCollectionOwner _owner;

        private FlowPanel _flowPanel;
        private UIElement _scrollContainer;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ToolBarScrollPanel"/> class.
        /// </summary>
        public C1ToolBarScrollPanel(IC1ToolBarItemCollectionOwner owner)
            : base(HtmlTextWriterTag.Div)
        {
            _owner = owner;
        }

        internal FlowPanel FlowPanel
        {
            get
            {
                this.InternalCreateControls();
                return _flowPanel;
            }
        }

        internal UIElement ScrollContainer
        {
            get
            {
                this.InternalCreateControls();
                return _scrollContainer;
            }
        }

        private void InternalCreateControls()
        {
            // Checking for null builds the children only once, so either getter can be read first.
            if (_scrollContainer == null)
            {
                _flowPanel = new FlowPanel(HtmlTextWriterTag.Ul);
                _flowPanel.ID = "sf";
                // Because the container is this element, the style added to it in Render lands on
                // the rendered div.
                _scrollContainer = this;
                _scrollContainer.Controls.Add(_flowPanel);

            }
        }

        #region Rendering

        /// <summary>
        /// Inherite from <see cref="UIElement"/>.
        /// </summary >
        protected override void AddAttributesToRender(HtmlTextWriter writer)
        {
            this.EnsureChildControls();
            base.AddAttributesToRender(writer);

            if (_owner is C1ToolBar)
            {
                C1ToolBar tb = (C1ToolBar)_owner;
                this.FlowPanel.Orientation = tb.Orientation;
            }
            else if (_owner is C1ToolBarGroup)
            {
                // For a group, orientation comes from the group's owner, which is cast to a
                // toolbar.
                this.FlowPanel.Orientation = ((C1ToolBar)_owner.Owner).Orientation;
            }
        }

        /// <summary>
        /// Write the html content.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            if (this.FlowPanel != null && _owner != null)
            {
                if (_owner is C1ToolBar)
                {
                    C1ToolBar tb = (C1ToolBar)_owner;
                    this.FlowPanel.Orientation = tb.Orientation;
                    // The scroll content size wins when it is set. Example: with
                    // ScrollContentWidth empty and a toolbar width of 200px, the flow panel is
                    // 200px wide.
                    this.FlowPanel.Width = tb.ScrollSettings.ScrollContentWidth == Unit.Empty ? tb.Width : tb.ScrollSettings.ScrollContentWidth;
                    this.FlowPanel.Height = tb.ScrollSettings.ScrollContentHeight == Unit.Empty ? tb.Height : tb.ScrollSettings.ScrollContentHeight;

                    // Example: a toolbar width of 200 becomes "190px" for the outer div. The px
                    // suffix is appended whatever the toolbar's own unit is.
                    if (tb.Width != Unit.Empty)
                        this.Width = Unit.Parse((tb.Width.Value - 10D).ToString() + "px");
                    if (tb.Height != Unit.Empty)
                        this.Height = Unit.Parse((tb.Height.Value - 10D).ToString() + "px");
                    
                    // Overflow is hidden only in Auto mode and only when the toolbar has a width
                    // or a height, so the wider flow panel is clipped by the smaller div.
                    if (tb.ScrollSettings.ScrollMode == DOMScrollMode.Auto)
                    {
                        if (!tb.Width.IsEmpty || !tb.Height.IsEmpty)
                        {
                            _scrollContainer.Style.Add(HtmlTextWriterStyle.Overflow, "hidden");
                        }
                    }
                }
            }

            // This is assigned on every render and replaces any CssClass set earlier.
            this.CssClass = "C1tbScrollContainer";
            base.Render(writer);
        }

        #endregion
    }
}
