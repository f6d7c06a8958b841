using System;
using System.Collections;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using C1.Win.CalviNix;
using C1.Win.CalviNix.Design;
using C1.Util.Design.Floaties;

/// <summary>
/// Manager of the glyphs of a designer with helper functions to show
/// tool windows, context menus and floaties for the associated control.
/// </summary>
internal class GlyphController : IGlyphHost, IDisposable
{
    private const int WM_LBUTTONDOWN = 0x0201;

    #region Constructor
    /// <summary>
    /// Intended for a message filter: a left button press outside the open tool form closes it and
    /// reports the message as handled.
    /// </summary>
    public bool CloseToolFormOnOutsideClick(ref Message m)
    {
        // The dialog should close when a mouse down occurs, and it is outside of the boundary
        if (m.Msg == WM_LBUTTONDOWN && dialog != null)
        {
            Point mousePt = Cursor.Position;
            if (!dialog.Bounds.Contains(mousePt))
            {
                dialog.Close();
                return true;
            }
        }
        return false;
    }

    public GlyphController(IBarDesignerHost baseDesigner)
    {
        this.baseDesigner = baseDesigner;
        coll = new GlyphCollection(this);
        innerBehavior = new ForwardingBehavior(this);
        adorner = new Adorner();
        hoverTooltip = new HoverTooltip(this);
        // The adorner is registered at once and removed only in Dispose.
        this.baseDesigner.BehaviorService.Adorners.Add(adorner);
    }
    #endregion

    #region Helper Methods
    void SetActiveGlyph(GlyphBase activeGlyph)
    {
        // Remove the previous state that should no longer be active
        if (currentGlyph != null)
        {
            // Flags are staged in CurrentState first, clearing the old chain and then setting the
            // new one, so a parent shared by both chains stays paintable.
            currentGlyph.CurrentState &= ~GlyphState.Selected;
            // Parents of the active glyph are made paintable too, so the container's border shows
            // along with the child.
            for (GlyphBase glyph = currentGlyph; glyph != null; glyph = glyph.ParentGlyph)
                glyph.CurrentState &= ~GlyphState.Paintable;
        }

        if (activeGlyph != null)
        {
            activeGlyph.CurrentState |= GlyphState.Selected;
            for (GlyphBase glyph = activeGlyph; glyph != null; glyph = glyph.ParentGlyph)
                glyph.CurrentState |= GlyphState.Paintable;
        }

        // Update the state itself to make sure everything is valid
        for (GlyphBase glyph = currentGlyph; glyph != null; glyph = glyph.ParentGlyph)
            glyph.State = glyph.CurrentState;
        for (GlyphBase glyph = activeGlyph; glyph != null; glyph = glyph.ParentGlyph)
            glyph.State = glyph.CurrentState;

        currentGlyph = activeGlyph;
        // Stored as the glyph to restore when a tool window or menu closes.
        currentRefGlyph = activeGlyph;
        if (hoverTooltip != null)
            hoverTooltip.TipText = currentGlyph == null ? string.Empty : currentGlyph.HintText;

        OnActiveGlyphChanged();
    }
    internal void SetGlyphText(string text)
    {
        if (popupActionGlyph != null)
            popupActionGlyph.Text = text;
    }

    private void ContextMenuStrip_Closed(object sender, ToolStripDropDownClosedEventArgs e)
    {
        menuStrip = null;
        // Restores the glyph that was under the mouse while the menu was open.
        ActiveGlyph = currentRefGlyph;
        OnToolWindowClosed();
    }

    private void Dialog_Closed(object sender, FormClosedEventArgs e)
    {
        // Releases the owning floatie's drop-down mode set in ShowFloatieDropDown.
        FloatieBase owner = dialog.Owner as FloatieBase;
        if (owner != null)
            owner.InOwnerDropDown = false;
        dialog = null;
        ActiveGlyph = currentRefGlyph;
        OnToolWindowClosed();
    }

