using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

/// <summary>
/// Base class for any glyphs that will appear for the associated
/// behavior. This class can not be used directly. It must
/// be inherited.
/// </summary>
/// <remarks>
/// This is a collection style glyph. This gives you access
/// to a number of rectangles that may be either contiguous or not
/// contiguous. This glyph encapsulates the bounds of the collection
/// of rectangles.
/// </remarks>
internal abstract class GlyphBase : Glyph, IGlyphHost
{
    /// <summary>
    /// Rectangles that represent the bounds of this glyph.
    /// </summary>
    protected Rectangle[] HitAreaRects;
    /// <summary>
    /// Empty or zero-sized clip bounds mean no clipping; HasClip checks width and height rather
    /// than comparing with Rectangle.Empty.
    /// </summary>
    private Rectangle clipBounds;
    private IBarDesignerHost baseDesigner;
    private GlyphController controller;
    private GlyphCollection ownerCollection;
    private GlyphCollection glyphs;
    /// <summary>
    /// Index of the hit rectangle found by the last hit test, or -1 when no rectangle was hit. It
    /// is reset on every GetHitTest call.
    /// </summary>
    private int mouseDownIndex = -1;
    /// <summary>
    /// CurrentState is a staging value the controller edits before committing it through State;
    /// both start hit-testable only.
    /// </summary>
    private GlyphState _currentState = GlyphState.HitTestable;
    private GlyphState _state = GlyphState.HitTestable;

    /// <summary>
    /// Derived classes return the rectangles of this glyph in adorner window space.
    /// </summary>
    protected abstract Rectangle[] ComputeHitAreas();

    #region Constructor
    /// <summary>
    /// Constructor which initializes the base class.
    /// </summary>
    /// <param name="baseDesigner">Designer host associated with this glyph.</param>
    /// <param name="controller"><see cref="GlyphController"/> manager.</param>
    public GlyphBase(IBarDesignerHost baseDesigner, GlyphController controller) : base(null)
    {
        this.baseDesigner = baseDesigner;
        this.controller = controller;
    }
    #endregion

    #region Internal Methods

    /// <summary>
    /// Activates the glyph after it has been added to a collection.
    /// </summary>
    public void Activate()
    {
        OnActivate();
    }

    /// <summary>
    /// Called when the glyph is removed from its collection.
    /// </summary>
    public virtual void OnDetach()
    {
    }

    /// <summary>
    /// Event handler that is called when the glyph's state has changed its value.
    /// </summary>
    /// <param name="oldState"></param>
    /// <param name="newState"></param>
    protected virtual void OnStateChanged(GlyphState oldState, GlyphState newState)
    {
        // Only changes in the bits selected by GetFlagMask cause a repaint, so changes to other
        // flags leave the screen untouched.
        if ((oldState & GetFlagMask()) != (newState & GetFlagMask()))
        {
            Invalidate();
        }
    }

    /// <summary>
    /// Returns Rectangle.Empty. The derived class may override this method
    /// and return specific clipping bounds for the glyph.
    /// </summary>
    /// <returns>Rectangle.Empty</returns>
    protected virtual Rectangle ComputeClipRect()
    {
        return Rectangle.Empty;
    }
    #endregion

    #region Protected Members
    /// <summary>
    /// Text shown by the text glyph while this glyph is active.
    /// </summary>
    public virtual string DisplayText
    {
        get
        {
            return string.Empty;
        }
    }

    /// <summary>
    /// Tooltip text shown while this glyph is active.
    /// </summary>
    public virtual string HintText
    {
        get
        {
            return string.Empty;
        }
        set
        {
        }
    }

    /// <summary>
    /// Gets the state flags whose change causes the glyph to be invalidated.
    /// </summary>
    protected virtual GlyphState GetFlagMask()
    {
        return GlyphState.Default;
    }

    /// <summary>
    /// Called when the glyph is activated.
    /// </summary>
    protected virtual void OnActivate()
    {
    }

