using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.VisualStyles;

using C1.Util.Design;
using C1.Util.Design.Floaties;

using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Win.CalviNix.Localization;

//***************************************************
#region class TopicLinkFloatie
//***************************************************
internal class TopicLinkFloatie : PopupGlyph
{
    C1TopicBar _bar;
    C1TopicLink _topicLink;
    
    //-----------------------------------------
    public TopicLinkFloatie(IBarDesignerHost designer,
        GlyphController controller, C1TopicLink link)
        : base(designer, controller)
    {
        // _bar is null if the designer's control is not a C1TopicBar.
        _bar = designer.Control as C1TopicBar;
        _topicLink = link;
    }

    //-----------------------------------------
    public C1TopicLink HasHitAreas
    {
        get { return _topicLink; }
    }

    //-----------------------------------------
    /// <summary>
    /// This is the rectangle that represents the bounds of this
    /// element relative to the client area of the control.
    /// </summary>
    protected override Rectangle[] ComputeHitAreas()
    {
        return new Rectangle[] { Bounds };
    }

    //-----------------------------------------
    /// <summary>
    /// This is the rectangle that represents the bounds of this
    /// element relative to the client area of the control.
    /// </summary>
    public override Rectangle Bounds
    {
        // LinkBounds is unscrolled. Adding AutoScrollPosition.Y, which is zero or negative, moves
        // it into client coordinates.
        get
        {
            // get the rectangle in design-time coordinates
            Rectangle r = _topicLink.LinkBounds;

            // can't hit test on collapsed elements!!
            if (_topicLink.TopicPage.Collapsed || !_topicLink.TopicPage.IsVisibleOnBar)
                return Rectangle.Empty;

            // translate the rect to client coordinates
            r.Y += _topicLink.TopicBar.AutoScrollPosition.Y;

            // compensate for the scroll bar if we are in RTL mode
            if (_topicLink.TopicBar.RightToLeft == RightToLeft.Yes &&
                _topicLink.TopicBar.VerticalScroll.Visible)
                r.Offset(SystemInformation.VerticalScrollBarWidth, 0);
            
            // make sure it intersects 
            if (!_topicLink.TopicBar.ClientRectangle.IntersectsWith(r))
                return Rectangle.Empty;

            // give it back
            return ToAdornerRect(r);            
        }
    }

    //-----------------------------------------
    protected override Point FloatiePosition
    {
        get
        {
            // Point.Empty is returned when the link has scrolled out of view.
            Rectangle r = _topicLink.LinkBounds;

            // translate the rect to client coordinates
            r.Y += _topicLink.TopicBar.AutoScrollPosition.Y;

            // don't show popup if the link is not visible.
            if (!_topicLink.TopicBar.ClientRectangle.IntersectsWith(r))
                return Point.Empty;

            // get the bottom left of the rect
            r.Y += r.Height;
            // The popup anchors at the link's bottom-left corner, in screen coordinates.
            return _topicLink.TopicBar.PointToScreen(r.Location);
        }
    }

    //-----------------------------------------
    protected override PopupFloatie CreatePopup()
    {
        // create the floatie
        PopupFloatie flt = new PopupFloatie((IFloatieHost)this);

        // add the tools
        ToolStripButton btn = new ToolStripButton(ImageStore.AppearanceProp);
        btn.Click += new EventHandler(OnConfigureTopicLink);
        btn.ToolTipText = DesignStrings.EditTopicLinkAppearanceTip;
        flt.Items.Add(btn);
        btn = new ToolStripButton();
        btn.Image = ImageStore.Delete;
        btn.Click += new EventHandler(OnRemoveTopicLink);
        btn.ToolTipText = DesignStrings.DeleteTopicLinkTip;
        flt.Items.Add(btn);

        // we're done
        return flt;
    }

    //-----------------------------------------
    void OnRemoveTopicLink(object sender, EventArgs e)
    {
        // The designer's remove verb acts on MouseDownTarget, so the target is set before the verb
        // is invoked. The popup is hidden first.
        _topicLink.TopicBar.MouseDownTarget = _topicLink;
        this.Popup.Hide();
        ((C1TopicBarDesigner)ServiceHost).OnVerbRemoveLink(this, EventArgs.Empty);
    }

    //-----------------------------------------
    void OnConfigureTopicLink(object sender, EventArgs e)
    {
        // bring up the properties form
        TopicLinkPropsForm tpf = new TopicLinkPropsForm(_bar, _topicLink);
        this.Controller.ShowFloatieDropDown(this, this.Popup, 
            sender as ToolStripItem, tpf);
    }
#endregion class TopicLinkFloatie
}