    /// <summary>
    /// Adds any glyphs that should belong to a listing of all the glyphs.
    /// </summary>
    private void AddGlyphs(GlyphCollection coll, IList addList)
    {
        foreach (GlyphBase item in coll)
        {
            // Inserting at the front reverses the order, so later glyphs and children come before
            // their parents in the adorner list.
            addList.Insert(0, item);
            if (item.HasChildren)
                AddGlyphs(item.ChildGlyphs, addList);
        }
    }

    /// <summary>
    /// Occurs when the active glyph has changed.
    /// </summary>
    public event EventHandler ActiveGlyphChanged;
    private void OnActiveGlyphChanged()
    {
        if (ActiveGlyphChanged != null)
            ActiveGlyphChanged(this, EventArgs.Empty);
    }

    private static void RefreshDesignerActionUI(DesignerActionUIService uiService, Control c)
    {
        if (uiService == null || c == null)
            return;
        uiService.Refresh(c);
        foreach (Control child in c.Controls)
            RefreshDesignerActionUI(uiService, child);
    }

    /// <summary>
    /// Occurs before a tool window or context menu is shown.
    /// </summary>
    public event EventHandler ToolWindowShowing;
    private void OnToolWindowShowing()
    {
        if (HostControl != null && HostControl.Site != null)
        {
            RefreshDesignerActionUI(HostControl.Site.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService, HostControl);
        }
        if (ToolWindowShowing != null)
            ToolWindowShowing(this, EventArgs.Empty);
    }

    /// <summary>
    /// Occurs after a tool window or context menu is closed.
    /// </summary>
    public event EventHandler ToolWindowClosed;
    private void OnToolWindowClosed()
    {
        // Listeners are notified before the designer action UI is refreshed, the reverse of the
        // showing order.
        if (ToolWindowClosed != null)
            ToolWindowClosed(this, EventArgs.Empty);
        if (HostControl != null && HostControl.Site != null)
        {
            RefreshDesignerActionUI(HostControl.Site.GetService(typeof(DesignerActionUIService)) as DesignerActionUIService, HostControl);
        }
    }
    #endregion

    #region Internal Members
    /// <summary>
    /// This method is designed to handle a item changed event.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Event args of event.</param>
    public virtual void OnComponentChanged(object sender, ComponentChangedEventArgs e)
    {
    }

    /// <summary>
    /// This method is designed to handle a item added event.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Event args of event.</param>
    public virtual void OnComponentAdded(object sender, ComponentEventArgs e)
    {
    }

    /// <summary>
    /// This method is designed to handle a item removing event.
    /// </summary>
    /// <param name="sender">Sender of event.</param>
    /// <param name="e">Event args of event.</param>
    public virtual void OnComponentRemoved(object sender, ComponentEventArgs e)
    {
    }
    /// <summary>
    /// Call this method when you need to recalculate all the glyph information
    /// </summary>
    public void RefreshGlyphs()
    {
        if (GlyphAdorner != null)
        {
            foreach (object item in GlyphAdorner.Glyphs)
            {
                ((GlyphBase)item).Refresh();
            }
        }
    }

    /// <summary>
    /// Rebuilds the glyphs of the adorner from the glyph collection.
    /// </summary>
    public void RebuildAdornerGlyphs()
    {
        // Does nothing after Dispose.
        if (adorner == null)
            return;

        adorner.Glyphs.Clear();
        AddGlyphs(coll, adorner.Glyphs);

        popupActionGlyph = null;

        // Only top-level glyphs are searched for the caption glyph; the first TextGlyph found is
        // used.
        foreach (object item in coll)
        {
            if (item is TextGlyph)
            {
                popupActionGlyph = (TextGlyph)item;
                return;
            }
        }
    }

