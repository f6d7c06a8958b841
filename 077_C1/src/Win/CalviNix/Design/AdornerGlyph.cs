/*
 * Builds the design-time glyphs that are drawn over a control in the behavior service's adorner
 * window. AdornerGlyph holds a glyph's hit rectangles, an optional clip rectangle and its state
 * flags. It routes hit testing, painting, invalidation and mouse-down selection through the
 * DesignHost and GlyphContext given to its constructor. GlyphCollection keeps child glyphs, links
 * each one back to itself so a child can find its parent, and asks the owner's context to
 * invalidate glyphs after each insert, set or remove. CaptionGlyph shows a label under the
 * control, ClippedGlyph draws outlines and frames limited to its clip, and ControlBoundsGlyph
 * covers the whole control. Geometry is cached, so UpdateRects must run before hit testing,
 * painting or invalidation can see new positions.
 */
namespace C1.Win.CalviNix.Design
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using System.Drawing;
    using System.ComponentModel;
    using C1.Util.Design.Floaties;

    /// <summary>
    /// Passes null to the base Glyph; the overridden Behavior property supplies the context's
    /// behavior instead. Subclasses supply their geometry through ComputeRects and, optionally,
    /// ComputeClipRect, and both are read only when UpdateRects runs.
    /// </summary>
    internal abstract class AdornerGlyph : Glyph, IGlyphContainer
    {
        /// <summary>
        /// Cached result of ComputeRects in adorner-window coordinates. When it is null or empty,
        /// the glyph is not hit-tested, does not paint through ClippedGlyph, and is not
        /// invalidated.
        /// </summary>
        protected Rectangle[] hitRects;
        /// <summary>
        /// Cached result of ComputeClipRect. It counts as a clip only when both its width and
        /// height are positive (see HasClip), so the default Rectangle.Empty means no clipping.
        /// </summary>
        private Rectangle _clipRect;
        private DesignHost _host;
        private GlyphContext _context;
        private GlyphCollection _collection;
        private GlyphCollection _children;

        protected abstract Rectangle[] ComputeRects();

        /// <summary>
        /// Index into hitRects of the rectangle that GetHitTest last found under the cursor, or -1
        /// when none was found.
        /// </summary>
        private int _hitIndex = -1;

        /// <summary>
        /// _storedState holds the flags that SetState compares against and that IsInteractive,
        /// IsPainted and IsSelected read. _currentState is written by SetState and SetCurrentState
        /// but is read only through GetCurrentState.
        /// </summary>
        private GlyphState _currentState = GlyphState.Enabled;
        private GlyphState _storedState = GlyphState.Enabled;

        public AdornerGlyph(DesignHost host, GlyphContext context)
            : base(null)
        {
            _host = host;
            _context = context;
        }

        /// <summary>
        /// GlyphCollection.AddGlyph calls this after the list insert, so OnAttached runs when the
        /// glyph already has its collection set.
        /// </summary>
        public void Attach()
        {
            OnAttached();
        }

        public virtual void Detach()
        {
        }

        /// <summary>
        /// Repaints only when a flag inside GetRelevantFlags differs between the old and new state.
        /// For example, with the default Container mask, toggling Selected alone causes no
        /// invalidate, while ClippedGlyph's Visible|Enabled mask makes SetPainted(false) invalidate
        /// the glyph's area.
        /// </summary>
        protected virtual void OnStateChanged(GlyphState oldState, GlyphState newState)
        {
            if ((oldState & GetRelevantFlags()) != (newState & GetRelevantFlags()))
            {
                Invalidate2();
            }
        }

        protected virtual Rectangle ComputeClipRect()
        {
            return Rectangle.Empty;
        }

        public virtual string GetLabel()
        {
            return string.Empty;
        }

        public virtual string GetTooltip()
        {
            return string.Empty;
        }

        public virtual void SetLabel(string label)
        {
        }

        /// <summary>
        /// Mask of the state flags whose change needs a repaint; ClippedGlyph widens it to Visible
        /// and Enabled.
        /// </summary>
        protected virtual GlyphState GetRelevantFlags()
        {
            return GlyphState.Container;
        }

        protected virtual void OnAttached()
        {
        }

        /// <summary>
        /// Returns the component that a left mouse-down selects; by default this is the host's
        /// control whatever the point.
        /// </summary>
        protected virtual System.ComponentModel.Component GetComponentAt(Point p)
        {
            return Control;
        }

        protected virtual void OnPaint(PaintEventArgs e)
        {
        }

        /// <summary>
        /// Hit testing, painting, Bounds and invalidation read only the cached values, so they stay
        /// stale until this runs after the control or its content changes.
        /// </summary>
        public void UpdateRects()
        {
            hitRects = ComputeRects();
            _clipRect = ComputeClipRect();
        }

        /// <summary>
        /// Shifts the rectangle by the adorner position of the control's origin, which is found by
        /// converting Point.Empty.
        /// </summary>
        public Rectangle ControlToAdorner(Rectangle rect)
        {
            rect.Offset(ControlToAdorner(Point.Empty));
            return rect;
        }

        /// <summary>
        /// A Form is located through its screen Location, and any other control through
        /// ControlToAdornerWindow. Both then add GlyphPainter.GetTopLeftMostOffset. With no
        /// control, the point comes back unchanged.
        /// </summary>
        public Point ControlToAdorner(Point point)
        {
            if (Control != null)
            {
                if (Control is Form)
                    point.Offset(GetHost().BehaviorService.ScreenToAdornerWindow(Control.Location));
                else
                    point.Offset(GetHost().BehaviorService.ControlToAdornerWindow(Control));
                Size topLeft = GlyphPainter.GetTopLeftMostOffset(Control);
                point.X += topLeft.Width;
                point.Y += topLeft.Height;
            }
            return point;
        }

        public Rectangle AdornerToScreen(Rectangle rect)
        {
            Point p = GetHost().BehaviorService.AdornerWindowToScreen();
            rect.Offset(p);
            return rect;
        }

        public Point AdornerToScreen(Point point)
        {
            point.Offset(GetHost().BehaviorService.AdornerWindowToScreen());
            return point;
        }

        /// <summary>
        /// Converts from adorner coordinates to screen coordinates, then to the control's client
        /// coordinates; without a control it returns the screen point.
        /// </summary>
        public Point AdornerPointToControl(Point p)
        {
            Point clientPoint = GetHost().BehaviorService.AdornerWindowPointToScreen(p);
            if (Control != null)
            {
                clientPoint = Control.PointToClient(clientPoint);
            }
            return clientPoint;
        }

        /// <summary>
        /// Invalidates the union of all hit rectangles, cut to the clip if one is set, and does
        /// nothing when there are no rectangles. Calling it both before and after a geometry change
        /// repaints both the old and the new area, as CaptionGlyph.SetText does.
        /// </summary>
        public virtual void Invalidate2()
        {
            if (!HasRects())
            {
                return;
            }

            using (Region r = new Region(GetHitRects()[0]))
            {
                for (int i = 1; i < GetHitRects().Length; i++)
                {
                    r.Union(GetHitRects()[i]);
                }

                if (HasClip())
                {
                    r.Intersect(GetClipRect());
                }
                GetHost().BehaviorService.Invalidate(r);
            }
        }

        /// <summary>
        /// Returns the default cursor and the index of the first rectangle that contains the point,
        /// so overlapping rectangles resolve to the lowest index. It returns null with index -1
        /// when the glyph is disabled, has no rectangles, the host refuses hit testing, or the
        /// point lies outside a set clip.
        /// </summary>
        private Cursor HitTest(Point cursorPos, out int boundsIndex)
        {
            boundsIndex = -1;
            if (!IsInteractive() || !HasRects() || !GetHost().CanHitTest(this)
                || (HasClip() && !GetClipRect().Contains(cursorPos)))
            {
                return null;
            }

            for (int i = 0; i < GetHitRects().Length; i++)
            {
                if (GetHitRects()[i].Contains(cursorPos))
                {
                    boundsIndex = i;
                    return Cursors.Default;
                }
            }

            return null;
        }

        /// <summary>
        /// Resets the index first so GetHitIndex never reports a stale value after an early return.
        /// A hit is reported only while a floatie transaction is active, glyphs are visible, and
        /// the cursor is not over the context's floatie.
        /// </summary>
        public override Cursor GetHitTest(Point cursorPos)
        {
            _hitIndex = -1;
            if (!FloatieBase.InTransaction)
            {
                return null;
            }
            if (!GetHost().GlyphsVisible)
            {
                return null;
            }

            if (GetContext().IsMouseInFloatie(cursorPos))
            {
                return null;
            }

            return HitTest(cursorPos, out _hitIndex);
        }

        /// <summary>
        /// Subclass drawing goes through OnPaint, which is skipped when the glyph is disabled or
        /// the host hides glyphs.
        /// </summary>
        public override void Paint(PaintEventArgs pe)
        {
            if (!IsInteractive() || !GetHost().GlyphsVisible)
            {
                return;
            }

            OnPaint(pe);
        }

        /// <summary>
        /// A left click selects whatever GetComponentAt returns for the point; the method returns
        /// false in every case.
        /// </summary>
        public virtual bool OnMouseDown(MouseButtons button, Point cursorPos)
        {
            if (button == MouseButtons.Left && GetHost().SelectionService != null)
            {
                object[] arr = new object[1] {
                    GetComponentAt(cursorPos) };

                GetHost().SelectionService.SetSelectedComponents(
                    arr, System.ComponentModel.Design.SelectionTypes.Auto);
            }
            return false;
        }

        public virtual bool OnMouseUp(MouseButtons button)
        {
            return false;
        }

        public virtual bool OnMouseDrag(MouseButtons button, Point cursorPos)
        {
            return false;
        }

        public bool HasRects()
        {
            return (hitRects != null && hitRects.Length != 0);
        }

        public Rectangle[] GetHitRects()
        {
            return hitRects;
        }

        public int GetHitIndex()
        {
            return _hitIndex;
        }

        public Rectangle GetClipRect()
        {
            return _clipRect;
        }

        /// <summary>
        /// Both sides must be positive, so a zero-width rectangle such as Rectangle.Empty means no
        /// clipping.
        /// </summary>
        public bool HasClip()
        {
            return ((_clipRect.Width > 0) && (_clipRect.Height > 0));
        }

        public GlyphCollection GetCollection()
        {
            return _collection;
        }

        public void SetCollection(GlyphCollection value)
        {
            _collection = value;
        }

        /// <summary>
        /// Returns the owner of the collection that holds this glyph, but only when that owner is
        /// an AdornerGlyph. A glyph in no collection, or in one owned by something else, gets null.
        /// </summary>
        public AdornerGlyph GetParentGlyph()
        {
            if (_collection != null)
                return _collection.GetOwner() as AdornerGlyph;
            else
                return null;
        }

        public DesignHost GetHost()
        {
            return _host;
        }

        public GlyphContext GetContext()
        {
            return _context;
        }

        /// <summary>
        /// Every glyph works over its host's control. The property is null without a host, and
        /// ControlToAdorner then returns points unchanged.
        /// </summary>
        public System.Windows.Forms.Control Control
        {
            get
            {
                if (GetHost() != null)
                    return GetHost().Control;
                return null;
            }
        }

        public override Behavior Behavior
        {
            get
            {
                if (GetContext() != null)
                    return GetContext().Behavior;
                else
                    return null;
            }
        }

        public GlyphState GetCurrentState()
        {
            return _currentState;
        }

        public void SetCurrentState(GlyphState value)
        {
            _currentState = value;
        }

        public GlyphState GetStoredState()
        {
            return _storedState;
        }

        /// <summary>
        /// Setting the same value again is ignored. Otherwise the stored and current state both
        /// take the new value before OnStateChanged runs, so a repaint triggered there already sees
        /// the new flags.
        /// </summary>
        public void SetState(GlyphState value)
        {
            if (_storedState == value)
                return;
            GlyphState oldState = _storedState;
            _storedState = value;
            _currentState = value;
            OnStateChanged(oldState, _storedState);
        }

        public GlyphState GetStoredFlags()
        {
            return _storedState;
        }

        /// <summary>
        /// Writes the stored flags without touching the current state or calling OnStateChanged, so
        /// no repaint follows.
        /// </summary>
        public void SetStoredState(GlyphState value)
        {
            _storedState = value;
        }

        /// <summary>
        /// Created on the first call with this glyph as owner; HasChildren checks for children
        /// without creating the collection.
        /// </summary>
        public GlyphCollection GetChildren()
        {
            if (_children == null)
                _children = new GlyphCollection(this);
            return _children;
        }

        public bool HasChildren()
        {
            return _children != null && _children.Count > 0;
        }

        /// <summary>
        /// Returns the union of all hit rectangles, or empty when there are none. For example,
        /// {0,0,10,10} and {20,5,10,10} give {0,0,30,15}.
        /// </summary>
        public override Rectangle Bounds
        {
            get
            {
                if (!HasRects())
                    return Rectangle.Empty;
                Rectangle bounds = hitRects[0];
                for (int i = 1; i < hitRects.Length; i++)
                    bounds = Rectangle.Union(bounds, hitRects[i]);
                return bounds;
            }
        }

        public bool IsInteractive()
        {
            return (GetStoredState() & GlyphState.Enabled) != 0;
        }

        /// <summary>
        /// This setter and the two below flip one flag in the stored state through SetState, so a
        /// change repaints only if that flag is in GetRelevantFlags.
        /// </summary>
        public void SetInteractive(bool value)
        {
            if (value)
                SetState(GetStoredState() | GlyphState.Enabled);
            else
                SetState(GetStoredState() & ~GlyphState.Enabled);
        }

        public bool IsPainted()
        {
            return (GetStoredState() & GlyphState.Visible) != 0;
        }

        public void SetPainted(bool value)
        {
            if (value)
                SetState(GetStoredState() | GlyphState.Visible);
            else
                SetState(GetStoredState() & ~GlyphState.Visible);
        }

        public bool IsSelected()
        {
            return (GetStoredState() & GlyphState.Selected) != 0;
        }

        public void SetSelected(bool value)
        {
            if (value)
                SetState(GetStoredState() | GlyphState.Selected);
            else
                SetState(GetStoredState() & ~GlyphState.Selected);
        }

        /// <summary>
        /// Explicit implementation through which GlyphCollection reaches the owner's GlyphContext
        /// to invalidate glyphs.
        /// </summary>
        GlyphContext IGlyphContainer.ComputeRects()
        {
            return GetContext();
        }
    }

    /// <summary>
    /// Typed list of AdornerGlyph items owned by a container; its completion hooks keep each
    /// glyph's collection link in step with the list.
    /// </summary>
    internal class GlyphCollection : System.Collections.CollectionBase
    {
        private IGlyphContainer _owner;

        public GlyphCollection(IGlyphContainer owner)
        {
            _owner = owner;
        }

        private void OnChanged()
        {
            // Skipped when there is no owner or the owner returns no context.
            if ((this.GetOwner() != null) && (this.GetOwner().ComputeRects() != null))
                this.GetOwner().ComputeRects().InvalidateGlyphs();
        }

        /// <summary>
        /// Links the new glyph back to this collection before invalidating, so GetParentGlyph works
        /// from then on.
        /// </summary>
        protected override void OnInsertComplete(int index, object value)
        {
            ((AdornerGlyph)value).SetCollection(this);
            this.OnChanged();
            base.OnInsertComplete(index, value);
        }

        /// <summary>
        /// Replacing an item moves the link: the new glyph points here and the old one is unlinked.
        /// </summary>
        protected override void OnSetComplete(int index, object oldValue, object
            newValue)
        {

            ((AdornerGlyph)newValue).SetCollection(this);
            ((AdornerGlyph)oldValue).SetCollection(null);
            this.OnChanged();
            base.OnSetComplete(index, oldValue, newValue);
        }

        /// <summary>
        /// A removed glyph is unlinked and detached before glyphs are invalidated.
        /// </summary>
        protected override void OnRemoveComplete(int index, object value)
        {
            ((AdornerGlyph)value).SetCollection(null);
            ((AdornerGlyph)value).Detach();
            this.OnChanged();
            base.OnRemoveComplete(index, value);
        }

        /// <summary>
        /// Detaches each glyph before the list empties. Unlike removal, the glyphs keep their
        /// collection link and OnChanged is not called.
        /// </summary>
        protected override void OnClear()
        {
            for (int i = 0; i < this.Count; i++)
            {
                if(this[i] != null)
                    this[i].Detach();
            }
            base.OnClear();
        }

        /// <summary>
        /// Adding through List runs OnInsertComplete first, so the glyph is linked before Attach
        /// calls OnAttached; the method returns the new index.
        /// </summary>
        public int AddGlyph(AdornerGlyph glyph)
        {
            int index = base.List.Add(glyph);
            glyph.Attach();
            return index;
        }

        /// <summary>
        /// Compares by reference and returns -1 when the glyph is absent.
        /// </summary>
        public int IndexOfGlyph(AdornerGlyph glyph)
        {
            for (int index = 0; index < this.Count; ++index)
            {
                if (this[index] == glyph)
                    return index;
            }
            return -1;
        }

        /// <summary>
        /// Does nothing if the glyph is not in the collection.
        /// </summary>
        public void RemoveGlyph(AdornerGlyph glyph)
        {
            int index = this.IndexOfGlyph(glyph);
            if (index >= 0)
                this.RemoveAt(index);
        }

        public IGlyphContainer GetOwner()
        {
            return _owner;
        }

        public AdornerGlyph this[int index]
        {
            get
            {
                return (AdornerGlyph)base.List[index];
            }
            set
            {
                base.List[index] = value;
            }
        }
    }

    /// <summary>
    /// Shows a text label in a rounded box just below the host control. The text follows the label
    /// of the context's TargetFloatieGlyph and is cleared when the context raises FloatieActivated.
    /// </summary>
    internal class CaptionGlyph : AdornerGlyph
    {
        protected string labelText = string.Empty;

        public CaptionGlyph(DesignHost host, GlyphContext context)
            : base(host, context)
        {
            context.FloatieChanged += new System.EventHandler(this.OnFloatieChanged);
            context.FloatieActivated += new System.EventHandler(this.OnFloatieDeactivated);
        }

        private void OnFloatieDeactivated(object sender, System.EventArgs e)
        {
            SetText(string.Empty);
        }
        /// <summary>
        /// Ignores changes in which this glyph is itself the target; a null target clears the text.
        /// </summary>
        private void OnFloatieChanged(object sender, System.EventArgs e)
        {
            AdornerGlyph targetGlyph = this.GetContext().TargetFloatieGlyph;
            if (targetGlyph != this)
            {
                SetText(targetGlyph == null ?
                    string.Empty : targetGlyph.GetLabel());
            }
        }

        public string GetText()
        {
            return labelText;
        }

        /// <summary>
        /// Invalidates the old area, swaps the text, recomputes the rectangles, then invalidates
        /// the new area, so a shorter or emptied caption leaves no old pixels behind.
        /// </summary>
        public void SetText(string newText)
        {
            if (labelText != newText)
            {
                base.Invalidate2();
                labelText = newText;
                UpdateRects();
                base.Invalidate2();
            }
        }

        /// <summary>
        /// Measures the text with the same font and centered format that Paint uses, adds 2 to each
        /// side, places the box at the control's bottom-left offset by (2,3), and inflates it by 2.
        /// For example, 40x13 text where the bottom-left maps to (100,200) gives {102,203,42,15},
        /// which becomes {100,201,46,19}. No text or no control gives an empty array.
        /// </summary>
        protected override Rectangle[] ComputeRects()
        {
            if ((string.IsNullOrEmpty(GetText())) || (Control == null))
                return new Rectangle[0];
            SizeF textSize = SizeF.Empty;
            using (Graphics gr = Control.CreateGraphics())
            {
                using (StringFormat sf = CreateStringFormat())
                {
                    textSize = gr.MeasureString(GetText(), Font, PointF.Empty, sf);
                }
            }
            textSize.Width = textSize.Width + 2;
            textSize.Height = textSize.Height + 2;

            Point p = new Point(0, Control.Height);
            p.Offset(GetHost().BehaviorService.ControlToAdornerWindow(Control));
            Rectangle bounds = new Rectangle(p.X + 2, p.Y + 3, (int)textSize.Width, (int)textSize.Height);

            bounds.Inflate(2, 2);

            return new Rectangle[] { bounds };
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsInteractive() || !GetHost().GlyphsVisible)
            {
                return;
            }
            Paint(e.Graphics);
        }

        /// <summary>
        /// Undoes the 2-pixel inflation from ComputeRects, then draws a translucent window-colored
        /// rounded box with a highlight border and the centered text. It draws only when there is
        /// exactly one rectangle.
        /// </summary>
        private void Paint(Graphics g)
        {
            if (string.IsNullOrEmpty(GetText()))
                return;
            if (hitRects == null || hitRects.Length != 1)
                return;
            Rectangle textBounds = hitRects[0];
            textBounds.Inflate(-2, -2);
            using (SolidBrush backBrush = new SolidBrush(Color.FromArgb(192, SystemColors.Window)))
            {
                GlyphPainter.DrawRoundRect(g, backBrush, SystemPens.Highlight, textBounds, 2);
            }
            using (StringFormat sf = CreateStringFormat())
            {
                g.DrawString(GetText(), Font, SystemBrushes.ControlText, textBounds, sf);
            }
        }


        /// <summary>
        /// Shared by measuring and drawing so the measured size matches what is drawn.
        /// </summary>
        private static StringFormat CreateStringFormat()
        {
            return new StringFormat()
            {
                Alignment = StringAlignment.Center,
                LineAlignment = StringAlignment.Center
            };
        }
        private static Font Font
        {
            get
            {
                return System.Windows.Forms.Control.DefaultFont;
            }
        }
    }

    /// <summary>
    /// Draws each hit rectangle twice: first with GlyphPainter.DrawRoundRect under the clip, then
    /// with GlyphPainter.DrawRect under the clip passed through GlyphPainter.InflateRect. Repaints
    /// happen when Visible or Enabled changes.
    /// </summary>
    internal abstract class ClippedGlyph : AdornerGlyph
    {
        public ClippedGlyph(DesignHost host, GlyphContext context)
            : base(host, context)
        {
        }

        private Rectangle InflateDDRect(Rectangle r)
        {
            return GlyphPainter.InflateRect(r);
        }

        private void DrawRoundRect(Graphics g, Rectangle rect)
        {
            GlyphPainter.DrawRoundRect(g, rect);
        }

        private void DrawRect(Graphics g, Rectangle rect)
        {
            GlyphPainter.DrawRect(g, rect, this.HasClip(), this.GetClipRect());
        }

        protected override GlyphState GetRelevantFlags()
        {
            return (GlyphState.Visible | GlyphState.Enabled);
        }

        /// <summary>
        /// For each pass, the Graphics clip is saved, intersected with that pass's clip and then
        /// restored, so later painters on the same Graphics see the original clip. The saved Region
        /// is disposed after it is assigned back.
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            if (!IsPainted() || !HasRects())
            {
                return;
            }

            Region r = null;

            // draw the outlines
            if (HasClip())
            {
                r = e.Graphics.Clip;
                e.Graphics.SetClip(GetClipRect(), System.Drawing.Drawing2D.CombineMode.Intersect);
            }
            for (int i = 0; i < hitRects.Length; i++)
            {
                DrawRoundRect(e.Graphics, hitRects[i]);
            }
            if (HasClip())
            {
                e.Graphics.Clip = r;
                if (r != null)
                {
                    r.Dispose();
                    r = null;
                }
            }

            // draw the frames
            if (HasClip())
            {
                r = e.Graphics.Clip;
                e.Graphics.SetClip(InflateDDRect(GetClipRect()), System.Drawing.Drawing2D.CombineMode.Intersect);
            }
            for (int i = 0; i < hitRects.Length; i++)
            {
                DrawRect(e.Graphics, hitRects[i]);
            }
            if (HasClip())
            {
                e.Graphics.Clip = r;
                if (r != null)
                {
                    r.Dispose();
                    r = null;
                }
            }
        }

        /// <summary>
        /// Works like the base version, but passes every hit rectangle and the clip through
        /// GlyphPainter.InflateRect, matching the wider clip OnPaint uses for frames.
        /// </summary>
        public override void Invalidate2()
        {
            if (!HasRects())
            {
                return;
            }

            using (Region rgn =
                new Region(GlyphPainter.InflateRect(hitRects[0])))
            {
                for (int i = 1; i < hitRects.Length; i++)
                {
                    rgn.Union(GlyphPainter.InflateRect(hitRects[i]));
                }

                if (HasClip())
                {
                    rgn.Intersect(InflateDDRect(GetClipRect()));
                }
                GetHost().BehaviorService.Invalidate(rgn);
            }
        }

    }


    /// <summary>
    /// Covers the whole control with one rectangle in adorner coordinates; a missing or hidden
    /// control yields null, which HasRects treats as no rectangles.
    /// </summary>
    internal abstract class ControlBoundsGlyph : ToolGlyph
    {
        public ControlBoundsGlyph(DesignHost host, GlyphContext context)
            : base(host, context)
        {
        }

        protected override Rectangle[] ComputeRects()
        {
            if ((Control == null) || (!Control.Visible))
                return null;
            return new Rectangle[] {
                ControlToAdorner(new Rectangle(Point.Empty,
                Control.Size))
            };
        }

    }


}
