using System;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Touch;
using C1.Win.Util;
using C1.Win.Accessibility;

namespace C1.Framework
{
	/// <summary>
	/// Represents a UI element.
	/// </summary>
	[TypeConverterAttribute(typeof(ExpandableObjectConverter))]
	public class Element : ISupportUia
	{
		#region Fields
		[Flags]
		public enum ElementFlags
		{
			Dirty = 0x01,
			Visible = 0x02,
			AutoWidth = 0x04,
			AutoHeight = 0x08,
			Enabled = 0x10,
			HitTestable = 0x20,
			Focusable = 0x40,
			ShowFocus = 0x80,
			TabStop = 0x0100,
			Hot = 0x0200,
			Pressed = 0x0400,
			Isolated = 0x0800,
			Horizontal = 0x1000,
			RightToLeft = 0x2000,
			InheritedRtl = 0x4000,
			Validated = 0x8000,
		}
		[Flags]
		public enum LineBreak
		{
			None = 0x00,
			Before = 0x01,
			After = 0x02,
		}

		private static readonly ImageAttributes disabledImageAttributes;

		[CLSCompliant(false)]
		protected Element _parent;
		[CLSCompliant(false)]
		protected Rectangle _bounds;
		[CLSCompliant(false)]
		protected Style _style;
		[CLSCompliant(false)]
		protected ElementFlags _flags;

		private int tabIndex = 0;
		private ZoomMode clipDecoration;

		private int deviceDPI = 96;

		[DllImport("user32.dll", ExactSpelling = true)]
		internal static extern int GetWindowThreadProcessId(IntPtr handle, ref int processId);
		[DllImport("user32.dll", ExactSpelling = true)]
		internal static extern IntPtr GetForegroundWindow();
		#endregion

