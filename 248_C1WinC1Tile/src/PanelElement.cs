/*
 * Lays out and paints a rectangular element that holds child elements, and saves and loads it as
 * XML. Layout first sorts the children into two lists. One holds children stacked in a row or
 * column, and the other holds children that fill or dock to the panel's area. The stacked children
 * are laid out once to measure the leftover space. That space is then either cut from a panel with
 * no fixed size or turned into extra padding that aligns the content, and the stacked children are
 * laid out again. Docked panels then take strips from the padded client area in child order, and
 * Render paints the background and every child left with a positive size.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents an element which is a rectangular region that can contain other elements.
	/// </summary>
	[DefaultProperty("Children")]
	public class PanelElement : BaseElement, IElementCollectionOwner
	{
		#region Fields

		/// <summary>
		/// Child elements owned by this panel. Their order decides the stacking order and the order
		/// in which docked child panels take space.
		/// </summary>
		private ElementCollection _children;
		private LayoutOrientation _orientation;
		private DockStyle _dock;
		/// <summary>
		/// Interior spacing. LayoutSte and LayoutDocked/Layout briefly overwrite it through
		/// SetPaddingInt and restore it afterwards.
		/// </summary>
		private Padding _padding = Const.DefaultPanelPadding;
		/// <summary>
		/// Gap in pixels between neighbouring stacked children. The setter checks the range
		/// 0..10000, and the value 5 also acts as the XML default.
		/// </summary>
		private int _childSpacing = 5;
		private Color _backColor = Color.Empty;
		/// <summary>
		/// When not Unbound, the background comes from a Tile property and _backColor is ignored
		/// (see GetBackColor).
		/// </summary>
		private BackColorSelector _backColorSelector = BackColorSelector.Unbound;
		private bool _visible = true;
		/// <summary>
		/// When not Unbound, visibility comes from a Tile integer value and _visible is ignored
		/// (see GetVisible).
		/// </summary>
		private IntValueSelector _visibleSelector = IntValueSelector.Unbound;

		#endregion

		#region Constructor, Dispose

		/// <summary>
		/// Initializes a new instance of the <see cref="PanelElement"/> class.
		/// </summary>
		public PanelElement()
		{
			_children = new ElementCollection(this);
		}
		
		/// <summary>
		/// Releases the unmanaged resources used by the <see cref="PanelElement"/> and optionally
		/// releases the managed resources.
		/// </summary>
		/// <param name="disposing"><b>True</b> to release both managed and unmanaged
		/// resources; <b>false</b> to release only unmanaged resources.</param>
		protected override void Dispose(bool disposing)
		{
			// The base element is disposed first; only on an explicit dispose are the children
			// cleared as well.
			base.Dispose(disposing);
			if (disposing)
			{
				_children.Clear(true);
			}
		}
		#endregion

		#region XML

		//------------------------------------------------

		internal override string GetXmlNodeName()
		{
			// Element name used when this panel is written to XML.
			return "panelElement";
		}

		//------------------------------------------------

		internal override void LoadAttributes(XmlNode node)
		{
			// base
			base.LoadAttributes(node);

			// visible
			Visible = XmlUtil.Read(node, "visible", true);

			// visibleSelector
			string s = XmlUtil.Read(node, "visibleSelector", string.Empty);
			// Each attribute that is missing resets its property to the default, so loading into
			// an existing panel never keeps stale values. The defaults match the ones
			// SaveAttributes leaves out. An unknown enum name makes Enum.Parse throw.
			if (s.Length > 0)
				VisibleSelector = (IntValueSelector)Enum.Parse(typeof(IntValueSelector), s);
			else
				VisibleSelector = IntValueSelector.Unbound;

			// orientation
			s = XmlUtil.Read(node, "orientation", string.Empty);
			if (s.Length > 0)
			{
				// Only "Vertical"-style names other than the default are written by
				// SaveAttributes, so an empty value means Horizontal.
				Orientation = (LayoutOrientation)Enum.Parse(typeof(LayoutOrientation), s);
			}
			else
				Orientation = LayoutOrientation.Horizontal;

			//childSpacing
			ChildSpacing = XmlUtil.Read(node, "childSpacing", 5);

			//backColor
			s = XmlUtil.Read(node, "backColor", string.Empty);
			if (s.Length > 0)
			{
				// Color text is read through Util.ParseColor, the counterpart of Util.FormatColor
				// in SaveAttributes.
				BackColor = Util.ParseColor(s);
			}
			else
				ResetBackColor();

			//backColorSelector
			s = XmlUtil.Read(node, "backColorSelector", string.Empty);
			if (s.Length > 0)
			{
				BackColorSelector = (BackColorSelector)Enum.Parse(typeof(BackColorSelector), s);
			}
			else
				BackColorSelector = BackColorSelector.Unbound;

			//padding

			s = XmlUtil.Read(node, "padding", string.Empty);
			if (s.Length > 0)
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
				// Padding is parsed with the invariant culture, so the "left, top, right, bottom"
				// text reads back the same whatever the current culture is.
				Padding = (Padding)converter.ConvertFromString(null, System.Globalization.CultureInfo.InvariantCulture, s);
			}
			else
				ResetPadding();

			//	dock

			s = XmlUtil.Read(node, "dock", string.Empty);
			if (s.Length > 0)
			{
				// An absent attribute means the panel is not docked and takes part in stacked
				// layout.
				Dock = (DockStyle)Enum.Parse(typeof(DockStyle), s);
			}
			else
				Dock = DockStyle.None;
		}

		//-------------------------------------------------

		internal override void LoadElements(XmlNode node)
		{
			// base
			base.LoadElements(node);

			// Existing children are removed before loading, so a reload replaces the collection
			// instead of appending to it.
			Children.Clear(true);
			Util.LoadElements(node, Children, "children");
		}

		//-------------------------------------------------

		internal override void SaveAttributes(XmlWriter writer)
		{
			// base
			base.SaveAttributes(writer);

			// visible
			XmlUtil.Write(writer, "visible", Visible, true);

			// visibleSelector
			if (this.VisibleSelector != IntValueSelector.Unbound)
				writer.WriteAttributeString("visibleSelector", VisibleSelector.ToString());

			//orientation
			if (Orientation != LayoutOrientation.Horizontal)
				writer.WriteAttributeString("orientation", Orientation.ToString());

			//childSpacing
			XmlUtil.Write(writer, "childSpacing", ChildSpacing, 5);

			//backColor
			if (ShouldSerializeBackColor())
			{
				// Written only for a non-empty color. An empty BackColor means no background fill
				// and is what LoadAttributes restores when the attribute is absent.
				writer.WriteAttributeString("backColor", Util.FormatColor(BackColor));
			}

			//backColorSelector
			if (BackColorSelector != BackColorSelector.Unbound)
				writer.WriteAttributeString("backColorSelector", BackColorSelector.ToString());

			//padding
			if (ShouldSerializePadding())
			{
				TypeConverter converter = TypeDescriptor.GetConverter(typeof(Padding));
				// Invariant culture keeps the saved text readable by the converter call in
				// LoadAttributes.
				string s = converter.ConvertToString(null, System.Globalization.CultureInfo.InvariantCulture, this.Padding);
				writer.WriteAttributeString("padding", s);
			}

			// dock
			if (this.Dock != DockStyle.None)
				writer.WriteAttributeString("dock", Dock.ToString());
		}

		//-------------------------------------------------

		internal override void SaveElements(XmlWriter writer)
		{
			// base
			base.SaveElements(writer);

			// children
			if (ShouldSerializeChildren())
			{
				// The "children" wrapper is written only when there is at least one child;
				// LoadElements reads children from this same element name.
				writer.WriteStartElement("children");
				foreach (BaseElement e in Children)
					e.Save(writer);
				writer.WriteEndElement();
			}
		}

		#endregion

		#region Clone

		//-------------------------------------------------

		/// <summary>
		/// Gets an instance of the current element type.
		/// </summary>
		/// <returns>A new instance of an element.</returns>
		protected override BaseElement CreateInstance()
		{
			// Gives Clone a fresh, childless panel, so CopySettingsFrom can simply append the
			// cloned children.
			return new PanelElement();
		}

		//-------------------------------------------------

		/// <summary>
		/// Copies the property values of the specified element to the current element.
		/// </summary>
		/// <param name="element">The element from which to copy property values.</param>
		protected override void CopySettingsFrom(BaseElement element)
		{
			base.CopySettingsFrom(element);
			
			// The cast throws InvalidCastException if the source is not a PanelElement.
			PanelElement src = (PanelElement)element;

			// Fields are set directly rather than through the properties, so copying triggers no
			// Invalidate calls.
			_padding = src._padding;
			_orientation = src._orientation;
			_childSpacing = src._childSpacing;
			_backColor = src._backColor;
			_backColorSelector = src._backColorSelector;
			_dock = src._dock;

			_visible = src._visible;
			_visibleSelector = src._visibleSelector;

			// Each source child is cloned and appended, so the copy never shares child instances
			// with the source. Children already present in this panel are kept in front of the
			// copies.
			foreach (BaseElement e in src._children)
				_children.Add((BaseElement)e.Clone());
		}

		#endregion

		#region Implementation of IElementCollectionOwner

		/// <summary>
		/// Child collections ask their owner for the template; the panel passes the request up to
		/// its own owner and returns null when it has none.
		/// </summary>
		Template IElementCollectionOwner.GetTemplate()
		{
			if (Owner != null)
				return Owner.GetTemplate();
			return null;
		}
		
		ElementCollection IElementCollectionOwner.GetElements()
		{
			return _children;
		}

		void IElementCollectionOwner.Invalidate()
		{
			// A repaint request from a child is forwarded only when the panel can show at all.
			// That is when its own flag is on or when visibility depends on the tile through a
			// selector.
			if (_visible || _visibleSelector != IntValueSelector.Unbound)
				Invalidate();
		}

		#endregion

		#region Public properties
		//--------------------------------------------------

		/// <summary>
		/// Gets or sets a value indicating whether the panel element is visible.
		/// </summary>
		[C1Category("Behavior"), C1Description("PanelElement.Visible", "Indicates whether the panel element is visible.")]
		[DefaultValue(true)]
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
					// While a selector is bound, the flag has no effect on what is drawn, so no
					// repaint is needed.
					if (_visibleSelector == IntValueSelector.Unbound)
						Invalidate();
				}
			}
		}

		//--------------------------------------------------

		/// <summary>
		/// Gets or sets a property of a Tile to determine if the panel is visible.
		/// </summary>
		[C1Category("Behavior"), C1Description("PanelElement.VisibleSelector", "Specifies which property of a Tile is checked to determine whether the panel is visible.")]
		[DefaultValue(IntValueSelector.Unbound)]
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
					Invalidate();
				}
			}
		}

		//--------------------------------------------------

		/// <summary>
		/// Gets the collection of child elements contained in this panel element.
		/// </summary>
		[C1Category("Appearance"), C1Description("PanelElement.Children", "The collection of child elements contained in this panel element.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[Editor(typeof(Design.ElementCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
		public ElementCollection Children
		{
			get
			{
				return _children;
			}
		}

		/// <summary>
		/// Determines whether the contents of the <see cref="Children"/> collection should be
		/// persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the contents of the <see cref="Children"/> collection should be
		/// persisted; otherwise <b>false</b>.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeChildren()
		{
			return _children.Count > 0;
		}
		//--------------------------------------------------

		/// <summary>
		/// Gets or sets a value indicating whether the child elements are
		/// arranged horizontally or vertically.
		/// </summary>
		[C1Category("Layout"), C1Description("PanelElement.Orientation", "Indicates whether the child elements are arranged horizontally or vertically.")]
		[DefaultValue(LayoutOrientation.Horizontal)]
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
					Invalidate();
				}
			}
		}

		//--------------------------------------------------

		/// <summary>
		/// Gets or sets the amount of space between child elements.
		/// </summary>
		[C1Category("Layout"), C1Description("PanelElement.ChildSpacing", "Specifies the amount of space between child elements.")]
		[DefaultValue(5)]
		public int ChildSpacing
		{
			get
			{
				return _childSpacing;
			}
			set
			{
				// Util.ConstraintGE and ConstraintLE are called only when the value is outside
				// 0..10000.
				if (value < 0)
					Util.ConstraintGE("ChildSpacing", value, 0);
				if (value > 10000)
					Util.ConstraintLE("ChildSpacing", value, 10000);
				if (_childSpacing != value)
				{
					_childSpacing = value;
					Invalidate();
				}
			}
		}
		//--------------------------------------------------

		/// <summary>
		/// Gets or sets the background color of the panel element.
		/// </summary>
		[C1Category("Appearance"),
		C1Description("PanelElement.BackColor", "Specifies the background color of the panel element."),
		Localizable(true)]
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
					// A bound selector overrides this color, so a change only needs a repaint when
					// the selector is Unbound.
					if (_backColorSelector == BackColorSelector.Unbound)
						Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether the <see cref="BackColor"/> property should be 
		/// persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the contents of the <see cref="BackColor"/> property should be
		/// persisted; otherwise <b>false</b>.
		/// </returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			// Color.Empty is the default and means the panel paints no background.
			return !BackColor.IsEmpty;
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			BackColor = Color.Empty;
		}
		//--------------------------------------------------

		/// <summary>
		/// Gets or sets a Tile property to serve as the source of background color.
		/// </summary>
		[C1Category("Appearance"), C1Description("PanelElement.BackColorSelector", "Specifies which property of a Tile object behaves as the source of background color.")]
		[DefaultValue(BackColorSelector.Unbound)]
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
					Invalidate();
				}
			}
		}

		//--------------------------------------------------

		/// <summary>
		/// Gets or sets the interior spacing of the panel element.
		/// </summary>
		[C1Category("Layout"),
		C1Description("PanelElement.Padding", "The interior spacing of the panel element."),
		Localizable(true)]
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
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Changes padding without calling Invalidate; layout uses it to apply temporary alignment
		/// padding and then put the real value back.
		/// </summary>
		internal void SetPaddingInt(Padding padding)
		{
			_padding = padding;
		}

		/// <summary>
		/// Determines whether the <see cref="Padding"/> property should be 
		/// persisted.
		/// </summary>
		/// <returns>
		/// <b>True</b> if the contents of the <see cref="Padding"/> property should be
		/// persisted; otherwise <b>false</b>.
		/// </returns>
		protected bool ShouldSerializePadding()
		{
			// Compared with the same constant the field starts with and ResetPadding restores.
			return Padding != Const.DefaultPanelPadding;
		}

		/// <summary>
		/// Resets the <see cref="Padding"/> to its default value.
		/// </summary>
		public void ResetPadding()
		{
			Padding = Const.DefaultPanelPadding;
		}
		//--------------------------------------------------

		/// <summary>
		/// Gets or sets the docking state of the panel element.
		/// </summary>
		[C1Category("Layout"), C1Description("PanelElement.Dock", "Specifies which panel borders are docked to its parent element.")]
		[DefaultValue(DockStyle.None)]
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
					Invalidate();
				}
			}
		}

		#endregion

		#region Overrides

		//--------------------------------------------------
		internal override void Scale(float k)
		{
			// Scales padding side by side and the child spacing by factor k, then recurses into
			// every child. For example, k = 1.5 turns padding 4 into 6 and spacing 5 into whatever
			// Util.Scale rounds 7.5 to.
			base.Scale(k);

			int left = _padding.Left;
			int right = _padding.Right;
			int top = _padding.Top;
			int bottom = _padding.Bottom;

			Util.Scale(k, ref left);
			Util.Scale(k, ref right);
			Util.Scale(k, ref top);
			Util.Scale(k, ref bottom);

			// Padding is rebuilt through the field, bypassing the setter, so scaling triggers no
			// Invalidate.
			_padding = new Padding(left, top, right, bottom);

			Util.Scale(k, ref _childSpacing);

			// children
			foreach (BaseElement e in _children)
				e.Scale(k);
		}

		//--------------------------------------------------

		internal void ClearImageCache()
		{
			// Walks the child tree and clears the cache of every ImageElement, including those in
			// nested panels.
			foreach (BaseElement e in _children)
			{
				ImageElement image = e as ImageElement;
				if (image != null)
				{
					image.ClearCache();
				}
				else
				{
					PanelElement panel = e as PanelElement;
					if (panel != null)
						panel.ClearImageCache();
				}
			}
		}
		#endregion

		#region Rendering & layout

		//--------------------------------------------------

		internal override void Render(Graphics g, Tile tile)
		{
			// The fill uses the tile-resolved color, so panels bound to a selector can paint
			// differently per tile.
			Color backColor = GetBackColor(tile);
			if (!backColor.IsEmpty)
			{
				Brush fill = new SolidBrush(backColor);
				g.FillRectangle(fill, X, Y, Width, Height);
				// The brush is created and disposed for each render call.
				fill.Dispose();
			}

			foreach (BaseElement e in _children)
			{
				// Children with zero width or height are those hidden or skipped by layout, so
				// they are not drawn.
				if (e.Width > 0 && e.Height > 0)
				{
					e.Render(g, tile);
				}
			}
		}

		//------------------------------------------------

		internal void LayoutDocked(Graphics g, Tile tile, ref Rectangle dockRect)
		{
			// Lays out a panel whose Dock is not None inside dockRect and shrinks dockRect by the
			// strip it uses, so the next docked sibling gets what is left. An empty area or a
			// hidden panel collapses to zero size and leaves dockRect unchanged.
			if (dockRect.Width <= 0 || dockRect.Height <= 0 || !GetVisible(tile))
			{
				Width = 0;
				Height = 0;
				return;
			}

			List<BaseElement> stackedElements = new List<BaseElement>();
			List<BaseElement> docKElements = new List<BaseElement>();

			SeparateStackedElements(tile, stackedElements, docKElements);

			bool layoutHoriz = false;
			bool layoutVert = false;

			// initially assume whole dock area
			Width = dockRect.Width;
			Height = dockRect.Height;
			X = dockRect.X;
			Y = dockRect.Y;

			DockStyle dock = this.Dock;
			// In right-to-left tiles Left and Right docking are mirrored; for example, a
			// Left-docked panel sits at the right edge.
			if (tile.Rtl)
			{
				if (dock == DockStyle.Left)
					dock = DockStyle.Right;
				else if (dock == DockStyle.Right)
					dock = DockStyle.Left;
			}
			switch (dock)
			{
				case DockStyle.Left:
					// A fixed width caps the strip; without one the strip starts as the whole area
					// and is later shrunk to the stacked content. If there is no stacked content
					// the strip has zero width.
					if (FixedWidth > 0)
						Width = Math.Min(Width, FixedWidth);
					else
					{
						if (stackedElements.Count == 0)
						{
							Width = 0;
							return;
						}

						layoutHoriz = true;
					}
					break;

				case DockStyle.Right:
					if (FixedWidth > 0)
					{
						// Right-aligns the capped strip. For example, with dockRect X=10,
						// Width=100 and FixedWidth=30, X first becomes 110, Width becomes 30, and
						// X ends at 80.
						X += this.Width;
						Width = Math.Min(Width, FixedWidth);
						X -= this.Width;
					}
					else
					{
						if (stackedElements.Count == 0)
						{
							Width = 0;
							return;
						}

						layoutHoriz = true;
					}
					break;

				case DockStyle.Top:
					if (FixedHeight > 0)
						Height = Math.Min(Height, FixedHeight);
					else
					{
						if (stackedElements.Count == 0)
						{
							Height = 0;
							return;
						}

						layoutVert = true;
					}
					break;


				case DockStyle.Bottom:
					if (FixedHeight > 0)
					{
						// Same right-edge trick as the Right case, applied vertically so the strip
						// hugs the bottom.
						Y += this.Height;
						Height = Math.Min(Height, FixedHeight);
						Y -= this.Height;
					}
					else
					{
						if (stackedElements.Count == 0)
						{
							Height = 0;
							return;
						}

						layoutVert = true;
					}
					break;
			}

			// First pass over the stacked children; the returned size is the unused width and
			// height, not the used one.
			Rectangle rect = new Rectangle(X, Y, Width, Height);

			// layout stacked elements
			Size psize = LayoutSte(g, tile, rect, stackedElements);

			// Only positive leftover is used. When the content exactly fills or overflows the
			// area, the first pass stands and no second pass runs.
			if (psize.Width > 0 || psize.Height > 0)
			{
				Padding padding = Padding;
				// stacked elements have been laid out
				// move the panel in case of horizontal alignemnt
				// add space around

				Padding usePadding = padding;

				if (psize.Width > 0)
				{
					// A strip without a fixed width shrinks to its content. A Right-docked strip
					// moves X so that its right edge stays in place.
					if (layoutHoriz)
					{
						Width -= psize.Width;
						if (dock == DockStyle.Right)
							X += psize.Width;
					}
					else
					{
						// With a fixed size the leftover becomes extra padding placed by
						// AlignmentOfContents. For example, a leftover of 21 centred gives 10 on
						// the left and 11 on the right.
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.BottomLeft:
								padding.Right += psize.Width;
								break;

							case ContentAlignment.TopCenter:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.BottomCenter:
								padding.Left += psize.Width / 2;
								padding.Right += psize.Width - (psize.Width / 2);
								break;

							case ContentAlignment.TopRight:
							case ContentAlignment.MiddleRight:
							case ContentAlignment.BottomRight:
								padding.Left += psize.Width;
								break;
						}
					}
				}
				// vertical
				if (psize.Height > 0)
				{
					if (layoutVert)
					{
						// A strip without a fixed height shrinks to its content. A Bottom-docked
						// strip moves Y down so that its bottom edge stays fixed.
						this.Height -= psize.Height;
						if (dock == DockStyle.Bottom)
							Y += psize.Height;
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.TopCenter:
							case ContentAlignment.TopRight:
								padding.Bottom += psize.Height;
								break;

							case ContentAlignment.MiddleLeft:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.MiddleRight:
								padding.Top += psize.Height / 2;
								padding.Bottom += psize.Height - (psize.Height / 2);
								break;

							case ContentAlignment.BottomLeft:
							case ContentAlignment.BottomCenter:
							case ContentAlignment.BottomRight:
								padding.Top += psize.Height;
								break;
						}
					}
				}

				rect = new Rectangle(X, Y, Width, Height);

				// layout stacked in new client area
				SetPaddingInt(padding);
				// Second pass with the alignment padding in place. The real padding is restored
				// right after, without Invalidate, so the property never shows the temporary
				// value.
				LayoutSte(g, tile, rect, stackedElements);
				SetPaddingInt(usePadding);
			}

			// subtract used rect from dock rect
			switch (dock)
			{
				case DockStyle.Left:
					// Left and Top strips move the remaining area's origin past themselves; Right
					// and Bottom strips only shrink it.
					dockRect.Width -= Width;
					dockRect.X += Width;
					break;

				case DockStyle.Right:
					dockRect.Width -= Width;
					break;

				case DockStyle.Top:
					dockRect.Height -= Height;
					dockRect.Y += Height;
					break;

				case DockStyle.Bottom:
					dockRect.Height -= Height;
					break;
			}

			// Docked children of this panel are laid out inside its own final rectangle.
			LayoutDke(g, tile, rect, docKElements);
		}

		//--------------------------------------------------

		internal override void Layout(Graphics g, Tile tile, Rectangle rect, Padding pp)
		{
			// Lays out a panel that is not docked inside rect, using pp as extra outer padding. A
			// hidden panel or an empty area gives zero size.
			if (rect.Width <= 0 || rect.Height <= 0 || !GetVisible(tile))
			{
				Width = 0;
				Height = 0;
				return;
			}

			// Fixed sizes are taken first; a zero here means that dimension stretches to the
			// available space and later shrinks to the content.
			Width = FixedWidth;
			Height = FixedHeight;

			List<BaseElement> stackedElements = new List<BaseElement>();
			List<BaseElement> docKElements = new List<BaseElement>();

			SeparateStackedElements(tile, stackedElements, docKElements);

			if (stackedElements.Count == 0)
			{
				// With nothing stacked, the panel keeps a size only when both dimensions are
				// fixed.
				if (Width == 0 || Height == 0)
					return;
			}

			bool layoutHoriz = false;
			bool layoutVert = false;

			bool rtl = tile.Rtl;

			// Margins are mirrored for right-to-left tiles before computing the stretched
			// position.
			Padding margin = Util.AdjustRtl(Margin, rtl);

			if (Width > 0)
				Util.AlignFixedHorizontal(this, rtl, rect, pp);
			else
			{
				// Stretched width fills rect minus margin and outer padding. For example,
				// rect.Width 200, margin 2+2 and pp 5+5 give 186.
				X = rect.X + margin.Left + pp.Left;
				Width = rect.Width - margin.Horizontal - pp.Horizontal;
				if (Width <= 0)
					return;
				layoutHoriz = true;
			}

			if (Height > 0)
				Util.AlignFixedVertical(this, rect, pp);
			else
			{
				Y = rect.Y + margin.Top + pp.Top;
				Height = rect.Height - margin.Vertical - pp.Vertical;
				if (Height <= 0)
					return;
				layoutVert = true;
			}

			rect = new Rectangle(X, Y, Width, Height);

			Size psize = LayoutSte(g, tile, rect, stackedElements);

			if (psize.Width > 0 || psize.Height > 0)
			{
				Padding padding = Padding;
				// stacked elements have been laid out
				// move the panel in case of horizontal alignemnt
				// add space around

				Padding usePadding = padding;

				if (psize.Width > 0)
				{
					// A stretched panel shrinks by the unused width and is re-aligned as if that
					// were its fixed width.
					if (layoutHoriz)
					{
						Width -= psize.Width;
						Util.AlignFixedHorizontal(this, rtl, rect, pp);
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.BottomLeft:
								padding.Right += psize.Width;
								break;
							case ContentAlignment.TopCenter:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.BottomCenter:
								// The odd pixel of a centred leftover goes to the right or bottom
								// side.
								padding.Left += psize.Width / 2;
								padding.Right += psize.Width - (psize.Width / 2);
								break;

							case ContentAlignment.TopRight:

							case ContentAlignment.MiddleRight:

							case ContentAlignment.BottomRight:
								padding.Left += psize.Width;
								break;
						}
					}
				}
				// vertical
				if (psize.Height > 0)
				{
					if (layoutVert)
					{
						this.Height -= psize.Height;
						// A stretched panel shrinks by the unused height and is re-aligned
						// vertically in the same way.
						Util.AlignFixedVertical(this, rect, pp);
					}
					else
					{
						switch (AlignmentOfContents)
						{
							case ContentAlignment.TopLeft:
							case ContentAlignment.TopCenter:
							case ContentAlignment.TopRight:
								padding.Bottom += psize.Height;
								break;
							case ContentAlignment.MiddleLeft:
							case ContentAlignment.MiddleCenter:
							case ContentAlignment.MiddleRight:
								padding.Top += psize.Height / 2;
								padding.Bottom += psize.Height - (psize.Height / 2);
								break;
							case ContentAlignment.BottomLeft:
							case ContentAlignment.BottomCenter:
							case ContentAlignment.BottomRight:
								padding.Top += psize.Height;
								break;
						}
					}
				}

				rect = new Rectangle(X, Y, Width, Height);

				// layout stacked in new client area
				SetPaddingInt(padding);
				// Second stacked pass with the alignment padding, which is then restored without
				// Invalidate.
				LayoutSte(g, tile, rect, stackedElements);
				SetPaddingInt(usePadding);
			}

			// Docked children use the final panel rectangle, which the second pass may have
			// shrunk.
			LayoutDke(g, tile, rect, docKElements);
		}
		//--------------------------------------------------

		private void SeparateStackedElements(Tile tile,
			List<BaseElement> ste, List<BaseElement> dke)
		{
			// Sorts the children into stacked (ste) and docked or filling (dke) lists. Children
			// that cannot show are set to zero size so Render skips them, and child types not
			// handled here go into neither list with their size left as is.
			ElementCollection collection = _children;
			int n = collection.Count;

			for (int i = 0; i < n; i++)
			{
				BaseElement e = collection[i];
				TextElement text = e as TextElement;
				if (text != null)
				{
					// A text element is stacked if it has both fixed dimensions or some text for
					// this tile; otherwise it takes no space.
					if (text.FixedWidth > 0 && text.FixedHeight > 0
						|| text.GetText(tile).Length > 0)
						ste.Add(e);
					else
						e.Width = e.Height = 0;
				}
				else
				{
					ImageElement image = e as ImageElement;
					if (image != null)
					{
						// stack only the ones with some size set.
						ForeImageLayout layout = image.ImageLayout;
						// ClipNoPadding images always go to the filling list; they take no space
						// when the tile has no image.
						if (layout == ForeImageLayout.ClipNoPadding)
						{
							if (image.GetImage(tile) != null)
								dke.Add(e);
							else
								e.Width = e.Height = 0;
						}
						else
						{
							bool fixedWidth = image.FixedWidth > 0;
							bool fixedHeight = image.FixedHeight > 0;
							// An image without both fixed dimensions needs an actual image to
							// measure; without one it collapses to zero size.
							if (!fixedWidth || !fixedHeight)
							{
								if (image.GetImage(tile) == null)
								{
									e.Width = e.Height = 0;
									continue;
								}
							}
							// Stacked when the image has a definite size along the stacking axis;
							// the remaining images stretch and are laid out over the whole panel
							// by LayoutDke.
							if (fixedWidth && fixedHeight
								|| layout == ForeImageLayout.None
								// this also covers the case when panel is horiz and
								// fixed width is set (true for all the above cases)
								|| fixedWidth && Orientation == LayoutOrientation.Horizontal
								// the same with vertical and fixed height
								|| fixedHeight && Orientation == LayoutOrientation.Vertical
								// stretched and just one side is fixed
								|| (fixedWidth || fixedHeight) &&
								(layout == ForeImageLayout.ScaleInner ||
								layout == ForeImageLayout.ScaleOuter))
							{
								ste.Add(e);
							}
							else
							{
								dke.Add(e);
							}
						}
					}
					else
					{
						PanelElement panel = e as PanelElement;
						if (panel != null)
						{
							// Nested panels stack unless docked; hidden ones collapse to zero
							// size.
							if (!panel.GetVisible(tile))
								e.Width = e.Height = 0;
							else if (panel.Dock == DockStyle.None)
								ste.Add(e);
							else
								dke.Add(e);
						}
					}
				}
			}
		}

		//-------------------------------------------------------
		private Size LayoutSte(Graphics g, Tile tile, Rectangle rect, List<BaseElement> ste)
		{
			// Places each stacked child one after another inside rect less padding and returns the
			// leftover space. In the horizontal case the height is what remains below the tallest
			// child of definite height.
			bool rtl = tile.Rtl;
			Padding padding = Util.AdjustRtl(Padding, rtl);

			rect.Width -= padding.Horizontal;
			rect.X += padding.Left;

			rect.Height -= padding.Vertical;
			rect.Y += padding.Top;

			if (Orientation == LayoutOrientation.Horizontal)
			{
				int minHeight = 0;

				for (int i = 0; i < ste.Count; i++)
				{
					// The spacing is consumed before every child except the first, and given back
					// if that child turns out empty.
					int space = this.ChildSpacing;
					if (i > 0)
					{
						// In right-to-left tiles only the width shrinks, so the next child is laid
						// out in a narrower rectangle with the same left edge.
						if (!rtl)
							rect.X += space;
						rect.Width -= space;
					}

					BaseElement e = ste[i];

					ContentAlignment alignment = e.Alignment;

					// For the row, the child's horizontal alignment is forced to Left, keeping its
					// vertical part, so it sits at the running position. The real alignment is
					// restored right after the child's Layout call.
					switch (alignment)
					{
						case ContentAlignment.TopCenter:
						case ContentAlignment.TopRight:
							e.SetAlignmentInt(ContentAlignment.TopLeft);
							break;
						case ContentAlignment.MiddleCenter:
						case ContentAlignment.MiddleRight:
							e.SetAlignmentInt(ContentAlignment.MiddleLeft);
							break;
						case ContentAlignment.BottomCenter:
						case ContentAlignment.BottomRight:
							e.SetAlignmentInt(ContentAlignment.BottomLeft);
							break;
					}

					e.Layout(g, tile, rect, Padding.Empty);
					e.SetAlignmentInt(alignment);

					if (e.Width <= 0 || e.Height <= 0)
					{
						if (i > 0)
						{
							if (!rtl)
								rect.X -= space;
							rect.Width += space;
						}
					}
					else
					{
						// Advances by the child's width plus its margins. For example, a child 40
						// wide with margins 2+2 moves the next one 44 pixels.
						space = e.Width + e.Margin.Horizontal;
						if (!rtl)
							rect.X += space;
						rect.Width -= space;

						ImageElement image = e as ImageElement;

						if (image != null)
						{
							ForeImageLayout layout = image.ImageLayout;
							// Images that scale freely with the panel's height do not count toward
							// the minimum height, since they would stretch to any height.
							if (layout != ForeImageLayout.None &&
								e.FixedHeight == 0 &&
								// fixedWidth is > 0 - other elements (panels)
								// might have just width set and styched height!
								(e.FixedWidth == 0 ||
								layout != ForeImageLayout.ScaleInner &&
								layout != ForeImageLayout.ScaleOuter))
							{
								// layout size is variable - maximize height
								continue;
							}
						}

						// Tracks the tallest definite child including margins. For example, an
						// inner height of 80 and a tallest child of 30+4 return a leftover height
						// of 46.
						minHeight = Math.Max(minHeight, e.Height + e.Margin.Vertical);
					}
				}

				// The leftover width is whatever the running rectangle has left after the last
				// child and its spacing.
				return new Size(rect.Width, rect.Height - minHeight);
			}

			// vertical
			int minWidth = 0;
			for (int i = 0; i < ste.Count; i++)
			{
				int space = ChildSpacing;
				if (i > 0)
				{
					rect.Y += space;
					rect.Height -= space;
				}

				BaseElement e = ste[i];

				ContentAlignment alignment = e.Alignment;

				// For the column, vertical alignment is forced to Top, keeping the horizontal
				// part, and it is restored after Layout.
				switch (alignment)
				{
					case ContentAlignment.MiddleLeft:
					case ContentAlignment.BottomLeft:
						e.SetAlignmentInt(ContentAlignment.TopLeft);
						break;
					case ContentAlignment.MiddleCenter:
					case ContentAlignment.BottomCenter:
						e.SetAlignmentInt(ContentAlignment.TopCenter);
						break;
					case ContentAlignment.MiddleRight:
					case ContentAlignment.BottomRight:
						e.SetAlignmentInt(ContentAlignment.TopRight);
						break;
				}

				e.Layout(g, tile, rect, Padding.Empty);
				e.SetAlignmentInt(alignment);

				if (e.Width <= 0 || e.Height <= 0)
				{
					if (i > 0)
					{
						rect.Y -= space;
						rect.Height += space;
					}
				}
				else
				{
					// Advances down by the child's height plus its vertical margins; vertical
					// stacking ignores right-to-left order.
					space = e.Height + e.Margin.Vertical;
					rect.Y += space;
					rect.Height -= space;

					ImageElement image = e as ImageElement;

					if (image != null)
					{
						ForeImageLayout layout = image.ImageLayout;
						// Images that stretch freely in width do not count toward the minimum
						// width.
						if (layout != ForeImageLayout.None &&
							e.FixedWidth == 0
							&& (e.FixedHeight == 0 ||
							layout != ForeImageLayout.ScaleInner &&
							layout != ForeImageLayout.ScaleOuter))
						{
							continue;
						}
					}
					minWidth = Math.Max(minWidth, e.Width + e.Margin.Horizontal);
				}
			}

			// Returns the unused width beside the widest definite child and the unused height
			// below the last one.
			return new Size(rect.Width - minWidth, rect.Height);
		}

		/// <summary>
		/// Docked child panels carve strips from the padded area rc one by one in list order, each
		/// shrinking rc. Other filling children get the full rectangle with the padding passed as
		/// their outer padding.
		/// </summary>
		private void LayoutDke(Graphics g, Tile tile, Rectangle fullRc, List<BaseElement> dke)
		{
			Padding padding = Util.AdjustRtl(Padding, tile.Rtl);
			Rectangle rc = fullRc;
			rc.X += padding.Left;
			rc.Width -= padding.Horizontal;
			rc.Y += padding.Top;
			rc.Height -= padding.Vertical;

			foreach (BaseElement e in dke)
			{
				PanelElement panel = e as PanelElement;
				if (panel != null && panel.Dock != DockStyle.None)
				{
					panel.LayoutDocked(g, tile, ref rc);
				}
				else
				{
					e.Layout(g, tile, fullRc, padding);
				}
			}
		}

		//----------------------------------------

		private bool GetVisible(Tile tile)
		{
			// Resolves visibility for a given tile. A bound selector reads a tile integer value
			// where any non-zero value means visible, and Unbound falls back to the Visible
			// property.
			switch (VisibleSelector)
			{
				case IntValueSelector.Default: return tile.IntValue != 0;
				case IntValueSelector.Unbound: return this.Visible;
				case IntValueSelector.IntValue1: return tile.IntValue1 != 0;
				case IntValueSelector.IntValue2: return tile.IntValue2 != 0;
				case IntValueSelector.IntValue3: return tile.IntValue3 != 0;
				case IntValueSelector.IntValue4: return tile.IntValue4 != 0;
				case IntValueSelector.IntValue5: return tile.IntValue5 != 0;
			}
			// Reached only for a selector value not covered above; in that case the panel is
			// treated as visible.
			Debug.Assert(false);
			return true;
		}

		//---------------------------------------
		private Color GetBackColor(Tile tile)
		{
			// Resolves the background for a given tile: Default asks the tile, the numbered
			// selectors read the tile's color slots, and Unbound uses BackColor.
			switch (this.BackColorSelector)
			{
				case BackColorSelector.Default: return tile.GetBackColor();
				case BackColorSelector.Unbound: return this.BackColor;
				case BackColorSelector.BackColor1: return tile.BackColor1;
				case BackColorSelector.BackColor2: return tile.BackColor2;
				case BackColorSelector.BackColor3: return tile.BackColor3;
				case BackColorSelector.BackColor4: return tile.BackColor4;
				case BackColorSelector.BackColor5: return tile.BackColor5;
			}
			Debug.Assert(false);
			// Reached only for a selector value not covered above; Magenta is returned in that
			// case.
			return Color.Magenta;
		}
        #endregion
	}
}
