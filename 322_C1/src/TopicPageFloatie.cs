/*
 * Designer glyph for a topic page that anchors a popup toolbar near the page title, with buttons
 * to add a link, edit the page's appearance and delete the page. Bounds and the popup position
 * both start from the page bounds shifted by the bar's scroll position, and both are empty when
 * the page is scrolled out of the client area. Mouse moves are forwarded to the bar for hover
 * tracking. The add and delete buttons hand off to the C1TopicBarDesigner verbs after pointing the
 * bar's MouseDownTarget at this page.
 */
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
#region class TopicPageFloatie
//***************************************************
/// <summary>
/// Shows the little pencil/add and delete popup.
/// </summary>
internal class TopicPageFloatie : PopupGlyph
{
    C1TopicPage _topicPage;
    
    //-----------------------------------------
    public TopicPageFloatie(
        IBarDesignerHost designer,
        GlyphController controller,
        C1TopicPage page)
        : base(designer, controller)
    {
        _topicPage = page;
    }

    //-----------------------------------------
    internal C1TopicBar TopicBar
    {
        get { return _topicPage.TopicBar; }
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
    public C1TopicPage HitAreas
    {
        get { return _topicPage; }
    }

    //-----------------------------------------
    public override Rectangle Bounds
    {
        get
        {
            // get the true bounds (in scrolled coords)
            Rectangle r = _topicPage.PageBounds;
            // AutoScrollPosition.Y is zero or negative, so a page at Y=300 in a bar scrolled by
            // 120 lands at Y=180 in client coordinates.
            r.Y += _topicPage.TopicBar.AutoScrollPosition.Y;

            // compensate for the scroll bar if we are in RTL mode
            if (_topicPage.TopicBar.RightToLeft == RightToLeft.Yes &&
                _topicPage.TopicBar.VerticalScroll.Visible)
                r.Offset(SystemInformation.VerticalScrollBarWidth, 0);

            // make sure it's visible
            if (!_topicPage.TopicBar.ClientRectangle.IntersectsWith(r))
                return Rectangle.Empty;

            // msg coordinates
            return ToAdornerRect(r);            
        }
    }

    //-----------------------------------------
    protected override Point FloatiePosition
    {
        // Unlike Bounds, this skips the right-to-left scroll bar shift; Point.Empty is returned
        // when the page is out of view.
        get
        {
            // get the bounds
            Rectangle r = _topicPage.PageBounds;
            r.Y += _topicPage.TopicBar.AutoScrollPosition.Y;

            // make sure it's visible
            if (!_topicPage.TopicBar.ClientRectangle.IntersectsWith(r))
                return Point.Empty;

            // Moves down half the title height and right by the title width less 72. With a
            // 200-wide, 24-high title, the anchor is 128 right and 12 below the page's top left.
            r.Y += _topicPage.TitleBounds.Height / 2;
            r.X += (_topicPage.TitleBounds.Width - 72);

            // and return it
            return _topicPage.TopicBar.PointToScreen(r.Location);
        }
    }

    //-----------------------------------------
    public override bool OnMouseMove(MouseButtons buttons, Point point)
    {
        Point pt = AdornerPointToClient(point);
        _topicPage.TopicBar.UpdateHoverTarget(pt.X, pt.Y);
        // Returning false leaves the event unhandled after the hover update.
        return false;
    }

    //-----------------------------------------
    protected override PopupFloatie CreatePopup()
    {
        // create the floatie
        PopupFloatie flt = new PopupFloatie((IFloatieHost)this);

        // have it...
        ToolStripButton btn = new ToolStripButton();
        // Buttons appear in this order: add link, edit appearance, delete page.
        btn.Image = ImageStore.NewLink;
        btn.Click += new EventHandler(OnAddLink);
        btn.ToolTipText = DesignStrings.AddTopicLink;
        flt.Items.Add(btn);
        btn = new ToolStripButton(ImageStore.AppearanceProp);
        btn.Click += new EventHandler(OnConfigureTopicPage);
        btn.ToolTipText = DesignStrings.EditTopicPageAppearanceTip;
        flt.Items.Add(btn);
        btn = new ToolStripButton();
        btn.Image = ImageStore.Delete;
        btn.Click += new EventHandler(OnRemoveTopicPage);
        btn.ToolTipText = DesignStrings.DeleteTopicPageTip;
        flt.Items.Add(btn);

        // and return it
        return flt;
    }

    //-----------------------------------------
    void OnAddLink(object sender, EventArgs e)
    {
        // MouseDownTarget is set before the verb runs; the verb itself receives only this floatie
        // and empty event args.
        _topicPage.TopicBar.MouseDownTarget = _topicPage;
        ((C1TopicBarDesigner)ServiceHost).OnVerbAddLink(this, EventArgs.Empty);
    }

    //-----------------------------------------
    void OnRemoveTopicPage(object sender, EventArgs e)
    {
        // Hides the popup before the verb removes the page; the add-link handler leaves it open.
        this.Popup.Hide();
        _topicPage.TopicBar.MouseDownTarget = _topicPage;
        ((C1TopicBarDesigner)ServiceHost).OnVerbRemovePage(this, EventArgs.Empty);
    }

    //-----------------------------------------
    void OnConfigureTopicPage(object sender, EventArgs e)
    {
        // create the properties form
        TopicPagePropsForm tpf = new TopicPagePropsForm(
            _topicPage.TopicBar, _topicPage);

        // handle the event
        this.Controller.ShowFloatieDropDown(this, 
            this.Popup, sender as ToolStripItem, tpf);
    }
}
#endregion class TopicPageFloatie