    /// <summary>
    /// Called to show a context menu at the given point.
    /// </summary>
    public void ShowContextMenu(ContextMenuStrip dlg, Point pt)
    {
        // Only one menu is kept open; closing the earlier one runs its Closed handler, which
        // clears menuStrip before it is replaced.
        if (menuStrip != null)
            menuStrip.Close(ToolStripDropDownCloseReason.CloseCalled);

        menuStrip = dlg;
        menuStrip.Closed += new ToolStripDropDownClosedEventHandler(ContextMenuStrip_Closed);
        this.OnToolWindowShowing();

        menuStrip.Show(pt);
    }

    /// <summary>
    /// Called to show a modal tool form at the given location.
    /// </summary>
    public void ShowModalToolForm(GlyphBase glyph, BaseToolForm frmToolForm, Point ptLocation)
    {
        if (dialog != null)
            dialog.Close();

        dialog = frmToolForm;
        dialog.Location = ptLocation;
        dialog.Glyph = glyph;

        this.OnToolWindowShowing();

        // ShowDialog blocks until the form closes. The closed handler is then called directly
        // because no FormClosed handler is attached in this path.
        dialog.InitFloatieForm(baseDesigner);
        dialog.ShowDialog(this.HostControl);
        Dialog_Closed(dialog, new FormClosedEventArgs(CloseReason.UserClosing));
    }

    /// <summary>
    /// Called to show a modeless tool form at the given location.
    /// </summary>
    public void ShowToolForm(GlyphBase glyph, BaseToolForm frmToolForm, Point ptLocation)
    {
        if (dialog != null)
            dialog.Close();

        dialog = frmToolForm;
        dialog.FormClosed += new FormClosedEventHandler(Dialog_Closed);

        Point pt = ptLocation;
        Screen s = Screen.FromControl(HostControl);

        // Keeps the form within the working area of the host's screen on the right and bottom
        // edges; the left and top edges are not adjusted.
        if (pt.X + frmToolForm.Width > s.WorkingArea.Right)
            pt.X = s.WorkingArea.Right - frmToolForm.Width;
        if (pt.Y + frmToolForm.Height > s.WorkingArea.Bottom)
            pt.Y = s.WorkingArea.Bottom - frmToolForm.Height;
        dialog.Location = pt;
        dialog.InitFloatieForm(baseDesigner);
        dialog.Glyph = glyph;
        OnToolWindowShowing();
        dialog.Show();
    }

    /// <summary>
    /// Called to show a tool form below the given rectangle.
    /// </summary>
    public void ShowToolFormBelow(GlyphBase glyph, BaseToolForm dlg, Rectangle rc)
    {
        Point glyphWin = HostBehaviorService.AdornerWindowToScreen();
        Screen s = Screen.FromControl(HostControl);

        glyphWin.X += rc.Left;
        glyphWin.Y += rc.Bottom;

        if (glyphWin.X + dlg.Width > s.WorkingArea.Right)
            glyphWin.X = s.WorkingArea.Right - dlg.Width;
        if (glyphWin.Y + dlg.Height > s.WorkingArea.Bottom)
        {
            // When the form does not fit below, it is placed above the rectangle. For example, rc
            // Top 100 and Bottom 120 with a height of 200 puts the top at screen Y 100 - 200.
            glyphWin.Y = glyphWin.Y - rc.Bottom + rc.Top - dlg.Height;
        }
        ShowToolForm(glyph, dlg, glyphWin);
    }

    public void ShowFloatieDropDown(GlyphBase glyph, FloatieBase floatie, ToolStripItem item, BaseToolForm frmPotentialPopup)
    {
        // Exceptions are swallowed, so a failed drop-down leaves the designer running with no
        // popup shown.
        try
        {
            CloseToolWindows();

            Point pt = item == null ? new Point(floatie.Bounds.Left, floatie.Bounds.Bottom) : floatie.ToolStrip.PointToScreen(new Point(item.Bounds.Left, item.Bounds.Bottom));
            frmPotentialPopup.Owner = floatie;
            frmPotentialPopup.TopMost = true;
            floatie.InOwnerDropDown = true;
            ShowToolForm(glyph, frmPotentialPopup, pt);
            // Set after showing so that the glyph stays active while its drop-down is open.
            ActiveGlyph = glyph;
        }
        catch
        {
        }
    }
    /// <summary>
    /// Called to close all popups that may currently be visible
    /// </summary>
    public void CloseToolWindows()
    {
        if (dialog != null)
            dialog.Close();
        if (menuStrip != null)
            menuStrip.Close();
    }