    /// <summary>
    /// Default method for this glyph to get its associated component.
    /// </summary>
    /// <param name="point">Point of the cursor.</param>
    /// <returns>Component to select.</returns>
    protected virtual Component GetSelectionTarget(Point point)
    {
        // By default a click selects the control of the designer, not a sub-item.
        return HostControl;
    }

    /// <summary>
    /// This method should be overriden to paint the inner workings of your glyph.
    /// </summary>
    /// <param name="pe">PaintEventArgs from the Paint event.</param>
    protected virtual void OnPaintContent(PaintEventArgs pe)
    {
    }
    #endregion

    #region Internal Members
    /// <summary>
    /// Recomputes the rectangles and the clipping bounds of the glyph.
    /// </summary>
    public void Refresh()
    {
        // Hit areas and clip bounds are cached here and only recomputed on Refresh, so they go
        // stale if the control moves and Refresh is not called.
        HitAreaRects = ComputeHitAreas();
        clipBounds = ComputeClipRect();
    }

    /// <summary>
    /// Translates the rectangle in parent control space to design space 
    /// (client area of the adorner window).
    /// </summary>
    /// <param name="rect"><see cref="Rectangle"/> in parent control space.</param>
    /// <returns><see cref="Rectangle"/> in adorner window space.</returns>
    public Rectangle ToAdornerRect(Rectangle rect)
    {
        // Translating the origin gives the offset once; shifting the rectangle by it keeps its
        // size unchanged.
        rect.Offset(ToAdornerPoint(Point.Empty));
        return rect;
    }

    /// <summary>
    /// Translates the point in the parent control space to design space.
    /// </summary>
    /// <param name="pt"><see cref="Point"/> in parent control space.</param>
    /// <returns><see cref="Point"/> in design space.</returns>
    public Point ToAdornerPoint(Point pt)
    {
        if (HostControl != null)
        {
            // A form's Location is already in screen coordinates, so it is mapped from screen
            // space; other controls are mapped relative to the adorner window.
            if (HostControl is Form)
            {
                pt.Offset(ServiceHost.BehaviorService.ScreenToAdornerWindow(HostControl.Location));
            }
            else
            {
                pt.Offset(ServiceHost.BehaviorService.ControlToAdornerWindow(HostControl));
            }

            // Adds the border size so that client-area coordinates line up inside the control's
            // frame.
            Size szOffset = GraphicsHelpers.GetBorderSize(HostControl);
            pt.X += szOffset.Width;
            pt.Y += szOffset.Height;
        }
        return pt;
    }

    /// <summary>
    /// Translates the rectangle in adorner window to screen space.
    /// </summary>
    /// <param name="rect"><see cref="Rectangle"/></param>
    /// <returns><see cref="Rectangle"/></returns>
    public Rectangle AdornerRectToScreen(Rectangle rect)
    {
        Point pt = ServiceHost.BehaviorService.AdornerWindowToScreen();
        rect.Offset(pt);
        return rect;
    }

    /// <summary>
    /// Converts point in design space to screen space;
    /// </summary>
    /// <param name="pt"><see cref="Point"/> in design space</param>
    /// <returns><see cref="Point"/> in screen space.</returns>
    public Point AdornerPointToScreen(Point pt)
    {
        pt.Offset(ServiceHost.BehaviorService.AdornerWindowToScreen());
        return pt;
    }

    /// <summary>
    /// Converts point in adorner window space to parent control space.
    /// </summary>
    /// <param name="pt"><see cref="Point"/> in design space</param>
    /// <returns><see cref="Point"/> in parent control space.</returns>
    public Point AdornerPointToClient(Point pt)
    {
        // Goes through screen space because the behavior service has no direct adorner-to-control
        // mapping; without a host control the screen point is returned.
        Point pt2 = ServiceHost.BehaviorService.AdornerWindowPointToScreen(pt);
        if (this.HostControl != null)
            pt2 = this.HostControl.PointToClient(pt2);
        return pt2;
    }

