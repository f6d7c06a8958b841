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
#region class OutPageFloatie
//***************************************************
internal class OutPageFloatie : PopupGlyph
{
    C1OutPage _outpage;

    //-----------------------------------------
    public OutPageFloatie(IBarDesignerHost designer,
        GlyphController controller, C1OutPage outpage)
        : base(designer, controller)
    {
        _outpage = outpage;
    }

    #region Visual Characteristics

    //-----------------------------------------
    /// <remarks>
    /// The listed rect must include the element rect. We don't want
    /// to exclude anything from the design chrome.
    /// </remarks>
    protected override Rectangle[] ComputeHitAreas()
    {
        return new Rectangle[] { this.Bounds };
    }

    //-----------------------------------------
    public override Rectangle Bounds
    {
        // Only the page caption is the hit area, not the page body.
        get { return ToAdornerRect(_outpage.CaptionRect); }
    }

    //-----------------------------------------
    protected override Point FloatiePosition
    {
        get
        {
            // get our location for our "bottom left corner"
            Point pt = base.FloatiePosition;
            
            // move it down to be under the whole page
            pt.Offset(0, _outpage.CaptionRect.Height);
            
            // return the updated point
            return pt;
        }
    }

    #endregion Visual Characteristics

    #region Mouse events

    //-----------------------------------------
    public override bool OnMouseUp(MouseButtons buttons)
    {
        // Only a left-button release is forwarded to the out-bar designer. The base still handles
        // every release.
        if (buttons == MouseButtons.Left)
            ((C1OutBarDesigner)ServiceHost).OnBarMouseUpLeft(_outpage);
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
        btn.Click += new EventHandler(OnConfigureOutPage);
        btn.ToolTipText = DesignStrings.EditOutPagePropsTip;
        ptb.Items.Add(btn);
        
        // return our floatie
        return ptb;
    }

    //-----------------------------------------
    void OnConfigureOutPage(object sender, EventArgs e)
    {
        // bring up the properties form
        OutPagePropsForm opf = new OutPagePropsForm(_outpage);
        this.Controller.ShowFloatieDropDown(this, this.Popup, 
            sender as ToolStripItem, opf);
    }
    #endregion Popup floatie
}
#endregion class OutPageFloatie