    public void SetFloatie(FloatieBase floatie)
    {
        currentFloatie = floatie;
        if (popupActionGlyph != null)
        {
            popupActionGlyph.Text = string.Empty;
        }
    }
    public void ClearFloatie()
    {
        currentFloatie = null;
        if (popupActionGlyph != null)
        {
            popupActionGlyph.Text = string.Empty;
        }
    }

    /// <summary>
    /// Occurs when the mouse enters the glyph
    /// </summary>
    /// <param name="g">Glyph representing the mouse entering.</param>
    public virtual bool OnGlyphMouseEnter(GlyphBase g)
    {
        if (IsToolWindowOpen || !ServiceHostRef.EnableUI)
        {
            // While a tool window is open, the glyph is only recorded for restoring later, not
            // activated.
            currentRefGlyph = g;
            if (!ServiceHostRef.EnableUI)
                return false;
        }
        else
        {
            // A floatie that belongs to another glyph is hidden before the active glyph changes.
            if (currentFloatie != null && g != null && currentFloatie.FloatieOwner != g)
                currentFloatie.Hide();
            ActiveGlyph = g;
        }
        return true;
    }

    /// <summary>
    /// Occurs when the mouse leaves the glyph
    /// </summary>
    /// <param name="g">Glyph representing the mouse leaving.</param>
    public virtual bool OnGlyphMouseLeave(GlyphBase g)
    {
        if (IsToolWindowOpen || !ServiceHostRef.EnableUI)
        {
            currentRefGlyph = null;
            if (!ServiceHostRef.EnableUI)
                return false;
        }
        else
        {
            // A glyph under the cursor may still be hit, for example a parent or an overlapping
            // glyph; only when none is hit is the active glyph cleared.
            Point pt = HostBehaviorService.ScreenToAdornerWindow(Cursor.Position);
            bool overGlyph = false;
            if (!IsPointOverDesignerAction(pt))
            {
                foreach (object item in GlyphAdorner.Glyphs)
                {
                    if (((GlyphBase)item).GetHitTest(pt) != null)
                    {
                        overGlyph = true;
                        break;
                    }
                }
            }
            if (!overGlyph)
                ActiveGlyph = null;
        }
        return true;
    }
    /// <summary>
    /// Virtual method to allow handling when the mouse is pushed in on the glyph.
    /// </summary>
    /// <param name="g">Glyph representing location of down click.</param>
    /// <param name="button">Mouse button pushed.</param>
    /// <param name="pt">Point of cursor.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnGlyphMouseDown(GlyphBase g, MouseButtons button, Point pt)
    {
        if (currentFloatie != null)
            currentFloatie.Hide();
        return g.OnMouseDown(button, pt);
    }
    /// <summary>
    /// Virtual method to allow handling when the mouse is let go after pressing it on the glyph.
    /// </summary>
    /// <param name="g">Glyph representing location of mouseup.</param>
    /// <param name="button">Mouse button let go.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnGlyphMouseUp(GlyphBase g, MouseButtons button)
    {
        if (IsToolWindowOpen || !ServiceHostRef.EnableUI)
            return false;
        return g.OnMouseUp(button);
    }

