using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Xml;
using System.Windows.Forms;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents an element that can contain child elements.
	/// </summary>
	[DefaultProperty("Children")]
	public class PanelElement : BaseElement, ElementOwner
	{

		#region Fields

		bool _visible = true;
		IntValueSelector _visibleSelector = IntValueSelector.Unbound;
		ElementCollection _children;
		LayoutOrientation _orientation = LayoutOrientation.Horizontal;
		Padding _padding = Defaults.EmptyPadding;
		int _childSpacing = 5;
		DockStyle _dock = DockStyle.None;
		Color _backColor = Color.Empty;
		BackColorSelector _backColorSelector = BackColorSelector.Unbound;

		#endregion

		#region Constructor

		/// <summary>
		/// Initializes a new instance of the PanelElement class.
		/// </summary>
		public PanelElement()
			: base()
		{
			_children = new ElementCollection(this);
		}

		/// <summary>
		/// Releases the resources used by the element and clears its child elements.
		/// </summary>
		/// <param name="disposing"><c>true</c> to release both managed and unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
			if (disposing)
			{
				// The children are cleared with true after the base dispose, which also clears the
				// children's own content.
				_children.Clear(true);
			}
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether the panel element is visible.
		/// </summary>
		[
		DefaultValue(true),
		C1Category("Behavior"),
		C1Description("PanelElement.Visible", "Indicates whether the panel element is visible.")
		]
		public bool Visible
		{
			get
			{
				return _visible;
			}
			set
			{
				if (_visible != value)
				{
					_visible = value;
					// When a selector is bound, the Visible flag is not used for rendering, so no
					// relayout is needed.
					if (_visibleSelector == IntValueSelector.Unbound)
					{
						RequestLayout();
					}
				}
			}
		}

		/// <summary>
		/// Gets the child elements of this element.
		/// </summary>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		Editor("C1.Win.C1Tile.Design.ElementCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(UITypeEditor)),
		C1Category("Appearance"),
		C1Description("PanelElement.Children", "The collection of child elements contained in this panel element.")
		]
		public ElementCollection Children
		{
			get
			{
				return _children;
			}
		}

		/// <summary>
		/// Gets a value indicating whether the <see cref="Children"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the <see cref="Children"/> property should be persisted; otherwise, <c>false</c>.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeChildren()
		{
			return _children.Count > 0;
		}

		/// <summary>
		/// Gets or sets which property of a Tile is checked to determine whether
		/// the panel is visible.
		/// </summary>
		/// <seealso cref="Tile"/>
		[
		DefaultValue(IntValueSelector.Unbound),
		C1Category("Behavior"),
		C1Description("PanelElement.VisibleSelector", "Specifies which property of a Tile is checked to determine whether the panel is visible.")
		]
		public IntValueSelector VisibleSelector
		{
			get
			{
				return _visibleSelector;
			}
			set
			{
				if (_visibleSelector != value)
				{
					_visibleSelector = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the child elements are arranged horizontally or vertically.
		/// </summary>
		[
		DefaultValue(LayoutOrientation.Horizontal),
		C1Category("Layout"),
		C1Description("PanelElement.Orientation", "Indicates whether the child elements are arranged horizontally or vertically.")
		]
		public LayoutOrientation Orientation
		{
			get
			{
				return _orientation;
			}
			set
			{
				if (_orientation != value)
				{
					_orientation = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the amount of space between child elements.
		/// </summary>
		[
		DefaultValue(5),
		C1Category("Layout"),
		C1Description("PanelElement.ChildSpacing", "Specifies the amount of space between child elements.")
		]
		public int ChildSpacing
		{
			get
			{
				return _childSpacing;
			}
			set
			{
				// Allowed range is 0 to 10000. Values outside it throw before any state changes.
				if (value < 0)
				{
					TileHelpers.ThrowValueLessThan("ChildSpacing", value, 0);
				}
				if (value > 10000)
				{
					TileHelpers.ThrowValueGreaterThan("ChildSpacing", value, 10000);
				}
				if (_childSpacing != value)
				{
					_childSpacing = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the background color of the panel element.
		/// </summary>
		/// <seealso cref="BackColorSelector"/>
		[
		Localizable(true),
		C1Category("Appearance"),
		C1Description("PanelElement.BackColor", "Specifies the background color of the panel element.")
		]
		public Color BackColor
		{
			get
			{
				return _backColor;
			}
			set
			{
				if (_backColor != value)
				{
					_backColor = value;
					// When a selector is bound, the BackColor value is ignored, so changing it
					// needs no relayout.
					if (_backColorSelector == BackColorSelector.Unbound)
					{
						RequestLayout();
					}
				}
			}
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="BackColor"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the <see cref="BackColor"/> property should be persisted; otherwise, <c>false</c>.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			return !this.BackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			this.BackColor = Color.Empty;
		}

		/// <summary>
		/// Gets or sets which property of a <see cref="Tile">Tile</see> object behaves 
		/// as the source of background color.
		/// </summary>
		/// <seealso cref="BackColor"/>
		[
		C1Category("Appearance"),
		C1Description("PanelElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color."),
		DefaultValue(BackColorSelector.Unbound)
		]
		public BackColorSelector BackColorSelector
		{
			get
			{
				return _backColorSelector;
			}
			set
			{
				if (_backColorSelector != value)
				{
					_backColorSelector = value;
					RequestLayout();
				}
			}
		}

		/// <summary>
		/// Gets or sets the interior spacing of the panel element.
		/// </summary>
		[
		Localizable(true),
		C1Category("Layout"),
		C1Description("PanelElement.Padding", "The interior spacing of the panel element.")
		]
		public Padding Padding
		{
			get
			{
				return _padding;
			}
			set
			{
				if (_padding != value)
				{
					_padding = value;
					RequestLayout();
				}
			}
		}
		/// <summary>
		/// Changes padding without triggering RequestLayout. Layout uses it to shift content
		/// temporarily.
		/// </summary>
		internal void SetPaddingQuietly(Padding padding)
		{
			_padding = padding;
		}
		/// <summary>
		/// Gets a value indicating whether the <see cref="Padding"/> property should be persisted.
		/// </summary>
		/// <returns>
		/// <c>true</c> if the <see cref="Padding"/> property should be persisted; otherwise, <c>false</c>.
		/// </returns>
		protected bool ShouldSerializePadding()
		{
			return this.Padding != Defaults.EmptyPadding;
		}

		/// <summary>
		/// Resets the <see cref="Padding"/> property to its default value.
		/// </summary>
		public void ResetPadding()
		{
			this.Padding = Defaults.EmptyPadding;
		}

		/// <summary>
		/// Gets or sets which panel borders are docked to its parent element.
		/// </summary>
		[
		DefaultValue(DockStyle.None),
		C1Category("Layout"),
		C1Description("PanelElement.Dock", "Specifies which panel borders are docked to its parent element.")
		]
		public DockStyle Dock
		{
			get
			{
				return _dock;
			}
			set
			{
				if (_dock != value)
				{
					_dock = value;
					RequestLayout();
				}
			}
		}

		#endregion

		#region Internal Methods

		internal override string GetXmlNodeName()
		{
			return "panelElement";
		}

		internal override void LoadAttributes(XmlNode node)
		{
			base.LoadAttributes(node);
			// Every attribute that is missing is reset to its default, so loading onto a reused
			// element leaves no old settings behind.
			Visible = XmlHelper.GetAttribute(node, "visible", true);			
			string s = XmlHelper.GetAttribute(node, "visibleSelector", string.Empty);
			if (s.Length > 0)
			{
				// Enum.Parse throws on names that do not match the enum, so a bad value stops the
				// load.
				VisibleSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
			}
			else
			{
				VisibleSelector = IntValueSelector.Unbound;
			}
			s = XmlHelper.GetAttribute(node, "orientation", string.Empty);
			if (s.Length > 0)
			{
				Orientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), s);
			}
			else
			{
				Orientation = LayoutOrientation.Horizontal;
			}
			ChildSpacing = XmlHelper.GetAttribute(node, "childSpacing", 5);

			s = XmlHelper.GetAttribute(node, "backColor", string.Empty);
			if (s.Length > 0)
			{
				BackColor = TileHelpers.ParseColor(s);
			}
			else
			{
				ResetBackColor();
			}
			s = XmlHelper.GetAttribute(node, "backColorSelector", string.Empty);
			if (s.Length > 0)
			{
				this.BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
			}
			else
			{
				this.BackColorSelector = BackColorSelector.Unbound;
			}
			s = XmlHelper.GetAttribute(node, "padding", string.Empty);
			if (s.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
				// The invariant culture matches SaveAttributes, so the padding text round-trips
				// regardless of the machine's locale.
				Padding = (Padding)converter.ConvertFromString(null, CultureInfo.InvariantCulture, s);
			}
			else
			{
				ResetPadding();
			}
			s = XmlHelper.GetAttribute(node, "dock", string.Empty);
			if (s.Length > 0)
			{
				Dock = (DockStyle)Enum.Parse(typeof(DockStyle), s);
			}
			else
			{
				Dock = DockStyle.None;
			}
		}

		internal override void LoadElements(XmlNode node)
		{
			base.LoadElements(node);
			// Existing children are cleared before loading, so a load replaces the children
			// instead of adding to them.
			Children.Clear(true);
			XmlHelper.GetElements(node, Children,"children");
		}

		internal override void SaveAttributes(XmlWriter writer)
		{
			base.SaveAttributes(writer);
			// Attributes equal to their defaults are not written. LoadAttributes restores those
			// defaults when an attribute is missing.
			XmlHelper.WriteAttribute(writer, "visible", Visible, true);
			if (VisibleSelector != IntValueSelector.Unbound)
			{
				writer.WriteAttributeString("visibleSelector", VisibleSelector.ToString());
			}
			if (Orientation != LayoutOrientation.Horizontal)
			{
				writer.WriteAttributeString("orientation", Orientation.ToString());
			}
			XmlHelper.WriteAttribute(writer, "childSpacing", ChildSpacing, 5);
			if (ShouldSerializeBackColor())
			{
				writer.WriteAttributeString("backColor", TileHelpers.GetNameOrValue(BackColor));
			}
			if (this.BackColorSelector != BackColorSelector.Unbound)
			{
				writer.WriteAttributeString("backColorSelector", this.BackColorSelector.ToString());
			}
			if (ShouldSerializePadding())
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
				string s = converter.ConvertToString(null, CultureInfo.InvariantCulture, Padding);
				writer.WriteAttributeString("padding", s);
			}
			if (Dock != DockStyle.None)
			{
				writer.WriteAttributeString("dock", Dock.ToString());
			}
		}

		internal override void SaveElements(XmlWriter writer)
		{
			base.SaveElements(writer);
			if (ShouldSerializeChildren())
			{
				writer.WriteStartElement("children");
				foreach (BaseElement ele in Children)
				{
					ele.WriteXml(writer);
				}
				writer.WriteEndElement();
			}
		}

		/// <summary>
		/// Refreshes the images of all nested image elements.
		/// </summary>
		internal void RefreshImages()
		{
			foreach (BaseElement ele in _children)
			{
				ImageElement image = ele as ImageElement;
				if (image != null)
				{
					image.RefreshImage();
				}
				else
				{
					PanelElement panel = ele as PanelElement;
					if (panel != null)
					{
						panel.RefreshImages();
					}
				}
			}
		}

		#endregion

		#region Protected Methods

		/// <summary>
		/// Creates a new instance of the element.
		/// </summary>
		/// <returns>The new <see cref="PanelElement"/> object.</returns>
		protected override BaseElement CreateInstance()
		{
			return new PanelElement();
		}

		/// <summary>
		/// Copies fields directly, so no RequestLayout fires during cloning. Children are
		/// deep-cloned rather than shared, since each element belongs to one collection.
		/// </summary>
		protected override void CopySettingsFrom(BaseElement element)
		{
			base.CopySettingsFrom(element);
			PanelElement panel = (PanelElement)element;
			_padding = panel._padding;
			_orientation = panel._orientation;
			_childSpacing = panel._childSpacing;
			_backColor = panel._backColor;
			_backColorSelector = panel._backColorSelector;
			_dock = panel._dock;
			_visible = panel._visible;
			_visibleSelector = panel._visibleSelector;
			foreach (BaseElement child in panel._children)
			{
				_children.Add((BaseElement)child.Clone());
			}
		}

		internal override void Scale(float k)
		{
			base.Scale(k);
			// Each padding side is scaled separately, and the result is rebuilt with the Padding
			// constructor order: left, top, right, bottom.
			int left = _padding.Left;
			int right = _padding.Right;
			int top = _padding.Top;
			int bottom = _padding.Bottom;
			TileHelpers.Scale(k, ref left);
			TileHelpers.Scale(k, ref right);
			TileHelpers.Scale(k, ref top);
			TileHelpers.Scale(k, ref bottom);
			_padding = new Padding(left, top, right, bottom);
			TileHelpers.Scale(k, ref _childSpacing);
			foreach (BaseElement child in _children)
			{
				child.Scale(k);
			}
		}

		#endregion

		#region ElementOwner Members

		Template ElementOwner.GetTemplate()
		{
			if (Owner != null)
			{
				return Owner.GetTemplate();
			}
			else
			{
				return null;
			}
		}

		ElementCollection ElementOwner.GetChildren()
		{
			return _children;
		}

		void ElementOwner.PerformLayout()
		{
			// A panel that is hidden with no selector cannot change size, so layout requests from
			// its children are ignored.
			if (_visible || _visibleSelector != IntValueSelector.Unbound)
			{
				RequestLayout();
			}
		}

		#endregion

		#region Private Methods
	
		/// <summary>
		/// Renders the appearance of the element.
		/// </summary>
		/// <param name="g">The <see cref="Graphics">Graphics</see> object.</param>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		internal override void Render(Graphics g, Tile tile)
		{
			Color backColor = GetBackColor(tile);
			if (!backColor.IsEmpty)
			{
				Brush b = new SolidBrush(backColor);
				g.FillRectangle(b, X, Y, this.Width, this.Height);
				b.Dispose();
			}
			foreach (BaseElement ele in _children)
			{
				// Children with zero width or height were hidden or collapsed during layout and
				// are not drawn.
				if (ele.Width > 0 && ele.Height > 0)
				{
					ele.Render(g, tile);
				}
			}
		}

		/// <summary>
		/// Locates the docked panel and its child elements within the specified area
		/// and removes the occupied part from that area.
		/// </summary>
		/// <param name="g">The <see cref="Graphics">Graphics</see> object.</param>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		/// <param name="rect">The remaining area of the parent element.</param>
		internal void LayoutDocked(Graphics g, Tile tile, ref Rectangle rect)
		{
			// A hidden panel, or one with no room, reports zero size. Render and the flow layout
			// skip zero-size elements.
			if (rect.Width <= 0 || rect.Height <= 0 || !GetVisibleValue(tile))
			{
				Width = 0;
				Height = 0;
				return;
			}
			List<BaseElement> horizontalElements = new List<BaseElement>();
			List<BaseElement> verticalElements = new List<BaseElement>();
			CategoryChildren(tile, horizontalElements, verticalElements);
			bool layoutHForChild = false;
			bool layoutVForChild = false;
			Width = rect.Width;
			Height = rect.Height;
			X = rect.X;
			Y = rect.Y;
			DockStyle dock = Dock;
			// In right-to-left tiles, Left and Right docking are mirrored. Top and Bottom are not
			// changed.
			if (tile.Rtl)
			{
				if (dock == DockStyle.Left)
				{
					dock = DockStyle.Right;
				}
				else if (dock == DockStyle.Right)
				{
					dock = DockStyle.Left;
				}
			}
			switch (dock)
			{
				case DockStyle.Left:
					if (FixedWidth > 0)
					{
						Width = Math.Min(Width, FixedWidth);
					}
					else
					{
						// Without a fixed size, a docked panel sizes itself to its flow children.
						// If it has none, it takes no space and the parent rectangle is left
						// unchanged.
						if (horizontalElements.Count == 0)
						{
							Width = 0;
							return;
						}
						layoutHForChild = true;
					}
					break;
				case DockStyle.Right:
					if (FixedWidth > 0)
					{
						// Anchor to the right edge: move to the edge, clamp the width, then step
						// back by the clamped width. Example: X=10, Width=100, FixedWidth=30 gives
						// X=80.
						X += Width;
						Width = Math.Min(Width, FixedWidth);
						X -= Width;
					}
					else
					{
						if (horizontalElements.Count == 0)
						{
							Width = 0;
							return;
						}
						layoutHForChild = true;
					}
					break;
				case DockStyle.Top:
					if (FixedHeight > 0)
					{
						Height = Math.Min(Height, FixedHeight);
					}
					else
					{
						if (horizontalElements.Count == 0)
						{
							Height = 0;
							return;
						}
						layoutVForChild = true;
					}
					break;
				case DockStyle.Bottom:
					if (FixedHeight > 0)
					{
						// Same anchoring as the Right dock, applied to the bottom edge.
						Y += Height;
						Height = Math.Min(Height, FixedHeight);
						Y -= Height;
					}
					else
					{
						if (horizontalElements.Count == 0)
						{
							Height = 0;
							return;
						}
						layoutVForChild = true;
					}
					break;
			}
			Rectangle r = new Rectangle(X, Y, Width, Height);
			Size size = LayoutHorizontalChildren(g, tile, r, horizontalElements);
			if (size.Width > 0 || size.Height > 0)
			{
				Padding p = Padding;
				Padding p2 = p;
				if (size.Width > 0)
				{
					if (layoutHForChild)
					{
						Width -= size.Width;
						// The panel shrank from the left, so its left edge moves to keep it flush
						// with the parent's right edge.
						if (dock == DockStyle.Right)
						{
							X += size.Width;
						}
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.BottomLeft:
								p.Right += size.Width;
								break;
							case ContentAlignment.TopCenter:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.BottomCenter:
								p.Left += size.Width / 2;
								p.Right += size.Width - size.Width / 2;
								break;
							case ContentAlignment.TopRight:
							case ContentAlignment.MiddleRight:
							case ContentAlignment.BottomRight:
								p.Left += size.Width;
								break;
						}
					}
				}
				if (size.Height > 0)
				{
					if (layoutVForChild)
					{
						Height = Height - size.Height;
						if (dock == DockStyle.Bottom)
						{
							Y += size.Height;
						}
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.TopCenter:
							case ContentAlignment.TopRight:
								p.Bottom += size.Height;
								break;
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.MiddleRight:
								p.Top += size.Height / 2;
								p.Bottom += size.Height - size.Height / 2;
								break;
							case ContentAlignment.BottomLeft:
							case ContentAlignment.BottomCenter:
							case ContentAlignment.BottomRight:
								p.Top += size.Height;
								break;
						}
					}
				}
				r = new Rectangle(X, Y, Width, Height);
				SetPaddingQuietly(p);
				LayoutHorizontalChildren(g, tile, r, horizontalElements);
				SetPaddingQuietly(p2);
			}
			// Consume the docked strip from the parent rectangle, so the next docked sibling gets
			// only what is left.
			switch (dock)
			{
				case DockStyle.Left:
					rect.Width -= Width;
					rect.X += Width;
					break;
				case DockStyle.Right:
					rect.Width -= Width;
					break;
				case DockStyle.Top:
					rect.Height -= Height;
					rect.Y += Height;
					break;
				case DockStyle.Bottom:
					rect.Height -= Height;
					break;
			}
			LayoutVerticalChildren(g, tile, r, verticalElements);
		}

		/// <summary>
		/// Locates its child elements within the specified area of the render buffer.
		/// </summary>
		/// <param name="g">The <see cref="Graphics">Graphics</see> object.</param>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		/// <param name="rect">The specified area.</param>
		/// <param name="pp">The padding of the parent element.</param>
		internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
		{
			if (rect.Width <= 0 || rect.Height <= 0 || !GetVisibleValue(tile))
			{
				Width = 0;
				Height = 0;
				return;
			}
			// A fixed size of zero means auto-size, resolved below from the parent rectangle.
			Width = FixedWidth;
			Height = FixedHeight;
			List<BaseElement> horizontalElements = new List<BaseElement>();
			List<BaseElement> verticalElements = new List<BaseElement>();
			CategoryChildren(tile, horizontalElements, verticalElements);
			// With nothing to flow and no fixed size, the panel stays at zero size. Covering
			// children alone cannot size it.
			if (horizontalElements.Count == 0)
			{
				if (Width == 0 || Height == 0)
				{
					return;
				}
			}
			bool layoutHForChild = false;
			bool layoutVForChild = false;
			bool rtl = tile.Rtl;
			Padding margin = TileHelpers.GetMargin(Margin, rtl);
			if (Width > 0)
			{
				TileHelpers.LayoutH(this, rtl, rect, pp);
			}
			else
			{
				// An auto-size panel starts by filling the parent minus its margin and the
				// parent's padding. The first pass then shrinks it.
				X = rect.X + margin.Left + pp.Left;
				Width = rect.Width - margin.Horizontal - pp.Horizontal;
				if (Width <= 0)
				{
					return;
				}
				layoutHForChild = true;
			}
			if (Height > 0)
			{
				TileHelpers.LayoutV(this, rect, pp);
			}
			else
			{
				Y = rect.Y + margin.Top + pp.Top;
				Height = rect.Height - margin.Vertical - pp.Vertical;
				if (Height <= 0)
				{
					return;
				}
				layoutVForChild = true;
			}
			Rectangle r = new Rectangle(X, Y, Width, Height);
			// First pass: lay out the flow children and measure what they leave unfilled. The
			// returned size is the leftover width and height, not the used size, so a positive
			// value means the panel is larger than its content.
			Size size = LayoutHorizontalChildren(g, tile, r, horizontalElements);
			if (size.Width > 0 || size.Height > 0)
			{
				Padding p = Padding;
				Padding p2 = p;
				if (size.Width > 0)
				{
					// For a panel that took all available width, shrink it by the unused width and
					// position it again inside the parent. With a fixed width, the panel keeps its
					// size and the leftover space becomes extra padding placed by
					// AlignmentOfContents.
					if (layoutHForChild)
					{
						Width -= size.Width;
						TileHelpers.LayoutH(this, rtl, rect, pp);
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.BottomLeft:
								p.Right += size.Width;
								break;
							case ContentAlignment.TopCenter:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.BottomCenter:
								// The odd pixel goes to the right side. Example: 7 leftover pixels
								// give 3 on the left and 4 on the right.
								p.Left += size.Width / 2;
								p.Right += size.Width - size.Width / 2;
								break;
							case ContentAlignment.TopRight:
							case ContentAlignment.MiddleRight:
							case ContentAlignment.BottomRight:
								p.Left += size.Width;
								break;
						}
					}
				}
				if (size.Height > 0)
				{
					if (layoutVForChild)
					{
						Height = Height - size.Height;
						TileHelpers.LayoutV(this, rect, pp);
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.TopCenter:
							case ContentAlignment.TopRight:
								p.Bottom += size.Height;
								break;
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.MiddleRight:
								// The odd pixel goes to the bottom. Example: 9 leftover pixels
								// give 4 on top and 5 on the bottom.
								p.Top += size.Height / 2;
								p.Bottom += size.Height - size.Height / 2;
								break;
							case ContentAlignment.BottomLeft:
							case ContentAlignment.BottomCenter:
							case ContentAlignment.BottomRight:
								p.Top += size.Height;
								break;
						}
					}
				}
				r = new Rectangle(X, Y, Width, Height);
				// Second pass with the widened padding, so content sits at the chosen alignment.
				// SetPaddingQuietly avoids RequestLayout during layout, and the original padding
				// is restored right after so the user setting never changes.
				SetPaddingQuietly(p);
				LayoutHorizontalChildren(g, tile, r, horizontalElements);
				SetPaddingQuietly(p2);
			}
			// Docked panels and filling children use the final panel rectangle. Dock children
			// subtract their area from it in turn, so the order in the collection decides who gets
			// the edge first.
			LayoutVerticalChildren(g, tile, r, verticalElements);
		}

		/// <summary>
		/// Retrieves child elements of different layout types.
		/// </summary>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		/// <param name="horizontal">The list of child elements that are arranged one after another.</param>
		/// <param name="vertical">The list of child elements that cover the remaining space.</param>
		private void CategoryChildren(Tile tile, List<BaseElement> horizontal, List<BaseElement> vertical)
		{
			ElementCollection eles = _children;
			for (int i = 0; i < eles.Count; i++)
			{
				BaseElement ele = eles[i];
				TextElement text = ele as TextElement;
				if (text != null)
				{
					// Text counts only if it has both fixed dimensions or renders some text. Empty
					// auto-sized text is zeroed, so it takes no spacing slot.
					if (text.FixedWidth > 0 && text.FixedHeight > 0 || text.GetTextForRender(tile).Length > 0)
					{
						horizontal.Add(ele);
					}
					else
					{
						ele.Width = 0;
						ele.Height = 0;
					}
				}
				else
				{
					ImageElement image = ele as ImageElement;
					if (image != null)
					{
						ForeImageLayout layout = image.ImageLayout;
						// ClipNoPadding images always fill the whole area, so they go to the
						// covering list instead of the flow.
						if (layout == ForeImageLayout.ClipNoPadding)
						{
							if (image.GetImageForRender(tile) != null)
							{
								vertical.Add(ele);
							}
							else
							{
								ele.Width = 0;
								ele.Height = 0;
							}
						}
						else
						{
							bool fixedWidth = image.FixedWidth > 0;
							bool fixedHeight = image.FixedHeight > 0;
							if (!fixedWidth || !fixedHeight)
							{
								if (image.GetImageForRender(tile) == null)
								{
									ele.Width = 0;
									ele.Height = 0;
									continue;
								}
							}
							// An image flows only when its extent along the panel's orientation is
							// known: both sizes fixed, natural size (None), fixed along the flow
							// axis, or one fixed side with a scaling layout. Otherwise it
							// stretches to fill the remaining area.
							if (fixedWidth && fixedHeight || layout == ForeImageLayout.None || (fixedWidth && Orientation == LayoutOrientation.Horizontal) || (fixedHeight && Orientation == LayoutOrientation.Vertical) || ((fixedWidth || fixedHeight) && (layout == ForeImageLayout.ScaleInner || layout == ForeImageLayout.ScaleOuter)))
							{
								horizontal.Add(ele);
							}
							else
							{
								vertical.Add(ele);
							}
						}
					}
					else
					{
						PanelElement panel = ele as PanelElement;
						if (panel != null)
						{
							if (!panel.GetVisibleValue(tile))
							{
								ele.Width = 0;
								ele.Height = 0;
							}
							else
							{
								// Undocked panels flow like other children. Docked panels are laid
								// out last, against the panel's edges.
								if (panel.Dock == DockStyle.None)
								{
									horizontal.Add(ele);
								}
								else
								{
									vertical.Add(ele);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Locates child elements one after another along the orientation of the panel.
		/// </summary>
		/// <param name="g">The <see cref="Graphics">Graphics</see> object.</param>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		/// <param name="rect">The specified area for locating.</param>
		/// <param name="eles">The list of child elements.</param>
		/// <returns>The size of the specified area that has been left unfilled.</returns>
		private Size LayoutHorizontalChildren(Graphics g, Tile tile, Rectangle rect, List<BaseElement> eles)
		{
			bool rtl = tile.Rtl;
			Padding padding = TileHelpers.GetMargin(Padding, rtl);
			rect.Width -= padding.Horizontal;
			rect.X += padding.Left;
			rect.Height -= padding.Vertical;
			rect.Y += padding.Top;
			if (Orientation == LayoutOrientation.Horizontal)
			{
				int maxHeight = 0;
				for (int i = 0; i < eles.Count; i++)
				{
					// ChildSpacing is added before every element except the first. If the element
					// turns out empty, the spacing is removed again, so hidden children leave no
					// gap.
					int space = this.ChildSpacing;
					if (i > 0)
					{
						// In right-to-left layout, elements fill from the right edge, so only the
						// width shrinks and X stays put.
						if (!rtl)
						{
							rect.X += space;
						}
						rect.Width -= space;
					}
					BaseElement ele = eles[i];
					ContentAlignment align = ele.Alignment;
					// Alignment along the flow axis has no meaning inside a row, so it is forced
					// to the left for this call. The user's value is restored right after.
					switch (align)
					{
						case ContentAlignment.TopCenter:
						case ContentAlignment.TopRight:
							ele.SetAlignmentValue(ContentAlignment.TopLeft);
							break;
						case ContentAlignment.MiddleCenter:
						case ContentAlignment.MiddleRight:
							ele.SetAlignmentValue(ContentAlignment.MiddleLeft);
							break;
						case ContentAlignment.BottomCenter:
						case ContentAlignment.BottomRight:
							ele.SetAlignmentValue(ContentAlignment.BottomLeft);
							break;
					}
					ele.Layout(g, tile, rect, Padding.Empty);
					ele.SetAlignmentValue(align);
					if (ele.Width <= 0 || ele.Height <= 0)
					{
						if (i > 0)
						{
							if (!rtl)
							{
								rect.X -= space;
							}
							rect.Width += space;
						}
					}
					else
					{
						space = ele.Width + ele.Margin.Horizontal;
						if (!rtl)
						{
							rect.X += space;
						}
						rect.Width -= space;
						ImageElement image = ele as ImageElement;
						if (image != null)
						{
							ForeImageLayout layout = image.ImageLayout;
							// Images that stretch across the row do not set the row height. Only
							// fixed or natural-size items count toward maxHeight.
							if (layout != ForeImageLayout.None && ele.FixedHeight == 0 && (ele.FixedWidth == 0 || (layout != ForeImageLayout.ScaleInner && layout != ForeImageLayout.ScaleOuter)))
							{
								continue;
							}
						}
						maxHeight = Math.Max(maxHeight, ele.Height + ele.Margin.Vertical);
					}
				}
				// Leftover size: the width remaining after all items, and the height not used by
				// the tallest item.
				return new Size(rect.Width, rect.Height - maxHeight);
			}
			int maxWidth = 0;
			for (int i = 0; i < eles.Count; i++)
			{
				int space = ChildSpacing;
				if (i > 0)
				{
					rect.Y += space;
					rect.Height -= space;
				}
				BaseElement ele = eles[i];
				ContentAlignment align = ele.Alignment;
				// In a column, vertical alignment is forced to the top during layout. The
				// horizontal part is kept.
				switch (align)
				{
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.BottomLeft:
						ele.SetAlignmentValue(ContentAlignment.TopLeft);
						break;
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
						ele.SetAlignmentValue(ContentAlignment.TopCenter);
						break;
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						ele.SetAlignmentValue(ContentAlignment.TopRight);
						break;
				}
				ele.Layout(g, tile, rect, Padding.Empty);
				ele.SetAlignmentValue(align);
				if (ele.Width <= 0 || ele.Height <= 0)
				{
					if (i > 0)
					{
						rect.Y -= space;
						rect.Height += space;
					}
				}
				else
				{
					space = ele.Height + ele.Margin.Vertical;
					rect.Y += space;
					rect.Height -= space;
					ImageElement image = ele as ImageElement;
					if (image != null)
					{
						ForeImageLayout layout = image.ImageLayout;
						if (layout != ForeImageLayout.None && ele.FixedWidth == 0 && (ele.FixedHeight == 0 || (layout != ForeImageLayout.ScaleInner && layout != ForeImageLayout.ScaleOuter)))
						{
							continue;
						}
					}
					maxWidth = Math.Max(maxWidth, ele.Width + ele.Margin.Horizontal);
				}
			}
			return new Size(rect.Width - maxWidth, rect.Height);
		}

		/// <summary>
		/// Locates child elements for covering specified area.
		/// </summary>
		/// <param name="g">The <see cref="Graphics">Graphics</see> object.</param>
		/// <param name="tile">The associated <see cref="Tile">Tile</see> object.</param>
		/// <param name="rect">The specified area for locating.</param>
		/// <param name="eles">The list of child elements.</param>
		private void LayoutVerticalChildren(Graphics g, Tile tile, Rectangle rect, List<BaseElement> eles)
		{
			Padding padding = TileHelpers.GetMargin(Padding, tile.Rtl);
			Rectangle rc = rect;

			rc.X += padding.Left;
			rc.Width -= padding.Horizontal;
			rc.Y += padding.Top;
			rc.Height -= padding.Vertical;
			foreach (BaseElement ele in eles)
			{
				PanelElement panel = ele as PanelElement;
				if (panel != null && panel.Dock != DockStyle.None)
				{
					// Docked panels share one shrinking rectangle that already has this panel's
					// padding applied. Other covering children get the full rectangle, with the
					// padding passed separately.
					panel.LayoutDocked(g, tile, ref rc);
				}
				else
				{
					ele.Layout(g, tile, rect, padding);
				}
			}
		}

		/// <summary>
		/// Retrieves a value indicating whether the <see cref="Visible"/> property 
		/// should be true or false.
		/// </summary>
		/// <param name="tile">The associated <see cref="Tile"/> object.</param>
		/// <returns>
		/// <c>true</c> if the <see cref="Visible"/> property should be true; 
		/// otherwise, <c>false</c>.
		/// </returns>
		private bool GetVisibleValue(Tile tile)
		{
			switch (VisibleSelector)
			{
				case IntValueSelector.Default:
					return (tile.IntValue != 0);
				case IntValueSelector.Unbound:
					return Visible;
				case IntValueSelector.IntValue1:
					return (tile.IntValue1 != 0);
				case IntValueSelector.IntValue2:
					return (tile.IntValue2 != 0);
				case IntValueSelector.IntValue3:
					return (tile.IntValue3 != 0);
				case IntValueSelector.IntValue4:
					return (tile.IntValue4 != 0);
				case IntValueSelector.IntValue5:
					return (tile.IntValue5 != 0);
			}
			// Unrecognized selector values count as visible.
			return true;
		}

		/// <summary>
		/// Retrieves a value indicating which color needs to be applied 
		/// for rendering background because the <see cref="BackColorSelector"/> 
		/// property can behave as the color source.
		/// </summary>
		/// <param name="tile">The associated <see cref="Tile"/> object.</param>
		/// <returns>The value of the <see cref="Color"/> type that would be used.</returns>
		private Color GetBackColor(Tile tile)
		{
			switch (BackColorSelector)
			{
				case BackColorSelector.Default:
					return tile.GetBackColor();
				case BackColorSelector.Unbound:
					return BackColor;
				case BackColorSelector.BackColor1:
					return tile.BackColor1;
				case BackColorSelector.BackColor2:
					return tile.BackColor2;
				case BackColorSelector.BackColor3:
					return tile.BackColor3;
				case BackColorSelector.BackColor4:
					return tile.BackColor4;
				case BackColorSelector.BackColor5:
					return tile.BackColor5;
				default:
					// An unrecognized selector draws magenta, which makes a bad value easy to see.
					return Color.Magenta;
			}
		}

		#endregion
	}
}