    /// <summary>
    /// Forces the glyph to be invalidated
    /// </summary>
    /// <remarks>
    /// This method uses <see cref="HitAreas"/> to invalidate the glyph.
    /// </remarks>
    public virtual void Invalidate()
    {
        // With no hit areas there is nothing to repaint, and HitAreas[0] below would fail.
        if (!HasHitAreas)
            return;
        using (Region updateRegion = new Region(HitAreas[0]))
        {
            // Combine all rectangles
            for (int i = 1; i < HitAreas.Length; i++)
            {
                updateRegion.Union(HitAreas[i]);
            }

            // The repaint area is limited to the clip bounds so that content outside them is not
            // redrawn.
            if (HasClip)
            {
                updateRegion.Intersect(ClipBounds);
            }

            ServiceHost.BehaviorService.Invalidate(updateRegion);
        }
    }

    /// <summary>
    /// Default hit test code for a normal collection of rectangles.
    /// </summary>
    /// <param name="point">Point to test, or cursor position.</param>
    /// <param name="index">Index of the rectangle that was hit, or -1.</param>
    /// <returns>Default cursor if the hit test was true, otherwise null.</returns>
    private Cursor CustomHitTest(Point point, out int index)
    {
        index = -1;
        // A clip that excludes the point blocks the hit even when a rectangle contains it.
        // Rectangles are tested in order and the first match wins.
        if (!HitTestable || !HasHitAreas || !ServiceHost.AllowHitTest(this) || (HasClip && !ClipBounds.Contains(point)))
            return null;
        for (int i = 0; i < HitAreas.Length; i++)
        {
            if (HitAreas[i].Contains(point))
            {
                index = i;
                return Cursors.Default;
            }
        }
        return null;
    }

    /// <summary>
    /// Overrides <see cref="Glyph.GetHitTest">Glyph.HitTest</see>
    /// method to provide a custom hittest method for this Glyph.
    /// </summary>
    /// <param name="p">Point to be tested in adorner window space.</param>
    /// <returns>The specified Cursor if testing is true, or null if false.</returns>
    public override Cursor GetHitTest(Point p)
    {
        // Cleared before any early return so that a failed test never leaves an earlier index in
        // HitIndex.
        mouseDownIndex = -1;
        if (!C1.Win.CalviNix.Design.DesignSettings.ShowGlyphs)
            return null;

        if (!ServiceHost.EnableUI)
            return null;

        // Designer action glyphs take precedence
        if (Controller.IsPointOverDesignerAction(p))
            return null;

        return CustomHitTest(p, out mouseDownIndex);
    }

    /// <summary>
    /// Paints the glyph when it is visible and the designer UI is enabled.
    /// </summary>
    /// <param name="pe">PaintEventArgs from the Paint event.</param>
    public override void Paint(PaintEventArgs pe)
    {
        // Hidden or disabled glyphs skip painting entirely; being hit-testable acts as being
        // visible here.
        if (!HitTestable || !ServiceHost.EnableUI)
            return;
        OnPaintContent(pe);
    }

    /// <summary>
    /// Virtual method to allow handling when the mouse is pushed in on the glyph.
    /// Selects the associated component on a left click.
    /// </summary>
    /// <param name="button">Mouse button pushed.</param>
    /// <param name="pt">Point of cursor.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnMouseDown(MouseButtons button, Point pt)
    {
        if (button == MouseButtons.Left && ServiceHost.SelectionService != null)
        {
            // Returns false even after changing the selection, so the behavior service still
            // applies its default handling.
            object[] components = new object[] { GetSelectionTarget(pt) };
            ServiceHost.SelectionService.SetSelectedComponents(components, SelectionTypes.Auto);
        }
        return false;
    }

    /// <summary>
    /// Virtual method to allow handling when the mouse is let go after pressing it on the glyph.
    /// </summary>
    /// <param name="button">Mouse button let go.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnMouseUp(MouseButtons button)
    {
        return false;
    }