    /// <summary>
    /// Virtual method to allow handling when the mouse is moved inside of the glyph.
    /// </summary>
    /// <param name="g">Glyph representing location of the mouse move.</param>
    /// <param name="button">Mouse button while moving.</param>
    /// <param name="pt">Point of cursor.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnGlyphMouseMove(GlyphBase g, MouseButtons button, Point pt)
    {
        // Only TopicPageFloatie glyphs receive mouse moves.
        return g is TopicPageFloatie && g.OnMouseMove(button, pt);
    }
    #endregion
    #region IDisposable Implementation
    /// <summary>
    /// <see cref="IDisposable.Dispose"/> implementation that is called a final time when
    /// the glyph manager is no longer needed.
    /// </summary>
    public void Dispose()
    {
        // Detaches from the behavior service and closes any open window; the controller cannot be
        // used afterwards.
        if (hoverTooltip != null)
        {
            hoverTooltip.Dispose();
            hoverTooltip = null;
        }
        if (adorner != null)
        {
            if (HostBehaviorService != null)
                HostBehaviorService.Adorners.Remove(adorner);
            adorner = null;
        }
        if (dialog != null)
        {
            dialog.Close();
            dialog = null;
        }
        if (menuStrip != null)
        {
            menuStrip.Close();
            menuStrip = null;
        }
        baseDesigner = null;
        coll = null;
        innerBehavior = null;
        currentRefGlyph = null;
        currentGlyph = null;
    }
    #endregion

    #region Private Variables

    GlyphCollection coll;
    Adorner adorner;
    FloatieBase currentFloatie;
    IBarDesignerHost baseDesigner;
    ForwardingBehavior innerBehavior;

    // The active glyph - which is the last selected glyph.
    GlyphBase currentGlyph;
    // The glyph that becomes active again once a tool window or menu is closed.
    GlyphBase currentRefGlyph;
    // Text glyph that shows the text of the active glyph.
    TextGlyph popupActionGlyph;

    /// <summary>
    /// Dialog attached to this control - typically a ToolForm.
    /// </summary>
    BaseToolForm dialog;
    /// <summary>
    /// ContextMenuStrip attached to this control.
    /// </summary>
    ContextMenuStrip menuStrip;
    /// <summary>
    /// Tooltip showing the hint text of the active glyph.
    /// </summary>
    HoverTooltip hoverTooltip;

    #endregion

    #region Glyph Helper Methods

    /// <summary>
    /// Gets whether the point is over a designer action glyph of another adorner.
    /// </summary>
    public bool IsPointOverDesignerAction(Point pt)
    {
        foreach (Adorner item in HostBehaviorService.Adorners)
        {
            // Only enabled, non-empty adorners that belong to other owners are checked. The check
            // on the first glyph skips adorners made of GlyphBase glyphs.
            if (item.Enabled && item != GlyphAdorner && item.Glyphs.Count > 0 && !(item.Glyphs[0] is GlyphBase))
            {
                foreach (Glyph glyph in item.Glyphs)
                {
                    // The type is matched by name, so any glyph type with this name counts.
                    if (glyph.GetType().Name == "DesignerActionGlyph" && glyph.GetHitTest(pt) != null)
                        return true;
                }
            }
        }
        return false;
    }

