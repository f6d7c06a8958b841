/*
 * Represents one group of tiles inside a C1TileControl: it owns a TileCollection, arranges the
 * group's visible tiles in one of three layout modes, and paints its header text, tiles and
 * design-time border. The owner is attached through SetOwner. One of the Arrange methods computes
 * the group size and each tile's pixel size and location, and PaintTiles then draws from those
 * results, shifted by the position given through SetPosition and by the control's scroll offset.
 * All boolean state, such as visibility, dirty layout, cached text measurement, tooltip need,
 * designer highlight and disposal, is kept as bits of one flags field.
 */
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Xml;
using System.ComponentModel;
using System.ComponentModel.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	[DesignTimeVisible(false)]
	[ToolboxItem(false)]
	public class Group : System.ComponentModel.Component
	{
		#region ** fields

		/// <summary>
		/// Bits of _flags, each read and written through the Flags helpers. ES_DIRTY_DISPOSING is
		/// set once Dispose has run and is what IsDisposed reports.
		/// </summary>
		const uint ES_DIRTY_DISPOSING = 0x0001;
		const uint ES_DIRTY_LAYOUT = 0x0002;
		const uint ES_DIRTY_TEXT = 0x0004;
		const uint ES_TEXT_TOOLTIP = 0x0008;
		const uint ES_DESIGNER_HOT = 0x0020;
		const uint ES_DESIGNER_SELECTED = 0x0040;
		const uint ES_EMPTY = 0x0010;
		const uint ES_IN_COLLECTION_EDITOR = 0x0080;
		const uint ES_VISIBLE = 0x0100;

		uint _flags; // E_xxx
		C1TileControl _tileControl;
		string _name = string.Empty, _text = string.Empty;
		object _tag;
		TileCollection _tiles;
		/// <summary>
		/// Group size and position in pixels. The Arrange methods set _w and _h, _x and _y come
		/// only from SetPosition, and SetWidth can replace the width afterwards.
		/// </summary>
		int _w, _h, _x, _y;
		/// <summary>
		/// Header rectangle from the last PaintTiles call; it is reset to empty on each paint that
		/// reaches the header step and stays empty when there is no text or no room for it.
		/// </summary>
		Rectangle _textBounds;
		PaintEventHandler _paint;

		#endregion

		#region ** ctor

		/// <summary>
		/// A new group is visible and marked dirty so the owner's next layout pass arranges it; the
		/// tile collection gets this group as its owner.
		/// </summary>
		public Group()
		{
			Flags(ES_VISIBLE, true);
			DirtyLayout = true;
			_tiles = new TileCollection(this);
		}

		#endregion

		#region ** disposing

		protected override void Dispose(bool disposing)
		{
			// The group is taken out of the owner's Groups before its tiles are disposed, so the
			// control no longer lists it; the removal is skipped when that collection is already
			// empty.
			if (disposing)
			{
				// remove self from owner
				if (_tileControl != null)
				{
					GroupCollection groups = _tileControl.Groups;
					if (groups.Count > 0)
					{
						groups.Remove(this);
					}
					_tileControl = null;
				}

				// dispose all tiles
				_tiles.Clear(true);
			}

			base.Dispose(disposing);
			Flags(ES_DIRTY_DISPOSING, true);
		}

		#endregion

		#region ** persistence

		internal void LoadFromXml(XmlNode node)
		{	
			// read internal properties
			Text = XmlHelper.ReadStringAttribute(node, "text", string.Empty);
			// Missing attributes fall back to the same defaults SaveToXml passes for these values:
			// empty text and visible.
			Visible = XmlHelper.ReadBoolAttribute(node, "visible", true);

			// read tiles
			PropertyDescriptor tilesPropDesc = null;
			IComponentChangeService changeService = null;
			C1TileControl control = TileControl;
			if (control != null)
			{
				changeService = control.GetChangeService();
			}
			// A change service exists only when the owner provides one; the whole tile replacement
			// is then reported as one change of the Tiles property so the designer records it.
			if (changeService != null)
			{
				tilesPropDesc = TypeDescriptor.GetProperties(this).Find("Tiles", false);
				changeService.OnComponentChanging(this, tilesPropDesc);
			}
			// Existing tiles are disposed, not just removed, before the saved ones are read.
			Tiles.Clear(true);
			foreach (XmlNode tileNode in node.SelectNodes("tiles/tile"))
			{
				Tile tile = new Tile();
				tile.Name = XmlHelper.ReadStringAttribute(tileNode, "name", string.Empty);
				// Each tile joins the collection before loading its own settings, so it already
				// belongs to this group while its LoadFromXml runs; with a designer each tile's
				// load is also bracketed by its own changing and changed notifications.
				Tiles.Add(tile);
				if (changeService != null)
				{
					changeService.OnComponentChanging(tile, null);
				}
				tile.LoadFromXml(tileNode);
				if (changeService != null)
				{
					changeService.OnComponentChanged(tile, null, null, null);
				}
			}
			if (changeService != null)
			{
				changeService.OnComponentChanged(this, tilesPropDesc, null, null);
			}
		}

		internal void SaveToXml(XmlWriter writer, string element)
		{
			writer.WriteStartElement(element);
			XmlHelper.WriteAttribute(writer, "name", Name, string.Empty);
			XmlHelper.WriteAttribute(writer, "text", Text, string.Empty);
			XmlHelper.WriteAttribute(writer, "visible", Visible, true);
			// The tiles element is written only when there are tiles; on reload a missing element
			// yields no tile nodes, so the group ends up empty after Tiles.Clear.
			if (ShouldSerializeTiles())
			{
				writer.WriteStartElement("tiles");
				foreach (Tile tile in Tiles)
				{
					tile.SaveToXml(writer, "tile");
				}
				writer.WriteEndElement();
			}
			writer.WriteEndElement();
		}

		#endregion

		#region ** public properties

		/// <summary>
		/// Reveals whether the component has been disposed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get { return Flags(ES_DIRTY_DISPOSING); }
		}

		/// <summary>
		/// Gets the name of the group.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			// When sited in a designer the site name is returned and the stored _name is ignored;
			// StoredName always returns the stored value.
			get { return (Site == null) ? _name : Site.Name; }
			set { _name = value ?? string.Empty; }
		}

		internal string StoredName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the owner of the group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TileControl TileControl
		{
			get { return _tileControl; }
		}

		/// <summary>
		/// Gets or sets the index of group in C1TileControl.Groups collection (read-only in the collection editor).
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[C1Description("Group.Index", "Gets or sets the index of group in C1TileControl.Groups collection (read-only in the collection editor)."), C1Category("Design")]
		public int Index
		{
			get
			{
				C1TileControl control = _tileControl;
				// -1 when the group has no owner.
				return (control != null) ? control.Groups.IndexOf(this) : -1;
			}
			set
			{
				C1TileControl control = _tileControl;
				// Setting is ignored without an owner, for negative values and while the
				// collection editor hosts the group.
				if (control == null || value < 0 || InCollectionEditor)
				{
					return;
				}
				GroupCollection groups = control.Groups;
				int oldIndex = groups.IndexOf(this);
				// Too-large values are clamped to the last position. Example: with four groups and
				// this one at 1, setting 10 becomes 3; RemoveAt(1) leaves three groups and
				// Insert(3) appends, so the group ends last.
				if (value >= groups.Count)
				{
					value = groups.Count - 1;
				}
				// oldIndex below zero means the owner's collection does not hold this group, so
				// nothing is moved.
				if (oldIndex == value || oldIndex < 0)
				{
					return;
				}
				IComponentChangeService srv = control.GetChangeService();
				if (srv == null)
				{
					groups.RemoveAt(oldIndex);
					groups.Insert(value, this);
				}
				else
				{
					// change index in a transaction
					Exception exc = null;
					// At design time the move runs inside a designer transaction and is reported
					// as a change of the control's Groups property; an exception cancels the
					// transaction and is thrown again after the catch block.
					DesignerTransaction tran = control.GetDesignerHost().CreateTransaction(C1.Win.C1Tile.Localization.Strings.MiscStrings.SetIndexPropertyTransaction);
					try
					{
						PropertyDescriptor pdesc = TypeDescriptor.GetProperties(control).Find("Groups", false);
						srv.OnComponentChanging(control, pdesc);
						groups.RemoveAt(oldIndex);
						groups.Insert(value, this);
						srv.OnComponentChanged(control, pdesc, null, null);
						if (tran != null)
						{
							tran.Commit();
						}
					}
					catch (Exception ex)
					{
						exc = ex;
						if (tran != null)
						{
							tran.Cancel();
						}
					}
					if (exc != null)
					{
						throw exc;
					}
				}
				// Runs after every successful move, with or without a designer, to bring the group
				// into view.
				control.ScrollToGroup(this, true);
			}
		}

		/// <summary>
		/// Gets or sets user-defined data associated with the group.
		/// </summary>
		[TypeConverter(typeof(StringConverter)),
		Bindable(true),
		C1Description("Group.Tag", "User-defined data associated with the group."), C1Category("Data"),
		DefaultValue(null), Localizable(false)]
		public object Tag
		{
			get { return _tag; }
			set { _tag = value; }
		}

		/// <summary>
		/// Gets the collection of tiles.
		/// The collection can be modified with the collection editor.
		/// </summary>
		[C1Description("Group.Tiles", "The collection of tiles."), C1Category("Data")]
		[Editor("C1.Win.C1Tile.Design.TileCollectionEditor, C1.Win.C1TileControl.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public TileCollection Tiles
		{
			get { return _tiles; }
		}

		/// <summary>
		/// Indicates whether the Tiles collection contains any items.
		/// </summary>
		/// <returns>An Boolean value to be used by the code serializer to determine if a Tiles property should be serialized.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeTiles()
		{
			// Decides both designer code serialization of Tiles and whether SaveToXml writes a
			// tiles element.
			return (_tiles.Count > 0);
		}

		/// <summary>
		/// Gets the horizontal position of the group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			get { return _x; }
		}

		/// <summary>
		/// Gets the vertical position of the group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get { return _y; }
		}

		/// <summary>
		/// Gets the width of the group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get { return _w; }
		}

		/// <summary>
		/// Gets the height of the group.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get { return _h; }
		}

		/// <summary>
		/// Gets or sets text displayed in the group header.
		/// </summary>
		[C1Description("Group.Text", "Specifies the group title."), C1Category("Appearance")]
		[DefaultValue(""), Localizable(true)]
		public string Text
		{
			get { return _text; }
			set
			{
				if (value == null)
				{
					value = string.Empty;
				}
				// Only a real change marks the text for re-measurement, which also clears
				// NeedsTooltip, and repaints; null is stored as an empty string.
				if (_text != value)
				{
					_text = value;
					TextBoundsUpdated = true;
					InvalidateControl();
				}
			}
		}

		/// <summary>
		/// Gets or sets a value that determines if the group is visible.
		/// </summary>
		[C1Description("Group.Visible", "Indicates whether the Group is visible."), C1Category("Behavior")]
		[DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return Flags(ES_VISIBLE);
			}
			set
			{
				// Flags returns true only when the visibility bit changes, so assigning the
				// current value does nothing.
				if (Flags(ES_VISIBLE, value))
				{
					TileCollection tiles = _tiles;
					bool tilesFound = false;
					bool foundTopCheckedTile = false;
					for (int i = 0; i < tiles.Count; i++)
					{
						Tile tile = tiles[i];
						if (tile.Visible)
						{
							// Hiding the group stops slide shows and frees the cached bitmaps of
							// its visible tiles.
							if (!value)
							{
								tile.StopSlideShow();
								tile.DisposeBitmap();
							}
							if (tile.Checked)
							{
								foundTopCheckedTile = true;
							}
							tilesFound = true;
						}
					}
					// Layout and repaint are requested only when at least one tile was visible, so
					// a group without visible tiles changes nothing on screen; a visible checked
					// tile also starts the control's check-change animation.
					if (tilesFound)
					{
						DirtyLayout = true;
						if (_tileControl != null)
						{
							if (foundTopCheckedTile)
							{
								_tileControl.AnimateGroupsCheckChange();
							}
							_tileControl.InvalidateGroup(false, false);
						}
					}
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the group is hosted by collection editor.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool InCollectionEditor
		{
			get { return Flags(ES_IN_COLLECTION_EDITOR); }
			set { Flags(ES_IN_COLLECTION_EDITOR, value); }
		}

		/// <summary>
		/// Occurs when the group is redrawing.
		/// </summary>
		[C1Description("Group.Paint", "Occurs when the group is redrawing."), C1Category("Appearance")]
		public event PaintEventHandler Paint
		{
			add { _paint += value; }
			remove { _paint -= value; }
		}

		/// <summary>
		/// Raises the OnPaint event.
		/// </summary>
		/// <param name="e"></param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			// Handlers get this group as sender; nothing happens when none are attached.
			if (_paint != null)
			{
				_paint(this, e);
			}
		}

		#endregion

		#region ** layout

		/// <summary>
		/// Packs visible tiles, in collection order, into a band gridWidth cells tall that grows to
		/// the right. columns[r] holds the first free cell column in cell row r. A tile goes to the
		/// row with the smallest free column, earliest on ties, whose span of VerticalSize rows has
		/// no row reaching further right than that first row. When no row is below the current
		/// width xMax, the tile starts at column xMax in row 0.
		/// </summary>
		internal void ArrangeHorizontal(int gridWidth)
		{
			// Both flags are reset before the visibility check, so a hidden group counts as laid
			// out and empty while keeping its previous size.
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
			{
				return;
			}

			C1TileControl control = _tileControl;
			Padding tilePadding = control.GroupPadding;
			int spacing = control.CellSpacing;
			int cellWidth = control.CellWidth + spacing;
			int cellHeight = control.CellHeight + spacing;
			int[] columns = new int[gridWidth]; // current depth profile, one element per row
			int xMax = 0; // group width
			int yMax = tilePadding.Top; // group height

			TileCollection tiles = this._tiles;
			for (int i = 0; i < tiles.Count; i++)
			{
				// get tile size
				Tile tile = tiles[i];
				if (!tile.Visible)
				{
					continue;
				}
				int xSize = tile.HorizontalSize;
				int ySize = tile.VerticalSize;
				// Pixel size covers the cells and the spacing between them but not after the last
				// one: a tile 2 cells wide with CellWidth 100 and CellSpacing 10 is 2*110-10 = 210
				// wide.
				tile.SetSize(xSize * cellWidth - spacing, ySize * cellHeight - spacing);

				// find position for the tile
				int yMin = xMax;
				int yCell = 0;
				// Example with gridWidth 3 and tiles of 2x2, 1x1, 1x1 and 1x1 cells: the first
				// finds no row below xMax 0 and goes to column 0, row 0, giving columns [2,2,0];
				// the second takes row 2 at column 0, the third row 2 at column 1, and the fourth,
				// with every row at 2, falls back to column 2, row 0.
				for (int j = 0; j <= gridWidth - ySize; j++)
				{
					int y = columns[j];
					if (y < yMin)
					{
						bool ok = true;
						// The other rows of the span must not reach further right than row j,
						// otherwise the tile would overlap tiles already placed there.
						for (int k = j + 1; k < j + ySize; k++)
						{
							if (columns[k] > y)
							{
								ok = false;
								break;
							}
						}
						if (ok)
						{
							yMin = y;
							yCell = j;
						}
					}
				}

				// place tile
				tile.SetLocation(yMin * cellWidth + tilePadding.Left, yCell * cellHeight + tilePadding.Top);
				yMin += xSize;
				// Clamped because a tile taller than the band skips the search, lands in row 0 and
				// would otherwise write past the array.
				for (int j = yCell, k = System.Math.Min(gridWidth, yCell + ySize); j < k; j++)
				{
					columns[j] = yMin;
				}

				// extend group bounds
				xMax = System.Math.Max(xMax, yMin);
				// yMax is a pixel bottom edge that already includes the top padding, so the height
				// only adds the bottom padding.
				yMax = System.Math.Max(yMax, tile.Y + tile.Height);
				Empty = false;
			}
			// xMax cells wide, without spacing after the last column, plus left and right padding.
			_w = tilePadding.Horizontal + xMax * cellWidth - spacing;
			_h = tilePadding.Bottom + yMax;
			// Makes the next PaintTiles measure the header text again for the tooltip check.
			TextBoundsUpdated = true;
		}

		/// <summary>
		/// Same packing as ArrangeHorizontal with the axes swapped: rowCount is the number of cell
		/// columns across, rows[c] holds the first free cell row in column c, spans run over
		/// HorizontalSize columns and the group grows downwards. Here xMax counts cell rows and
		/// yMax is the pixel right edge, which includes the left padding.
		/// </summary>
		internal void ArrangeVertical(int rowCount)
		{
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
			{
				return;
			}

			C1TileControl tc = _tileControl;
			Padding tilePadding = tc.GroupPadding;
			int spacing = tc.CellSpacing;
			int cellWidth = tc.CellWidth + spacing;
			int cellHeight = tc.CellHeight + spacing;
			int[] rows = new int[rowCount]; // current depth profile, one element per column
			int xMax = 0; // group height
			int yMax = tilePadding.Left; // group width

			TileCollection tiles = this._tiles;
			for (int i = 0; i < tiles.Count; i++)
			{
				// get tile size
				Tile tile = tiles[i];
				if (!tile.Visible)
				{
					continue;
				}
				int xSize = tile.HorizontalSize;
				int ySize = tile.VerticalSize;
				tile.SetSize(xSize * cellWidth - spacing, ySize * cellHeight - spacing);

				// find position for the tile
				int yMin = xMax;
				int xCell = 0;
				for (int j = 0; j <= rowCount - xSize; j++)
				{
					int y = rows[j];
					if (y < yMin)
					{
						bool ok = true;
						for (int k = j + 1; k < j + xSize; k++)
						{
							if (rows[k] > y)
							{
								ok = false;
								break;
							}
						}
						if (ok)
						{
							yMin = y;
							xCell = j;
						}
					}
				}

				// place tile
				tile.SetLocation(xCell * cellWidth + tilePadding.Left, yMin * cellHeight + tilePadding.Top);
				yMin += ySize;
				// Clamped for a tile wider than rowCount, which skips the search and lands in
				// column 0.
				for (int j = xCell, k = System.Math.Min(rowCount, xCell + xSize); j < k; j++)
				{
					rows[j] = yMin;
				}

				// extend group bounds
				xMax = System.Math.Max(xMax, yMin);
				yMax = System.Math.Max(yMax, tile.X + tile.Width);
				Empty = false;
			}
			_h = tilePadding.Vertical + xMax * cellHeight - spacing;
			_w = tilePadding.Right + yMax;
			TextBoundsUpdated = true;
		}

		/// <summary>
		/// Places each visible tile at its own LeftCell and TopCell, which are 1-based, without
		/// looking at other tiles. Example: with CellWidth 100, CellSpacing 10 and LeftCell 3, x is
		/// 2*110 plus the left padding.
		/// </summary>
		internal void ArrangeByCell()
		{
			Empty = true;
			DirtyLayout = false;
			if (!Visible)
			{
				return;
			}
			C1TileControl control = _tileControl;
			Padding tilePadding = control.GroupPadding;
			int spacing = control.CellSpacing;
			int cellWidth = control.CellWidth + spacing;
			int cellHeight = control.CellHeight + spacing;
			TileCollection tiles = this._tiles;
			// Starting at the padding makes a group without visible tiles span its left and right
			// padding; both then track pixel right and bottom edges.
			int xMax = tilePadding.Left;
			int yMax = tilePadding.Top;
			for (int i = 0; i < tiles.Count; i++)
			{
				// get tile size
				Tile tile = tiles[i];
				if (!tile.Visible)
				{
					continue;
				}
				int xSize = tile.HorizontalSize * cellWidth - spacing;
				int ySize = tile.VerticalSize * cellHeight - spacing;
				tile.SetSize(xSize, ySize);

				// calculate tile location
				int x = (tile.LeftCell - 1) * cellWidth + tilePadding.Left;
				int y = (tile.TopCell - 1) * cellHeight + tilePadding.Top;
				tile.SetLocation(x, y);

				// extend group bounds
				xMax = System.Math.Max(xMax, x + xSize);
				yMax = System.Math.Max(yMax, y + ySize);
				Empty = false;
			}
			_w = tilePadding.Right + xMax;
			_h = tilePadding.Bottom + yMax;
			TextBoundsUpdated = true;
		}

		#endregion

		#region ** render

		/// <summary>
		/// Renders the group on the specified graphics.
		/// </summary>
		/// <param name="gr">The graphics.</param>
		/// <param name="currentTime">Current time.</param>
		internal void PaintTiles(System.Drawing.Graphics gr, long currentTime)
		{
			C1TileControl control = _tileControl;
			int gx = _x;
			int gy = _y;
			int gw = _w;
			int gh = _h;
			// The scroll offset moves the group only along the scrolling axis; a group lying
			// wholly outside the viewport on that axis is not painted, and its text bounds keep
			// the previous value.
			int baseOffset = control.ScrollOffset;
			if (control.Horizontal)
			{
				gx += baseOffset;
				if (gx > control.ViewportWidth || gx + gw < 0)
				{
					return;
				}
			}
			else
			{
				gy += baseOffset;
				if (gy > control.ViewportHeight || gy + gh < 0)
				{
					return;
				}
			}
			// Control padding is added only after the viewport test.
			gx += control.Padding.Left;
			gy += control.Padding.Top;
			bool rtl = this.Rtl;

			// draw header text
			_textBounds = Rectangle.Empty;
			if (_text.Length > 0)
			{
				// The header sits in the group's top padding: its width is the group width minus
				// GroupTextX and its height is GroupPadding.Top minus GroupTextY; with no room the
				// text is not drawn.
				int w = gw - control.GroupTextX;
				int h = control.GroupPadding.Top - control.GroupTextY;
				if (w > 0 && h > 0)
				{
					if (_textBounds.Width != w || _textBounds.Height != h)
					{
						// clear cached bounds if text rect changes
						TextBoundsUpdated = true;
					}
					Font font = control.GetGroupFont();
					TextFormatFlags flags = Defaults.TextRenderFlags;
					Color foreColor = control.GetGroupForeColor();
					_textBounds = new Rectangle(gx + control.GroupTextX, gy + control.GroupTextY, w, h);
					// In right-to-left mode the text is right aligned and its rectangle mirrored
					// across the control by ReversePosition.
					if (rtl)
					{
						flags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
						_textBounds.X = control.ReversePosition(_textBounds.X, w);
					}
					TextRenderer.DrawText(gr, _text, font, _textBounds, foreColor, flags);
					if (TextBoundsUpdated)
					{
						// The text is measured without a width limit, and a tooltip is needed when
						// that width exceeds the header width.
						NeedsTooltip = (TextRenderer.MeasureText(gr, _text, font, new Size(int.MaxValue, h), flags).Width > w);
						TextBoundsUpdated = false;
					}
				}
			}

			// clip tiles
			if (rtl)
			{
				// The rectangle passed to Paint handlers is mirrored for right-to-left like the
				// header.
				gx = control.ReversePosition(gx, gw);
			}
			PaintEventArgs pe = new PaintEventArgs(gr, new Rectangle(gx, gy, gw, gh));
			OnPaint(pe);

			// draw tiles
			bool hasSelected = false;
			TileCollection tiles = this._tiles;
			Tile hoverTile = null, checkTile = null, focusTile = null;
			// Ordinary tiles are painted in this pass; hovering, focused, check-animating and
			// designer-selected tiles are held back and painted later so they appear above the
			// rest. For a tile in several states the else-if order decides, hover first, and of
			// the hover, focus and check categories only the last tile found is kept.
			for (int i = 0; i < tiles.Count; i++)
			{
				Tile tile = tiles[i];
				if (!tile.Visible) // invisible tiles at this moment
				{
					continue;
				}
				else if (tile.Hovering || tile.DesignerHot) // hovering edit mode tile
				{
					hoverTile = tile;
				}
				else if (tile.Focused || tile.DesignerSizable) // focused or sizable edit tile
				{
					focusTile = tile;
				}
				else if (tile.CheckDelta != 0) // tile is changing check state
				{
					checkTile = tile;
				}
				else if (tile.DesignerSelected) // design mode selected tile
				{
					hasSelected = true;
				}
				else
				{
					tile.PaintTile(gr, control, currentTime);
				}
			}

			// draw design mode selected tiles
			if (hasSelected)
			{
				for (int i = 0; i < tiles.Count; i++)
				{
					Tile tile = tiles[i];
					// Hot tiles are left out here because hover tiles are painted in the later
					// pass.
					if (tile.Visible && tile.DesignerSelected && !tile.DesignerHot)
					{
						tile.PaintTile(gr, control, currentTime);
					}
				}
			}

			// draw special tiles
			if (focusTile != null)
			{
				focusTile.PaintTile(gr, control, currentTime);
			}
			if (hoverTile != null)
			{
				hoverTile.PaintTile(gr, control, currentTime);
			}
			if (checkTile != null)
			{
				checkTile.PaintTile(gr, control, currentTime);
			}

			// draw designer mode selection
			if (DesignerSelected || DesignerHot)
			{
				// The border is inset one pixel inside the group rectangle; selection takes
				// precedence over the hot highlight.
				Rectangle rect = new Rectangle(gx + 1, gy + 1, gw - 2, gh - 2);
				if (DesignerSelected)
				{
					TileHelpers.DrawTwoColorBorder(gr, rect, ScrollBarResources.DesignerSelectedLightColor, ScrollBarResources.DesignerSelectedDarkColor);
					TileHelpers.DrawTwoColorBorderReset(gr, rect);
				}
				else
				{
					TileHelpers.DrawTwoColorFocus(gr, rect, ScrollBarResources.DesignerHotLightColor, ScrollBarResources.DesignerHotDarkColor);
				}
			}
		}

		#endregion

		#region ** internals

		internal bool Rtl
		{
			// Without an owner the group is treated as left-to-right.
			get { return (_tileControl == null) ? false : _tileControl.Rtl; }
		}

		internal void SetOwner(C1TileControl control)
		{
			_tileControl = control;
		}

		internal void SetPosition(int x, int y)
		{
			_x = x;
			_y = y;
		}

		internal void SetWidth(int width)
		{
			_w = width;
		}

		internal bool Empty
		{
			get { return Flags(ES_EMPTY); }
			set { Flags(ES_EMPTY, value); }
		}

		internal Rectangle TextBounds
		{
			get { return _textBounds; }
		}

		internal bool TextBoundsUpdated
		{
			get { return Flags(ES_DIRTY_TEXT); }
			set
			{
				// NeedsTooltip is cleared only when the flag newly turns on, so an outdated
				// tooltip is not used before PaintTiles measures the text again.
				if (Flags(ES_DIRTY_TEXT, value) && value)
				{
					NeedsTooltip = false;
				}
			}
		}

		internal bool NeedsTooltip
		{
			get { return Flags(ES_TEXT_TOOLTIP); }
			set { Flags(ES_TEXT_TOOLTIP, value); }
		}

		internal bool DesignerHot
		{
			get { return Flags(ES_DESIGNER_HOT); }
			set { Flags(ES_DESIGNER_HOT, value); }
		}

		internal bool DesignerSelected
		{
			get { return Flags(ES_DESIGNER_SELECTED); }
			set { Flags(ES_DESIGNER_SELECTED, value); }
		}

		/// <summary>
		/// Gets or sets whether the group is selected in design mode.
		/// </summary>
		/// <param name="value"></param>
		/// <returns>true if DesignerSelected is changed; false is the value is the same as was previously set.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public bool SetDesignerSelected(bool value)
		{
			// Unlike the DesignerSelected setter, reports whether the state changed.
			return Flags(ES_DESIGNER_SELECTED, value);
		}

		internal bool DirtyLayout
		{
			get { return Flags(ES_DIRTY_LAYOUT); }
			set { Flags(ES_DIRTY_LAYOUT, value); }
		}

		internal void Refresh(bool layout, bool invalidate)
		{
			// Hidden groups are ignored. With invalidate, each tile drops its slide bitmaps and
			// ConsumeValidBitmap is called on it; the layout is always marked dirty, but the owner
			// is asked to redraw only when layout is true.
			if (Visible)
			{
				if (invalidate)
				{
					TileCollection tiles = _tiles;
					for (int i = 0; i < tiles.Count; i++)
					{
						Tile tile = tiles[i];
						tile.DisposeSlideBitmaps(false);
						tile.ConsumeValidBitmap();
					}
				}
				DirtyLayout = true;
				if (layout && _tileControl != null)
				{
					_tileControl.InvalidateGroup(false, false);
				}
			}
		}

		internal void InvalidateControl()
		{
			// Changes to a hidden or unowned group do not trigger a repaint.
			if (_tileControl != null && Visible)
			{
				_tileControl.InvalidateGroup();
			}
		}

		private bool Flags(uint mask)
		{
			// True only when every bit of the mask is set.
			return ((_flags & mask) == mask);
		}

		private bool Flags(uint mask, bool value)
		{
			// Returns true only when the call changes the bits. Example: with _flags 0x0102,
			// Flags(0x0002, false) leaves 0x0100 and returns true, and a second identical call
			// returns false.
			if (value)
			{
				if ((_flags & mask) != mask)
				{
					_flags |= mask;
					return true;
				}
			}
			else if ((_flags & mask) != 0)
			{
				_flags &= ~mask;
				return true;
			}
			return false;
		}

		#endregion
	}
}
