using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.ComponentModel;

namespace C1.Framework {
    /// <summary>
    /// Element is a base object for all document elements.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    internal class Element
    {
        #region ** fields

        /// <summary>
        /// Line break behaviour of the element.
        /// </summary>
        [
        Flags,
        ]
        public enum ForceLineBreakMode : int
        {
            None = 0,
            Before = 1,
            After = 2,
        }

        [
        Flags,
        ]
        public enum ElementFlags : short
        {
            /// <summary>
            /// Element needs to be measured before rendering.
            /// </summary>
            IsDirty = 0x0001,
            /// <summary>
            /// Element is visible.
            /// </summary>
            Visible = 0x0002,
            /// <summary>
            /// Element uses automatic width determination.
            /// </summary>
            AutoWidth = 0x0004,
            /// <summary>
            /// Element uses automatic height determination.
            /// </summary>
            AutoHeight = 0x0008,
            /// <summary>
            /// Element is enabled.
            /// </summary>
            Enabled = 0x0010,
            /// <summary>
            /// Element is hit-testable (some collections may be left in non hit-testable state, like headers).
            /// </summary>
            HitTestable = 0x0020,
            /// <summary>
            /// Element is focusable using tab key and DPI.
            /// </summary>
            Focusable = 0x0040,
            /// <summary>
            /// Show focus rectangle if the element is focused.
            /// </summary>
            ShowFocusRectangle = 0x0080,
            Focused = 0x0100,
            /// <summary>
            /// Mouse pointer is inside the element.
            /// </summary>
            IsHot = 0x0200,
            /// <summary>
            /// Element is "armed", that means the mouse button was pressed inside, but not yet released. Do not confuse this with ButtonState property that is about button rendering style.
            /// </summary>
            IsPressed = 0x0400,
            /// <summary>
            /// Hot state for parent elements is frozen while any mouse button is hit. this prevents a parent elements to be deactivated when the button is being hit.
            /// </summary>
            FreezeParentsHotState = 0x0800, 
            /// <summary>
            /// The element is a drop target.
            /// </summary>
            IsDropTarget = 0x1000,
        }
        #endregion

        // parent/child
        protected Element         jy;
        // layout
        protected Rectangle       jz;
        // rendering
        protected Style           ka;
        // flags
        protected ElementFlags kb;
        #region ctors

        /// <summary>
        /// Initializes a new instance of the Element class.
        /// </summary>
        public Element(Style style)
        {
            Style = style;
            SetFlags(ElementFlags.Visible | ElementFlags.AutoWidth | ElementFlags.AutoHeight | ElementFlags.Enabled | ElementFlags.ShowFocusRectangle | ElementFlags.Focused, true);
        }
        public Element()
            : this(null)
        {
        }
        #endregion


        #region ** object model
        #region relationships
        public Element Parent
        {
            get { return jy; }
        }

        public Element Root
        {
            get
            {
                Element element = this;
                while (element.Parent != null)
                    element = element.Parent;
                return element;
            }
        }
        #endregion

        #region layout
        /// <summary>
        /// Gets or sets the element that contains the positioning and rendering properties of the element. this object can be shared among multiple instances of the element class.
        /// </summary>
        public Style Style
        {
            get { return ka; }
            set
            {
                if (value != Style)
                {
                    Rectangle contentBounds = ContentBounds;
                    // The old font and content bounds are captured before the style is replaced,
                    // so a change in either can trigger a re-measure instead of a plain repaint.
                    Font font = Style.GetFont(this);
                    // A shadow may paint outside the element, so the area is invalidated under the
                    // old style before it is replaced.
                    if (RenderStyle.Shadow)
                        Invalidate();
                    ka = value;
                    // Only a font or content-size change needs re-measuring; any other style
                    // change just repaints with the new style.
                    if (font != Style.GetFont(this) || contentBounds != ContentBounds)
                        SetDirty();
                    else
                        Invalidate();
                }
            }
        }

        public Style RenderStyle
        {
            get
            {
                Style style = GetActiveStyle();
                // Never returns null, so callers can use RenderStyle without checking.
                return (style != null) ? style : Style.DefaultStyle;
            }
        }

        internal Style GetActiveStyle()
        {
            if (ka != null)
            {
                // Priority order: Disabled, then HotPressed, then Pressed, then Hot, then the base
                // style; a missing state style falls through to the next one.
                if (!IsEnabled && ka.Disabled != null)
                    return ka.Disabled;
                else if (IsHot && IsPressed && ka.HotPressed != null)
                    return ka.HotPressed;
                else if (IsPressed && ka.Pressed != null)
                    return ka.Pressed;
                else if (IsHot && ka.Hot != null)
                    return ka.Hot;
                else
                    return ka;
            }
            // Null here makes RenderStyle fall back to the default style.
            return null;
        }

        /// <summary>
        /// Gets or sets element visibility. The visible elemenents are rendered and perform kit test. Disabled elements use Disabled style and fire no mouse events, they are not tab-stops. The visibility is independant from enabled state.
        /// </summary>
        public bool Visible
        {
            get { return GetFlags(ElementFlags.Visible); }
            set
            {
                if (SetFlags(ElementFlags.Visible, value))
                {
                    // A hidden element cannot stay under the mouse, so its hot state is cleared.
                    if (!Visible)
                        SetFlags(ElementFlags.IsHot, false);
                    // Visibility changes the layout, so parents are marked dirty as well.
                    SetDirty(true, true);
                }
            }
        }

        public bool IsVisible
        {
            get
            {
                for (Element element = this; element != null; element = element.Parent)
                    if (!element.Visible)
                        return false;
                return true;
            }
        }

        /// <summary>
        /// Gets or sets element enabled state. See Visible property for comments.
        /// </summary>
        public bool Enabled
        {
            get { return GetFlags(ElementFlags.Enabled); }
            set
            {
                if (SetFlags(ElementFlags.Enabled, value))
                {
                    // Disabled elements fire no mouse events, so a stale hot state would otherwise
                    // stay painted.
                    if (!Enabled)
                        SetFlags(ElementFlags.IsHot, false);
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Determines whether whole element tree is enabled.
        /// </summary>
        public virtual bool IsEnabled
        {
            // An element counts as enabled only if every ancestor is enabled too.
            get { return Enabled && (Parent == null || Parent.IsEnabled); }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the element is hit-testable. See Visible for the comments.
        /// </summary>
        public bool HitTestable
        {
            get { return GetFlags(ElementFlags.HitTestable);}
            set { SetFlags(ElementFlags.HitTestable, value); }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the element is a tab stop. See Visible for the comments.
        /// </summary>
        public bool Focusable
        {
            get { return GetFlags(ElementFlags.Focusable);}
            set { SetFlags(ElementFlags.Focusable, value); }
        }

        /// <summary>
        /// Determines wether the element is focusable in the context of whole or partial element tree.
        /// </summary>
        public bool IsFocusable
        {
            get
            {
                if (!Focusable)
                    return false;

                // The element itself is checked again here, so a hidden or disabled element is
                // never focusable.
                for (Element element = this; element != null; element = element.Parent)
                    if (!element.Enabled || !element.Visible)
                        return false;

                return true;
            }
        }


        /// <summary>
        /// Gets or sets a value indicating wether the focus rectangle should be painted over the element it is focused.
        /// </summary>
        public bool ShowFocusRectangle
        {
            get { return GetFlags(ElementFlags.ShowFocusRectangle);}
            set { SetFlags(ElementFlags.ShowFocusRectangle, value); }
        }
        /// <summary>
        /// Determines if the element is within a view.
        /// </summary>
        /// <returns></returns>
        public bool IsViewed()
        {
            XView view = HostControl as XView;
            return view == null ? false : view.IsElementVisible(this);
        }
        /// <summary>
        /// Gets a value determining whether the element is focused. Readonly.
        /// </summary>
        public bool Focused
        {
            get
            {
                XView view = HostControl as XView;
                if (view == null || !view.Focused)
                    return false;
                return view.FocusedElement == this;
            }
        }

        /// <summary>
        /// Gets a value determining whether the element, or any of it's childs, are focused. Readonly.
        /// </summary>
        public bool ContainsFocus
        {
            get
            {
                XView view = HostControl as XView;
                if (view != null && view.Focused)
                {
                    for (Element element = view.FocusedElement; element != null; element = element.Parent)
                        if (element == this)
                            return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating wether the mouse cursor is over the element.
        /// </summary>
        public bool IsHot
        {
            get { return GetFlags(ElementFlags.IsHot);}
            set
            {
                if (value != IsHot)
                {
                    // Hot state spreads up to ancestors, so a container stays hot while the mouse
                    // is over one of its children.
                    for (Element element = this; element != null; element = element.Parent)
                    {
                        // try set the flag and see if it has really changed
                        if (element.SetFlags(ElementFlags.IsHot, value))
                        {
                            if (element.Style != null && element.Style.Hot != null)
                            {
                                XView view = HostControl as XView;
                                // With a transition delay the view handles the repaint later, and
                                // only while the top-level control is still alive.
                                if (view != null && element.Style.HotTransitionDelay > 0)
                                {
                                    Control ctrl = element.HostControl.TopLevelControl;
                                    if (ctrl != null && !ctrl.IsDisposed)
                                        view.RegisterForHotActivation(element);
                                }
                                else
                                    element.Invalidate();
                            }
                        }
                        // The walk stops at an element that freezes its parents' hot state, so
                        // ancestors above it keep their current state.
                        if (element.GetFlags(ElementFlags.FreezeParentsHotState))
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets a value determining wether the left mouse button is being hit by the user and cursor is over the element.
        /// </summary>
        public bool IsPressed
        {
            get { return GetFlags(ElementFlags.IsPressed);}
            set
            {
                if (SetFlags(ElementFlags.IsPressed, value))
                {
                    // A repaint is needed only if a Pressed style exists to show the change.
                    if (Style != null && Style.Pressed != null)
                        Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets the element bounds relative to it's parent.
        /// </summary>
        public Rectangle Bounds
        {
            get { return jz; }
            set
            {
                if (value != jz)
                {
                    jz = value;
                    SetDirty();
                }
            }
        }

        public Size Size 
        {
            get { return jz.Size; }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }

        /// <summary>
        /// Gets bounds of the element relative to the specified element.
        /// </summary>
        /// <param name="other"></param>
        /// <returns></returns>
        public Rectangle GetBounds(Element other)
        {
            return GetBounds(other, false, false);

        }

        /// <summary>
        /// Gets bounds of the element relative to the specified element.
        /// </summary>
        /// <param name="other"></param>
        /// <param name="shrinkToContent">If true the bounds are changed, so that the returned region is shrinked by the rendering style settings.</param>
        /// <param name="clip">If true, the element's parents are taken in account, so that the returned bounds never go outside the parent bounds.</param>
        /// <returns></returns>
        public Rectangle GetBounds(Element other, bool shrinkToContent, bool clip)
        {
            Rectangle bounds = Bounds;
            if (shrinkToContent)
                bounds = RenderStyle.Deflate(bounds);
            Element o = this;
            // Walks up until it reaches other, adding each parent's location. With other null this
            // gives coordinates relative to the root.
            while (o.Parent != null && o.Parent != other)
            {
                o = o.Parent;
                bounds.Offset(o.Bounds.Location);
                if (clip)
                {
                    // Clipping uses each ancestor's deflated (content) area, so the result never
                    // spills into a parent's borders or padding.
                    Rectangle o_clip = o.RenderStyle.Deflate(o.Bounds);
                    bounds.Intersect(o_clip);
                }
            }
            // Returns empty if other is not an ancestor of this element.
            if (o.Parent != other)
                return Rectangle.Empty;
            return bounds;
        }

        public Rectangle ContentBounds
        {
            get
            {
                // Local coordinates: the location is zero, so only the size matters.
                Rectangle bounds = new Rectangle(Point.Empty, jz.Size);
                return RenderStyle.Deflate(bounds);
            }
        }

        public int Width
        {
            get { return jz.Width; }
            set
            {
                // A negative width switches back to automatic width; any non-negative value fixes
                // the width.
                SetFlags(ElementFlags.AutoWidth, value < 0);
                if (jz.Width != value)
                {
                    jz.Width = value;
                    SetDirty(true, true);
                }
            }
        }

        public int Height
        {
            get { return  jz.Height; }
            set
            {
                // A negative height switches back to automatic height; any non-negative value
                // fixes the height.
                SetFlags(ElementFlags.AutoHeight, value < 0);
                if (jz.Height != value)
                {
                    jz.Height = value;
                    SetDirty(true, true);
                }
            }
        }

        public Point Location
        {
            get { return jz.Location; }
            // Moving an element does not mark it dirty or repaint it; callers must invalidate when
            // needed.
            set
            {
                jz.Location = value;
            }
        }

        public int Left
        {
            get { return jz.X; }
            set
            {
                jz.X = value;
            }
        }

        public int Top
        {
            get { return jz.Y; }
            set
            {
                jz.Y = value;
            }
        }

        public void Offset(int dx, int dy)
        {
            jz.Offset(dx, dy);
        }
        #endregion

        #region dirty flag
        /// <summary>
        /// Determines whether the element and it's source data has been modified without invalidation being processed.
        /// </summary>
        public bool IsDirty
        {
            get { return GetFlags(ElementFlags.IsDirty); }
        }

        public void SetDirty(bool dirty, bool user)
        {
            SetFlags(ElementFlags.IsDirty, dirty);

            // Taken before the ancestors are flagged below. If a parent was already dirty, a
            // repaint has already been requested for it.
            bool parentDirty = (Parent == null || !Parent.IsDirty);

            if (dirty)
            {
                // Marks every ancestor dirty so the next render measures again from the root down.
                for (Element  o = Parent; o != null; o = o.Parent)
                    o.SetFlags(ElementFlags.IsDirty, true);
                SetDirtyChildren(user);
            }

            if (parentDirty)
            {
                if (dirty)
                    Invalidate();
            }
        }

        public void SetDirty(bool dirty)
        {
            SetDirty(dirty, false);
        }

        public void SetDirty()
        {
            // Skips the walk up and down the tree when the element is already dirty.
            if (!GetFlags(ElementFlags.IsDirty))
                SetDirty(true);
        }

        #endregion

        #region render and measure

        /// <summary>
        /// Gets a number showing how much the element extends over the baseline of the line it is being placed to. See MSDN for more details on line and descent.
        /// </summary>
        public virtual int LineDescent
        {
            get
            {
                Style RenderStyle = this.RenderStyle;
                Thickness paddings = RenderStyle.Padding;
                return paddings.Bottom + RenderStyle.Border.Bottom + RenderStyle.Margins.Bottom + Style.GetDescent(this);
            }
        }

        public virtual ForceLineBreakMode ForceLineBreak
        {
            get { return ForceLineBreakMode.None; }
        }
        #endregion

        #region children
        public virtual ElementCollection Children
        {
            get { return null; }
            set
            {
                throw new NotSupportedException("Base element cannot have children.");
            }
        }

        public bool HasChildren
        {
            get { return Children != null && Children.Count > 0; }
        }
        #endregion
        #endregion

        #region ** methods
        /// <summary>
        /// Clones an element.
        /// </summary>
        /// <returns></returns>
        public virtual Element Clone()
        {
            Element clone = (Element)MemberwiseClone();
            // The clone starts detached from any parent. Children are deep-cloned into a new
            // collection owned by the clone.
            clone.jy = null;
            if (Children != null)
            {
                clone.Children = new ElementCollection(clone);
                foreach (Element child in Children)
                    clone.Children.Add(child == null ? null : child.Clone());

            }
            // The copied dirty flag is cleared; the clone is not added to a tree yet.
            clone.SetDirty(false);
            return clone;
        }

        /// <summary>
        /// Measures the element and updates it's Bounds property. Bounds.Size is the size of RenderStyle's margined rectangle. Do not call this method directly, use Invalidate() instead.
        /// </summary>
        /// <param name="graphics"></param>
        public virtual void Measure(Graphics graphics)
        {
            SetDirty(false);
        }

        public virtual void BeginMeasure()
        {
            // Needs a host control; it throws if the element is not attached to a sited root.
            using (Graphics graphics = HostControl.CreateGraphics())
                Measure(graphics);
        }

        /// <summary>
        /// Renders the element to the intermediate buffer. Do not call this method directly, use Invalidate() instead.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect">Area to be rendered. The rectangle is relative to Row element.</param>
        public virtual void Render(Graphics graphics, Rectangle rect)
        {
            // Measuring comes first so the visibility test and background use up-to-date bounds.
            if (IsDirty)
                Measure(graphics);

            if (rect.Width <= 0 || rect.Height <= 0 || !Visible || !graphics.IsVisible(rect))
                return;
            RenderBackground(graphics, rect);
            if (HasChildren)
                RenderChildren(graphics, rect);
        }

        /// <summary>
        /// Renders the element children. This method is the default implementation of Render and is called from it if there are children.
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rect"></param>
        public virtual void RenderChildren(Graphics graphics, Rectangle rect)
        {
            if (HasChildren)
            {
                // render each child
                Region clip = graphics.Clip;
                if (RenderStyle.Clip)
                    graphics.IntersectClip(RenderStyle.Deflate(rect));
                for (int i = 0; i < Children.Count; i++)
                {
                    Element child = Children.GetElement(i);
                    if (child.Visible)
                    {
                        Rectangle bounds = child.Bounds;
                        // Child bounds are relative to the parent, so they are moved into the
                        // parent's render rectangle.
                        bounds.Offset(rect.Location);
                        if (graphics.IsVisible(bounds))
                            child.Render(graphics, bounds);
                    }
                }
                graphics.Clip = clip;
            }
        }

        public virtual void RenderBackground(Graphics graphics, Rectangle rect)
        {
            RenderStyle.DrawBackground(graphics, this, null, rect);
        }

        /// <summary>
        /// Gets the top-most element in the tree that the point belongs to. You must clip the return value to xview.
        /// </summary>
        /// <param name="point">In the coordinate space of this.</param>
        /// <returns></returns>
        public virtual Element HitTest(Point point)
        {
            if (!Visible || !Bounds.Contains(point))
                return null;

            // test children
            if (HasChildren)
            {
                // The point is converted to child coordinates. Children are tested from last to
                // first, so elements drawn later (on top) win.
                Rectangle offset = Bounds;
                point.Offset(-offset.X, -offset.Y);
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    Element child = Children.GetElement(i);
                    if (child != null)
                    {
                        Element el = child.HitTest(point);
                        if (el != null)
                            return el;
                    }
                }
                // Converted back to this element's coordinates for its own margin and corner
                // tests.
                point.Offset(offset.X, offset.Y);
            }

            // A non-hit-testable element can still return a hit child, but never itself.
            if (!HitTestable)
                return null;

            // Margins are not part of the clickable area.
            Rectangle checkbounds = RenderStyle.Margins.Deflate(Bounds);

            if (!checkbounds.Contains(point))
                return null;

            // try it's rounded corners
            if (RenderStyle.Corners != Corners.Empty)
                using (GraphicsPath path = RenderStyle.GetRoundedPath(checkbounds))
                    if (!path.IsVisible(point))
                        return null;

            return this;
        }
        /// <summary>
        /// Gets the first ancestor of specified type.
        /// </summary>
        /// <param name="type"></param>
        /// <returns></returns>
        public Element GetAncestor(Type type)
        {
            for (Element e = Parent; e != null; e = e.Parent)
                if (type.IsAssignableFrom(e.GetType()))
                    return e;
            return null;
        }
        /// <summary>
        /// Gets the top-left corner of the client area of this element.
        /// </summary>
        /// <returns></returns>
        public virtual Point GetOrigin()
        {
            return Point.Empty;
        }

        public bool IsDescendantOf(Element other)
        {
            for (Element e = this; e != null; e = e.Parent)
                if (e == other)
                    return true;
            return false;
        }
        #endregion

        #region ** events
        /// <summary>
        /// Gets the root document control.
        /// </summary>
        public Control HostControl
        {
            get
            {
                // Only a root that implements ISite is hosted; otherwise this returns null.
                ISite site = Root as ISite;
                return site == null ? null : site.Component as Control;
            }
        }
        /// <summary>
        /// Invalidates the rendering of this element, queuing the window for re-paint. Element is not re-Measure, but re-rendered using new style.
        /// </summary>
        public void Invalidate(bool immediately)
        {
            XView view = HostControl as XView;
            if (view != null)
            {
                view.Invalidate(this);
                if (immediately)
                    view.Update();
            }
        }
        /// <summary>
        /// Invalidates the rendering of this element, queuing the window for re-paint. Element is not re-Measure, but re-rendered using new style.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(false);
        }

        public virtual void OnMouseEnter(EventArgs e)
        {
            if (Form.ActiveForm != null) // mouse capture doesn't work unless the form is active, so we don't use capture for hot test; instead we use HookEventFilter to catch mouse events
                IsHot = true;
        }

        public virtual void OnMouseLeave(EventArgs e)
        {
            IsHot = false;
        }

        public virtual void OnMouseHover(EventArgs e)
        {
            // Arms the element only when the left button is down over it.
            if (IsHot && (Control.MouseButtons & MouseButtons.Left) != 0)
                IsPressed = true;
        }

        public virtual void OnTick(EventArgs e)
        {
            IsPressed = false;
        }

        public virtual void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                IsPressed = true; // we need this to render the pressed state before the dependant element gets captured
        }

        /// <summary>
        /// Gets a value indicating wether the mouse event shold still go to the regular event handlers. Bubble events can handle the mouse for the child events.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public virtual bool HandleBubbleMouseDown(MouseEventArgs e)
        {
            return false;
        }
        public virtual void OnMouseUp(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
                IsPressed = false;
        }

        public virtual void OnMouseMove(MouseEventArgs e)
        {
        }
        /// <summary>
        /// Triggered when the element is focused using tab keys or via DPI.
        /// </summary>
        /// <remarks>All elements are focused through this event, that is why the name is slightly different from component's standard Focused event. You must decide in your code if and when to execute the standard Focus() method.</remarks>
        /// <param name="e"></param>
        public virtual void OnGotFocus(EventArgs e)
        {
        }
        /// <summary>
        /// Triggered when the element loses focus via tab keys or DPI.
        /// </summary>
        /// <remarks>All elements are focused and blured through OnGotFocus, OnLosingFocus and OnLostFocus events, that is why the names are slightly different from component's standard ones. You must decide in your code if and when to execute the standard Focus() method.</remarks>
        /// <param name="e"></param>
        public virtual void OnLostFocus(EventArgs e)
        {
        }

        public virtual void OnDragEnter(EventArgs e)
        {
            IsHot = true;
        }

        public virtual void OnVisibleChanged(EventArgs e)
        {
            IsHot = IsPressed = false;
        }

        /// <summary>
        /// Triggered before the element gets focus.
        /// </summary>
        /// <remarks>All elements are focused and blured through OnGotFocus, OnLosingFocus and OnLostFocus events, that is why the names are slightly different from component's standard ones. You must decide in your code if and when to execute the standard Focus() method.</remarks>
        /// <param name="e"></param>
        public virtual void OnLosingFocus(CancelEventArgs e)
        {
        }

        public virtual void OnClick(EventArgs e)
        {
        }

        /// <summary>
        /// Gets a value indicating wether the key is handled and should not be processed by tab/corsor keys navigation and DPI.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public virtual bool IsInputKey(Keys key)
        {
            return false;
        }

        public virtual void OnKeyDown(KeyEventArgs e)
        {
        }

        public virtual void OnKeyUp(KeyEventArgs e)
        {
        }

        public virtual void OnKeyPress(KeyPressEventArgs e)
        {
        }

        protected virtual void OnFlagChanged(ElementFlags flag)
        {
        }

        private void SetDirtyChildren(bool user)
        {
            if (HasChildren)
                foreach (Element e in Children)
                    if (e != null && !e.IsDirty)
                    {
                        // Marking dirty from a user action leaves labels and their subtrees
                        // unchanged.
                        if (user && e is LabelElement)
                            continue;
                        e.SetFlags(ElementFlags.IsDirty, true);
                        e.SetDirtyChildren(user);
                    }
        }
        internal void SetParent(Element value)
        {
            // An element may have only one parent; it must be detached (set to null) before it is
            // moved.
            if (jy != null && value != null && jy != value)
                throw new ArgumentException("Element is already a child of another Element.");
            jy = value;
            if (value != null)
                SetDirty();
        }
        internal bool GetFlags(ElementFlags flag)
        {
            // True only when every bit in flag is set.
            return (kb & flag) == flag;
        }

        internal bool SetFlags(ElementFlags flag, bool set)
        {
            return this.SetFlags(flag, set, true);
        }
        internal bool SetFlags(ElementFlags flag, bool set, bool changeActions)
        {
            ElementFlags oldflags = kb;
            if (set)
                kb |= flag;
            else
                kb &= ~flag;
            // OnFlagChanged receives the old flag set, not the flag that changed.
            if (kb != oldflags)
            {
                if (changeActions)
                    OnFlagChanged(oldflags);
                return true;
            }
            else
                return false;
        }
        internal bool AutoSize
        {
            get { return AutoWidth || AutoHeight; }
        }

        internal bool AutoWidth
        {
            get { return GetFlags(ElementFlags.AutoWidth); }
        }

        internal bool AutoHeight
        {
            get { return GetFlags(ElementFlags.AutoHeight); }
        }

        /// <summary>
        /// Sets the element width, if it has not specified width (AutoWidth == true). Use to set stretch container children.
        /// </summary>
        /// <param name="width"></param>
        internal void SetWidth(int width)
        {
            // Only applies to auto-width elements and ignores negative widths, so explicit widths
            // are never overridden.
            if (width > -1 && jz.Width != width && AutoWidth)
            {
                jz.Width = width;
                SetDirty(true, true);
            }
        }

        /// <summary>
        /// Sets the element height, if it has not specified width (AutoHeight == true). Use to set stretch container children.
        /// </summary>
        /// <param name="height"></param>
        internal void SetHeight(int height)
        {
            // Only applies to auto-height elements and ignores negative heights, so explicit
            // heights are never overridden.
            if (height > -1 && jz.Height != height && AutoHeight)
            {
                jz.Height = height;
                SetDirty(true, true);
            }
        }

        /// <summary>
        /// Sets the element size, if it has not specified width (AutoWidth or AutoHeight == true). Use to set stretch container children.
        /// </summary>
        /// <param name="width"></param>
        /// <param name="height"></param>
        internal void SetSize(int width, int height)
        {
            SetWidth(width);
            SetHeight(height);
        }

        internal void SetSize(Size size)
        {
            SetWidth(size.Width);
            SetHeight(size.Height);
        }

        /// <summary>
        /// Forces element re-build. 
        /// </summary>
        /// <param name="graphics">InVariant: Graphics.PageUnit equals container element LayoutUnit.</param>
        /// <param name="bounds"></param>
        internal void Build(Graphics graphics, Rectangle bounds)
        {
            // Assigning Width and Height turns off the auto flags, so they are saved and restored
            // after measuring.
            bool autowidth = AutoWidth;
            bool autoheight = AutoHeight;
            Left = bounds.X;
            Top = bounds.Y;
            Width = bounds.Width;
            Height = bounds.Height;
            Measure(graphics);
            SetFlags(ElementFlags.AutoHeight, autoheight);
            SetFlags(ElementFlags.AutoWidth, autowidth);
            // The element has just been measured, so the dirty state from the assignments above is
            // cleared.
            SetDirty(false);
        }
        #endregion
        #region helpers
        public static Image GetImage(string resourceID)
        {
            return ResourceLoader.GetImage(resourceID);
        }

        public static Bitmap GetBitmap(string resourceID)
        {
            return (Bitmap)ResourceLoader.GetImage(resourceID);
        }

        /// <summary>
        /// Finds an element of type LabelElement containing the specified mnemonic key.
        /// </summary>
        /// <param name="root"></param>
        /// <param name="mnemonic"></param>
        /// <returns></returns>
        public static LabelPlaceholderElement FindMnemonicLabel(Element root, char mnemonic)
        {
            // Hidden or disabled subtrees are skipped entirely.
            if (!root.IsVisible || !root.IsEnabled)
                return null;
            LabelElement of = root as LabelElement;
            if (of != null && of.RenderStyle.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
            {
                string s = of.GetContent() as string;
                if (s != null && Control.IsMnemonic(mnemonic, s))
                {
                    // Returns the placeholder that contains the label, not the label itself; a
                    // label with no placeholder ancestor does not end the search.
                    LabelPlaceholderElement d = of.GetAncestor(typeof(LabelPlaceholderElement)) as LabelPlaceholderElement;
                    if (d != null)
                        return d;
                }
            }
            if (root.HasChildren)
            {
                foreach (Element e in root.Children)
                {
                    LabelPlaceholderElement d = FindMnemonicLabel(e, mnemonic);
                    if (d != null)
                        return d;
                }
            }
            return null;
        }

        public Point PointToView(Point point)
        {
            // Screen point to control client coordinates, then shifted by this element's position
            // from the root.
            point = HostControl.PointToClient(point);
            Rectangle bounds = GetBounds(null);
            point.Offset(-bounds.X, -bounds.Y);
            return point;
        }

        public Point PointFromView(Point point)
        {
            point = HostControl.PointToScreen(point);
            // Converts to screen first and then adds the element offset, which is not the exact
            // reverse of PointToView.
            point.Offset(GetBounds(null).Location);
            return point;
        }

        #endregion
    }
}
