using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Design.Floaties;

/// <summary>
/// Base glyph implementation that can support an optional floatie.
/// </summary>
/// <remarks>
/// This version of the base glyph allows a <see cref="PopupFloatie"/> to appear. It
/// also supports <see cref="ClippedGlyph"/> which allows clipping.
/// </remarks>
internal abstract class PopupGlyph : ClippedGlyph, IFloatieHost
{
    PopupFloatie floatie;
    bool highlighted;


    #region Constructor
    public PopupGlyph(IBarDesignerHost baseDesigner, GlyphController controller)
        : base(baseDesigner, controller)
    {
        // Help text in the floatie is hidden while a tool window is open and restored when it
        // closes.
        controller.ToolWindowShowing += new EventHandler(OnBehaviorLeave);
        controller.ToolWindowClosed += new EventHandler(OnBehaviorEnter);
    }
    protected override void OnActivate()
    {
        base.OnActivate();
        // The floatie is created on activation rather than in the constructor, so that derived
        // classes are fully constructed when CreatePopup is called.
        floatie = CreatePopup();
        if (floatie != null)
            floatie.PerformLayout();
    }

    protected override void OnStateChanged(GlyphState oldState, GlyphState newState)
    {
        base.OnStateChanged(oldState, newState);
        // Losing Paintable always clears the highlight; the highlight is set only when selected
        // with a valid hit index.
        if (!this.Paintable)
        {
            DontHighlight();
            return;
        }

        if (Selected && HasHitAreas && HitIndex >= 0 && HitIndex < HitAreas.Length)
        {
            Highlight();
        }
    }
    #endregion

    #region Special Floatie Support
    internal void Highlight()
    {
        highlighted = true;
    }
    internal void DontHighlight()
    {
        highlighted = false;
    }
    #endregion

    #region Events
    void OnBehaviorLeave(object sender, EventArgs e)
    {
        if (Popup != null)
            Popup.ShowHelp = false;
    }
    void OnBehaviorEnter(object sender, EventArgs e)
    {
        if (Popup != null)
            Popup.ShowHelp = true;
    }
    #endregion
    #region Overridables
    protected virtual PopupFloatie CreatePopup()
    {
        return null;
    }
    #endregion

    #region Properties
    protected PopupFloatie Popup
    {
        get { return floatie; }
    }

    /// <summary>
    /// Override to provide a custom position for the floatie to be shown at.
    /// </summary>
    protected virtual Point FloatiePosition
    {
        get
        {
            if (!HasHitAreas || floatie == null)
                return Point.Empty;
            // Falls back to the first rectangle when no rectangle has been hit.
            int index = HitIndex >= 0 ? HitIndex : 0;

            Point pt = HitAreas[index].Location;

            pt = AdornerPointToScreen(pt);
            return pt;
        }
    }
    Control IFloatieHost.Control
    {
        get { return HostControl; }
    }
    Form IFloatieHost.OwnerForm
    {
        get { return HostControl != null ? HostControl.FindForm() : null; }
    }
    bool IFloatieHost.ControlSelected
    {
        // Passes null because the check is about the control rather than a specific glyph.
        get { return ServiceHost.AllowHitTest(null); }
    }
    System.ComponentModel.Design.IDesignerEventService IFloatieHost.DesignerEventService
    {
        get { return ServiceHost.DesignerEventService; }
    }

    bool IFloatieHost.InsideOwner
    {
        get
        {
            // The highlight is cleared lazily here once the cursor leaves the glyph's screen
            // bounds, so InsideOwner can turn false without a mouse event.
            if (!highlighted)
                return false;
            // Always check if we are still hovering...
            if (!AdornerRectToScreen(Bounds).Contains(Cursor.Position))
                highlighted = false;
            return highlighted;
        }
    }

    Point IFloatieHost.Position
    {
        get { return FloatiePosition; }
    }
    /// <summary>
    /// Override to set the opacity when the popup is visible.
    /// </summary>
    protected virtual double FloatieOpacity
    {
        get
        {
            return 1;
        }
    }
    double IFloatieHost.Opacity
    {
        get { return FloatieOpacity; }
    }

    void IFloatieHost.OnFloatieShowing()
    {
        OnFloatieShowing();
    }
    void IFloatieHost.OnFloatieHidden()
    {
        OnFloatieHidden();
    }
    #endregion

    #region Floatie Methods
    /// <summary>
    /// Called when the floatie is showing
    /// </summary>
    protected virtual void OnFloatieShowing()
    {
        // Registering the floatie also clears the caption so the two do not overlap.
        Controller.SetFloatie(Popup);
    }
    /// <summary>
    /// Called when the floatie is hiding.
    /// </summary>
    protected virtual void OnFloatieHidden()
    {
        Controller.ClearFloatie();
    }
    #endregion
}