		#region Constructors
		static Element()
		{
			// Each of R, G and B becomes the same weighted sum of the source channels, which gives
			// a gray image. Alpha is scaled by 0.6. For example, opaque pure red becomes gray
			// 0.299 with alpha 0.6. All disabled-image drawing in this class shares this one
			// instance.
			float[][] matrix = new float[][]{
			new float[] {0.299f, 0.299f, 0.299f, 0, 0},
			new float[] {0.587f, 0.587f, 0.587f, 0, 0},
			new float[] {0.114f, 0.114f, 0.114f, 0, 0},
			new float[] {0, 0, 0, 0.6f, 0},
			new float[] {0, 0, 0, 0, 1}};
			ColorMatrix cm = new ColorMatrix(matrix);
			disabledImageAttributes = new ImageAttributes();
			// No color key is used, so only the matrix affects the disabled look.
			disabledImageAttributes.ClearColorKey();
			disabledImageAttributes.SetColorMatrix(cm);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element"/> class.
		/// </summary>
		/// <param name="style">The style.</param>
		public Element(Style style)
		{
			Style = style;
			SetFlags(ElementFlags.Visible | ElementFlags.AutoWidth | ElementFlags.AutoHeight | ElementFlags.Enabled | ElementFlags.ShowFocus | ElementFlags.TabStop | ElementFlags.InheritedRtl | ElementFlags.Validated, true);
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="Element"/> class.
		/// </summary>
		public Element() : this(null)
		{}
		#endregion
		#region Public Methods
		#region Hierarchy & Bounds
		/// <summary>
		/// Gets the parent element.
		/// </summary>
		/// <value>The parent element.</value>
		public Element Parent
		{
			get { return _parent; }
		}
		/// <summary>
		/// Gets the root element.
		/// </summary>
		/// <value>The root element.</value>
		public Element Root
		{
			get 
			{
				Element e = this;
				while (e.Parent != null)
					e = e.Parent;
				return e;
			}
		}
		/// <summary>
		/// Gets or sets the style.
		/// </summary>
		/// <value>The style.</value>
		public Style Style
		{
			get { return _style; }
			set 
			{
				if (value != _style)
				{
					// The old render style is checked before replacing the style. A shadow is
					// painted outside the bounds, so the area it covered has to be invalidated
					// while the old shadow style is still the active one.
					Style s = GetRenderStyle();
					if (s != null && s.Shadow)
					{
						Invalidate();
					}
					_style = value;
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets the style to use when rendering the element. This combines values from the internal style,
		/// and values inherited from ancestor styles.
		/// </summary>
		/// <value>The style to render.</value>
		public virtual Style RenderStyle
		{
			get 
			{
				Style renderStyle = GetRenderStyle();
				if (renderStyle == null)
					renderStyle = Style.DefaultStyle;

				// This writes the element's flow direction into the style object it returns. When
				// no style is set, that object is the shared DefaultStyle, so the value is visible
				// to every caller that reads the default.
				renderStyle.RightToLeft = GetFlags(ElementFlags.RightToLeft);
				return renderStyle; 
			}
		}
		/// <summary>
		/// Gets the corresponding style to current Element state.
		/// </summary>
		/// <returns>Style</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public Style GetRenderStyle()
		{
			// State-specific styles apply only to styles that have no Owner. Owned styles get
			// their state through DynamicStyle instead. The priority is Disabled, then
			// Hot+Pressed, then Pressed, then Hot, then the base style.
			if (_style != null && _style.Owner == null)
			{
				if (_style.Disabled != null && !IsEnabled)
				{
					return _style.Disabled;
				}
				if (_style.HotPressed != null && IsHot && IsPressed)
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
			}
			return _style;
		}

		internal void ApplyDynamicStyle(DynamicStyle ds)
		{
			UpdateStyle(ds, this);
		}
		protected virtual bool UpdateStyle(DynamicStyle ds, Element targetElement)
		{
			return _parent != null && _parent.UpdateStyle(ds, targetElement);
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is visible.
		/// </summary>
		public bool Visible
		{
			get { return GetFlags(ElementFlags.Visible); }
			set 
			{ 
				if (SetFlags(ElementFlags.Visible, value))
				{
					// A hidden element cannot stay hovered. Only this element's Hot bit is
					// cleared, not its ancestors'.
					if (Visible == false)
						SetFlags(ElementFlags.Hot, false);
					SetDirty(true, true); 
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the element is visible.
		/// This property takes into consideration the visibility of this element's parents.
		/// </summary>
		public bool IsVisible
		{
			get
			{
				Element e = this;
				while (e != null)
				{
					if (!e.Visible)
						return false;
					e = e.Parent;
				}
				return true;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is enabled.
		/// </summary>
		public bool Enabled
		{
			get { return GetFlags(ElementFlags.Enabled); }
			set 
			{
				if (SetFlags(ElementFlags.Enabled, value))
				{
					if (!Enabled)
					{
						// Disabling clears Hot on the whole subtree, because disabled elements
						// must not render in a hover state.
						ClearHotState(this);
						IView view = HostControl as IView;
						// The view is called only when its root is laid out. While the root is
						// dirty, element bounds may be stale.
						if (view != null && !view.Element.IsDirty)
						{
							view.ResetDisabledElement();
						}
					}
					else if (Control.MouseButtons == 0)
					{
						IView view = HostControl as IView;
						if (view != null && !view.Element.IsDirty)
						{
							view.CheckHover();
						}
					}
					Invalidate();
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the element is enabled.
		/// This property takes into consideration the enabled state of this element's parents.
		/// </summary>
		public virtual bool IsEnabled
		{
			get { return (Enabled && (Parent == null || Parent.IsEnabled)); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is hit testable.
		/// </summary>
		public bool HitTestable
		{
			get { return GetFlags(ElementFlags.HitTestable); }
			set { SetFlags(ElementFlags.HitTestable, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is focusable.
		/// </summary>
		public bool Focusable
		{
			get { return GetFlags(ElementFlags.Focusable); }
			set { SetFlags(ElementFlags.Focusable, value); }
		}
		/// <summary>
		/// Gets or sets a tab index.
		/// </summary>
		public virtual int TabIndex
		{
			// TabIndex is clamped to zero or more both on read and on write.
			get { return (tabIndex < 0 ? 0 : tabIndex); }
			set { if (value < 0) this.tabIndex = 0; else this.tabIndex = value; }
		}
		/// <summary>
		/// Gets a value indicating whether the element can be focused.
		/// This property takes into consideration both the <see cref="Focusable"/> and Visible/Enabled state of
		/// the element and all its parent.
		/// </summary>
		public bool IsFocusable
		{
			get 
			{
				if (Focusable == false)
					return false;
				Element e = this;
				while (e != null)
				{
					if (!e.Enabled || !e.Visible)
						return false;
					e = e.Parent;
				}
				return true;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element uses its parent flow direction.
		/// </summary>
		public bool InheritedRtl
		{
			get { return GetFlags(ElementFlags.InheritedRtl); }
			set
			{
				if (SetFlags(ElementFlags.InheritedRtl, value))
				{
					if (value)
					{
						if (_parent != null)
						{
							// Turning inheritance back on adopts the parent's direction at once.
							// Turning it off keeps the current value.
							SetRightToLeft(_parent.RightToLeft);
						}
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element and all its children have flow direction from right to left.
		/// </summary>
		public bool RightToLeft
		{
			get { return GetFlags(ElementFlags.RightToLeft); }
			set 
			{ 
				// Setting RightToLeft explicitly detaches the element from its parent's direction
				// before the value is applied.
				SetFlags(ElementFlags.InheritedRtl, false);
				SetRightToLeft(value);
			}
		}
		private void SetRightToLeft(bool value)
		{
			// The recursion runs only when the flag actually changes. Children that set their own
			// direction (InheritedRtl false) and their subtrees are not touched.
			if (SetFlags(ElementFlags.RightToLeft, value))
			{
				OnRightToLeftChanged();
				ElementList children = Children;
				if (children != null)
				{
					for (int i = children.Count - 1; i >= 0; i--)
					{
						Element child = children[i];
						if (child != null && child.InheritedRtl)
						{
							child.SetRightToLeft(value);
						}
					}
				}
			}
		}
		protected virtual void OnRightToLeftChanged()
		{
			SetDirty();
		}
		/// <summary>
		/// Gets or sets a value indicating whether this instance shows focus rectangle.
		/// </summary>
		public bool ShowFocusRectangle
		{
			get { return GetFlags(ElementFlags.ShowFocus); }
			set { SetFlags(ElementFlags.ShowFocus, value); }
		}
		/// <summary>
		/// Attempts to give the user's focus to the element.
		/// </summary>
		/// <returns>true if the focus was successfully received.</returns>
		public bool Focus()
		{
			IView view = HostControl as IView;
			if (view == null)
				return false;
			return view.Focus(this);
		}
		/// <summary>
		/// Gets a value indicating whether the element has focus.
		/// </summary>
		/// <remarks>
		/// <para>Having the focus implies that the control is focused and that focus
		/// has been given to this element.</para>
		/// <para>For example, in this situation the host control is focused but another 
		/// element has focus:</para>
		/// 
		/// <code>
		/// control.Focus();
		/// control.Focus(textBox.Element);
		/// </code>
		/// 
		/// <para>In this situation, the control is unfocused but still contains focus:</para>
		/// 
		/// <code>
		/// control.Focus(textBox.Element);
		/// someOtherTextBox.Focus();
		/// </code>
		/// 
		/// </remarks>
		public bool Focused
		{
			get 
			{
				IView view = HostControl as IView;
				if (view == null || !view.Focused)
					return false;
				return (view.FocusedElement == this);
			}
		}
		/// <summary>
		/// Gets a value indicating whether the element or any of its children has focus.
		/// </summary>
		/// <see cref="Focused"/>
		public bool ContainsFocus
		{
			get
			{
				IView view = HostControl as IView;
				if (view != null && view.Focused)
				{
					Element e = view.FocusedElement;
					while (e != null)
					{
						if (e == this)
							return true;
						e = e.Parent;
					}
				}
				return false;
			}
		}
		/// <summary>
		/// Gets a value indicating whether validating event will be raised for this element.
		/// false value prevents raising the validating event for the associated control.
		/// </summary>
        public bool Validated
		{
			get { return GetFlags(ElementFlags.Validated); }
			set { SetFlags(ElementFlags.Validated, value); }
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is hot (i.e. hoevered by the mouse).
		/// </summary>
		public bool IsHot
		{
			get { return GetFlags(ElementFlags.Hot); }
			set 
			{
				// Hot is set on the element and its ancestors up to and including the first
				// Isolated element. An ancestor therefore stays hot while any descendant is
				// hovered. Only elements whose style reacts to Hot are repainted.
				if (value != IsHot)
				{
					Element e = this;
					while (e != null)
					{
						if (e.SetFlags(ElementFlags.Hot, value))
						{
							Style s = e.Style;
							if (s != null)
							{
								if (s.Owner != null || s.Hot != null)
								{
									e.Invalidate();
								}
							}
						}
						// Isolated stops propagation after this element's own flag is updated.
						if (e.GetFlags(ElementFlags.Isolated))
							break;
						e = e.Parent;
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether the element is pressed (i.e. the mouse button is held on it).
		/// </summary>
		public bool IsPressed
		{
			get { return GetFlags(ElementFlags.Pressed); }
			set 
			{ 
				if (SetFlags(ElementFlags.Pressed, value))
				{
					if (Style != null)
					{
						// A pressed change repaints only if the style can look different, either
						// through an owned dynamic style or a Pressed variant.
						if (Style.Owner != null || Style.Pressed != null)
							Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Gets or sets the element bounds.
		/// </summary>
		public virtual Rectangle Bounds
		{
			get { return _bounds; }
			set 
			{ 
				if (value != _bounds)
				{
					Rectangle oldValue = _bounds;
					_bounds = value;
					OnBoundsChanged(oldValue, _bounds);
					SetDirty();
				}
			}
		}
		/// <summary>
		/// Gets or sets the element size.
		/// </summary>
		public Size Size
		{
			get { return _bounds.Size; }
			set
			{
				Width = value.Width;
				Height = value.Height;
			}
		}
        /// <summary>
        /// Gets the element bounds in terms of its ancestor control.
        /// </summary>
		public Rectangle GetBounds(Element ancestor)
		{
            return GetBounds(ancestor, false, false);
		}
        /// <summary>
        /// Gets the element content bounds in terms of its ancestor control.
        /// </summary>
        public Rectangle GetBounds(Element ancestor, bool contentArea, bool clip)
        {
            // The bounds are offset by each ancestor's location until the ancestor is reached, but
            // the ancestor's own offset is not added. Passing null gives coordinates relative to
            // the root's parent space. If the ancestor is not in the chain, the result is
            // Rectangle.Empty.
            Rectangle rc = Bounds;
            if(contentArea)
            {
                rc = RenderStyle.Deflate(rc);
            }
            Element e = this;
            while (e.Parent != null && e.Parent != ancestor)
            {
                e = e.Parent;
                rc.Offset(e.Bounds.Location);
                if (clip)
                {
                    // With clip, the rectangle is reduced to each intermediate ancestor's content
                    // area. The result can be empty even when the element is inside the tree.
                    Rectangle er = e.RenderStyle.Deflate(e.Bounds);
                    rc.Intersect(er);
                }
            }
            if (e.Parent != ancestor)
                return Rectangle.Empty;
            return rc;
        }

		/// <summary>
		/// Gets element content bounds.
		/// </summary>
		public Rectangle ContentBounds
		{
			get
			{
				Rectangle rc = new Rectangle(Point.Empty, _bounds.Size);
				return RenderStyle.Deflate(rc);
			}
		}
		/// <summary>
		/// Gets or sets the element width.
		/// </summary>
		public virtual int Width
		{
			get { return _bounds.Width; }
			set 
			{ 
				// A negative width turns on automatic width. Any other value turns it off. The
				// flag change raises no state notification.
				SetFlags(ElementFlags.AutoWidth, value < 0, false);
				if (_bounds.Width != value)
				{
					Rectangle oldValue = _bounds;
					_bounds.Width = value;
					OnBoundsChanged(oldValue, _bounds);
					// Width and Height changes also dirty the children, for layout only. Setting
					// the whole Bounds marks the subtree fully dirty.
					SetDirty(true, true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the element height.
		/// </summary>
		public virtual int Height
		{
			get { return _bounds.Height; }
			set 
			{
				SetFlags(ElementFlags.AutoHeight, value < 0, false);
				if (_bounds.Height != value)
				{
					Rectangle oldValue = _bounds;
					_bounds.Height = value;
					OnBoundsChanged(oldValue, _bounds);
					SetDirty(true, true);
				}
			}
		}
		/// <summary>
		/// Gets or sets the element location.
		/// </summary>
        public virtual Point Location
        {
            get { return _bounds.Location; }
            set 
            { 
				// Moving an element changes only its position, so it raises BoundsChanged but does
				// not mark layout dirty.
				Rectangle oldValue = _bounds;
                _bounds.Location = value; 
				OnBoundsChanged(oldValue, _bounds); 
            }
        }
        /// <summary>
        /// Gets or sets the element's left edge.
        /// </summary>
        public virtual int Left
        {
            get { return _bounds.X; }
            set 
			{ 
				Rectangle oldValue = _bounds;
				_bounds.X = value; 
				OnBoundsChanged(oldValue, _bounds); 
			}
        }
        /// <summary>
        /// Gets or sets the element's top edge.
        /// </summary>
        public virtual int Top
        {
            get { return _bounds.Y; }
            set
            {
				Rectangle oldValue = _bounds;
				_bounds.Y = value;
				OnBoundsChanged(oldValue, _bounds);
			}
        }

        /// <summary>
        /// Offsets the elment.
        /// </summary>
        public void Offset(int x, int y)
        {
            Rectangle oldValue = _bounds;
            _bounds.Offset(x, y);
            OnBoundsChanged(oldValue, _bounds);
        }
		#endregion

		#region Layout
		/// <summary>
		/// Gets a value indicating whether the element is "dirty" and should be re-layed-out.
		/// </summary>
		public bool IsDirty { get { return GetFlags(ElementFlags.Dirty);  } }
		/// <summary>
		/// Sets the "dirty" state of the element.
		/// </summary>
        /// <param name="dirty"><c>true</c> to set the element dirty, <c>false</c> to clean it.</param>
        /// <param name="layoutOnly">if set to <c>true</c> only affects layout.</param>
        public void SetDirty(bool dirty, bool layoutOnly)
		{
			SetFlags(ElementFlags.Dirty, dirty);
			// This is decided before the flags change. If the parent was already dirty, a repaint
			// is already pending for the subtree, so no second Invalidate is issued.
			bool needInvalidate = Parent == null || !Parent.IsDirty;
			if (dirty)
			{
				// propagate dirty state to parents
				Element e = Parent;
				// Propagation stops at the first invisible ancestor. An element hidden higher up
				// is laid out again when it is shown, because the Visible setter calls SetDirty
				// itself.
				while (e != null && e.Visible)
				{
					e.SetFlags(ElementFlags.Dirty, true);
					e = e.Parent;
				}
				// With layoutOnly, ContentElement children and everything below them keep their
				// clean state. Other children and their descendants are marked dirty without
				// raising invalidation.
				SetDirtyChildren(layoutOnly);
			}
			if (needInvalidate && dirty)
			{
				Invalidate();
			}
		}
        /// <summary>
        /// Sets the "dirty" state of the element.
        /// </summary>
        /// <param name="dirty"><c>true</c> to set the element dirty, <c>false</c> to clean it.</param>
        public void SetDirty(bool dirty)
        {
            SetDirty(dirty, false);
        }
        /// <summary>
        /// Sets the element "dirty", forcing a layout on the next render.
        /// </summary>
        public void SetDirty()
        {
            // This only acts when the element is clean, so repeated calls do not re-walk the
            // ancestors or invalidate again.
            if (GetFlags(ElementFlags.Dirty) == false)
                SetDirty(true);
        }
		/// <summary>
		/// Gets the distance that this row descends below its base line.
		/// </summary>
		public virtual int LineDescent
		{
			get
			{
				Style renderStyle = RenderStyle;
				// The descent sums the bottom padding, border and margins, plus the font descent
				// of the nearest style that defines a font.
				return renderStyle.Padding.Bottom + renderStyle.Border.Bottom + renderStyle.Margins.Bottom + GetFontDescent(this);
			}
		}
		/// <summary>
		/// Gets a value indicating whether line should be broken before and/or after the element.
		/// </summary>
		public virtual LineBreak ForceLineBreak
		{
			get { return LineBreak.None; }
		}
		#endregion
		#region Tree Handling
		/// <summary>
		/// Gets or sets the children elements.
		/// </summary>
		public virtual ElementList Children
		{
			get { return null; }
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
		/// Gets the control that hosts the element.
		/// </summary>
		protected internal virtual Control HostedControl
		{
			get { return null; }
		}
		internal ZoomMode EdgeMode
		{
			get { return clipDecoration; }
			set { clipDecoration = value; }
		}
		/// <summary>
		/// Gets or sets a value indicating whether state and bounds events are suppressed.
		/// </summary>
		protected bool SuppressEvents
		{
			get;
			set;
		}
		#endregion
		#region Cloning
		/// <summary>
		/// Creates a new object that is a copy of the current instance.
		/// </summary>
		/// <returns>A new object that is a copy of this instance. 
		/// Returned object and its child elements will not have a parent. 
		/// Returned object will be dirty.</returns>
		public virtual Element Clone()
		{
			// MemberwiseClone shares the style, event handler delegates and any reference fields
			// with the source element.
			Element e = (Element)this.MemberwiseClone();
			e._parent = null;
			if (Children != null)
			{
				e.Children = new ElementList(e);
				foreach (Element child in Children)
				{
					e.Children.Add(child == null ? null : child.Clone());
				}
			}
			// Cloning copies the flag word, so the Dirty bit is cleared here explicitly. Children
			// are cloned deeply, and each clone's parent is null until it is added to the new
			// list.
			e.SetDirty(false);
			return e;
		}
		#endregion
		#region Layout
		/// <summary>
		/// Determines the bounds of the element and all its children.
		/// </summary>
		/// <remarks>Layout is a virtual method that may be overriden by derived classes.
		/// However, Layout must call the <see cref="SetDirty(bool)"/>(false) method when layout is performed.
		/// </remarks>
		public virtual void Layout(System.Drawing.Graphics g)
		{
			SetDirty(false);
		}
		/// <summary>
		/// Determines the bounds of the element and all its children.
		/// </summary>
		public virtual void Layout()
		{
            // Layout with no arguments requires a host control. A detached element throws here.
            using (Graphics g = HostControl.CreateGraphics())
            {
                Layout(g);
            }
		}
		#endregion
		#region Rendering
		/// <summary>
		/// Renders the element, its content and children.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="r">The rectangle into which the element is rendered. This rectangle is in terms of the current graphics coordinate space.</param>
		public virtual void Render(Graphics g, Rectangle r)
		{
			// Layout runs before the visibility checks, so a dirty element is cleaned even when
			// nothing is painted.
			if (IsDirty)
				Layout(g);
			if (r.Width <= 0 || r.Height <= 0 || !Visible || !g.IsVisible(r))
				return;
			RenderContent(g, r);
			if (HasChildren)
				RenderChildren(g, r);
		}
		/// <summary>
		/// Renders the element's children.
		/// </summary>
		/// <param name="g">The graphics object.</param>
		/// <param name="r">The rectangle into which the element will be rendered (not including its margins).</param>
		public virtual void RenderChildren(Graphics g, Rectangle r)
		{
			if (HasChildren)
			{
				// The clip is saved and restored around child rendering, so a clip from
				// RenderStyle.Clip never leaks to siblings drawn later.
				Region savedClipRegion = g.Clip;
				if (RenderStyle.Clip)
					g.IntersectClip(RenderStyle.Deflate(r));
				for (int i = 0; i < Children.Count; i++)
				{
					Element child = Children[i];
					if (child.Visible)
					{
						Rectangle cr = child.Bounds;
						// Child bounds are relative to the parent's rectangle, not to its content
						// area.
						cr.Offset(r.Location);
						if (g.IsVisible(cr))
							child.Render(g, cr);
					}
				}
				g.Clip = savedClipRegion;
			}
		}
		/// <summary>
		/// Renders the element content (with the specified style) without its children.
        /// </summary>
        /// <remarks>
        /// Style of the element is not used in this method, so in most cases you should avoid calling method <see cref="RenderContent(Graphics,Rectangle)"/>
        /// and you should use the method <see cref="RenderContent(Style,Graphics,object,Rectangle)"/> instead.
        /// </remarks>
		/// <param name="g">The graphics object.</param>
		/// <param name="r">The rectangle into which the element will be rendered.</param>
		public virtual void RenderContent(Graphics g, Rectangle r)
		{
            RenderContent(RenderStyle, g, null, r);
		}
		#endregion
		#region Hit-Testing
        /// <summary>
        /// Hit-Tests the element and return the element at the specified point, or null if none is found.
        /// </summary>
        /// <param name="pt">The point. This point is expressed in terms of the element parent coordinate system.</param>
        /// <returns>The desired element - the topmost element whose bounds contain the specified point. Holes and clip are taken in account.</returns>
        public virtual Element HitTest(Point pt)
        {
            // Hit-testing goes through children in reverse order, so the one painted last, on top,
            // wins. A child can be hit even when this element is not HitTestable, but only inside
            // this element's bounds.
            if (!Visible || !Bounds.Contains(pt))
                return null;

            if (HasChildren)
            {
                // The point is moved into child coordinates and restored before this element's own
                // test.
                pt.Offset(-Bounds.X, -Bounds.Y);
                for (int i = Children.Count - 1; i >= 0; i--)
                {
                    Element child = Children[i];
                    if (child != null)
                    {
                        Element hitElement = child.HitTest(pt);
                        if (hitElement != null)
                            return hitElement;
                    }
                }
                pt.Offset(Bounds.X, Bounds.Y);
            }

            if (!HitTestable)
                return null;

            Style style = RenderStyle;
            // Margins are excluded from this element's own hit area. Rounded corners are then
            // checked against the actual shape.
            Rectangle bounds = style.MarginsRtl.Deflate(Bounds);
            if (!bounds.Contains(pt))
                return null;

            if (!style.Corners.IsEmpty)
            {
                using (GraphicsPath path = CreateBoundsPath(style, bounds))
                {
                    if (!path.IsVisible(pt))
                        return null;
                }
            }

            return this;
        }

		/// <summary>
		/// Gets the first parent of the specified type.
		/// </summary>
		/// <param name="type">The type.</param>
		/// <returns>
		/// The first parent of the specified type.
		/// </returns>
		public Element GetParentOfType(Type type)
		{
			Element p = Parent;
			while (p != null)
			{
				if (type.IsAssignableFrom(p.GetType()))
					return p;
				p = p.Parent;
			}
            return null;
		}
        /// <summary>
        /// Gets the first parent of the specified type.
        /// </summary>
        /// <typeparam name="T">The type.</typeparam>
        /// <returns>The first parent of the specified type.</returns>
        public T GetParent<T>() where T : Element
        {
            return GetParentOfType(typeof(T)) as T;
        }
		/// <summary>
		/// Gets scroll offset of the element's parent.
		/// </summary>
		/// <returns>Point representing scroll offset.</returns>
		public virtual Point GetScrollOrigin()
		{
			return Point.Empty;
		}
        /// <summary>
        /// Determines whether the element is parent of the specified element at any level in the tree.
        /// </summary>
        public bool IsChildOf(Element parent)
        {
            Element e = this;
            while (e != null)
            {
                if (e == parent)
                    return true;
                e = e.Parent;
            }
            return false;
        }
		#endregion
		#region UI Handling
		/// <summary>
		/// Gets the view that hosts the element.
		/// </summary>
		public IView HostView
		{
			get { return HostControl as IView; }
		}
		/// <summary>
		/// Gets the control that hosts the element tree.
		/// </summary>
		public Control HostControl
		{
			get
			{
				// The host is reached only when the root element implements ISite and its
				// component is a Control. Otherwise every host-based feature returns null, false
				// or nothing.
				ISite site = Root as ISite;
				if (site == null)
					return null;
				return site.Component as Control;
			}
		}
		/// <summary>
		/// Invalidates the element.
		/// </summary>
		public void Invalidate(bool update)
		{
			// An IView host invalidates just this element. A plain control is invalidated
			// completely.
			IView host = HostControl as IView;
			if (host != null)
			{
				host.Invalidate(this);
				if (update)
				{
					host.Update();
				}
			}
			else
			{
				Control control = HostControl;
				if (control != null)
				{
					control.Invalidate();
					if (update)
					{
						control.Update();
					}
				}
			}
		}
		/// <summary>
		/// Invalidates the element.
		/// </summary>
		public void Invalidate()
		{
			Invalidate(false);
		}
		#endregion
		#region Events
		public event EventHandler VisibleChanged;
		public event EventHandler EnabledChanged;
		public event EventHandler<C1.Win.Util.BoundsChangedEventArgs> BoundsChanged;
		public event EventHandler GotFocus;
		public event EventHandler LostFocus;
		#endregion

		#region RescaleConstantsForDpi
		protected virtual void RescaleConstantsForDpi(int deviceDpiOld, int deviceDpiNew)
		{
			// Rescaling is done once per DPI value. Children are visited even when their own
			// stored DPI differs, and each one compares against its own field.
			if (this.deviceDPI != deviceDpiNew)
			{
				this.deviceDPI = deviceDpiNew;
				this.SetDirty(true, true);

				if (Children != null)
				{
					foreach (Element item in Children)
					{
						item?.RescaleConstantsForDpi(deviceDpiOld, deviceDpiNew);
					}
				}
			}
		}
		#endregion

		#endregion
		#region Public Methods for Overrides
		#region Mouse

		public virtual void OnMouseEnter(EventArgs e)
		{
			IsHot = true;
		}
		public virtual void OnMouseLeave(EventArgs e)
		{
			IsHot = false;
		}
		/// <exclude/>
		public virtual void OnMouseEnterHover(EventArgs e)
		{
			// Entering while the left button is held restores the pressed look after the pointer
			// left and came back during a press.
			if (IsHot && (Control.MouseButtons & MouseButtons.Left) != 0)
				IsPressed = true;
		}
		/// <exclude/>
		public virtual void OnMouseLeaveHover(EventArgs e)
		{
			IsPressed = false;
		}
		/// <exclude/>
		public virtual void OnMouseDown(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				IsPressed = true;
		}
		public virtual bool OnMouseWheel(MouseEventArgs e)
		{
			return false;
		}
		public virtual void OnMouseUp(MouseEventArgs e)
		{
			if (e.Button == MouseButtons.Left)
				IsPressed = false;
		}
		/// <exclude/>
		public virtual void OnMouseLostCapture(MouseEventArgs e)
        {
			IsPressed = false;
        }
        /// <exclude/>
        public virtual void OnMouseMove(MouseEventArgs e)
		{
		}
        public virtual void OnClick(EventArgs e)
        {
        }
        public virtual void OnDoubleClick(EventArgs e)
        {
        }
		#endregion
		#region Focus
		public virtual void OnGotFocus(EventArgs e)
		{
			IsHot = true;
			if (!SuppressEvents)
				RaiseGotFocus(e);
		}
		/// <exclude/>
		protected void RaiseGotFocus(EventArgs e)
		{
			if (GotFocus != null)
				GotFocus(this, e);
		}
		public virtual void OnLostFocus(EventArgs e)
		{
			// Losing focus clears both Hot and Pressed. Getting focus sets Hot, so a focused
			// element can render as hovered.
			IsHot = IsPressed = false;
			if (!SuppressEvents)
				RaiseLostFocus(e);
		}
		/// <exclude/>
		protected void RaiseLostFocus(EventArgs e)
		{
			if (LostFocus != null)
				LostFocus(this, e);
		}
		#endregion
		#region Validation
		/// <summary>
		/// Adds support for validating event of the element
		/// </summary>
		public virtual void OnValidating(CancelEventArgs e)
		{}
		/// <summary>
		/// Adds support for validated event of the element
		/// </summary>
		public virtual void OnValidated(EventArgs e)
		{}
		#endregion
		#region Keys
		/// <summary>
		/// Does the ownerelement wish to be in charge of the keyData.
		/// </summary>
		/// <param name="keyData"></param>
		/// <returns>true means that element selected the key for own use and that key should not be preprocessed by FxView.</returns>
		public virtual bool IsInputKey(Keys keyData) 
		{return false;}
		/// <exclude/>
		public virtual void OnKeyDown(KeyEventArgs e)
		{
		}
		/// <exclude/>
		public virtual void OnKeyUp(KeyEventArgs e)
		{
		}
		/// <exclude/>
		public virtual void OnKeyPress(KeyPressEventArgs e)
		{
		}
		#endregion
		#endregion
		#region Internal Methods
		protected virtual void OnStateChanged(ElementFlags oldFlags)
		{
			if (!SuppressEvents)
			{
                // The new values are compared inherited, through IsVisible and IsEnabled, while
                // the old values are this element's own flags. A parent's state can therefore
                // raise an event here even when this element's flag did not change.
                if (IsVisible != ((oldFlags & ElementFlags.Visible) == ElementFlags.Visible))
				    if (VisibleChanged != null)
					    VisibleChanged(this, EventArgs.Empty);
				if (IsEnabled != ((oldFlags & ElementFlags.Enabled) == ElementFlags.Enabled))
					if (EnabledChanged != null)
						EnabledChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Called when element is removed from parent.
		/// Make any like aborting the timers, closing the editors etc.
		/// </summary>
		protected virtual void FinalizeUI()
		{}
		/// <summary>
		/// Raises the <see cref="Bounds"/> changed event.
		/// </summary>
        /// <param name="oldValue">The old bounds value.</param>
        /// <param name="newValue">The new bounds value.</param>
		protected virtual void OnBoundsChanged(Rectangle oldValue, Rectangle newValue)
		{
			if (SuppressEvents)
				return;
            // BoundsChanged carries both rectangles. SuppressEvents silences it along with the
            // state events.
            BoundsChanged?.Invoke(this, new C1.Win.Util.BoundsChangedEventArgs(oldValue, newValue));
        }
		#endregion
		#region Static methods
		#region Rendering
		#region Measuring
		/// <summary>
		/// Measures the specified value with the element's current style,
		/// using the specified graphics.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="value">The value to measure.</param>
		/// <returns></returns>
		public Size Measure(Graphics g, object value)
		{
			return Measure(Style, g, value, -1);
		}
		/// <summary>
		/// Measures the specified value with the specified style,
		/// using the specified graphics.
		/// </summary>
		/// <param name="s">The style.</param>
		/// <param name="g">The graphics.</param>
		/// <param name="value">The value to measure.</param>
		/// <returns></returns>
		public Size Measure(Style s, Graphics g, object value)
		{
			return Measure(s, g, value, -1);
		}
		/// <summary>
		/// Measures the specified value with the element's current style,
		/// using the specified graphics.
		/// </summary>
		/// <param name="g">The graphics.</param>
		/// <param name="value">The value to measure.</param>
		/// <param name="width">The width constraint.</param>
		/// <returns></returns>
		public Size Measure(Graphics g, object value, int width)
		{
			return Measure(Style, g, value, width);
		}
		/// <summary>
		/// Measures the specified value with the specified style,
		/// using the specified graphics.
		/// </summary>
		/// <param name="s">The style.</param>
		/// <param name="g">The graphics.</param>
		/// <param name="value">The value to measure.</param>
		/// <param name="width">The width constraint.</param>
		/// <returns></returns>
		public Size Measure(Style s, Graphics g, object value, int width)
		{
			Image img = value as Image;
			if (img != null)
				return img.Size;
			Size size;
			// Raw bytes are decoded only to read the size. The temporary image is disposed at
			// once. Bytes that do not decode fall through and are measured as formatted text.
			byte[] bytes = value as byte[];
			if (bytes != null)
			{
				img = LoadImage(bytes);
				if (img != null)
				{
					size = img.Size;
					img.Dispose();
					return size;
				}
			}
			Font font = GetFont(this);
			string s2 = s != null ? s.FormatValue(value) : value.ToString();
			bool zeroSize = false;
			// Empty text is measured as "0" so the result keeps a real line height. The width is
			// then forced to 0. The width constraint is also dropped, because it is meaningless
			// for a placeholder.
			if (s2 == null || s2.Length == 0)
			{
				s2 = "0";
				zeroSize = true;
				width = -1;
			}
			// A negative width means unconstrained. int.MaxValue stands in for "no wrapping".
			if (width < 0)
				width = int.MaxValue;
			if (s != null && s.TextDirection != TextDirection.Normal)
			{
				StringFormat sf = s.SFormatFlags;
				// Trailing spaces are included only while measuring. The flag is removed again
				// before the StringFormat is disposed.
				sf.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;
				SizeF sizeF = g.MeasureString(s2, font, width, sf);
				sf.FormatFlags &= ~StringFormatFlags.MeasureTrailingSpaces;
				sf.Dispose();
				size = Size.Ceiling(sizeF);
			}
            else
            {
                TextFormatFlags flags = (s != null) ? s.TFormatFlags : TextFormatFlags.Default;
                size = TextRenderer.MeasureText(g, s2, font, new Size(width, 0), flags);
                // On a remote session before Windows 8, the width measured with the Graphics can
                // differ from the width measured without it. The two are blended 2:1. For example,
                // 90 and 96 give (180+96)/3 = 92. Height keeps the Graphics-based value.
                if (!TouchProcessor.IsWindows8 && SystemInformation.TerminalServerSession)
                {
                    Size prev = TextRenderer.MeasureText(s2, font, new Size(width, 0), flags);
                    if (prev != size)
                    {
                        size = new Size((2 * size.Width + prev.Width) / 3, size.Height);
                    }
                }
            }
          	if (zeroSize)
				size.Width = 0;
			return size;
		}
		#endregion
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Font GetFont(Element e)
		{
			return GetFontStyle(e).Font;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Style GetFontStyle(Element e)
		{
			while (e != null)
			{
				// The first style up the tree that defines a font is used. The fallback is
				// DefaultStyle.
				Style s = e.GetRenderStyle();
				if (s != null && s.Font != null)
					return s;
				e = e.Parent;
			}
			return Style.DefaultStyle;
		}
		internal static int GetFontDescent(Element e)
		{
			while (e != null)
			{
				Style s = e.GetRenderStyle();
				if (s != null && s.Font != null)
					return s.FontDescent;
				e = e.Parent;
			}
			return Style.DefaultStyle.FontDescent;
		}
		static Color NotEmptyColor(Color c)
		{
			// An empty dynamic fore color is drawn in magenta, so an unset color stands out
			// instead of vanishing.
			if (c.IsEmpty) c = Color.Magenta;
			return c;
		}
		/// <exclude/>
		internal static bool GetForeBrush(Element element, out Brush brush)
		{
			Element e = element;
			while (e != null)
			{
				Style s = e.GetRenderStyle();
				// Owned styles always produce a new brush, and the return value true tells the
				// caller to dispose it. Other brushes belong to the style and must not be
				// disposed.
				if (s != null)
				{//le style est Owner
					if (s.Owner != null)
					{
						DynamicStyle ds = s.FrozenDS;
						if (ds == null)
						{
							ds = new DynamicStyle(s);
							e.ApplyDynamicStyle(ds);
						}
                        //actualiser le forebrush et renvoyer TRUE
						brush = new SolidBrush(NotEmptyColor(ds.ForeColor));
						return true;
					}
					//le style n'est pas Owner
					if (s.ForeBrush != null)
					{
						// Gray text replaces the brush only when the style is the element's own
						// base style and the element is disabled. A Disabled variant or an
						// inherited style keeps its own brush.
						brush = (!ReferenceEquals(s, e.Style) || element.IsEnabled) ? s.ForeBrush : SystemBrushes.GrayText;
						return false;
					}
				}
				e = e.Parent;
			}
			brush = element.IsEnabled ? Style.DefaultStyle.ForeBrush : SystemBrushes.GrayText;
			return false;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Color GetForeColor(Element element, bool ignoreDisabled = false)
		{
			Element e = element;
			while (e != null)
			{
				Style s = e.GetRenderStyle();
				if (s != null)
				{
					if (s.Owner != null)
					{
						DynamicStyle ds = s.FrozenDS;
						if (ds == null)
						{
							ds = new DynamicStyle(s);
							e.ApplyDynamicStyle(ds);
						}
						return NotEmptyColor(ds.ForeColor);
					}
					else if (s.ForeBrush != null)
					{
						// The same disabled rule applies as for the brush. ignoreDisabled returns
						// the real color even for disabled elements.
						if (!ReferenceEquals(s, e.Style) || element.IsEnabled || ignoreDisabled)
							return s.ForeColor;
						else
							return SystemColors.GrayText;
					}
				}
				e = e.Parent;
			}
			if (!element.IsEnabled && !ignoreDisabled)
				return SystemColors.GrayText;
			return Style.DefaultStyle.ForeColor;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static Color GetBackColor(Element e)
		{
			while (e != null)
			{
				Style s = e.GetRenderStyle();
				if (s != null)
				{
                    Color c = Color.Empty;
                    if (s.Owner == null)
                    {
                        c = s.BackColor;
                    }
                    else
                    {
                        DynamicStyle ds = s.FrozenDS;
                        if (ds == null)
                        {
                            ds = new DynamicStyle(s);
                            e.ApplyDynamicStyle(ds);
                        }
                        if (ds.BackBrushProvider != null)
                        {
                            c = ds.BackBrushProvider.GetBrushColor();
                        }
                    }
					// A fully transparent color counts as unset, so the search continues to the
					// ancestors.
					if (c.A>0)
						return c;
				}
				e = e.Parent;
			}
			return Style.DefaultStyle.BackColor;
		}
		#region RenderContent
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void RenderContent(Style s, Graphics g, object content, Rectangle r)
		{
			DynamicStyle ds = null;
			// Owned styles are resolved into a DynamicStyle. A frozen one is reused. Otherwise the
			// element's parents fill in a new one through UpdateStyle.
			if (s.Owner != null)
			{
				ds = s.FrozenDS;
				if (ds == null)
				{
					ds = new DynamicStyle(s);
					ApplyDynamicStyle(ds);
				}
			}
			Thickness t = s.MarginsRtl;
			r = t.Deflate(r);
			if (s.HasShadow())
				RenderShadow(s, g, r);
			// rRender keeps the rectangle after margins but before the border. Content drawn with
			// a dynamic style is padded from this rectangle, not from inside the border.
			Rectangle rRender = r;
			Thickness b = ds != null ? ds.Border : s.Border;
			// Ellipse shapes are drawn only for dynamic styles. The rectangle is shrunk by one
			// pixel and by half the pen width, so the stroke stays inside the bounds.
			if (s.Ellipse && ds != null)
			{
				r.Width -= 1;
				r.Height -= 1;
				SmoothingMode saved = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.HighQuality;
				int width = Math.Max(b.Left, 0);
				if (width > 1)
					r.Inflate(-width / 2, -width / 2);
				if (r.Width > 0 && r.Height > 0)
				{
					IBrushProvider brushProvider = ds.BackBrushProvider;
					if (brushProvider != null)
					{
						Brush brush = brushProvider.GetBrush(r);
						Brush brush2 = brush;
						Brush br2 = null;
						// Under right-to-left, a cloned brush is passed to BrushMirror and used
						// for the fill. The original brush is disposed only if its provider asks
						// for that.
						if (RightToLeft && BrushMirror.m_a(brush))
						{
							Rectangle r2 = r;
							r2.Inflate(1, 1);
							br2 = (Brush)brush.Clone();
							BrushMirror.m_b(br2, r2, 0f, true, false);
							brush2 = br2;
						}
						if (brush2 != null)
						{
							g.FillEllipse(brush2, r);
						}
						if (brush != null && brushProvider.DisposeBrushAfterUse)
							brush.Dispose();
						if (br2 != null)
							br2.Dispose();
					}
					Image im = ds.BackImage;
					if (im != null)
					{
						Rectangle rr = r;
						Thickness padding = s.BackImagePaddingRtl;
						rr.X += padding.Left;
						rr.Y += padding.Top;
						rr.Width -= padding.Width;
						rr.Height -= padding.Height;
						if (rr.Width > 0 && rr.Height > 0)
						{
							Region savedClipRegion = g.Clip;
							using (GraphicsPath clipPath = new GraphicsPath())
							{
								clipPath.AddEllipse(r);
								using (Region clipRegion = new Region(clipPath))
								{
									g.IntersectClip(clipRegion);
									RenderImage(g, im, rr, s.BackImageScaling, s.BackImageAlignment, false, s.RightToLeft, false);
									g.Clip = savedClipRegion;
								}
							}
						}
					}
				}
				if (width > 0 && ds.BorderBrush != null)
				{
					Pen aPen = new Pen(ds.BorderBrush, width);
					g.DrawEllipse(aPen, r);
					aPen.Dispose();
				}
				g.SmoothingMode = saved;
			}
			else
			{
				if (b.IsEmpty)
					b = Thickness.Empty;
				else
				{
					// Border sides are swapped for right-to-left before the edge mode below zeroes
					// any side.
					if (s.RightToLeft)
					{
						b = b.SwapLeftRight();
					}
					Brush bb = ds != null ? ds.BorderBrush : s.BorderBrush;
					if (bb != null)
					{
						// EdgeMode removes left, right or both border sides from the filled border
						// path.
						ZoomMode edgeMode = EdgeMode;
						switch (edgeMode)
						{
							case global::ZoomMode.First:
								{
									b.Right = 0;
									break;
								}
							case global::ZoomMode.Middle:
								{
									b.Left = b.Right = 0;
									break;
								}
							case global::ZoomMode.Last:
								{
									b.Left = 0;
									break;
								}
						}
						using (GraphicsPath gp = GetBorderPath(s, r, b))
						{
							g.FillPath(bb, gp);
						}
					}
					else if (ds != null)
					{
						if (ds.BorderTop != null || ds.BorderBottom != null || ds.BorderLeft != null || ds.BorderRight != null)
							BorderEdges.Render(g, r, s.Corners, b, ds.BorderLeft, ds.BorderRight, ds.BorderTop, ds.BorderBottom, s.RightToLeft);
					}
					if (s.BorderEdges != null && !s.BorderEdges.IsEmpty)
					{
						s.BorderEdges.Render(g, r, s.Corners, b, s.RightToLeft);
					}
					// The background is painted inside the border, never under it.
					r = b.Deflate(r);
				}
				if (r.Width > 0 && r.Height > 0)
				{
					IBrushProvider brushProvider = ds != null ? ds.BackBrushProvider : s.BackBrushProvider;
					if (brushProvider != null)
					{
						Brush brush = brushProvider.GetBrush(r);
						Brush brush2 = brush;
						Brush br2 = null;
						if (RightToLeft && BrushMirror.m_a(brush))
						{
							Rectangle r2 = r;
							r2.Inflate(1, 1);
							br2 = (Brush)brush.Clone();
							BrushMirror.m_b(br2, r2, 0f, true, false);
							brush2 = br2;
						}
						if (brush2 != null)
						{
							if (s.Corners.IsEmpty)
							{
								g.FillRectangle(brush2, r);
							}
							else
							{
								using (GraphicsPath path = BuildBorderPath(s, r, b))
								{
									g.FillPath(brush2, path);
								}
							}
						}
						if (brush != null && brushProvider.DisposeBrushAfterUse)
							brush.Dispose();
						if (br2 != null)
							br2.Dispose();
					}
					Image im = ds != null ? ds.BackImage : s.BackImage;
					if (im != null)
					{
						Rectangle rr = r;
						Thickness padding = s.BackImagePaddingRtl;
						rr.X += padding.Left;
						rr.Y += padding.Top;
						rr.Width -= padding.Width;
						rr.Height -= padding.Height;
						if (rr.Width > 0 && rr.Height > 0)
						{
							if (s.Corners.IsEmpty)
							{
								// Flipping the background image for right-to-left is allowed only
								// for non-dynamic styles.
								RenderImage(g, im, rr, s.BackImageScaling, s.BackImageAlignment, false, s.RightToLeft, s.BackImageAllowFlip && ds == null);
							}
							else
							{
								Region savedClipRegion = g.Clip;
								using (GraphicsPath clipPath = BuildBorderPath(s, r, b))
								{
									using (Region clipRegion = new Region(clipPath))
									{
										g.IntersectClip(clipRegion);
										RenderImage(g, im, rr, s.BackImageScaling, s.BackImageAlignment, false, s.RightToLeft, s.BackImageAllowFlip && ds == null);
										g.Clip = savedClipRegion;
									}
								}
							}
						}
					}
				}
			}
			if (content != null)
			{
				Thickness padding = s.PaddingRtl;
				r = padding.Deflate(ds != null ? rRender : r);
				if (r.Width > 0 && r.Height > 0)
				{
					RenderContentCore(s, g, content, r, ds);
				}
			}
		}
		void RenderContentCore(Style style, Graphics g, object content, Rectangle rect, DynamicStyle ds)
		{
			Font font;
			TextDecoration td = TextDecoration.Default;
			bool disposeFont = false;
			string s = content as string;
			if (s != null)
			{
				// Empty strings draw nothing and need no font.
				if (s.Length == 0)
					return;
				if (ds != null)
					td = ds.TextDecoration;
				font = GetFont(this);
				if (td != TextDecoration.Default)
					disposeFont = ModifyFont(ref font, td);
				switch (style.TextDirection)
				{
					case TextDirection.Normal:
						{
							DrawTextLine(g, s, font, rect, style, ds);
							break;
						}
					case TextDirection.Up:
						{
							using (Matrix m1 = new Matrix())
							{
								Matrix m2 = g.Transform;
								// This rotation replaces the current transform rather than
								// combining with it. The previous transform is restored
								// afterwards.
								m1.RotateAt(180, new Point(rect.X + rect.Width / 2, rect.Y + rect.Height / 2));
								g.Transform = m1;
								RenderString(style, ds, g, s, font, rect);
								g.Transform = m2;
							}
							break;
						}
					case TextDirection.Down:
						{
							RenderString(style, ds, g, s, font, rect);
							break;
						}
				}
				if (disposeFont)
					font.Dispose();
				return;
			}
			Image image = content as Image;
			if (image == null)
			{
				byte[] bytes = content as byte[];
				if (bytes != null)
				{
					image = LoadImage(bytes);
					// disposeFont is reused as the owned-image flag here.
					if (image != null)
						disposeFont = true;
				}
			}
			if (image != null)
			{
				RenderImage(g, image, rect, style.ImageScaling, style.ImageAlignment, !IsEnabled, style.RightToLeft, style.ImageAllowFlip);
				if (disposeFont)
					image.Dispose();
				return;
			}
			s = style.FormatValue(content);
			if (s.Length == 0)
				return;
			if (ds != null)
				td = ds.TextDecoration;
			font = GetFont(this);
			if (td != TextDecoration.Default)
				disposeFont = ModifyFont(ref font, td);
			DrawTextLine(g, s, font, rect, style, ds);
			if (disposeFont)
				font.Dispose();
		}
		void RenderShadow(Style s, Graphics g, Rectangle rect)
		{
			using (GraphicsPath path = CreateBoundsPath(s, rect))
			{
				// The shadow is four rings offset by 1 to 4 pixels, with alpha 110, 80, 50 and 20.
				// Each ring excludes the element's own shape, so only the outside is darkened.
				for (int i = 1; i <= 4; i++)
				{
					Rectangle r = rect;
					r.Offset(i, i);
					using (GraphicsPath path2 = CreateBoundsPath(s, r))
					{
						using (Region rgn = new Region(path2))
						{
							using (Brush b = new SolidBrush(Color.FromArgb(140 - 30 * i, Color.Black)))
							{
								rgn.Exclude(path);
								g.FillRegion(b, rgn);
							}
						}
					}
				}
			}
		}
		internal GraphicsPath CreateBoundsPath(Style a, Rectangle b)
		{
			GraphicsPath gp = new GraphicsPath();
			if (!a.Corners.IsEmpty)
			{
				BuildRoundRectPath(a, gp, b, Thickness.Empty);
			}
			else
			{
				gp.AddRectangle(b);
			}
			return gp;
		}
		GraphicsPath BuildBorderPath(Style a, Rectangle b, Thickness c)
		{
			GraphicsPath gp = new GraphicsPath();
			BuildRoundRectPath(a, gp, b, c);
			return gp;
		}
		/// <summary>
		/// Gets a round rect path with rectangular when empty corenr radii.
		/// </summary>
		/// <param name="style">The style.</param>
		/// <param name="bounds">The bounds.</param>
		/// <param name="broder">The thickness (inset).</param>
		/// <returns>The resulting graphics path.</returns>
		protected virtual GraphicsPath GetBorderPath(Style style, Rectangle bounds, Thickness broder)
		{
			GraphicsPath gp = new GraphicsPath();
			// The path holds the outer and inner shapes. With FillPath's default alternate fill,
			// only the ring between them is painted.
			if (style.Corners.IsEmpty)
			{
				gp.AddRectangle(bounds);
				bounds = broder.Deflate(bounds);
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					gp.AddRectangle(bounds);
				}
			}
			else
			{
				BuildRoundRectPath(style, gp, bounds, Thickness.Empty);
				bounds = broder.Deflate(bounds);
				if (bounds.Width > 0 && bounds.Height > 0)
				{
					gp.CloseFigure();
					BuildRoundRectPath(style, gp, bounds, broder);
				}
			}
			return gp;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected virtual void BuildRoundRectPath(Style s, GraphicsPath p, Rectangle r, Thickness t)
		{
			Corners c = s.Corners;
			if (s.RightToLeft)
			{
				c = c.SwapLeftRight();
			}
			// Each corner ellipse box is twice the radius minus the border inset on that side,
			// capped at half the rectangle. For example, radius 8, border 2 and a width of 100
			// give min(50, 12) = 12.
			Rectangle rct = BuildCornerRectangle(r, c.LeftTop - t.Left, c.LeftTop - t.Top);
			Rectangle rtr = BuildCornerRectangle(r, c.RightTop - t.Right, c.RightTop - t.Top);
			Rectangle rbl = BuildCornerRectangle(r, c.LeftBottom - t.Left, c.LeftBottom - t.Bottom);
			Rectangle rbr = BuildCornerRectangle(r, c.RightBottom - t.Right, c.RightBottom - t.Bottom);

			rtr.X = r.Right - rtr.Width;
			rbr.X = r.Right - rbr.Width;
			rbl.Y = r.Bottom - rbl.Height;
			rbr.Y = r.Bottom - rbr.Height;

			p.AddLine(rct.X + rct.Width / 2, rct.Y, rtr.X + rtr.Width / 2, rtr.Y);
            // Arcs are skipped when a corner collapses, and the straight lines then meet at the
            // corner. The minus-one widths keep the right and bottom arcs inside the rectangle.
            if (rtr.Width > 1 && rtr.Height > 0)
			    p.AddArc(rtr.X, rtr.Y, rtr.Width - 1, rtr.Height, 270, 90);
			p.AddLine(rtr.Right, rtr.Y + rtr.Height / 2, rbr.Right, rbr.Bottom - rbr.Height / 2);
            if (rbr.Width > 1 && rbr.Height > 1)
			    p.AddArc(rbr.X, rbr.Y, rbr.Width - 1, rbr.Height - 1, 0, 90);
			p.AddLine(rbr.Right - rbr.Width / 2, rbr.Bottom, rbl.X + rbl.Width / 2, rbl.Bottom);
            if (rbl.Width > 0 && rbl.Height > 1)
			    p.AddArc(rbl.X, rbl.Y, rbl.Width, rbl.Height - 1, 90, 90);
			p.AddLine(rbl.X, rbl.Bottom - rbl.Height / 2, rct.X, rct.Y + rct.Height / 2);
            if (rct.Width > 0 && rct.Height > 0)
			    p.AddArc(rct.X, rct.Y, rct.Width, rct.Height, 180, 90);
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected Rectangle BuildCornerRectangle(Rectangle r, int radiusX, int radiusY)
		{
			// Negative radii left after subtracting the border clamp to zero, which gives a square
			// corner.
			r.Width = Math.Max(0, Math.Min(r.Width / 2, 2 * radiusX));
			r.Height = Math.Max(0, Math.Min(r.Height / 2, 2 * radiusY));
			return r;
		}
		private static bool ModifyFont(ref Font f, TextDecoration td)
		{
			FontStyle fs = f.Style;
			// Strikeout and underline can each be forced on or off. Turning on wins when both are
			// requested.
			if ((td & TextDecoration.Strikeout) == TextDecoration.Strikeout)
				fs |= FontStyle.Strikeout;
			else if ((td & TextDecoration.NoStrikeout) == TextDecoration.NoStrikeout)
				fs &= ~FontStyle.Strikeout;
			if ((td & TextDecoration.Underline) == TextDecoration.Underline)
				fs |= FontStyle.Underline;
			else if ((td & TextDecoration.NoUnderline) == TextDecoration.NoUnderline)
				fs &= ~FontStyle.Underline;
			if (fs != f.Style)
			{
				f = new Font(f, fs);
				return true;
			}
			return false;
		}
		internal virtual void DrawTextLine(Graphics g, string s, Font font, Rectangle r, Style sty, DynamicStyle ds)
		{
			TextRenderer.DrawText(g, s, font, r, ds == null ? GetForeColor(this, false) : NotEmptyColor(ds.ForeColor), sty.TFormatFlags);
		}
		void RenderString(Style sty, DynamicStyle ds, Graphics g, string s, Font font, Rectangle r)
		{
			Brush b;
			bool disp;
			if (ds == null)
			{
				disp = GetForeBrush(this, out b);
			}
			else
			{
				b = new SolidBrush(NotEmptyColor(ds.ForeColor));
				disp = true;
			}
			StringFormat sf = sty.SFormatFlags;
			g.DrawString(s, font, b, r, sf);
			// GetForeBrush's return value decides whether the brush is disposed. Style brushes are
			// shared.
			sf.Dispose(); if (disp) b.Dispose();
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public static void RenderImage(Graphics g, Image img, Rectangle rc, ImageScaling scale, ImageAlignment align, bool disabled, bool rtl, bool allowFlipImage)
		{
			if (scale == ImageScaling.Hide)
				return;
			float sx = 1, sy = 1;
			bool disposeImage = false;
			// Flipping copies the image into a new bitmap, so the caller's image is left unchanged
			// and the copy is disposed at the end.
			if (rtl && allowFlipImage)
			{
				img = new Bitmap(img);
				((Bitmap)img).RotateFlip(RotateFlipType.RotateNoneFlipX);
				disposeImage = true;
			}
			Size imgSize = img.Size;
			switch (scale)
			{
				case ImageScaling.Stretch:
					{
						if (disabled)
						{
							g.DrawImage(img, rc, 0, 0, imgSize.Width, imgSize.Height, GraphicsUnit.Pixel, disabledImageAttributes);
						}
						else
						{
							g.DrawImage(img, rc);
						}
						break;
					}
				case ImageScaling.TileStretch:
				case ImageScaling.TileStretchVertical:
				case ImageScaling.TileStretchHorizontal:
					{
						RenderTileStretch(g, img, rc, scale, imgSize.Width, imgSize.Height, disabled);
						break;
					}
				case ImageScaling.Tile:
					{
						using (TextureBrush tb = new TextureBrush(img, WrapMode.Tile))
						{
							tb.TranslateTransform(rc.X, rc.Y);
							g.FillRectangle(tb, rc);
						}
						break;
					}
				case ImageScaling.Scale:
				case ImageScaling.Clip:
					// Scale keeps the aspect ratio. A 200x100 image in a 50x50 box uses 0.25 and
					// becomes 50x25. Clip keeps the native size.
					if (scale == ImageScaling.Scale && imgSize.Width > 0 && imgSize.Height > 0)
						sx = sy = Math.Min((float)rc.Width / (float)imgSize.Width, (float)rc.Height / (float)imgSize.Height);
					Rectangle rr = rc;
					rr.Width = (int)(imgSize.Width * sx + 0.5f);
					rr.Height = (int)(imgSize.Height * sy + 0.5f);
					if(rtl)
                        switch (align)
                        {
                            case ImageAlignment.LeftTop: align = ImageAlignment.RightTop; break;
                            case ImageAlignment.RightTop: align = ImageAlignment.LeftTop; break;
                            case ImageAlignment.LeftCenter: align = ImageAlignment.RightCenter; break;
                            case ImageAlignment.RightCenter: align = ImageAlignment.LeftCenter; break;
                            case ImageAlignment.LeftBottom: align = ImageAlignment.RightBottom; break;
                            case ImageAlignment.RightBottom: align = ImageAlignment.LeftBottom; break;
                        }
					rr = Align(rc, rr, align);
					// Images that fit are drawn directly. Anything larger is clipped to the box,
					// and metafiles are converted to a bitmap first.
					if (rc.Contains(rr))
					{
						if (disabled)
						{
							g.DrawImage(img, rr, 0, 0, imgSize.Width, imgSize.Height, GraphicsUnit.Pixel, disabledImageAttributes);
						}
						else
						{
							g.DrawImage(img, rr);
						}
					}
					else
					{
						if (img is Metafile)
						{
							img = new Bitmap(img);
							disposeImage = true;
						}
						Region savedClipRegion = g.Clip;
						g.IntersectClip(rc);
						if (disabled)
						{
							g.DrawImage(img, rr, 0, 0, imgSize.Width, imgSize.Height, GraphicsUnit.Pixel, disabledImageAttributes);
						}
						else
						{
							g.DrawImage(img, rr);
						}
						g.Clip = savedClipRegion;
					}
					break;
			}
			if (disposeImage)
			{
				img.Dispose();
			}
		}
		static Image LoadImage(byte[] data)
		{
			int imgIndex = 0;
			// Data whose first two bytes match these values carries a header ahead of the image.
			// The header is skipped by looking for the two-byte marker, first at offset 78, then
			// by scanning forward from an offset read out of the header itself. If no marker is
			// found, the result is null instead of an exception.
			if (data.Length >= 80 && data[0] == 21 && data[1] == 28)
			{
				imgIndex = 78;
				if (data[imgIndex] != 0x42 || data[imgIndex + 1] != 0x4d)
				{
					imgIndex = data[2] + data[14];
					// The scan stops one byte short of the end so that reading imgIndex + 1 stays
					// inside the array.
					while(imgIndex < data.Length - 1)
					{
						if (data[imgIndex] == 0x42 && data[imgIndex + 1] == 0x4d)
							break;
						imgIndex++;
					}
				}
				if (data[imgIndex] != 0x42 || data[imgIndex + 1] != 0x4d)
				{
					return null;
				}
			}
			Image img = null;
			// Any decode failure is swallowed, so callers must treat a null return as "not an
			// image". Measure and RenderContentCore then fall back to text or nothing.
			try
			{
				MemoryStream ms = new MemoryStream(data, imgIndex, data.Length - imgIndex);
				img = Image.FromStream(ms);
				ms.Dispose();
			}
			catch
			{}
			return img;
		}
		#region RenderImage<->Scale, Align Helper Methods
		/// <summary>
		/// Aligns <paramref name="iconBound"/> within <paramref name="cellBound"/> by a specified <paramref name="iconAlign"/>.
		/// </summary>
		static Rectangle Align( Rectangle cellBound, Rectangle iconBound, ImageAlignment iconAlign )
		{
			// A negative difference, from an image larger than the cell, moves the image up or
			// left so it overflows both sides. Left-top alignment needs no offset.
			int dx = cellBound.Width - iconBound.Width;
			int dy = cellBound.Height - iconBound.Height;

			switch (iconAlign)
			{
				case ImageAlignment.RightTop:
					iconBound.Offset( dx, 0 );
					break;

				case ImageAlignment.CenterTop:
					iconBound.Offset( dx / 2, 0 );
					break;

				case ImageAlignment.LeftCenter:
					iconBound.Offset( 0, dy / 2 );
					break;

				case ImageAlignment.RightCenter:
					iconBound.Offset( dx, dy / 2 );
					break;

				case ImageAlignment.CenterCenter:
					iconBound.Offset( dx / 2, dy / 2 );
					break;

				case ImageAlignment.LeftBottom:
					iconBound.Offset( 0, dy );
					break;

				case ImageAlignment.RightBottom:
					iconBound.Offset( dx, dy );
					break;

				case ImageAlignment.CenterBottom:
					iconBound.Offset( dx / 2, dy );
					break;
			}

			return iconBound;
		}
		/// <summary>
		/// Renders the image in TileStretch mode.
		/// </summary>
		static void RenderTileStretch( Graphics g, Image img, Rectangle r, ImageScaling scaleMode, int nImageWidth, int nImageHeight, bool disabled )
		{
			// The border slice is a third of the smaller of the image and the target, at least one
			// pixel. A 30x30 image in a 120x60 box uses 10x10 corners. Setting one slice dimension
			// to zero in the single-axis modes disables the corners and the other edge pair.
			Size sz = new Size( Math.Max( 1, Math.Min( nImageWidth / 3, r.Width / 3 ) ), Math.Max( 1, Math.Min( nImageHeight / 3, r.Height / 3 ) ) );

			switch (scaleMode)
			{
				case ImageScaling.TileStretchHorizontal:
					sz.Height = 0;
					break;
				case ImageScaling.TileStretchVertical:
					sz.Width = 0;
					break;
			}

			Rectangle rDest, rSrc;

			//---------------------------
			//---------------------------
			// TILE STRETCH Horizontal and Vertical
			if (sz.Height > 0 && sz.Width > 0)
			{
				// Draw Upper-Left Corner
				rDest = new Rectangle( r.Location, sz );
				rSrc = new Rectangle( Point.Empty, sz );
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}

				// Draw Upper-Right Corner
				rDest.X = r.Right - (sz.Width);
				rSrc.X = (nImageWidth - sz.Width);
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}

				// Draw Lower-Left Corner
				rDest = new Rectangle( new Point( r.X, r.Bottom - (sz.Height) ), sz );
				rSrc = new Rectangle( new Point( 0, (nImageHeight - sz.Height) ), sz );
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}

				// Draw Lower-Right Corner
				rDest.X = r.Right - (sz.Width);
				rSrc.X = (nImageWidth - sz.Width);
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}
			}

			//---------------------------
			//---------------------------
			// TILE ONLY <-> TILE VERTICAL
			if (sz.Height > 0)
			{
				// Draw Top edge (between the corners)
				rDest = new Rectangle( r.X + sz.Width, r.Y, r.Width - (2 * sz.Width), sz.Height );
				rSrc = new Rectangle( sz.Width, 0, nImageWidth - (2 * sz.Width), sz.Height );
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}

				// Draw Bottom edge (between the corners)
				rDest.Y = r.Bottom - sz.Height;
				rSrc.Y = nImageHeight - sz.Height;
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}
			}

			//---------------------------
			//---------------------------
			// TILE ONLY <-> TILE HORIZONTAL
			if (sz.Width > 0)
			{
				// Draw Left edge (between the corners)
				rDest = new Rectangle( r.X, r.Y + sz.Height, sz.Width, r.Height - (2 * sz.Height) );
				rSrc = new Rectangle( 0, sz.Height, sz.Width, nImageHeight - (2 * sz.Height) );
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}

				// Draw Right edge (between the corners)
				rDest.X = r.Right - sz.Width;
				rSrc.X = nImageWidth - sz.Width;
				if (disabled)
				{
					g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
				}
				else
				{
					g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
				}
			}

			//---------------------------
			//---------------------------
			// TILE BOTH
			// Draw main center
			rDest = new Rectangle( r.X + sz.Width, r.Y + sz.Height, r.Width - (2 * sz.Width), r.Height - (2 * sz.Height) );
			rSrc = new Rectangle( sz.Width, sz.Height, nImageWidth - (2 * sz.Width), nImageHeight - (2 * sz.Height) );
			if (disabled)
			{
				g.DrawImage( img, rDest, rSrc.X, rSrc.Y, rSrc.Width, rSrc.Height, GraphicsUnit.Pixel, disabledImageAttributes );
			}
			else
			{
				g.DrawImage( img, rDest, rSrc, GraphicsUnit.Pixel );
			}
		}
		#endregion
		#endregion
		#endregion
		#endregion
		#region Internal Stuff
		void ClearHotState(Element a)
		{
			if (a != null)
			{
				a.SetFlags(ElementFlags.Hot, false);
				ElementList items = a.Children;
				if (items != null)
				{
					for (int i = 0; i < items.Count; i++)
					{
						ClearHotState(items[i]);
					}
				}
			}
		}
		void SetDirtyChildren(bool layoutOnly)
		{
			if (HasChildren)
			{
				foreach (Element child in Children)
				{
					// A child that is already dirty is skipped together with its subtree, on the
					// assumption that the subtree was marked when the child became dirty.
					if (child != null && !child.IsDirty)
					{
						// ContentElement children are left untouched only for layout-only changes.
						// A full dirty pass reaches them as well.
						if (!layoutOnly || !(child is ContentElement))
						{
							child.SetFlags(ElementFlags.Dirty, true);
							child.SetDirtyChildren(layoutOnly);
						}
					}
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetParent(Element parent)
		{
			// Moving an element between parents is refused. It must be detached with null first.
			// Re-setting the same parent is allowed.
			if (_parent != null && parent != null && _parent != parent)
			{
				// cannot transfer element to another parent, because can be multiple refs to same object.
				throw new ArgumentException( "Element is already a child of another Element.");
			}
			_parent = parent;
			if (parent != null)
			{
				if (InheritedRtl)
				{
					SetRightToLeft(parent.RightToLeft);
				}
				// The element picks up the host DPI when it is attached. Its stored DPI starts at
				// 96.
				if (HostControl != null)
				{
					this.RescaleConstantsForDpi(deviceDPI, GetDeviceDPI());
				}
				SetDirty();
			}
			else
				FinalizeUI();
		}
		#region Options
		/// <exclude/>
		public bool GetFlags(ElementFlags flags)
		{
			// When several flags are passed, all of them must be set for the result to be true.
			return (_flags & flags) == flags;
		}
		/// <exclude/>
		public bool SetFlags(ElementFlags flags, bool value)
		{
			return SetFlags(flags, value, true);
		}
		/// <exclude/>
		public bool SetFlags(ElementFlags flags, bool value, bool notify)
		{
			ElementFlags oldFlags = _flags;
			if (value)
				_flags |= flags;
			else
				_flags &= ~flags;
			// The return value reports a real change, and callers use it to skip repaint and
			// propagation work.
			if (_flags != oldFlags)
			{
				if (notify)
					OnStateChanged(oldFlags);
				return true;
			}
			return false;
		}
		/// <exclude/>
		public bool AutoSize
		{
			// This is true when either automatic dimension is on.
			get { return ((_flags & (ElementFlags.AutoWidth | ElementFlags.AutoHeight)) != 0); }
		}
		/// <exclude/>
		public bool AutoWidth
		{
			get { return GetFlags(ElementFlags.AutoWidth); }
			set { SetFlags(ElementFlags.AutoWidth, value); }
		}
		/// <exclude/>
		public bool AutoHeight
		{
			get { return GetFlags(ElementFlags.AutoHeight); }
			set { SetFlags(ElementFlags.AutoHeight, value); }
		}
		#endregion
		#region Sizing
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetWidth(int width)
		{
			// SetWidth and SetHeight apply only while the matching Auto flag is on, so a fixed
			// size set by the user survives layout. Negative values are ignored.
			if ((width > -1) && (_bounds.Width != width))
			{
				if (AutoWidth)
				{
					Rectangle oldValue = _bounds;
					_bounds.Width = width;
					OnBoundsChanged(oldValue, _bounds);
					SetDirty(true, true);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual void SetHeight(int height)
		{
			if ((height > -1) && (_bounds.Height != height))
			{
				if (AutoHeight)
				{
					Rectangle oldValue = _bounds;
					_bounds.Height = height;
					OnBoundsChanged(oldValue, _bounds);
					SetDirty(true, true);
				}
			}
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSize(int width, int height)
		{
			SetWidth(width);
			SetHeight(height);
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetSize(Size sz)
		{
			SetWidth(sz.Width);
			SetHeight(sz.Height);
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetSizeToContent(int width, int height, bool updateChildren)
		{
			bool res = false;
			Rectangle oldValue = _bounds;
			if ((width > -1) && (_bounds.Width != width))
			{
				if (AutoWidth)
				{
					_bounds.Width = width;
					OnBoundsChanged(oldValue, _bounds);
					res = true;
				}
			}
			if ((height > -1) && (_bounds.Height != height))
			{
				if (AutoHeight)
				{
					_bounds.Height = height;
					OnBoundsChanged(oldValue, _bounds);
					res = true;
				}
			}
			if (res)
			{
				// Ancestors are dirtied here regardless of their visibility. Only direct, visible,
				// non-content children are dirtied, and without recursion.
				SetFlags(ElementFlags.Dirty, true);
				Element e = Parent;
				while (e != null)
				{
					e.SetFlags(ElementFlags.Dirty, true);
					e = e.Parent;
				}
				// propagate dirty state to unclean direct children
				if (updateChildren && HasChildren)
				{
					foreach (Element child in Children)
					{
						// propagate dirty state to unclean direct children
						if (!child.IsDirty && child.Visible && !(child is ContentElement))
						{
							child.SetFlags(ElementFlags.Dirty, true);
						}
					}
				}
			}
			return res;
		}
		/// <exclude/>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void SetBounds(Graphics g, Rectangle r)
		{
			// The Width and Height setters turn the Auto flags off. The flags are restored after
			// layout so later automatic sizing still works.
			bool savedW = AutoWidth, savedH = AutoHeight;
			Left = r.X; Top = r.Y; Width = r.Width; Height = r.Height;
			Layout(g);
			SetFlags(ElementFlags.AutoHeight, savedH);
			SetFlags(ElementFlags.AutoWidth, savedW);
			SetDirty(false);
		}

		#endregion
		/// <summary>
		/// Gets an embedded image resource.
		/// The image must be a 32x32 16x16 or 24x24 .png file and have been added as a resource to this assembly.
		/// </summary>
		/// <param name="name">name of the resource.</param>
		/// <returns>image resource or null if the resource does not exists.</returns>
		public static Image GetImageResource(string name)
		{
            return ResourceLoader.GetImage(name);
		}

		/// <summary>
		/// Gets an embedded bitmap resource representing a .png file from this assembly.
		/// </summary>
		/// <param name="name">name of the resource.</param>
		/// <returns>bitmap resource or null if the resource does not exists.</returns>
		public static Bitmap GetBitmapResource(string name)
		{
            return (Bitmap)ResourceLoader.GetImage(name);
		}
		#endregion
		#region Helpers
		#region Mnemonics
		/// <exclude/>
		public static IMnemonicElement FindMnemonic(Element e, char charCode)
		{
			// The search is depth-first in child order. A hidden or disabled element hides its
			// whole subtree.
			if (e == null || !e.IsVisible || !e.IsEnabled)
				return null;
			if (e is ContentElement)
			{
				ContentElement text = (ContentElement)e;
				if (text.RenderStyle.HotkeyPrefix == HotkeyPrefix.Show)
				{
					string s = text.GetValue() as string;
					if (s != null && Control.IsMnemonic(charCode, s))
					{
						IMnemonicElement me = text.GetParentOfType(typeof(IMnemonicElement)) as IMnemonicElement;
						if (me != null)
							return me;
					}
				}
			}
			if (e.HasChildren)
			{
				foreach (Element child in e.Children)
				{
					if (child == null)
						continue;
					IMnemonicElement me = FindMnemonic(child, charCode);
					if (me != null)
						return me;
				}
			}
			return null;
		}

		public static bool ApplicationHasFocus(bool notWinForms)
		{
			IntPtr currentForegroundWindow = GetForegroundWindow();
			if (currentForegroundWindow != IntPtr.Zero)
			{
				int p = 0;
				int currentProcess = Process.GetCurrentProcess().Id;
				GetWindowThreadProcessId(currentForegroundWindow, ref p);
				if (currentProcess == p)
				{
					// With notWinForms, the foreground window must belong to this process but not
					// be a WinForms control.
					if (!notWinForms || Control.FromHandle(currentForegroundWindow) == null)
					{
						return true;
					}
				}
			}
			return false;
		}

        public static bool ThreadHasFocus(IntPtr currentHandle)
        {
            IntPtr currentForegroundWindow = GetForegroundWindow();
            if (currentForegroundWindow != IntPtr.Zero)
            {
                int currentPID = 0;
                int currentTID = GetWindowThreadProcessId(currentHandle, ref currentPID);

                int foreGroundPID = 0;
                int foreGroundTID = GetWindowThreadProcessId(currentForegroundWindow, ref foreGroundPID);

                // True only when both windows share the same thread and process.
                if (currentTID == foreGroundTID && currentPID == foreGroundPID)
                {
                   return true;
                }
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Performs a custom transformation to convert the client coordinates in the FxControl to Element local coordinates, 
        /// supporting all transforms (scrolling, zooming etc.).
        /// </summary>
        /// <param name="p">The point to convert.</param>
        /// <returns></returns>
        public Point PointToClient(Point p)
        {
            // Only the element's offset within the tree is applied. Scroll and zoom are not
            // applied here.
            p = HostControl.PointToClient(p);
            Rectangle rc = GetBounds(null);
            p.Offset(-rc.X, -rc.Y);
            return p;
        }
        /// <summary>
        /// Performs a custom transformation to convert a point in Element local coordinates to FxControl client coordinates, 
        /// supporting all transforms (scrolling, zooming etc.).
        /// </summary>
        /// <param name="p">The point to convert.</param>
        /// <returns></returns>
        public Point PointToScreen(Point p)
        {
            p = HostControl.PointToScreen(p);
            p.Offset(GetBounds(null).Location);
            return p;
        }

        #region Dpi

        protected int GetDeviceDPI()
        {
			IView host = HostControl as IView;
			if (host != null)
			{
				return host.DeviceDpi;
			}
			
            return 96;
        }

        protected void ScaleToDeviceDPI(Style value)
        {
            int dpi = GetDeviceDPI();
            
            // At 96 DPI values are returned unchanged. The Style overload changes the style in
            // place.
            if (dpi != 96) 
            {
                value.BackImagePadding = DpiHelper.ScaleToDPI(value.BackImagePadding, dpi);
                value.Border = DpiHelper.ScaleToDPI(value.Border, dpi);
                value.ChildSpacing = DpiHelper.ScaleToDPI(value.ChildSpacing, dpi);
                value.Margins = DpiHelper.ScaleToDPI(value.Margins, dpi);
                value.Padding = DpiHelper.ScaleToDPI(value.Padding, dpi);
            }
        }

        protected int ScaleToDeviceDPI(int value)
        {
            int dpi = GetDeviceDPI();

            if (dpi != 96)
            {
                return DpiHelper.ScaleToDPI(value, dpi);
            }
            
            return value;
        }

        protected Size ScaleToDeviceDPI(Size value)
        {
            int dpi = GetDeviceDPI();

            if (dpi != 96)
            {
                return DpiHelper.ScaleToDPI(value, dpi);
            }

            return value;
        }

        protected Thickness ScaleToDeviceDPI(Thickness value)
        {
            int dpi = GetDeviceDPI();

            if (dpi != 96)
            {
                return DpiHelper.ScaleToDPI(value, dpi);
            }

            return value;
        }
        #endregion
        #endregion

        #region UIA
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual string UiaName
        {
            get { return string.Empty; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool IsOffscreen
        {
            get { return false; }
        }
        bool ISupportUia.Visible
        {
            get { return this.Visible; }
        }
        bool ISupportUia.Enabled
        {
            get { return this.Enabled; }
        }
        ISupportUia ISupportUia.Parent
        {
            get { return this.Parent; }
        }
        Point ISupportUia.Location
        {
            get { return this.Location; }
        }
        Size ISupportUia.Size
        {
            get { return this.Size; }
        }
        event EventHandler ISupportUia.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }
        event EventHandler ISupportUia.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }
        event EventHandler<C1.Win.Util.BoundsChangedEventArgs> ISupportUia.BoundsChanged
        {
            add { this.BoundsChanged += value; }
            remove { this.BoundsChanged -= value; }
        }
        event EventHandler ISupportUia.GotFocus
        {
            add { this.GotFocus += value; }
            remove { this.GotFocus -= value; }
        }
        event EventHandler ISupportUia.LostFocus
        {
            add { this.LostFocus += value; }
            remove { this.LostFocus -= value; }
        }
        void ISupportUia.SetFocus()
        {
            this.Focus();
        }
        #endregion
    }
}
