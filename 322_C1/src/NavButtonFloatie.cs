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


#region class NavButtonFloatie
//***************************************************
internal class NavButtonFloatie : PopupGlyph
{
    C1NavBarButton _ele;
    C1NavBar _bar;

    //-----------------------------------------
    public NavButtonFloatie(
        IBarDesignerHost designer, GlyphController controller,
        C1NavBarButton ele)
        : base(designer, controller)
    {
        _ele = ele;
        _bar = ele.NavBar;
    }

    //-----------------------------------------
    public C1NavBarButton HasHitAreas
    {
        get { return _ele; }
    }

    #region Visual Characteristics
    //-----------------------------------------
    /// <remarks>
    /// The listed rect must include the element rect. We don't want
    /// to exclude anything from the design chrome.
    /// </remarks>
    protected override Rectangle[] ComputeHitAreas()
    {
        // The hit area is the whole button, which is empty when the button is hidden or
        // off-screen.
        return new Rectangle[] { this.Bounds };
    }

    //-----------------------------------------
    public override Rectangle Bounds
    {
        get 
        {
            // get the true bounds (client coords)
            C1NavBar bar = _ele.NavBar;
            if (bar == null)
                return Rectangle.Empty;
            int index = bar.Buttons.IndexOf(_ele);
            // The "more" button gets no floatie, and neither does a button that is no longer in
            // the bar.
            if (index == -1 || index == bar.MoreButtonIndex)
                return Rectangle.Empty;
            bool full = false;
            Rectangle rect = bar.GetButtonBounds(index, ref full);
            // Buttons scrolled or collapsed outside the client area report empty bounds, so no
            // glyph is shown for them.
            if (!bar.ClientRectangle.IntersectsWith(rect))
                return Rectangle.Empty;
            return this.ToAdornerRect(rect);
        }
    }

    //-----------------------------------------
    protected override Point FloatiePosition
    {
        get
        {
            // get our location for our "bottom left corner"
            Point pt = base.FloatiePosition;

            // move it down to be under the whole button
            pt.Offset(0, this.Bounds.Height);
            
            // return the updated point
            return pt;
        }
    }

    #endregion Visual Characteristics

    #region Mouse events

    //-----------------------------------------
    public override bool OnMouseDown(MouseButtons buttons, Point point)
    {
        // press this button
        int index = _bar.Buttons.IndexOf(_ele);
        // The index is checked because the button may have been removed from the bar while the
        // floatie still exists.
        if (index >= 0)
            _bar.PressButton(index);

        // always let the base continue the event
        return base.OnMouseDown(buttons, point);
    }

    //-----------------------------------------
    public override bool OnMouseUp(MouseButtons buttons)
    {
        // in the case of mouse up after a drag operation,
        // we make sure the selected button is correct (no flash)
        if (_bar.PressedIndex != _bar.MoreButtonIndex)
            _bar.SelectedButtonIndex = _bar.PressedIndex;

        // release this button
        int index = _bar.Buttons.IndexOf(_ele);
        // The pressed index is copied to the selection before release. This avoids a flash of the
        // old selection after a drag, and is skipped for the "more" button.
        if (index >= 0)
            _bar.ReleaseButton(index);

        // always let the base continue the event
        return base.OnMouseUp(buttons);
    }

    #endregion Mouse events

    #region Popup floatie

    //-----------------------------------------
    protected override PopupFloatie CreatePopup()
    {
        // create a popup floatie to host our items
        PopupFloatie ptb = new PopupFloatie((IFloatieHost)this);

        // create a toolstrip with the tag button
        ToolStripButton btn = new ToolStripButton(ImageStore.AppearanceProp);
        btn.Click += new EventHandler(OnConfigureButton);
        btn.ToolTipText = DesignStrings.EditNavBtnPropsTip;
        ptb.Items.Add(btn);
        
        // return our floatie
        return ptb;
    }

    //-----------------------------------------
    void OnConfigureButton(object sender, EventArgs e)
    {
        // bring up the properties form
        NavButtonPropsForm npf = new NavButtonPropsForm(_ele);
        // The properties form is shown as a drop-down anchored to the clicked toolstrip button.
        this.Controller.ShowFloatieDropDown(this, this.Popup, 
            sender as ToolStripItem, npf);
    }
    #endregion Popup floatie
}
#endregion class NavButtonFloatie