    /// <summary>
    /// Virtual method to allow handling when the mouse is moved inside of the glyph.
    /// </summary>
    /// <param name="button">Mouse button while moving.</param>
    /// <param name="pt">Point of cursor.</param>
    /// <returns>true if handled, false if not.</returns>
    public virtual bool OnMouseMove(MouseButtons button, Point pt)
    {
        return false;
    }
    #endregion

    #region Protected/Internal Properties

    /// <summary>
    /// Determines if this glyph has any rectangles to paint or hit test.
    /// </summary>
    /// <value><b>true</b> if this glyph has rectangles, <b>false</b> otherwise.</value>
    public bool HasHitAreas
    {
        // A null array and an empty array both count as no hit areas.
        get { return HitAreaRects != null && HitAreaRects.Length != 0; }
    }

    public Rectangle[] HitAreas
    {
        get { return HitAreaRects; }
    }

    public int HitIndex
    {
        get { return mouseDownIndex; }
    }

    public Rectangle ClipBounds
    {
        get { return clipBounds; }
    }

    /// <summary>
    /// Gets whether the clipping bounds rect is not empty.
    /// </summary>
    public bool HasClip
    {
        // Negative or zero sizes count as no clip.
        get { return (clipBounds.Width > 0 && clipBounds.Height > 0); }
    }

    /// <summary>
    /// Gets or sets the collection that holds this glyph.
    /// </summary>
    public GlyphCollection OwnerCollection
    {
        get { return ownerCollection; }
        set { ownerCollection = value; }
    }

    /// <summary>
    /// Gets the glyph that owns the collection holding this glyph.
    /// </summary>
    public GlyphBase ParentGlyph
    {
        get
        {
            if (ownerCollection != null)
                return ownerCollection.Owner as GlyphBase;
            return null;
        }
    }

    public IBarDesignerHost ServiceHost
    {
        get { return baseDesigner; }
    }

    public GlyphController Controller
    {
        get { return controller; }
    }

    public Control HostControl
    {
        get
        {
            if (ServiceHost != null)
                return ServiceHost.Control;
            return null;
        }
    }

    public override Behavior Behavior
    {
        get
        {
            if (Controller != null)
                return Controller.GlyphBehavior;
            return null;
        }
    }

    public GlyphState CurrentState
    {
        get { return _currentState; }
        set { _currentState = value; }
    }

    public GlyphState State
    {
        get { return _state; }
        set
        {
            // Setting an unchanged value neither syncs CurrentState nor raises OnStateChanged.
            if (_state == value)
                return;
            GlyphState oldState = _state;
            _state = value;
            // Keeps the staged state in step so a later commit does not undo this change.
            _currentState = value;
            OnStateChanged(oldState, _state);
        }
    }

    /// <summary>
    /// Writes the state with no notification and no sync of CurrentState, unlike State.
    /// </summary>
    public GlyphState CommittedState
    {
        get { return _state; }
        set { _state = value; }
    }

    /// <summary>
    /// Gets a reference to the collection of glyphs that this glyph is
    /// currently managing.
    /// This is used for creating child glyphs.
    /// </summary>
    /// <value><see cref="GlyphCollection"/></value>
    public GlyphCollection ChildGlyphs
    {
        get
        {
            // Created lazily so that HasChildren can check for children without allocating a
            // collection.
            if (glyphs == null)
                glyphs = new GlyphCollection(this);
            return glyphs;
        }
    }

    public bool HasChildren
    {
        get { return glyphs != null && glyphs.Count > 0; }
    }

    /// <summary>
    /// Overrides <see cref="Glyph.Bounds">Glyph.Bounds</see> property to
    /// return the total contained bounds within a rectangle from all the
    /// rectangles specified.
    /// </summary>
    public override Rectangle Bounds
    {
        get
        {
            if (!HasHitAreas)
                return Rectangle.Empty;

            // The union of all rectangles. For example, (0,0,10,10) and (20,5,10,10) give
            // (0,0,30,15).
            Rectangle rc = HitAreaRects[0];
            for (int i = 1; i < HitAreaRects.Length; i++)
                rc = Rectangle.Union(rc, HitAreaRects[i]);
            return rc;
        }
    }

