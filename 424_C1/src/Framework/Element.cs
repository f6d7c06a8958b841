namespace C1.Framework
{
    /// <summary>
    /// Represents an element in a tree of visual elements.
    /// </summary>
    [System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
    class Element
    {
        // ----------------------------------------------------------------------------------------- Constructors
        /// <summary>
        /// Instantiates a new instance of the <see cref="Element"/> class.
        /// </summary>
        public Element(Style style)
        {
            this.Style = style;
            SetFlags(ElementFlags.Visible | ElementFlags.AutoWidth | ElementFlags.AutoHeight | ElementFlags.Enabled
                | ElementFlags.ShowFocus | ElementFlags.TabStop, true);
        }
        /// <summary>
        /// Instantiates a new instance of the <see cref="Element"/> class.
        /// </summary>
        public Element() : this(null) { }

        // ----------------------------------------------------------------------------------------- Properties
        /// <summary>Gets the <see cref="Element"/> that contains the <see cref="Element"/>.</summary>
        public Element Parent
        {
            get { return _parent; }
        }
        /// <summary>
        /// Gets the <see cref="Element"/> at the top of the hierarchy.
        /// </summary>
        public Element Root
        {
            get
            {
                var e = this;
                while (e.Parent != null) e = e.Parent;
                return e;
            }
        }
        /// <summary>
        /// Gets or sets the <see cref="Style"/> to apply to the element.
        /// </summary>
        public Style Style
        {
            get { return _style; }
            set
            {
                // Style is read back after the assignment, so RenderStyle, the font and
                // ContentBounds reflect the new value; a null value falls back on the default
                // style through RenderStyle.
                if (value != Style)
                {
                    // Font and content bounds are captured under the old style so a change in
                    // either can be told apart from a purely visual change that only needs a
                    // repaint.
                    var cb = ContentBounds;
                    var font = Style.GetFont(this);
                    // A shadow may paint outside the element, so the host is repainted once while
                    // the old style is still in effect.
                    if (RenderStyle.Shadow)
                    {
                        Invalidate();
                    }
                    _style = value;
                    // A different font or different padding, border or margins can change measured
                    // size, so layout is redone; otherwise only a repaint is needed.
                    if (font != Style.GetFont(this) || cb != ContentBounds)
                    {
                        SetDirty();
                    }
                    else
                    {
                        Invalidate();
                    }
                }
            }
        }
        /// <summary>
        /// Gets the <see cref="Style"/> used to render the element with.
        /// </summary>
        /// <remarks>
        /// The actual <see cref="Style"/> depends on the state of the element. 
        /// <see cref="Style"/> could fallback on the default <see cref="Style"/>.
        /// </remarks>
        public Style RenderStyle
        {
            get
            {
                var s = GetRenderStyle();
                return s != null ? s : Style.DefaultStyle;
            }
        }
        internal Style GetRenderStyle()
        {
            // Precedence is disabled, then hot and pressed together, then pressed, then hot, then
            // the base style; a missing state style falls through to the next one.
            if (_style != null)
            {
                if (!IsEnabled && _style.Disabled != null) return _style.Disabled;
                if (IsHot && IsPressed && _style.HotPressed != null) return _style.HotPressed;
                if (IsPressed && _style.Pressed != null) return _style.Pressed;
                if (IsHot && _style.Hot != null) return _style.Hot;
                return _style;
            }
            return null;
        }
        /// <summary>
        /// Gets or sets whether the element is visible.
        /// </summary>
        public bool Visible
        {
            get { return GetFlags(ElementFlags.Visible); }
            set
            {
                if (SetFlags(ElementFlags.Visible, value))
                {
                    // A hidden element cannot stay hot, so the flag is cleared before the dirty
                    // state spreads.
                    if (!Visible) SetFlags(ElementFlags.Hot, false);
                    // Visibility changes the space taken in the parent, so layout is redone for
                    // the whole chain, but content elements below are not re-measured.
                    SetDirty(true, true);
                }
            }
        }
        /// <summary>
        /// Gets whether the element is visible.
        /// </summary>
        public bool IsVisible
        {
            get
            {
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (!e.Visible) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Gets or sets whether the element is enabled.
        /// </summary>
        public bool Enabled
        {
            get { return GetFlags(ElementFlags.Enabled); }
            set
            {
                if (SetFlags(ElementFlags.Enabled, value))
                {
                    // A disabled element drops the hot state so it does not keep rendering with
                    // the hot style.
                    if (!Enabled) SetFlags(ElementFlags.Hot, false);
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets whether the element is enabled.
        /// </summary>
        public virtual bool IsEnabled
        {
            get { return Enabled && (Parent == null || Parent.IsEnabled); }
        }
        /// <summary>
        /// Gets or sets whether the element participates in hit testing.
        /// </summary>
        public bool HitTestable
        {
            get { return GetFlags(ElementFlags.HitTestable); }
            set { SetFlags(ElementFlags.HitTestable, value); }
        }
        /// <summary>
        /// Gets or sets whether the element participates in tab order.
        /// </summary>
        public bool Focusable
        {
            get { return GetFlags(ElementFlags.Focusable); }
            set { SetFlags(ElementFlags.Focusable, value); }
        }
        /// <summary>
        /// Gets a value indicating whether the element can receive focus.
        /// </summary>
        public bool IsFocusable
        {
            get
            {
                // An element is focusable only if it and every ancestor are both enabled and
                // visible.
                if (!Focusable) return false;
                for (Element e = this; e != null; e = e.Parent)
                {
                    if (!e.Enabled || !e.Visible) return false;
                }
                return true;
            }
        }
        /// <summary>
        /// Gets or sets whether the element should render a focus rectangle.
        /// </summary>
        public bool ShowFocusRectangle
        {
            get { return GetFlags(ElementFlags.ShowFocus); }
            set { SetFlags(ElementFlags.ShowFocus, value); }
        }
        /// <summary>
        /// Gets or sets whether the element is hot.
        /// </summary>
        /// <remarks>
        /// Hot elements use the <see cref="Style.Hot"/> style.
        /// </remarks>
        public bool IsHot
        {
            get { return GetFlags(ElementFlags.Hot); }
            set
            {
                // Hot state propagates up to ancestors so a container is hot while any descendant
                // is; the walk stops after the first element flagged Isolated, which still takes
                // the new value itself.
                if (value != IsHot)
                {
                    for (Element e = this; e != null; e = e.Parent)
                    {
                        if (e.SetFlags(ElementFlags.Hot, value))
                        {
                            // Only elements that define a hot style need a repaint when the flag
                            // flips.
                            if (e.Style != null && e.Style.Hot != null) e.Invalidate();
                        }
                        if (e.GetFlags(ElementFlags.Isolated)) break;
                    }
                }
            }
        }
        /// <summary>
        /// Gets or sets whether the element is down.
        /// </summary>
        /// <remarks>
        /// Pressed elements use the <see cref="Style.Pressed"/> style.
        /// </remarks>
        public bool IsPressed
        {
            get { return GetFlags(ElementFlags.Pressed); }
            set
            {
                if (SetFlags(ElementFlags.Pressed, value))
                {
                    // A repaint is needed only when a pressed style exists to show the change.
                    if (Style != null && Style.Pressed != null) Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets the element bounds relative to its parent.
        /// </summary>
        public System.Drawing.Rectangle Bounds
        {
            get
            {
                return _bounds;
            }
            set
            {
                if (value != _bounds)
                {
                    _bounds = value;
                    SetDirty();
                }
            }
        }
        /// <summary>
        /// Gets or sets the size of the element.
        /// </summary>
        public System.Drawing.Size Size
        {
            get { return _bounds.Size; }
            set
            {
                Width = value.Width;
                Height = value.Height;
            }
        }
        /// <summary>
        /// Gets the element bounds relative to an ancestor <see cref="Element"/>.
        /// </summary>
        /// <param name="ancestor">Ancestor element, or null to use top-most ancestor.</param>
        public System.Drawing.Rectangle GetBounds(Element ancestor)
        {
            return GetBounds(ancestor, false, false);
        }
        /// <summary>
        /// Gets the element bounds relative to an ancestor <see cref="Element"/>.
        /// </summary>
        /// <param name="ancestor">Ancestor element, or null to use top-most ancestor.</param>
        /// <param name="contentArea">Whether the bounds are content areas only.</param>
        /// <param name="clip">Whether the parent elements should clip the bounds.</param>
        public System.Drawing.Rectangle GetBounds(Element ancestor, bool contentArea, bool clip)
        {
            var r = Bounds;
            if (contentArea)
            {
                // Deflate removes the style's margins, border and padding from the rectangle.
                r = this.RenderStyle.Deflate(r);
            }
            Element e = this;
            // Each step adds the parent's location, turning parent-relative coordinates into
            // ancestor-relative ones; for example bounds at (5,5) inside a parent at (10,20)
            // become (15,25).
            while (e.Parent != null && e.Parent != ancestor)
            {
                e = e.Parent;
                r.Offset(e.Bounds.Location);
                if (clip)
                {
                    // With clipping, the rectangle is cut to each ancestor's content area, so the
                    // result may be empty when the element lies outside it.
                    var sr = e.RenderStyle.Deflate(e.Bounds);
                    r.Intersect(sr);
                }
            }
            // If the given ancestor is not found on the chain the result is Empty; a null ancestor
            // stops at the root, whose own offset is not added.
            return e.Parent != ancestor ? System.Drawing.Rectangle.Empty : r;
        }
        /// <summary>
        /// Gets the content area of an element.
        /// </summary>
        public System.Drawing.Rectangle ContentBounds
        {
            // The content area is relative to the element's own top-left corner, not to the
            // parent.
            get { return RenderStyle.Deflate(new System.Drawing.Rectangle(System.Drawing.Point.Empty, _bounds.Size)); }
        }
        /// <summary>
        /// Gets or sets the width of the element.
        /// </summary>
        public int Width
        {
            get { return _bounds.Width; }
            set
            {
                // A negative width turns auto-sizing on and any other value turns it off; the
                // negative value is still stored until layout sets a real width.
                SetFlags(ElementFlags.AutoWidth, value < 0);
                if (_bounds.Width != value)
                {
                    _bounds.Width = value;
                    SetDirty(true, true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the height of the element.
        /// </summary>
        public int Height
        {
            get { return _bounds.Height; }
            set
            {
                // A negative height turns auto-sizing on and any other value turns it off,
                // mirroring Width.
                SetFlags(ElementFlags.AutoHeight, value < 0);
                if (_bounds.Height != value)
                {
                    _bounds.Height = value;
                    SetDirty(true, true);
                }
            }
        }
        /// <summary>
        /// Gets or sets the position of the element relative to its parent.
        /// </summary>
        public System.Drawing.Point Location
        {
            get { return _bounds.Location; }
            // Moving the element does not mark it dirty or repaint; callers must invalidate
            // themselves.
            set { _bounds.Location = value; }
        }
        /// <summary>
        /// Gets or sets the x-coordinate of the element location.
        /// </summary>
        public int Left
        {
            get { return _bounds.X; }
            set { _bounds.X = value; }
        }
        /// <summary>
        /// Gets or sets the y-coordinate of the element location.
        /// </summary>
        public int Top
        {
            get { return _bounds.Y; }
            set { _bounds.Y = value; }
        }
        /// <summary>
        /// Moves the element by the specified amounts.
        /// </summary>
        /// <param name="x">Amount to move the element horizontally.</param>
        /// <param name="y">Amount to move the element vertically.</param>
        public void Offset(int x, int y)
        {
            _bounds.Offset(x, y);
        }
        /// <summary>
        /// Gets whether the element is dirty and needs re-layout.
        /// </summary>
        public bool IsDirty
        {
            get { return GetFlags(ElementFlags.Dirty); }
        }
        /// <summary>
        /// Sets the <see cref="Dirty"/> state for this <see cref="Element"/> and all the
        /// elements around it.
        /// </summary>
        /// <param name="dirty">Whether the element is dirty.</param>
        /// <param name="layoutOnly">Whether we intent to perform a layout only.</param>
        public void SetDirty(bool dirty, bool layoutOnly)
        {
            // Dirty flags go to every ancestor so a later layout at the root reaches this element.
            SetFlags(ElementFlags.Dirty, dirty);

            // Read before ancestors are marked; a repaint is requested only when the parent was
            // clean, so a burst of changes inside an already dirty subtree asks once.
            bool parentDirty = Parent == null || !Parent.IsDirty;

            if (dirty)
            {
                for (Element e = Parent; e != null; e = e.Parent)
                {
                    e.SetFlags(ElementFlags.Dirty, true);
                }
                // Descendants are marked too, since their layout can depend on this element's
                // size.
                SetChildrenDirty(layoutOnly);
            }

            if (parentDirty)
            {
                if (dirty)
                {
                    Invalidate();
                }
            }
        }
        public void SetDirty(bool dirty)
        {
            SetDirty(dirty, false);
        }
        public void SetDirty()
        {
            // A no-op when already dirty, which avoids re-walking ancestors and children.
            if (!GetFlags(ElementFlags.Dirty)) SetDirty(true);
        }
        public virtual LineBreak ForceLineBreak
        {
            get { return LineBreak.None; }
        }
        public virtual int LineDescent
        {
            get
            {
                var style = RenderStyle;
                var padding = style.Padding;
                // Bottom padding, border, margin and font descent together give the distance from
                // the baseline to the bottom edge of the element.
                return padding.Bottom + style.Border.Bottom + style.Margins.Bottom + Style.GetFontDescent(this);
            }
        }
        /// <summary>
        /// Gets or sets the element children.
        /// </summary>
        public virtual ElementList Children
        {
            get { return null; }
            set { throw new System.NotSupportedException("Base element cannot have children."); }
        }
        /// <summary>
        /// Gets a value indicating whether the element has children.
        /// </summary>
        public bool HasChildren
        {
            get { return Children != null && Children.Count > 0; }
        }
        /// <summary>
        /// Clones the element and any child elements.
        /// </summary>
        /// <remarks>
        /// The cloned elements need to be measured and laid out.
        /// </remarks>
        public virtual Element Clone()
        {
            // MemberwiseClone copies flags, bounds and the style reference; the parent link and
            // the child list are replaced so the clone is detached and does not share children.
            var clone = (Element)MemberwiseClone();
            clone._parent = null;
            if (Children != null)
            {
                // The new list is owned by the clone, which the setter of a panel's Children
                // requires.
                clone.Children = new ElementList(clone);
                foreach (Element child in Children)
                {
                    clone.Children.Add(child == null ? null : child.Clone());
                }
            }
            // The clone is marked clean, so callers must mark it dirty before measuring and
            // layout.
            clone.SetDirty(false);
            return clone;
        }
        public virtual void Layout(System.Drawing.Graphics g)
        {
            SetDirty(false);
        }
        /// <summary>
        /// Performs layout on a device context created by the host control.
        /// </summary>
        public virtual void Layout()
        {
            // Requires a host control; an element whose root is not sited gets a null control
            // here.
            using (System.Drawing.Graphics g = HostControl.CreateGraphics())
            {
                Layout(g);
            }
        }
        /// <summary>
        /// Renders the element.
        /// </summary>
        public virtual void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            // Layout runs before the visibility checks so an element that became dirty is measured
            // even when the area passed in is empty.
            if (IsDirty) Layout(g);
            if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
                return;
            RenderContent(g, r);
            if (HasChildren)
                RenderChildren(g, r);
        }
        /// <summary>
        /// Renders the child elements
        /// </summary>
        public virtual void RenderChildren(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            if (HasChildren)
            {
                var clip = g.Clip;
                // Children are clipped to the content area only when the style asks for it; the
                // previous clip is restored afterwards.
                if (RenderStyle.Clip) g.IntersectClip(RenderStyle.Deflate(r));
                for (int i = 0; i < Children.Count; i++)
                {
                    Element child = Children[i];
                    if (child.Visible)
                    {
                        var cb = child.Bounds;
                        // Child bounds are parent-relative, so they are shifted by this element's
                        // render origin.
                        cb.Offset(r.Location);
                        if (g.IsVisible(cb))
                        {
                            child.Render(g, cb);
                        }
                    }
                }
                g.Clip = clip;
            }
        }
        /// <summary>
        /// Renders the content of the element.
        /// </summary>
        /// <param name="g">Target <see cref="System.Drawing.Graphics"/>.</param>
        /// <param name="r">The rectangle area to render the <see cref="Element"/> content in.</param>
        /// <remarks>
        /// This method uses the specified <see cref="System.Drawing.Graphics"/> and
        /// <see cref="System.Drawing.Rectangle"/> to render the <see cref="Element"/> content.
        /// Any call to this method should be positioned before any child elements rendering.
        /// </remarks>
        public virtual void RenderContent(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            RenderStyle.Render(g, this, null, r);
        }
        /// <summary>
        /// Hit tests this and any child elements at the specified point.
        /// </summary>
        /// <param name="pt">Point being hit tested.</param>
        /// <returns>A reference to the topmost <see cref="Element"/> containing the point.</returns>
        public virtual Element HitTest(System.Drawing.Point pt)
        {
            // The point is in the parent's coordinates, which is why it is tested against Bounds.
            if (!Visible || !Bounds.Contains(pt)) return null;
            if (HasChildren)
            {
                var contentBounds = Bounds;
                // The point is moved into this element's coordinates for the children and moved
                // back before this element's own test.
                pt.Offset(-contentBounds.X, -Bounds.Y);
                // Children are tested last to first, so the one painted on top wins.
                for (int i = Children.Count - 1; i >= 0; --i)
                {
                    var child = Children[i];
                    if (child != null)
                    {
                        var hit = child.HitTest(pt);
                        if (hit != null) return hit;
                    }
                }
                pt.Offset(Bounds.X, Bounds.Y);
            }
            // Non hit-testable elements can still return a hit from a child.
            if (!HitTestable) return null;
            var margins = RenderStyle.Margins;
            var outer = margins.Deflate(Bounds);
            if (!outer.Contains(pt))
                return null;
            // With rounded corners, a point in a corner outside the rounded shape does not count
            // as a hit.
            if (RenderStyle.Corners != Corners.Empty)
            {
                using (var path = RenderStyle.GetElementPath(outer))
                {
                    if (!path.IsVisible(pt))
                        return null;
                }
            }
            return this;
        }
        /// <summary>
        /// Gets the first ancestor of a given type.
        /// </summary>
        public Element GetParentOfType(System.Type type)
        {
            for (Element item = Parent; item != null; item = item.Parent)
            {
                if (type.IsAssignableFrom(item.GetType()))
                {
                    return item;
                }
            }
            return null;
        }
        /// <summary>
        /// Gets a Point with the origin position used for alignments and to display attached scrollbars.
        /// </summary>
        /// <remarks>
        /// By default it returns (0,0).
        /// </remarks>
        public virtual System.Drawing.Point GetScrollOrigin()
        {
            return System.Drawing.Point.Empty;
        }
        /// <summary>
        /// Determines whether an element is a child of another element.
        /// </summary>
        /// <param name="parent">The potential parent element.</param>
        /// <returns>Whether the element is a child of the parent element.</returns>
        public bool IsChildOf(Element parent)
        {
            for (Element e = this; e != null; e = e.Parent)
            {
                if (e == parent) return true;
            }
            return false;
        }
        /// <summary>
        /// Gets a reference to the host control.
        /// </summary>
        public System.Windows.Forms.Control HostControl
        {
            get
            {
                // The host control is found through the root element acting as an ISite whose
                // component is a Control.
                var site = Root as System.ComponentModel.ISite;
                return site == null ? null : site.Component as System.Windows.Forms.Control;
            }
        }
        /// <summary>
        /// Forces invalidation of the host control.
        /// </summary>
        /// <param name="update">Whether to force update of the host control.</param>
        public void Invalidate(bool update)
        {
            var control = HostControl;
            if (control != null)
            {
                control.Invalidate();
                if (update) control.Update();
            }
        }
        /// <summary>
        /// Forces invalidation of the host control.
        /// </summary>
        public void Invalidate()
        {
            Invalidate(false);
        }
        /// <summary>
        /// Called when the mouse enters the element area.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs "/> that contains the event data.</param>
        public virtual void OnMouseEnter(System.EventArgs e)
        {
            // Hot state is only set while some form of the application is active, so hovering over
            // an inactive window does not highlight.
            if (System.Windows.Forms.Form.ActiveForm != null) IsHot = true;
        }
        /// <summary>
        /// Called when the mouse leaves the element area.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs "/> that contains the event data.</param>
        public virtual void OnMouseLeave(System.EventArgs e)
        {
            IsHot = false;
        }
        /// <summary>
        /// Called when the mouse hovers over the element area.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        public virtual void OnMouseEnterHover(System.EventArgs e)
        {
            // When the mouse comes back over an element with the left button still held, the
            // pressed look is restored.
            if (IsHot && (System.Windows.Forms.Control.MouseButtons & System.Windows.Forms.MouseButtons.Left) != 0)
            {
                IsPressed = true;
            }
        }
        public virtual void OnMouseLeaveHover(System.EventArgs e)
        {
            IsPressed = false;
        }
        /// <summary>
        /// Called when the mouse is pressed over the element area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        public virtual void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                IsPressed = true;
            }
        }
        /// <summary>
        /// Called when the mouse wheel moves over the element area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs"/> that contains the event data.</param>
        /// <returns>True if the wheel was used, false otherwise.</returns>
        public virtual bool OnMouseWheel(System.Windows.Forms.MouseEventArgs e)
        {
            return false;
        }
        /// <summary>
        /// Called when the mouse is released over the element area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs "/> that contains the event data.</param>
        public virtual void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                IsPressed = false;
            }
        }
        /// <summary>
        /// Called when the mouse is moved over the element area.
        /// </summary>
        /// <param name="e">A <see cref="MouseEventArgs "/> that contains the event data.</param>
        public virtual void OnMouseMove(System.Windows.Forms.MouseEventArgs e) { }
        /// <summary>
        /// Called when the element is clicked.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        public virtual void OnClick(System.EventArgs e) { }
        /// <summary>
        /// Called when the element is double-clicked.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        public virtual void OnDoubleClick(System.EventArgs e) { }
        /// <summary>
        /// Called when the element receives the focus.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains the event data.</param>
        public virtual void OnGotFocus(System.EventArgs e)
        {
            IsHot = true;
        }
        /// <summary>
        /// Called when the element loses the focus.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs "/> that contains the event data.</param>
        public virtual void OnLostFocus(System.EventArgs e)
        {
            IsHot = IsPressed = false;
        }
        /// <summary>
        /// Called when the element is being validated.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs "/> that contains the event data.</param>
        public virtual void OnValidating(System.ComponentModel.CancelEventArgs e) { }
        /// <summary>
        /// Called when the element is done validating itself.
        /// </summary>
        /// <param name="e">A <see cref="EventArgs "/> that contains the event data.</param>
        public virtual void OnValidated(System.EventArgs e) { }
        /// <summary>
        /// Determines whether element recognizes a key.
        /// </summary>
        /// <param name="keyData">One of the <see cref="System.Windows.Forms.Keys"/> values.</param>
        /// <returns>True in the input key, false otherwise.</returns>
        public virtual bool IsInputKey(System.Windows.Forms.Keys keyData)
        {
            return false;
        }
        /// <summary>
        /// Called when a key is pressed.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        public virtual void OnKeyDown(System.Windows.Forms.KeyEventArgs e) { }
        /// <summary>
        /// Called when a key is released.
        /// </summary>
        /// <param name="e">A <see cref="KeyEventArgs"/> that contains the event data.</param>
        public virtual void OnKeyUp(System.Windows.Forms.KeyEventArgs e) { }
        /// <summary>
        /// Called when the user presses a key.
        /// </summary>
        /// <param name="e">A <see cref="KeyPressEventArgs"/> that contains the event data.</param>
        public virtual void OnKeyPress(System.Windows.Forms.KeyPressEventArgs e) { }
        protected virtual void OnStateChanged(ElementFlags oldFlags) { }
        void SetChildrenDirty(bool layoutOnly)
        {
            if (HasChildren)
            {
                foreach (Element child in Children)
                {
                    if (child != null && !child.IsDirty)
                    {
                        // With layoutOnly, content elements keep their measured state; already
                        // dirty children are skipped together with their subtree.
                        if (!layoutOnly || !(child is ContentElement))
                        {
                            child.SetFlags(ElementFlags.Dirty, true);
                            child.SetChildrenDirty(layoutOnly);
                        }
                    }
                }
            }
        }
        internal void SetParent(Element parent)
        {
            // An element may have only one parent; passing null detaches it, and the same parent
            // again is allowed.
            if (this._parent != null
                && parent != null
                && this._parent != parent)
                throw new System.ArgumentException("Element is already a child of another Element.");
            this._parent = parent;
            if (parent != null) SetDirty();
        }
        internal bool GetFlags(ElementFlags flags)
        {
            // True only when all the requested bits are set.
            return (_flags & flags) == (ElementFlags)flags;
        }
        internal bool SetFlags(ElementFlags flags, bool value)
        {
            return SetFlags(flags, value, true);
        }
        internal bool SetFlags(ElementFlags flags, bool value, bool notify)
        {
            // OnStateChanged receives the old flags and runs only when at least one bit actually
            // changed; the return value reports that change.
            ElementFlags oldFlags = _flags;
            if (value) _flags |= flags;
            else _flags &= ~flags;
            if (_flags != oldFlags)
            {
                if (notify)
                {
                    OnStateChanged(oldFlags);
                }
                return true;
            }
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
        internal void SetWidth(int width)
        {
            // Internal sizing respects auto mode: only auto-sized dimensions are changed, and
            // negative values are ignored.
            if (width > -1 && _bounds.Width != width && AutoWidth)
            {
                _bounds.Width = width;
                SetDirty(true, true);
            }
        }
        internal void SetHeight(int height)
        {
            if (height > -1 && _bounds.Height != height && AutoHeight)
            {
                _bounds.Height = height;
                SetDirty(true, true);
            }
        }
        internal void SetSize(int width, int height)
        {
            SetWidth(width);
            SetHeight(height);
        }
        internal void SetSize(System.Drawing.Size sz)
        {
            SetWidth(sz.Width);
            SetHeight(sz.Height);
        }
        internal void SetBounds(System.Drawing.Graphics g, System.Drawing.Rectangle r)
        {
            // Setting Width and Height clears the auto flags, so they are saved and restored after
            // layout; the element stays auto-sized for the next pass.
            bool autoWidth = AutoWidth;
            bool autoHeight = AutoHeight;
            Left = r.X;
            Top = r.Y;
            Width = r.Width;
            Height = r.Height;
            Layout(g);
            SetFlags(ElementFlags.AutoHeight, autoHeight);
            SetFlags(ElementFlags.AutoWidth, autoWidth);
            // Layout may have marked the element dirty again, so it is cleared at the end.
            SetDirty(false);
        }

        // ----------------------------------------------------------------------------------------- Static Utilities

        /// <summary>
        /// Gets an <see cref="System.Drawing.Image"/> resource by name.
        /// </summary>
        /// <param name="name">Image resource name.</param>
        /// <returns>An <see cref="System.Drawing.Image"/> object or null if the resource is not found.</returns>
        public static System.Drawing.Image GetImageResource(string name)
        {
            return ResourceLoader.GetImage(name);
        }
        /// <summary>
        /// Gets a <see cref="System.Drawing.Bitmap"/> resource by name.
        /// </summary>
        /// <param name="name">Bitmap resource name.</param>
        /// <returns>A <see cref="System.Drawing.Bitmap"/> object or null if the resource is not found.</returns>
        public static System.Drawing.Bitmap GetBitmapResource(string name)
        {
            return (System.Drawing.Bitmap)ResourceLoader.GetImage(name);
        }
        /// <summary>
        /// Finds an <see cref="IMnemonicElement"/> for the specified <see cref="Element"/> instance.
        /// </summary>
        /// <param name="e">Element to search mnemonic access key for.</param>
        /// <param name="charCode">The mnemonic access key to find.</param>
        /// <returns>An <see cref="IMnemonicElement"/> or null if no IMnemonicElement was found.</returns>
        public static IMnemonicElement FindMnemonic(Element e, char charCode)
        {
            // Hidden or disabled subtrees are not searched.
            if (!e.IsVisible || !e.IsEnabled) return null;
            var ce = e as ContentElement;
            if (ce != null && ce.RenderStyle.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
            {
                var s = ce.GetValue() as string;
                if (s != null && System.Windows.Forms.Control.IsMnemonic(charCode, s))
                {
                    // The match is the nearest ancestor implementing IMnemonicElement, not the
                    // text element itself.
                    var me = ce.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;
                    if (me != null)
                    {
                        return me;
                    }
                }
            }
            if (e.HasChildren)
            {
                foreach (Element child in e.Children)
                {
                    var me = FindMnemonic(child, charCode);
                    if (me != null)
                        return me;
                }
            }
            return null;
        }
        /// <summary>
        /// Converts a <see cref="System.Drawing.Point"/> from display position to client position.
        /// </summary>
        /// <param name="p">Position on the screen.</param>
        /// <returns>Position in element coordinates.</returns>
        public System.Drawing.Point PointToClient(System.Drawing.Point p)
        {
            // Converts screen coordinates to the host, then subtracts this element's position
            // relative to the root.
            p = HostControl.PointToClient(p);
            var r = GetBounds(null);
            p.Offset(-r.X, -r.Y);
            return p;
        }
        /// <summary>
        /// Converts a <see cref="System.Drawing.Point"/> from client position to display position.
        /// </summary>
        /// <param name="p">The position to convert.</param>
        /// <returns>A position in display coordinates.</returns>
        public System.Drawing.Point PointToScreen(System.Drawing.Point p)
        {
            p = HostControl.PointToScreen(p);
            p.Offset(GetBounds(null).Location);
            return p;
        }

        // ----------------------------------------------------------------------------------------- Fields

        /// <summary>Parent element.</summary>
        protected Element _parent;
        /// <summary>Element bounds relative to its parent element.</summary>
        protected System.Drawing.Rectangle _bounds;
        /// <summary>The style to apply to the element.</summary>
        protected Style _style;
        /// <summary>Element flags.</summary>
        protected ElementFlags _flags;
        /// <summary>
        /// Specifies the current state of an <see cref="Element"/> instance.
        /// </summary>
        [System.Flags]
        public enum ElementFlags : short
        {
            /// <summary>This element needs re-layout.</summary>
            Dirty = 0x01,
            /// <summary>This element is visible.</summary>
            Visible = 0x02,
            /// <summary>Width is equal to content's area width.</summary>
            AutoWidth = 0x04,
            /// <summary>Height is equal to content's area height.</summary>
            AutoHeight = 0x08,
            /// <summary>Whether the element is enabled.</summary>
            Enabled = 0x10,
            /// <summary>Whether the element can be hit-tested.</summary>
            HitTestable = 0x20,
            /// <summary>Whether the element can receive tab focus.</summary>
            Focusable = 0x40,
            /// <summary>Whether the element should render a focus rectangle.</summary>
            ShowFocus = 0x80,
            /// <summary>Whether the element participates in tab order.</summary>
            TabStop = 0x0100,
            /// <summary>Whether the element is hot (mouse is inside).</summary>
            Hot = 0x0200,
            /// <summary>Whether the element is pressed (mouse button down).</summary>
            Pressed = 0x0400,
            /// <summary>Does not look up ancestors for Hot/Pressed state.</summary>
            Isolated = 0x0800,
            /// <summary>Layout elements horizontally (Canvas only).</summary>
            Horizontal = 0x1000
        };
        /// <summary>
        /// The forced line breaking to apply to an <see cref="Element"/> instance.
        /// </summary>
        [System.Flags]
        public enum LineBreak
        {
            /// <summary>The <see cref="Element"/> does not force a line break.</summary>
            None = 0x00,
            /// <summary>The line break is forced before the <see cref="Element"/>.</summary>
            Before = 0x01,
            /// <summary>The line break is forced after the <see cref="Element"/>.</summary>
            After = 0x02
        }
    }
}