    public GlyphBase FindGlyph(Type type)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g.GetType() == type)
                return g;
        }
        return null;
    }
    public CommandLinkAdorner FindCommandLinkGlyph(CalviNixLink link)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g is CommandLinkAdorner && (object)((CommandLinkAdorner)g).CommandLink == link)
                return g as CommandLinkAdorner;
        }
        return null;
    }

    public TopicPageFloatie FindTopicPageGlyph(C1TopicPage page)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g is TopicPageFloatie && (object)((TopicPageFloatie)g).HitAreas == page)
                return g as TopicPageFloatie;
        }
        return null;
    }
    public TopicLinkFloatie FindTopicLinkGlyph(C1TopicLink link)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g is TopicLinkFloatie && (object)((TopicLinkFloatie)g).HasHitAreas == link)
                return g as TopicLinkFloatie;
        }
        return null;
    }
    public NavButtonFloatie FindNavBarButtonGlyph(C1NavBarButton button)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g is NavButtonFloatie && (object)((NavButtonFloatie)g).HasHitAreas == button)
                return g as NavButtonFloatie;
        }
        return null;
    }
    public DockingTabPageFloatie FindDockingTabGlyph(C1DockingTabPage tab)
    {
        foreach (GlyphBase g in Glyphs)
        {
            if (g is DockingTabPageFloatie && (object)((DockingTabPageFloatie)g).HasHitAreas == tab)
                return g as DockingTabPageFloatie;
        }
        return null;
    }
    #endregion

    #region Properties

    /// <summary>
    /// Gets whether or not a popup form is visible.
    /// </summary>
    public bool IsToolWindowOpen
    {
        // A floatie counts as an open tool window only while it is tracking.
        get { return dialog != null || menuStrip != null || (currentFloatie != null && currentFloatie.IsTracking); }
    }
    /// <summary>
    /// Gets the dialog form attached to this control.
    /// </summary>
    public BaseToolForm ToolForm
    {
        get { return dialog; }
    }

    /// <summary>
    /// Gets the behavior that forwards mouse events to the glyphs.
    /// </summary>
    public ForwardingBehavior GlyphBehavior
    {
        get { return innerBehavior; }
    }

    /// <summary>
    /// Gets the designer host that owns this manager.
    /// </summary>
    public IBarDesignerHost ServiceHostRef
    {
        get { return baseDesigner; }
    }

    /// <summary>
    /// Gets the control attached to this manager.
    /// </summary>
    public Control HostControl
    {
        get { return ServiceHostRef != null ? ServiceHostRef.Control : null; }
    }
    /// <summary>
    /// Gets the behavior service.
    /// </summary>
    public BehaviorService HostBehaviorService
    {
        get { return ServiceHostRef != null ? ServiceHostRef.BehaviorService : null; }
    }

    /// <summary>
    /// Gets a reference to the current glyphs that are being handled by
    /// this manager.
    /// </summary>
    public GlyphCollection Glyphs
    {
        get { return coll; }
    }

    /// <summary>
    /// Gets the adorner handling the glyph collection.
    /// </summary>
    public Adorner GlyphAdorner
    {
        get { return adorner; }
    }

    /// <summary>
    /// Gets or sets the active glyph.
    /// </summary>
    internal GlyphBase ActiveGlyph
    {
        get
        {
            return currentGlyph;
        }
        set
        {
            // Setting the same glyph again is ignored, so no state change or event occurs.
            if (currentGlyph == value)
                return;
            SetActiveGlyph(value);
        }
    }

    GlyphController IGlyphHost.Controller
    {
        get { return this; }
    }
    #endregion

    /// <summary>
    /// Behavior that forwards the mouse events of the glyphs to the manager.
    /// </summary>
    public class ForwardingBehavior : Behavior
    {
        private GlyphController controller;

        public ForwardingBehavior(GlyphController controller)
        {
            this.controller = controller;
        }

        public override bool OnMouseEnter(Glyph g)
        {
            return Controller.OnGlyphMouseEnter((GlyphBase)g);
        }

        public override bool OnMouseLeave(Glyph g)
        {
            return Controller.OnGlyphMouseLeave((GlyphBase)g);
        }

        public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
        {
            return Controller.OnGlyphMouseDown((GlyphBase)g, button, mouseLoc);
        }

        public override bool OnMouseUp(Glyph g, MouseButtons button)
        {
            return Controller.OnGlyphMouseUp((GlyphBase)g, button);
        }

        public override bool OnMouseMove(Glyph g, MouseButtons button, Point mouseLoc)
        {
            return Controller.OnGlyphMouseMove((GlyphBase)g, button, mouseLoc);
        }

        public GlyphController Controller
        {
            get { return controller; }
        }
    }
}
