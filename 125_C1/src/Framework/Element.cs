using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Framework
{
	/// <summary>
	/// Lets a property grid expand an element and show its members.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	internal class Element
	{
		#region ** fields

		// core
		protected Element               _parent;
		protected Rectangle             _bounds;
		protected Style                 _style;
		protected ElementFlags          _flags;

		#endregion

		#region ** ctor

		/// <summary>
		/// The default flags are Visible, AutoWidth, AutoHeight, Enabled, ShowFocus and TabStop.
		/// HitTestable, Focusable and Isolated start off.
		/// </summary>
		public Element(Style style)
		{
			Style = style;
			SetFlags(ElementFlags.Visible | ElementFlags.AutoWidth | ElementFlags.AutoHeight | ElementFlags.Enabled | ElementFlags.ShowFocus | ElementFlags.TabStop, true);
		}
		public Element() : this(null)
		{
		}

		#endregion

		#region ** object model

		// gets the element's parent element
		public Element Parent
		{
			get { return _parent; }
		}

		/// <summary>
		/// Gets the topmost element in this element's parent chain.
		/// </summary>
		public Element Root
		{
			// Walks up to the element with no parent. HostControl relies on that root being an
			// ISite.
			get
			{
				var rv = this;
				while (rv.Parent != null)
				{
					rv = rv.Parent;
				}
				return rv;
			}
		}

		// gets/sets this element's style
		public Style Style
		{
			get { return _style; }
			set
			{
				// The font and content bounds are read before the swap so they can be compared
				// with the values under the new style.
				if (value != Style)
				{
					var contentBounds = ContentBounds;
					var font = Style.GetFont(this);

					// clear whole edge
					if (RenderStyle.Shadow)
					{
						// Repaints the host when the outgoing render style has a shadow.
						Invalidate();
					}

					// apply style
					_style = value;

					// refresh if necessary
					if (font != Style.GetFont(this) || contentBounds != ContentBounds)
					{
						// A changed font or content area affects layout, so the element goes
						// dirty. Otherwise a repaint is enough.
						SetDirty();
					}
					else
					{
						Invalidate();
					}
				}
			}
		}

		// gets the actual style to use (hot? enabled?)
		public Style RenderStyle
		{
			get
			{
				var rv = GetRenderStyle();
				return rv == null ? Style.DefaultStyle : rv;
			}
		}        
		/// <summary>
		/// Order of precedence: Disabled, HotPressed, Pressed, Hot, then the base style. A disabled
		/// element never shows a hot or pressed variant. Returns null when no style is set.
		/// </summary>
		internal Style GetRenderStyle()
		{
			if (_style != null)
			{
				if (!IsEnabled && _style.Disabled != null)
				{
					return _style.Disabled;
				}
				if (IsHot && IsPressed && _style.HotPressed != null)
				{
					return _style.HotPressed;
				}
				if (IsPressed && _style.Pressed != null)
				{
					return _style.Pressed;
				}
				if (IsHot && _style.Hot != null)
				{
					return _style.Hot;
				}
				return _style;
			}
			return null;
		}

		// gets/sets whether this is visible
		public bool Visible
		{
			get { return GetFlags(ElementFlags.Visible); }
			set
			{
				// SetFlags returns true only when the flag actually changed, so setting the same
				// value again does nothing.
				if (SetFlags(ElementFlags.Visible, value))
				{
					if (!Visible)
					{
						// A hidden element cannot stay hot.
						SetFlags(ElementFlags.Hot, false);
					}
					SetDirty(true, true);
				}
			}
		}
		// gets whether this and all ancestors are visible
		public bool IsVisible
		{
			get
			{
				for (var e = this; e != null; e = e.Parent)
				{
					if (!e.Visible)
					{
						return false;
					}
				}
				return true;
			}
		}

		// gets/sets whether this is enabled
		public bool Enabled
		{
			get { return GetFlags(ElementFlags.Enabled); }
			set
			{
				if (SetFlags(ElementFlags.Enabled, value))
				{
					// cause hot to be cleared for this and parents
					if (!Enabled)
					{
						// A disabled element drops its hot state. Only this element's flag is
						// cleared.
						SetFlags(ElementFlags.Hot, false);                        
					}
					
					// ensure new style is rendered (we do this in set_hot as well)
					Invalidate();
				}
			}
		}
		// gets whether this and all ancestors are enabled
		public virtual bool IsEnabled
		{
			// Recurses through every ancestor. One disabled ancestor disables the whole subtree.
			get { return Enabled && (Parent == null || Parent.IsEnabled); }
		}

		// gets/sets whether this receives mouse input
		public bool HitTestable
		{
			get { return GetFlags(ElementFlags.HitTestable); }
			set { SetFlags(ElementFlags.HitTestable, value); }
		}

		// gets/sets whether this is focusable
		public bool Focusable
		{
			get { return GetFlags(ElementFlags.Focusable); }
			set { SetFlags(ElementFlags.Focusable, value); }
		}
		// gets whether this and all ancestors are focusable
		public bool IsFocusable
		{
			get
			{
				if (!Focusable)
				{
					return false;
				}
				// Focusable is checked only on this element. Ancestors only need to be enabled and
				// visible.
				for (var e = this; e != null; e = e.Parent)
				{
					if (!e.Enabled || !e.Visible)
					{
						return false;
					}
				}
				return true;
			}
		}

		// gets/sets whether focus rectangle should be drawn when focused
		public bool ShowFocusRectangle
		{
			get { return GetFlags(ElementFlags.ShowFocus); }
			set { SetFlags(ElementFlags.ShowFocus, value); }
		}

		// gets/sets whether this element is under the mouse cursor
		public bool IsHot
		{
			get { return GetFlags(ElementFlags.Hot); }
			set
			{
				if (value != IsHot)
				{
					// Hot state spreads up the parent chain. It stops after the first Isolated
					// element, and that element is still updated.
					for (var e = this; e != null; e = e.Parent)
					{
						// if state changed, invalidate the element
						if (e.SetFlags(ElementFlags.Hot, value) && e.Style != null && e.Style.Hot != null)
						{
							// Repaints only when the flag changed and the style defines a Hot
							// variant.
							e.Invalidate();
						}

						// stop going up the hierarchy if this element is isolated
						if (e.GetFlags(ElementFlags.Isolated))
						{
							break;
						}
					}
				}
			}
		}

		// gets/sets whether this element has the mouse pressed
		public bool IsPressed
		{
			get { return GetFlags(ElementFlags.Pressed); }
			set
			{
				if (SetFlags(ElementFlags.Pressed, value) && Style != null && Style.Pressed != null)
				{
					Invalidate();
				}
			}
		}

		// gets/set the bounding rectangle of this element, in parent's coordinates
		public Rectangle Bounds
		{
			get { return _bounds; }
			set
			{
				// Unlike Width and Height, this setter leaves the AutoWidth and AutoHeight flags
				// as they are.
				if (value != _bounds)
				{
					_bounds = value;
					SetDirty();
				}
			}
		}

		// gets/sets the size of this element
		public Size Size
		{
			get { return _bounds.Size; }
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}

		// gets the bounding rectangle for this element, in coordinates
		// relative to some ancestor; optionally returns the content area,
		// optionally clips the result to the containing element
		public Rectangle GetBounds(Element ancestor)
		{
			return GetBounds(ancestor, false, false);
		}
		/// <summary>
		/// Adds each ancestor's location up to, but not including, ancestor. A null ancestor gives
		/// coordinates in the root's space. Example: an element at (5,5) inside a parent at
		/// (10,20), measured against the parent's parent, gives (15,25). When ancestor is not in
		/// the chain the result is Rectangle.Empty.
		/// </summary>
		public Rectangle GetBounds(Element ancestor, bool contentArea, bool clip)
		{
			Rectangle rv = Bounds;
			if (contentArea)
			{
				rv = RenderStyle.Deflate(rv);
			}

			// we need to traverse all the way to the ancestor,
			// even if we clip to the element bounds, because
			// clipping could make the clipping rectangle bigger
			// than the actual element bounds (or at least make
			// the actual element bounds irrelevant).
			var e = this;
			while (e.Parent != null && e.Parent != ancestor)
			{
				e = e.Parent;
				rv.Offset(e.Bounds.Location);
				if (clip)
				{
					var rc = e.RenderStyle.Deflate(e.Bounds);
					rv.Intersect(rc);
				}
			}
			if (e.Parent != ancestor)
			{
				rv = Rectangle.Empty;
			}
			return rv;
		}

		// gets the area available for rendering content (excludes margins and borders)
		public Rectangle ContentBounds
		{
			get
			{
				// The content area is measured in local coordinates, starting at (0,0).
				Rectangle rv = new Rectangle(Point.Empty, _bounds.Size); ;
				return RenderStyle.Deflate(rv);
			}
		}

		// gets/sets the width of this element
		public int Width
		{
			get { return _bounds.Width; }
			set
			{
				// A negative value marks the width as automatic. The value itself is still stored.
				SetFlags(ElementFlags.AutoWidth, value < 0);
				if (_bounds.Width != value)
				{
					_bounds.Width = value;
					SetDirty(true, true);
				}
			}
		}

		// gets/sets the height of this element
		public int Height
		{
			get { return _bounds.Height; }
			set
			{
				// A negative value marks the height as automatic.
				SetFlags(ElementFlags.AutoHeight, value < 0);
				if (_bounds.Height != value)
				{
					_bounds.Height = value;
					SetDirty(true, true);
				}
			}
		}

		// gets/sets the location of this element
		public Point Location
		{
			get { return _bounds.Location; }
			// Moving an element does not mark it dirty or repaint it.
			set { _bounds.Location = value; }
		}

		// gets/sets the left coordinate of this element
		public int Left
		{
			get { return _bounds.X; }
			set { _bounds.X = value; }
		}

		// gets/sets the top coordinate of this element
		public int Top
		{
			get { return _bounds.Y; }
			set { _bounds.Y = value; }
		}

		// offsets the element by the given coordinates
		public void Offset(int x, int y)
		{
			_bounds.Offset(x, y);
		}

        /// <summary>
        /// Gets a flag that indicates whether this element's content, or the
        /// contents of any of its children, have changed since the last
        /// time this element was rendered.
        /// </summary>
		public bool IsDirty
		{
			get { return GetFlags(ElementFlags.Dirty); }
		}

        /// <summary>
        /// Changes the flag that indicates whether this element's content and all of this
        /// element's ancestors' content are considered outdated.
        /// </summary>
        /// <param name="dirty">
        /// Whether to flag this element and all of its ancestors as outdated.
        /// </param>
        /// <param name="layoutOnly">
        /// Whether to avoid setting the dirty flag for content nodes, only layout nodes.
        /// </param>
		public void SetDirty(bool dirty, bool layoutOnly)
		{   
            // we use the Dirty flag to store wether this element needs to be updated or not
			SetFlags(ElementFlags.Dirty, dirty);

			// cache change in parent
			var parentChanged = (Parent == null || !Parent.IsDirty);

			// if becoming dirty, mark all ancestors
			if (dirty)
			{
				// mark ancestors as dirty
				for (var e = Parent; e != null; e = e.Parent)
				{
					// Every ancestor is flagged so that rendering from the root finds the change.
					e.SetFlags(ElementFlags.Dirty, true);
				}

				// mark children as dirty (recursive)
				SetChildrenDirty(layoutOnly);
			}

			// invalidate hosting control
			if (parentChanged)
			{
				// parentChanged was taken before the ancestors were flagged. Only the first change
				// under a clean parent invalidates the host, and clearing the flag never does.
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

		/// <summary>
		/// Convenience method that sets the element's dirty flag to true.
		/// </summary>
		public void SetDirty()
		{
			// Skips the ancestor and child walk when the element is already dirty.
			if (!GetFlags(ElementFlags.Dirty))
			{
				SetDirty(true);
			}
		}

        /// <summary>
        /// Gets the descent to the bottom of the element's line.
        /// </summary>
		public virtual int LineDescent
		{
			get
			{
				var st = RenderStyle;
				var padding = st.Padding;
				// Adds bottom padding, bottom border, bottom margin and the font descent.
				return padding.Bottom + st.Border.Bottom + st.Margins.Bottom + Style.GetFontDescent(this);
			}
		}

        /// <summary>
        /// Determines whether the element requires a line break.
        /// </summary>
		public virtual LineBreak ForceLineBreak
		{
			get { return LineBreak.None; }
		}

        /// <summary>
        /// Gets the element's children.
        /// </summary>
		public virtual ElementList Children
		{
			get { return null; }
			// The base element has no children. Subclasses that hold children override this
			// setter.
			set { throw new NotSupportedException("Base element cannot have children."); }
		}

        /// <summary>
        /// Gets a value indicating whether this element has children.
        /// </summary>
		public bool HasChildren
		{
			get { return Children != null && Children.Count > 0; }
		}

        /// <summary>
        /// Gets a clone of this element.
        /// Cloning simply creates an exact copy distinct from the original and not attached to the host
        /// control. This is useful for serializing trees or managing undo states.
        /// </summary>
        /// <returns></returns>
		public virtual Element Clone()
		{
			// memberwise copy this element and detach it from its parent
			Element clone = (Element)this.MemberwiseClone();
			// MemberwiseClone copies the parent reference, so the clone is detached here.
			clone._parent = null;

			// clone children (if there are any)
			if (Children != null)
			{
				// The clone gets its own list, owned by the clone, so the original's children are
				// never shared. This relies on a subclass overriding the Children setter.
				clone.Children = new ElementList(clone);
				foreach (Element e in Children)
				{
					clone.Children.Add(e == null ? null : e.Clone());
				}
			}

			// clear the dirty flag and return it
			clone.SetDirty(false);
			return clone;
		}

        /// <summary>
        /// Lays out this element and any sub-elements.
        /// </summary>
        /// <param name="g">Target graphics object.</param>
        public virtual void Layout(Graphics g)
		{
			// The base layout only clears the dirty flag.
			SetDirty(false);
		}

        /// <summary>
        /// Lays out this element and any sub-elements.
        /// </summary>
		public virtual void Layout()
		{
			// Needs a host control. With no ISite root, HostControl is null.
			using (var g = HostControl.CreateGraphics())
			{
				Layout(g);
			}
		}

        /// <summary>
        /// Renders the content for this element.
        /// </summary>
        /// <param name="g">Graphics object to use for rendering.</param>
        /// <param name="r">Element bounds.</param>
        public virtual void Render(Graphics g, Rectangle r)
        {
            if (IsDirty)
            {
                // Layout runs before the size and visibility checks, so a dirty element is laid
                // out even when nothing is drawn.
                Layout(g);
            }
            if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
            {
                return;
            }
            RenderContent(g, r);
            if (HasChildren)
            {
                RenderChildren(g, r);
            }
        }

        /// <summary>
        /// Renders the children for this element.
        /// </summary>
        /// <param name="g">Graphics object to use for rendering.</param>
        /// <param name="r">Element bounds.</param>
		public virtual void RenderChildren(Graphics g, Rectangle r)
		{
            if (HasChildren)
            {
                // The clip is saved so that clipping to this element's content does not reach its
                // siblings.
                var clip = g.Clip;
                if (RenderStyle.Clip)
                {
                    g.IntersectClip(RenderStyle.Deflate(r));
                }
                for (var i = 0; i < Children.Count; i++)
                {
                    var e = Children[i];
                    if (e.Visible)
                    {
                        var rc = e.Bounds;
                        // Child bounds are relative to the parent, so they are moved into the same
                        // space as r.
                        rc.Offset(r.Location);
                        if (g.IsVisible(rc))
                        {
                            e.Render(g, rc);
                        }
                    }
                }
                g.Clip = clip;
            }
        }

        /// <summary>
        /// Renders the content for this element.
        /// </summary>
        /// <param name="g">Graphics object to use for rendering.</param>
        /// <param name="r">Element bounds.</param>
		public virtual void RenderContent(Graphics g, Rectangle r)
		{
			RenderStyle.Render(g, this, null, r);
		}

        /// <summary>
        /// Gets the visible element at the given location.
        /// </summary>
        /// <param name="pt">Point, in parent's coordinates.</param>
        /// <returns>An element that contains the point, or null if there is no element.</returns>
        public virtual Element HitTest(Point pt)
        {
            // hit test has to run through sub-objects first,
            // to honor z-order.
            if (Visible && Bounds.Contains(pt))
            {
                // ok, we're visible and contain the point, look at sub-elements
                if (HasChildren)
                {
                    // hit test sub-elements
                    var r = Bounds;
                    // Children use this element's local coordinates. They are tested last to first
                    // so the topmost, last-drawn child wins.
                    pt.Offset(-r.X, -Bounds.Y);
                    for (var i = Children.Count - 1; i >= 0; i--)
                    {
                        var e = Children[i];
                        if (e != null)
                        {
                            var rv = e.HitTest(pt);
                            if (rv != null)
                            {
                                return rv;
                            }
                        }
                    }
                    var rc = Bounds;
                    // Restores pt to parent coordinates for this element's own test.
                    pt.Offset(rc.X, Bounds.Y);
                }

                // hit test ourselves
                if (HitTestable)
                {
                    // check actual bounds
                    var r = RenderStyle.Margins.Deflate(Bounds);
                    // Margins are not part of the hit area.
                    if (r.Contains(pt))
                    {
                        // hit test border rect if there are rounded corners
                        if (RenderStyle.Corners != Corners.Empty)
                        {
                            // With rounded corners, a point inside the rectangle but outside the
                            // corner curve misses.
                            using (GraphicsPath path = RenderStyle.GetElementPath(r))
                            {
                                if (!path.IsVisible(pt))
                                {
                                    return null;
                                }
                            }
                        }

                        // fits, return this
                        return this;
                    }
                }
            }

            // no luck
            return null;
        }

        /// <summary>
        /// Gets a parent of the given type.
        /// </summary>
        /// <param name="type">Type of parent to look for.</param>
        /// <returns>The closest element that is an instance of the given type, or null if there are no such elements.</returns>
		public Element GetParentOfType(Type type)
		{
			for (var e = Parent; e != null; e = e.Parent)
			{
				// IsAssignableFrom matches subclasses and interfaces. The search starts at the
				// parent, never at this element.
				if (type.IsAssignableFrom(e.GetType()))
				{
					return e;
				}
			}
			return null;
		}

        /// <summary>
        /// Gets the scroll origin of the nearest scrollable parent Container.
        /// </summary>
        /// <returns></returns>
		public virtual Point GetScrollOrigin()
		{
			return Point.Empty;
		}


        /// <summary>
        /// Determines whether this element is a child of the given element.
        /// </summary>
        /// <param name="parent">The element to test as a parent.</param>
        /// <returns>Whether this element is a child of the given element.</returns>
        public bool IsChildOf(Element parent)
		{
			// Includes this element, so IsChildOf(this) is true.
			for (var e = this; e != null; e = e.Parent)
			{
				if (e == parent)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Gets an element's host control.
		/// </summary>
		public Control HostControl
		{
			get
			{
				var site = Root as ISite;
				return site == null ? null : site.Component as Control;
			}
		}
        
        /// <summary>
        /// Causes the element to be re-rendered.
        /// This method is built-in and does not need to be overridden.
        /// </summary>
        /// <param name="update">Whether to update immediately or wait for pending messages.</param>
		public void Invalidate(bool update)
		{
			var ctl = HostControl;
			if (ctl != null)
			{
				// Invalidates the whole host control, not just this element's area.
				ctl.Invalidate();
				if (update)
				{
					ctl.Update();
				}
			}
		}
        /// <summary>
        /// Causes the element to be re-rendered.
        /// This method is built-in and does not need to be overridden.
        /// </summary>
		public void Invalidate()
		{
			Invalidate(false);
		}
        /// <summary>
        /// Gets raised when the mouse enters the element.
        /// </summary>
        /// <param name="e">EventArgs containing event data.</param>
		public virtual void OnMouseEnter(EventArgs e)
		{
			if (Form.ActiveForm != null)
			{
				// An element only becomes hot while one of the application's forms is active.
				IsHot = true;
			}
		}
        /// <summary>
        /// Gets raised when the mouse leaves the element.
        /// </summary>
        /// <param name="e">EventArgs containing event data.</param>
		public virtual void OnMouseLeave(EventArgs e)
		{
			IsHot = false;
		}
		public virtual void OnMouseEnterHover(EventArgs e)
		{
			// The element re-enters the pressed state when the mouse comes back with the left
			// button still held.
			if (IsHot && (Control.MouseButtons & MouseButtons.Left) != 0)
			{
				IsPressed = true;
			}
		}
		public virtual void OnMouseLeaveHover(EventArgs e)
		{
			IsPressed = false;
		}
        /// <summary>
        /// Gets raised when the mouse button is pressed.
        /// </summary>
        /// <param name="e">MouseEventArgs containing event data.</param>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				IsPressed = true;
			}
		}

        /// <summary>
        /// Called when the mouse wheel was rotated while over the element.
        /// </summary>
        /// <param name="e">MouseEventArgs containing event data.</param>
        public virtual bool OnMouseWheel(MouseEventArgs e)
		{
            return false;
		}

        /// <summary>
        /// Gets raised when the mouse button is released.
        /// </summary>
        /// <param name="e">MouseEventArgs containing event data.</param>
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
			{
				IsPressed = false;
			}
		}

        /// <summary>
        /// Gets raised when the mouse pointer is moved over the element.
        /// </summary>
        /// <param name="e">MouseEventArgs containing event data.</param>
		public virtual void OnMouseMove(MouseEventArgs e)
		{
		}

        /// <summary>
        /// Gets raised when the mouse button is pressed and released.
        /// </summary>
        /// <param name="e">EventArgs containing event data.</param>
        public virtual void OnClick(EventArgs e)
		{
		}

        /// <summary>
        /// Gets raised when the mouse button is pressed, released, pressed and released.
        /// </summary>
        /// <param name="e">EventArgs containing event data.</param>
		public virtual void OnDoubleClick(EventArgs e)
		{
		}

		/// <summary>
		/// Gets raised when an element gets the mouse focus.
		/// </summary>
		/// <param name="e">EventArgs containing event data.</param>
		public virtual void OnGotFocus(EventArgs e)
		{
			// Focus reuses the hot state for its visual feedback.
			IsHot = true;
		}

		/// <summary>
		/// Gets raised when an element loses the mouse focus.
		/// </summary>
		/// <param name="e">EventArgs containing event data.</param>
		public virtual void OnLostFocus(EventArgs e)
		{
			// The chained assignment clears both pressed and hot.
			IsHot = IsPressed = false;
		}

        /// <summary>
        /// Occurs when the element is being validated.
        /// </summary>
        /// <param name="e">CancelEventArgs containing event data.</param>
        public virtual void OnValidating(CancelEventArgs e)
		{
		}

        /// <summary>
        /// Occurs when the element has finished validating.
        /// </summary>
        /// <param name="e">EventArgs containing event data.</param>
		public virtual void OnValidated(EventArgs e)
		{
		}

        #region ** keyboard
        /// <summary>
        /// Called by frameworks to determine whether character should process by OnKeyDown,OnKeyUp, OnKeyPress method;
        /// Returns false by default.
        /// </summary>
        /// <param name="keyData">Specifies key to evaluate;</param>
        /// <returns>Boolean value</returns>
        public virtual bool IsInputKey(Keys keyData)
        {
            return false;
        }

        /// <summary>
        /// Called when a element is focused and a key is pressed.
        /// </summary>
        /// <param name="e">KeyEventArgs containing event data</param>
        public virtual void OnKeyDown(KeyEventArgs e)
		{
		}

        /// <summary>
        /// Called when a element is focused and a key is released.
        /// </summary>
        /// <param name="e">KeyEventArgs containing event data</param>
        public virtual void OnKeyUp(KeyEventArgs e)
		{
		}

        /// <summary>
        /// Called when a element is focused and receives a key press event.
        /// </summary>
        /// <param name="e">KeyPressEventArgs containing event data</param>
        public virtual void OnKeyPress(KeyPressEventArgs e)
		{
		}
		#endregion

        /// <summary>
        /// Occurs when any of the element's internal state is changed (hot, visible, enabled, etc).
        /// </summary>
        /// <param name="oldFlags">Previous element flags.</param>
		protected virtual void OnStateChanged(ElementFlags oldFlags)
		{
		}

		/// <summary>
		/// Flags dirty children.
		/// </summary>
		/// <param name="layoutOnly">Whether to avoid setting the dirty flag for content nodes, only layout nodes.</param>
		private void SetChildrenDirty(bool layoutOnly)
		{
			if (HasChildren)
			{
				foreach (var e in Children)
				{
					// Subtrees already dirty are skipped. With layoutOnly, a ContentElement and
					// everything below it are left alone.
					if (e != null && !e.IsDirty)
					{
						if (!layoutOnly || !(e is ContentElement))
						{
							e.SetFlags(ElementFlags.Dirty, true);
							e.SetChildrenDirty(layoutOnly);
						}
					}
				}
			}
		}

		#endregion

		#region ** implementation

		// sub-elements use this to verify they are not shared with other elements
		internal void SetParent(Element parent)
		{
			// Moving an element to a new parent needs a SetParent(null) first. Passing the same
			// parent again is allowed.
			if (_parent != null && parent != null && _parent != parent)
			{
				throw new ArgumentException("Element is already a child of another Element.");
			}
			_parent = parent;
			if (parent != null)
			{
				SetDirty();
			}
		}
        /// <summary>
        /// gets individual flags.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <returns>flags</returns>
		internal bool GetFlags(ElementFlags flags)
		{
			// True only if every bit in flags is set.
			return ((_flags & flags) == flags);
		}

        /// <summary>
        /// Sets individual flags.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">value.</param>
        /// <returns>flags</returns>
        internal bool SetFlags(ElementFlags flags, bool value)
		{
			// Notifies OnStateChanged by default.
			return SetFlags(flags, value, true);
		}

        /// <summary>
        /// Sets individual flags with notifying.
        /// </summary>
        /// <param name="flags">Flags.</param>
        /// <param name="value">value.</param>
        /// <param name="notify">Notify changed.</param>
        /// <returns>changed Flags</returns>
		internal bool SetFlags(ElementFlags flags, bool value, bool notify)
		{
			// check if value changed
			var oldFlags = _flags;

			// set/reset the flags
            if (value)
            {
                _flags |= flags;
            }
            else
            {
                _flags &= ~flags;
            }

			// notify if changed
			if (_flags != oldFlags)
			{
				// Returns true only when the stored flags changed. OnStateChanged gets the old
				// value.
				if (notify)
				{
					OnStateChanged(oldFlags);
				}
				return true;
			}
			return false;
		}

		// gets whether bounds was set to Auto or fixed
		internal bool AutoSize               // both
		{
			get { return AutoWidth || AutoHeight; }
		}
		internal bool AutoWidth              // width only
		{
			get { return GetFlags(ElementFlags.AutoWidth); }
		}
		internal bool AutoHeight             // height only
		{
			get { return GetFlags(ElementFlags.AutoHeight); }
		}

		// changes the size of the bounds, preserving
		// the fixed/auto state of the Bounds sizes
		internal void SetWidth(int width)
		{
			// Applies only when the width is automatic. Negative values are ignored, and the Auto
			// flag is kept.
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
		internal void SetSize(Size sz)
		{
			SetWidth(sz.Width);
			SetHeight(sz.Height);
		}

        /// <summary>
        /// Sets the element's bounds and restore positioning/sizing settings.
        /// </summary>
        /// <param name="g">Graphics.</param>
        /// <param name="r">bound.</param>
		internal void SetBounds(Graphics g, Rectangle r)
		{
			// The Auto flags are saved because the Width and Height setters below overwrite them
			// based on the sign of the value.
			bool aw = AutoWidth;
			bool ah = AutoHeight;

			// set bounds
			Left = r.X;
			Top = r.Y;
			Width = r.Width;
			Height = r.Height;

			// layout (resizes bounds for Auto width/height)
			Layout(g);

			// restore positioning settings
            SetFlags(ElementFlags.AutoHeight, ah);
            // Puts back the Auto flags that Layout and the setters may have changed.
            SetFlags(ElementFlags.AutoWidth, aw);

			// done
			SetDirty(false);
		}
		#endregion

		#region ** static

        /// <summary>
        /// Returns an Image that represents the specified resource.
        /// </summary>
        /// <param name="name">name.</param>
        /// <returns>image</returns>
		public static Image GetImageResource(string name)
		{
			return ResourceLoader.GetImage(name);
		}

        /// <summary>
        /// Returns an Image that represents the specified resource.
        /// </summary>
        /// <param name="name">name.</param>
        /// <returns>image</returns>
		public static Bitmap GetBitmapResource(string name)
		{
			// The cast throws if the resource is an Image but not a Bitmap.
			return (Bitmap)ResourceLoader.GetImage(name);
		}

        /// <summary>
        /// Finds an element that should respond to mnemonic (shortcut menu.)
        /// </summary>
        /// <param name="e">parent element.</param>
        /// <param name="charCode">char Code.</param>
        /// <returns></returns>
		public static IMnemonicElement FindMnemonic(Element e, char charCode)
		{
			// skip invisible/disabled objects
			if (!e.IsVisible || !e.IsEnabled)
			{
				return null;
			}

			// check this element
			var ct = e as ContentElement;
			// Only text that shows its hotkey prefix can match a mnemonic. The match is returned
			// as the nearest IMnemonicElement ancestor.
			if (ct != null && ct.RenderStyle.HotkeyPrefix == System.Drawing.Text.HotkeyPrefix.Show)
			{
				var text = ct.GetValue() as string;
				if (text != null && Control.IsMnemonic(charCode, text))
				{
					var mne = ct.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;
					if (mne != null)
					{
						return mne;
					}
				}
			}

			// check children
			if (e.HasChildren)
			{
				foreach (var child in e.Children)
				{
					var rv = FindMnemonic(child, charCode);
					if (rv != null)
					{
						return rv;
					}
				}
			}

			// no match
			return null;
		}

		/// <summary>
		/// Converts a Point to child coordinates
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public Point PointToClient(Point p)
		{
			// convert to host's client coordinates
			p = HostControl.PointToClient(p);

			// convert to this element's one
			var r = GetBounds(null);
			// Moves from host client coordinates into this element's own coordinates.
			p.Offset(-r.X, -r.Y);

			// done
			return p;
		}
		/// <summary>
		/// Converts a Point to host control's coordinates
		/// </summary>
		/// <param name="p"></param>
		/// <returns></returns>
		public Point PointToScreen(Point p)
		{
			// convert from this element's coordinates
			p = HostControl.PointToScreen(p);
			p.Offset(GetBounds(null).Location);

			// done
			return p;
		}
		#endregion

		#region ** flags
		/// <summary>
		/// Backed by a short. Thirteen bits are used, so three are free before the sign bit.
		/// </summary>
		[Flags]
		public enum ElementFlags : short
		{
			Dirty       = 0x0001,
			Visible     = 0x0002,
			AutoWidth   = 0x0004,
			AutoHeight  = 0x0008,
			Enabled     = 0x0010,
			HitTestable = 0x0020,
			Focusable   = 0x0040,
			ShowFocus   = 0x0080,
			TabStop     = 0x0100,
			Hot         = 0x0200,
			Pressed     = 0x0400,
			Isolated    = 0x0800,
            Horizontal  = 0x1000,
		}

		/// <summary>
		/// The members take the implicit values None=0, Before=1, After=2.
		/// </summary>
		[Flags]
        /// <summary>
        /// Specifies whether line break occurs on the element.
        /// </summary>
		public enum LineBreak
		{
            /// <summary>
            /// Line break does not occur.
            /// </summary>
			None,
            /// <summary>
            /// Line break occurs before an element.
            /// </summary>
			Before,
            /// <summary>
            /// Line break occurs after an element.
            /// </summary>
			After,
		}
		#endregion
	}
}