    public bool HitTestable
    {
        get { return (State & GlyphState.HitTestable) != 0; }
        set
        {
            if (value)
            {
                // Goes through State, so toggling a flag raises OnStateChanged and may repaint.
                State |= GlyphState.HitTestable;
                return;
            }
            State &= ~GlyphState.HitTestable;
        }
    }

    public bool Paintable
    {
        get { return (State & GlyphState.Paintable) != 0; }
        set
        {
            if (value)
            {
                State |= GlyphState.Paintable;
                return;
            }
            State &= ~GlyphState.Paintable;
        }
    }

    public bool Selected
    {
        get { return (State & GlyphState.Selected) != 0; }
        set
        {
            if (value)
            {
                State |= GlyphState.Selected;
                return;
            }
            State &= ~GlyphState.Selected;
        }
    }

    GlyphController IGlyphHost.Controller
    {
        get { return Controller; }
    }
    #endregion

}

/// <summary>
/// The collection sets each glyph's OwnerCollection and has the controller rebuild the adorner
/// glyph list on every insert, replace and removal.
/// </summary>
internal class GlyphCollection : CollectionBase
{
    IGlyphHost parent;
    public GlyphCollection(IGlyphHost parent)
    {
        this.parent = parent;
    }

    public int Add(GlyphBase glyph)
    {
        return List.Add(glyph);
    }

    public void Remove(GlyphBase glyph)
    {
        List.Remove(glyph);
    }
    private void ResetGlyphs()
    {
        if (Owner != null && Owner.Controller != null)
            Owner.Controller.RebuildAdornerGlyphs();
    }

    protected override void OnInsertComplete(int index, object value)
    {
        ((GlyphBase)value).OwnerCollection = this;
        // Ownership is set before the rebuild, so ParentGlyph chains are already valid when the
        // adorner list is rebuilt.
        ResetGlyphs();
        base.OnInsertComplete(index, value);
    }

    protected override void OnSetComplete(int index,
        object oldValue, object newValue)
    {
        ((GlyphBase)newValue).OwnerCollection = this;
        ((GlyphBase)oldValue).OwnerCollection = null;
        ResetGlyphs();
        base.OnSetComplete(index, oldValue, newValue);
    }
    protected override void OnRemoveComplete(int index, object value)
    {
        ((GlyphBase)value).OwnerCollection = null;
        ((GlyphBase)value).OnDetach();
        ResetGlyphs();
        base.OnRemoveComplete(index, value);
    }

    /// <summary>
    /// Clear does not raise the remove notifications, so each glyph is detached here; owners are
    /// not reset and no rebuild occurs.
    /// </summary>
    protected override void OnClear()
    {
        for (int i = 0; i < Count; i++)
        {
            if (this[i] != null)
            {
                this[i].OnDetach();
            }
        }
        base.OnClear();
    }

    public int AddGlyph(GlyphBase glyph)
    {
        int index = List.Add(glyph);
        // Activates only after insertion, so the glyph already has its owner collection and the
        // adorner has been rebuilt.
        glyph.Activate();
        return index;
    }

    public int IndexOfGlyph(GlyphBase glyph)
    {
        // Compares references, so an equal but distinct glyph is not found.
        for (int i = 0; i < Count; i++)
        {
            if (this[i] == glyph)
                return i;
        }
        return -1;
    }

    public void RemoveGlyph(GlyphBase glyph)
    {
        int index = IndexOfGlyph(glyph);
        // A glyph that is not in the collection is ignored.
        if (index >= 0)
            RemoveAt(index);
    }

    /// <summary>
    /// Gets the owner of the collection
    /// </summary>
    public IGlyphHost Owner
    {
        get { return parent; }
    }

    public GlyphBase this[int index]
    {
        get { return (GlyphBase)List[index]; }
        set { List[index] = value; }
    }
}
