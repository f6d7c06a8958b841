/*
 * Implements one tile of the tile control. Its boolean state lives in a bit-flag word, and its
 * content, colors and data live in a sparse dictionary that holds only non-default values; XML
 * load and save use the same defaults. Rendering has two stages. RenderImage advances the slide
 * show to a tick time t and draws the template, Paint handlers and check glyphs into a cached
 * bitmap of layout size. DrawTile then blits that bitmap with padding, scroll offset, mirroring
 * and borders. Setters call Invalidate, which marks the cache stale and repaints the group only
 * while the tile is in view.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using C1.Framework;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;

namespace C1.Win.C1Tile
{
	/// <summary>
	/// Represents a tile in the C1TileControl.
	/// </summary>
	[
	DesignTimeVisible(false),
	ToolboxItem(false),
	DefaultEvent("Click")
	]
	public class Tile : Component
	{
		#region Tile flags

		/// <summary>
		/// Each constant is a single distinct bit in _flags, read through GetFlag and changed
		/// through SetFlag; the wrappers in the flag helpers region expose them by name. A new flag
		/// must take the next free bit, since overlapping masks would make GetFlag report one state
		/// for another.
		/// </summary>
		private const uint HasOverlayBit = 0x00000001;
		private const uint BorderHighlightBit = 0x00000002;
		private const uint DashedSelectionBit = 0x00000004;
		private const uint HotBit = 0x00000008;
		private const uint FocusedBit = 0x00000010;
		private const uint CheckedBit = 0x00000020;
		private const uint CheckInvertedBit = 0x00000040;
		private const uint VisibleBit = 0x00000080;
		private const uint ShowSlidesBit = 0x00000100;
		private const uint HasLayoutBit = 0x00000200;
		private const uint MovingBit = 0x00000400;
		private const uint PaintSkippedBit = 0x00000800;
		private const uint SlideStartPendingBit = 0x00001000;
		private const uint SlideShowingBit = 0x00002000;
		private const uint TransitioningBit = 0x00004000;
		private const uint CachedImageBit = 0x00008000;
		private const uint LockedBit = 0x00010000;
		private const uint IsDisposedBit = 0x00020000;

		#endregion

		#region Private fields

		/// <summary>
		/// Owning group, assigned through SetOwnerGroup. While it is null, TileControl is null too,
		/// and most layout, invalidation and event paths return early.
		/// </summary>
		private Group _group;
		/// <summary>
		/// Bit set holding the tile's boolean states; see the constants above.
		/// </summary>
		private uint _flags;
		/// <summary>
		/// Tick timestamp, in the same 100-nanosecond units as the t passed to RenderImage, after
		/// which the current slide advances; written by ScheduleNextSlide.
		/// </summary>
		internal long nextSlideTime;
		/// <summary>
		/// Per-slide bitmap cache indexed like the template's Slides, allocated lazily in
		/// RenderImage with one slot per slide. DisposeSlideImages empties the slots and drops the
		/// array only when asked to release it.
		/// </summary>
		private Bitmap[] _slideBitmaps;
		/// <summary>
		/// Composite image of the whole tile at layout size, reused across repaints while
		/// HasCachedImage is set. _bitmapWidth and _bitmapHeight record the size it was created at,
		/// so RenderImage can detect a layout resize and recreate it.
		/// </summary>
		private Bitmap _bitmap;
		private int _bitmapWidth;
		private int _bitmapHeight;
		private Template _template;
		/// <summary>
		/// Index into the effective template's Slides of the slide being shown; reset to 0 when a
		/// restarted show finds it beyond the slide count.
		/// </summary>
		private int _currentSlide;
		/// <summary>
		/// Pixel geometry from the last layout pass, relative to the owning group; SetPosition and
		/// SetSize write it, and X, Y, Width and Height expose it read-only.
		/// </summary>
		private int _layoutWidth;
		private int _layoutHeight;
		private int _layoutX;
		private int _layoutY;
		/// <summary>
		/// Extra border drawn by DrawTile around the blitted bitmap, not into it; the control's
		/// ZoomBorder overrides it whenever that is non-zero.
		/// </summary>
		private int _borderThickness;
		/// <summary>
		/// Offset DrawTile applies across the scroll axis. While it is non-zero on an unchecked
		/// tile, a check glyph is drawn at the tile's unshifted top-right corner.
		/// </summary>
		private int _checkShift;
		/// <summary>
		/// Name used while the tile is not sited; see Name.
		/// </summary>
		private string _name = string.Empty;
		/// <summary>
		/// Sparse store for content, appearance, data and accessibility properties. A key is
		/// present only while its property differs from the default, so getters return the default
		/// on a missing key and the ShouldSerialize methods just test for the key.
		/// </summary>
		private Dictionary<TileProperty, object> _props = new Dictionary<TileProperty, object>();
		/// <summary>
		/// Grid placement and span in cells, 1-based; the public setters keep spans between 1 and
		/// 1000.
		/// </summary>
		private int _leftCell = 1;
		private int _topCell = 1;
		private int _horizontalSize = 1;
		private int _verticalSize = 1;

		#endregion

		#region Construction

		/// <summary>
		/// Initializes a new instance of the <see cref="Tile"/> class.
		/// </summary>
		public Tile()
		{
			// These flags match the DefaultValue attributes of ShowSlides and Visible, and the
			// pending start makes the first RenderImage call begin the slide show.
			SetFlag(ShowSlidesBit, true);
			SetFlag(SlideStartPendingBit, true);
			SetFlag(VisibleBit, true);
		}

		/// <summary>
		/// Disposes of the <see cref="Tile"/> instance.
		/// </summary>
		/// <param name="disposing">Value indicating whether to dispose resources.</param>
		protected override void Dispose(bool disposing)
		{
			// Managed cleanup stops any running show (which also notifies the control), frees the
			// cached bitmap and detaches the tile from its group.
			if (disposing)
			{
				StopSlideShow();
				DisposeCachedImage();
				if (_group != null)
				{
					// The tile is removed from the group's collection when it holds any tiles,
					// then the back-reference is cleared so TileControl returns null from here on.
					var tiles = _group.Tiles;
					if (tiles.Count > 0)
						tiles.Remove(this);
					_group = null;
				}
			}
			base.Dispose(disposing);
			// The disposed flag is set after base.Dispose completes; RaiseClick and
			// RaiseCheckedChanged consult it and do nothing on a disposed tile.
			SetFlag(IsDisposedBit, true);
		}

		#endregion

		#region Serialization support

		/// <summary>
		/// Restores every property from the attributes of node. Each property is assigned even when
		/// its attribute is absent, falling back to the default SaveToXml omits, so loading also
		/// clears values set earlier. Public setters are used, so assignments can repaint, stop
		/// slides and raise CheckedChanged.
		/// </summary>
		internal void LoadFromXml(XmlNode node)
		{
			// TemplateIndex
			string s = XmlUtil.Read(node, "templateIndex", string.Empty);
			// Template is cleared first and then resolved by position in the owning control's
			// Templates. It stays null when there is no control, the attribute is missing or
			// unparsable, or the index lies outside 0..Count-1. Example: "2" with three templates
			// picks Templates[2]; "3" leaves it null.
			Template = null;
			int ti;
			if (s.Length > 0 && int.TryParse(s, out ti))
			{
				// TileControl is reached through the owning group, so the tile must already belong
				// to a group for its template to be restored.
				var tileControl = TileControl;
				if (tileControl != null && ti >= 0 && ti < tileControl.Templates.Count)
					Template = tileControl.Templates[ti];
			}

			// LeftCell
			LeftCell = XmlUtil.Read(node, "leftCell", 1);

			// TopCell
			TopCell = XmlUtil.Read(node, "topCell", 1);

			// HorizontalSize
			HorizontalSize = XmlUtil.Read(node, "horizontalSize", 1);

			// VerticalSize
			VerticalSize = XmlUtil.Read(node, "verticalSize", 1);

			// ShowSlides
			ShowSlides = XmlUtil.Read(node, "showSlides", true);

			// Visible
			Visible = XmlUtil.Read(node, "visible", true);

			// Checked
			Checked = XmlUtil.Read(node, "checked", false);

			// Text
			Text = XmlUtil.Read(node, "text", string.Empty);

			// ToolTipText
			ToolTipText = XmlUtil.Read(node, "toolTipText", string.Empty);

			// AccessibleDescription
			AccessibleDescription = XmlUtil.Read(node, "accessibleDescription", string.Empty);

			// AccessibleName
			AccessibleName = XmlUtil.Read(node, "accessibleName", string.Empty);

			// AccessibleRole
			s = XmlUtil.Read(node, "accessibleRole", string.Empty);
			// An unrecognized role name makes Enum.Parse throw, ending the load with the
			// properties read so far already applied.
			if (s.Length > 0)
				AccessibleRole = (AccessibleRole)Enum.Parse(typeof(AccessibleRole), s);
			else
				AccessibleRole = AccessibleRole.Default;

			// BackColor
			s = XmlUtil.Read(node, "backColor", string.Empty);
			// Colors are parsed with TileHelpers.StringToColor, the counterpart of ColorToString
			// in SaveToXml. A missing attribute resets the color to Color.Empty, which removes it
			// from the property store.
			if (s.Length > 0)
				BackColor = TileHelpers.StringToColor(s);
			else
				ResetBackColor();

			// ForeColor
			s = XmlUtil.Read(node, "foreColor", string.Empty);
			if (s.Length > 0)
				ForeColor = TileHelpers.StringToColor(s);
			else
				ResetForeColor();

			// ImageIndex
			ImageIndex = XmlUtil.Read(node, "imageIndex", -1);

			// ImageKey
			ImageKey = XmlUtil.Read(node, "imageKey", string.Empty);

			// Symbol
			s = XmlUtil.Read(node, "symbol", string.Empty);
			// Symbol falls back to TileSymbol.Power, the value SaveToXml omits. Just before this,
			// ImageKey is read after ImageIndex, and a non-empty key drops any stored index, so a
			// node carrying both keeps only the key.
			if (s.Length > 0)
				Symbol = (TileSymbol)Enum.Parse(typeof(TileSymbol), s);
			else
				Symbol = TileSymbol.Power;

			// IntValue
			IntValue = XmlUtil.Read(node, "intValue", 0);

			// BackColor1
			s = XmlUtil.Read(node, "backColor1", string.Empty);
			// The five extra background and foreground colors follow the same pattern: a present
			// attribute is parsed, and a missing one resets the color.
			if (s.Length > 0)
				BackColor1 = TileHelpers.StringToColor(s);
			else
				ResetBackColor1();

			// BackColor2
			s = XmlUtil.Read(node, "backColor2", string.Empty);
			if (s.Length > 0)
				BackColor2 = TileHelpers.StringToColor(s);
			else
				ResetBackColor2();

			// BackColor3
			s = XmlUtil.Read(node, "backColor3", string.Empty);
			if (s.Length > 0)
				BackColor3 = TileHelpers.StringToColor(s);
			else
				ResetBackColor3();

			// BackColor4
			s = XmlUtil.Read(node, "backColor4", string.Empty);
			if (s.Length > 0)
				BackColor4 = TileHelpers.StringToColor(s);
			else
				ResetBackColor4();

			// BackColor5
			s = XmlUtil.Read(node, "backColor5", string.Empty);
			if (s.Length > 0)
				BackColor5 = TileHelpers.StringToColor(s);
			else
				ResetBackColor5();

			// ForeColor1
			s = XmlUtil.Read(node, "foreColor1", string.Empty);
			if (s.Length > 0)
				ForeColor1 = TileHelpers.StringToColor(s);
			else
				ResetForeColor1();

			// ForeColor2
			s = XmlUtil.Read(node, "foreColor2", string.Empty);
			if (s.Length > 0)
				ForeColor2 = TileHelpers.StringToColor(s);
			else
				ResetForeColor2();

			// ForeColor3
			s = XmlUtil.Read(node, "foreColor3", string.Empty);
			if (s.Length > 0)
				ForeColor3 = TileHelpers.StringToColor(s);
			else
				ResetForeColor3();

			// ForeColor4
			s = XmlUtil.Read(node, "foreColor4", string.Empty);
			if (s.Length > 0)
				ForeColor4 = TileHelpers.StringToColor(s);
			else
				ResetForeColor4();

			// ForeColor5
			s = XmlUtil.Read(node, "foreColor5", string.Empty);
			// After the last color, texts, integers and images follow with empty, zero and null
			// defaults. Whatever XmlUtil.ReadImage returns is assigned directly, so the image
			// setters decide whether anything is stored.
			if (s.Length > 0)
				ForeColor5 = TileHelpers.StringToColor(s);
			else
				ResetForeColor5();

			// Text1
			Text1 = XmlUtil.Read(node, "text1", string.Empty);

			// Text2
			Text2 = XmlUtil.Read(node, "text2", string.Empty);

			// Text3
			Text3 = XmlUtil.Read(node, "text3", string.Empty);

			// Text4
			Text4 = XmlUtil.Read(node, "text4", string.Empty);

			// Text5
			Text5 = XmlUtil.Read(node, "text5", string.Empty);

			// Text6
			Text6 = XmlUtil.Read(node, "text6", string.Empty);

			// Text7
			Text7 = XmlUtil.Read(node, "text7", string.Empty);

			// Text8
			Text8 = XmlUtil.Read(node, "text8", string.Empty);

			// Text9
			Text9 = XmlUtil.Read(node, "text9", string.Empty);

			// IntValue1
			IntValue1 = XmlUtil.Read(node, "intValue1", 0);

			// IntValue2
			IntValue2 = XmlUtil.Read(node, "intValue2", 0);

			// IntValue3
			IntValue3 = XmlUtil.Read(node, "intValue3", 0);

			// IntValue4
			IntValue4 = XmlUtil.Read(node, "intValue4", 0);

			// IntValue5
			IntValue5 = XmlUtil.Read(node, "intValue5", 0);

			// Image
			Image = XmlUtil.ReadImage(node, "image");

			// Image1
			Image1 = XmlUtil.ReadImage(node, "image1");

			// Image2
			Image2 = XmlUtil.ReadImage(node, "image2");

			// Image3
			Image3 = XmlUtil.ReadImage(node, "image3");

			// Image4
			Image4 = XmlUtil.ReadImage(node, "image4");

			// Image5
			Image5 = XmlUtil.ReadImage(node, "image5");
		}

		/// <summary>
		/// Writes one element named elementName whose attributes hold the tile's properties.
		/// Template is stored as its position in the control's Templates rather than by reference,
		/// so it round-trips only when LoadFromXml runs against a control with the same template
		/// order.
		/// </summary>
		internal void SaveToXml(XmlWriter writer, string elementName)
		{
			// XmlUtil.Write gets each property's default as its last argument, the same default
			// LoadFromXml falls back to. Enums are written by name and colors through
			// TileHelpers.ColorToString, each only when it is not the default or has been
			// assigned.
			writer.WriteStartElement(elementName);

			// Name
			XmlUtil.Write(writer, "name", Name, string.Empty);

			// TemplateIndex
			if (Template != null)
			{
				// The index is written only when the template is found in the owning control's
				// list. A template from elsewhere, or a tile without a control, leaves no
				// attribute, and loading then yields a null Template.
				var tileControl = TileControl;
				if (tileControl != null)
				{
					int ti = tileControl.Templates.IndexOf(Template);
					if (ti >= 0)
						writer.WriteAttributeString("templateIndex", ti.ToString(CultureInfo.InvariantCulture));
				}
			}

			// LeftCell
			XmlUtil.Write(writer, "leftCell", LeftCell, 1);

			// TopCell
			XmlUtil.Write(writer, "topCell", TopCell, 1);

			// HorizontalSize
			XmlUtil.Write(writer, "horizontalSize", HorizontalSize, 1);

			// VerticalSize
			XmlUtil.Write(writer, "verticalSize", VerticalSize, 1);

			// ShowSlides
			XmlUtil.Write(writer, "showSlides", ShowSlides, true);

			// Visible
			XmlUtil.Write(writer, "visible", Visible, true);

			// Checked
			XmlUtil.Write(writer, "checked", Checked, false);

			// Text
			XmlUtil.Write(writer, "text", Text, string.Empty);

			// ToolTipText
			XmlUtil.Write(writer, "toolTipText", ToolTipText, string.Empty);

			// AccessibleDescription
			XmlUtil.Write(writer, "accessibleDescription", AccessibleDescription, string.Empty);

			// AccessibleName
			XmlUtil.Write(writer, "accessibleName", AccessibleName, string.Empty);

			// AccessibleRole
			if (AccessibleRole != AccessibleRole.Default)
				writer.WriteAttributeString("accessibleRole", AccessibleRole.ToString());

			// BackColor
			if (ShouldSerializeBackColor())
				writer.WriteAttributeString("backColor", TileHelpers.ColorToString(BackColor));

			// ForeColor
			if (ShouldSerializeForeColor())
				writer.WriteAttributeString("foreColor", TileHelpers.ColorToString(ForeColor));

			// ImageIndex
			XmlUtil.Write(writer, "imageIndex", ImageIndex, -1);

			// ImageKey
			XmlUtil.Write(writer, "imageKey", ImageKey, string.Empty);

			// Symbol
			if (Symbol != TileSymbol.Power)
				writer.WriteAttributeString("symbol", Symbol.ToString());

			// IntValue
			XmlUtil.Write(writer, "intValue", IntValue, 0);

			// BackColor1
			if (ShouldSerializeBackColor1())
				writer.WriteAttributeString("backColor1", TileHelpers.ColorToString(BackColor1));

			// BackColor2
			if (ShouldSerializeBackColor2())
				writer.WriteAttributeString("backColor2", TileHelpers.ColorToString(BackColor2));

			// BackColor3
			if (ShouldSerializeBackColor3())
				writer.WriteAttributeString("backColor3", TileHelpers.ColorToString(BackColor3));

			// BackColor4
			if (ShouldSerializeBackColor4())
				writer.WriteAttributeString("backColor4", TileHelpers.ColorToString(BackColor4));

			// BackColor5
			if (ShouldSerializeBackColor5())
				writer.WriteAttributeString("backColor5", TileHelpers.ColorToString(BackColor5));

			// ForeColor1
			if (ShouldSerializeForeColor1())
				writer.WriteAttributeString("foreColor1", TileHelpers.ColorToString(ForeColor1));

			// ForeColor2
			if (ShouldSerializeForeColor2())
				writer.WriteAttributeString("foreColor2", TileHelpers.ColorToString(ForeColor2));

			// ForeColor3
			if (ShouldSerializeForeColor3())
				writer.WriteAttributeString("foreColor3", TileHelpers.ColorToString(ForeColor3));

			// ForeColor4
			if (ShouldSerializeForeColor4())
				writer.WriteAttributeString("foreColor4", TileHelpers.ColorToString(ForeColor4));

			// ForeColor5
			if (ShouldSerializeForeColor5())
				writer.WriteAttributeString("foreColor5", TileHelpers.ColorToString(ForeColor5));

			// Text1
			XmlUtil.Write(writer, "text1", Text1, string.Empty);

			// Text2
			XmlUtil.Write(writer, "text2", Text2, string.Empty);

			// Text3
			XmlUtil.Write(writer, "text3", Text3, string.Empty);

			// Text4
			XmlUtil.Write(writer, "text4", Text4, string.Empty);

			// Text5
			XmlUtil.Write(writer, "text5", Text5, string.Empty);

			// Text6
			XmlUtil.Write(writer, "text6", Text6, string.Empty);

			// Text7
			XmlUtil.Write(writer, "text7", Text7, string.Empty);

			// Text8
			XmlUtil.Write(writer, "text8", Text8, string.Empty);

			// Text9
			XmlUtil.Write(writer, "text9", Text9, string.Empty);

			// IntValue1
			XmlUtil.Write(writer, "intValue1", IntValue1, 0);

			// IntValue2
			XmlUtil.Write(writer, "intValue2", IntValue2, 0);

			// IntValue3
			XmlUtil.Write(writer, "intValue3", IntValue3, 0);

			// IntValue4
			XmlUtil.Write(writer, "intValue4", IntValue4, 0);

			// IntValue5
			XmlUtil.Write(writer, "intValue5", IntValue5, 0);

			// Image
			XmlUtil.WriteImage(writer, "image", Image);

			// Image1
			XmlUtil.WriteImage(writer, "image1", Image1);

			// Image2
			XmlUtil.WriteImage(writer, "image2", Image2);

			// Image3
			XmlUtil.WriteImage(writer, "image3", Image3);

			// Image4
			XmlUtil.WriteImage(writer, "image4", Image4);

			// Image5
			XmlUtil.WriteImage(writer, "image5", Image5);

			// Ends the element started at the top, leaving the writer at the nesting level it had
			// on entry.
			writer.WriteEndElement();
		}

		#endregion

		#region Public properties

		/// <summary>
		/// Gets a value indicating whether the tile has been disposed of.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool IsDisposed
		{
			get { return this.GetFlag(IsDisposedBit); }
		}

		/// <summary>
		/// Gets or sets the name of the tile.
		/// </summary>
		[Browsable(false)]
		public string Name
		{
			// While a designer site exists its name wins over the stored one. The setter always
			// writes _name, so an assignment is not visible through Name until the tile is
			// unsited; RawName exposes the stored value.
			get { return Site != null ? Site.Name : _name; }
			set { _name = value ?? string.Empty; }
		}
		internal string RawName
		{
			get { return _name; }
		}

		/// <summary>
		/// Gets the owner of the tile.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public C1TileControl TileControl
		{
			get
			{
				// The field is read once into a local so the null check and the use see the same
				// group.
				var group = _group;
				return group != null ? group.TileControl : null;
			}
		}

		/// <summary>
		/// Gets or sets the owner group of the tile (read-only in the collection editor).
		/// </summary>
		[
		C1Category("Design"),
		C1Description("Tile.Group", "Gets or sets the owner group of the tile (read-only in the collection editor)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(C1.Win.C1Tile.Design.GroupRefConverter))
		]
		public Group Group
		{
			get { return _group; }
			set
			{
				var oldGroup = _group;
				// A move is accepted only from an existing group to a different, non-null group of
				// the same control, and not while a move is in progress. Anything else returns
				// silently without throwing.
				if (oldGroup == null || value == null || oldGroup == value || IsMoving)
					return;
				var tileControl = oldGroup.TileControl;
				if (tileControl == null || tileControl != value.TileControl)
					return;
				var changeService = tileControl.GetComponentChangeService();
				// Without a component change service, the move is a plain remove from the old
				// collection and add to the new one.
				if (changeService == null)
				{
					oldGroup.Tiles.Remove(this);
					value.Tiles.Add(this);
				}
				else
				{
					Exception exception = null;

					// With a change service, the move runs inside a DesignerTransaction, and the
					// Tiles property of both groups is bracketed by
					// OnComponentChanging/OnComponentChanged so the host records both collections
					// as changed. The descriptor found on the old group is reused for the new one.
					DesignerTransaction transaction = tileControl.GetDesignerHost().CreateTransaction(string.Format(Strings.MoveItemTransaction, Name, oldGroup.Name, value.Name));
					try
					{
						var pd = TypeDescriptor.GetProperties(oldGroup).Find("Tiles", false);
						changeService.OnComponentChanging(oldGroup, pd);
						oldGroup.Tiles.Remove(this);
						changeService.OnComponentChanged(oldGroup, pd, null, null);
						changeService.OnComponentChanging(value, pd);
						value.Tiles.Add(this);
						changeService.OnComponentChanged(value, pd, null, null);
						if (transaction != null)
							transaction.Commit();
					}
					catch (Exception ex)
					{
						// On failure the transaction is cancelled before the exception is
						// rethrown, so the designer is not left with an open transaction.
						exception = ex;
						if (transaction != null)
							transaction.Cancel();
					}

					if (exception != null)
						throw exception;
				}
				// After either path the control scrolls so the tile is visible in its new group.
				tileControl.ScrollToTile(this, true);
			}
		}

		/// <summary>
		/// Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor).
		/// </summary>
		[
		C1Category("Design"),
		C1Description("Tile.Index", "Gets or sets the index of tile in owner group's Tiles collection (read-only in the collection editor)."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int Index
		{
			get
			{
				// Returns -1 when the tile has no group or is not found in its group's collection.
				var group = _group;
				return group != null ? group.Tiles.IndexOf(this) : -1;
			}
			set
			{
				var group = _group;
				// Negative values, a missing group and a move in progress are ignored.
				if (group == null || value < 0 || IsMoving)
					return;
				var tileControl = group.TileControl;
				var tileCollection = group.Tiles;
				int oldIndex = tileCollection.IndexOf(this);
				// Values past the end are clamped to the last position: with 5 tiles, 9 becomes 4.
				if (value >= tileCollection.Count)
					value = tileCollection.Count - 1;
				// Nothing happens when the tile is not in its group's collection, the group has no
				// control, or the tile already sits at the target.
				if (tileControl == null || oldIndex == value || oldIndex < 0)
					return;
				var changeService = tileControl.GetComponentChangeService();
				if (changeService == null)
				{
					// Insert runs on the list shortened by RemoveAt, so the target counts
					// positions after removal. Example: moving B in [A,B,C,D] to 3 gives [A,C,D],
					// then [A,C,D,B].
					tileCollection.RemoveAt(oldIndex);
					tileCollection.Insert(value, this);
				}
				else
				{
					Exception exception = null;

					// The designer path mirrors the Group setter, with a single group notified
					// before and after the reorder.
					DesignerTransaction transaction = tileControl.GetDesignerHost().CreateTransaction(Strings.SetIndexPropertyTransaction);
					try
					{
						var pd = TypeDescriptor.GetProperties(group).Find("Tiles", false);
						changeService.OnComponentChanging(group, pd);
						tileCollection.RemoveAt(oldIndex);
						tileCollection.Insert(value, this);
						changeService.OnComponentChanged(group, pd, null, null);
						if (transaction != null)
							transaction.Commit();
					}
					catch (Exception ex)
					{
						exception = ex;
						if (transaction != null)
							transaction.Cancel();
					}

					if (exception != null)
						throw exception;
				}
				tileControl.ScrollToTile(this, true);
			}
		}

		/// <summary>
		/// Gets or sets the tile template.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.Template", "Gets or sets the tile template."),
		DefaultValue((string)null),
		RefreshProperties(RefreshProperties.All),
		TypeConverter(typeof(C1.Win.C1Tile.Design.TemplateRefConverter))
		]
		public Template Template
		{
			get { return _template; }
			set
			{
				// On a real change with ShowSlides on, the running show is stopped: slide bitmaps
				// drawn from the old template are disposed and the start-pending flag is set. The
				// next render then starts the new template's show at _currentSlide, or at 0 if
				// that is out of range.
				if (_template != value)
				{
					_template = value;
					if (ShowSlides)
						StopSlideShow();
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Stores the template with none of the setter's side effects: no slide-show stop and no
		/// invalidation.
		/// </summary>
		internal void SetTemplateInternal(Template value)
		{
			_template = value;
		}

		/// <summary>
		/// User-defined data associated with the tile.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("Tile.Tag", "User-defined data associated with the tile."),
		Bindable(true),
		TypeConverter(typeof(StringConverter)),
		DefaultValue((string)null),
		Localizable(false)
		]
		public object Tag
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Tag, out value))
					return value;
				return null;
			}
			set
			{
				// Assigning null removes the entry, keeping the property store free of default
				// values.
				if (value != null)
					_props[TileProperty.Tag] = value;
				else
					_props.Remove(TileProperty.Tag);
			}
		}

		/// <summary>
		/// Gets the horizontal position of the tile within its group.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int X
		{
			// X, Y, Width and Height are not computed here; they return what the last SetPosition
			// and SetSize calls stored, relative to the group.
			get { return _layoutX; }
		}

		/// <summary>
		/// Gets the vertical position of the tile within its group.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Y
		{
			get { return _layoutY; }
		}

		/// <summary>
		/// Gets the width of the tile.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Width
		{
			get { return _layoutWidth; }
		}

		/// <summary>
		/// Gets the height of the tile.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int Height
		{
			get { return _layoutHeight; }
		}

		//
		// Layout properties
		//

		/// <summary>
		/// Specifies the ordinal number of the tile's left cell.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("Tile.LeftCell", "Specifies the ordinal number of the tile's left cell."),
		DefaultValue(1)
		]
		public int LeftCell
		{
			get
			{
				return _leftCell;
			}
			set
			{
				// Values below 1 are passed to TileHelpers.ThrowMustBeGreaterOrEqual. A changed
				// value calls OnPositionChanged, which relays out the group only when the
				// control's automatic layout is off.
				if (value < 1)
					TileHelpers.ThrowMustBeGreaterOrEqual("LeftCell", value, 1);
				if (_leftCell != value)
				{
					_leftCell = value;
					OnPositionChanged();
				}
			}
		}
		/// <summary>
		/// Range-checked but silent: an out-of-range value is ignored instead of thrown, and no
		/// relayout is requested.
		/// </summary>
		internal void SetLeftCellInternal(int value)
		{
			if (value >= 1)
				_leftCell = value;
		}

		/// <summary>
		/// Specifies the ordinal number of the tile's top cell.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("Tile.TopCell", "Specifies the ordinal number of the tile's top cell."),
		DefaultValue(1)
		]
		public int TopCell
		{
			get
			{
				return _topCell;
			}
			set
			{
				if (value < 1)
					TileHelpers.ThrowMustBeGreaterOrEqual("TopCell", value, 1);
				if (_topCell != value)
				{
					_topCell = value;
					OnPositionChanged();
				}
			}
		}
		internal void SetTopCellInternal(int value)
		{
			if (value >= 1)
				_topCell = value;
		}

		/// <summary>
		/// Specifies the width of the tile, in cells.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("Tile.HorizontalSize", "Specifies the width of the tile, in cells."),
		DefaultValue(1)
		]
		public int HorizontalSize
		{
			get
			{
				return _horizontalSize;
			}
			set
			{
				if (value < 1)
					TileHelpers.ThrowMustBeGreaterOrEqual("HorizontalSize", value, 1);
				// Spans are bounded to 1..1000 cells. A valid change goes through OnSizeChanged,
				// which, unlike a position change, always refreshes the group and drops images
				// rendered for the old size.
				if (value > 1000)
					TileHelpers.ThrowMustBeLessOrEqual("HorizontalSize", value, 1000);
				if (_horizontalSize != value)
				{
					_horizontalSize = value;
					OnSizeChanged();
				}
			}
		}
		/// <summary>
		/// Accepts only 1..1000; any other value leaves the span unchanged, with no exception and
		/// no refresh.
		/// </summary>
		internal void SetHorizontalSizeInternal(int value)
		{
			if (value >= 1 && value <= 1000)
				_horizontalSize = value;
		}

		/// <summary>
		/// Specifies the height of the tile, in cells.
		/// </summary>
		[
		C1Category("Layout"),
		C1Description("Tile.VerticalSize", "Specifies the height of the tile, in cells."),
		DefaultValue(1)
		]
		public int VerticalSize
		{
			get
			{
				return _verticalSize;
			}
			set
			{
				if (value < 1)
					TileHelpers.ThrowMustBeGreaterOrEqual("VerticalSize", value, 1);
				if (value > 1000)
					TileHelpers.ThrowMustBeLessOrEqual("VerticalSize", value, 1000);
				if (_verticalSize != value)
				{
					_verticalSize = value;
					OnSizeChanged();
				}
			}
		}
		internal void SetVerticalSizeInternal(int value)
		{
			if (value >= 1 && value <= 1000)
				_verticalSize = value;
		}

		//
		// Behavior
		//

		/// <summary>
		/// Indicates whether the tile can show slides.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("Tile.ShowSlides", "Indicates whether the tile can show slides."),
		DefaultValue(true)
		]
		public bool ShowSlides
		{
			get
			{
				return GetFlag(ShowSlidesBit);
			}
			set
			{
				// SetFlag returns true only on a real change, and the show is then stopped and the
				// tile repainted only if the effective template has slides. RenderImage restarts a
				// pending show only while ShowSlides is true, so turning it off leaves the tile on
				// its template background.
				if (SetFlag(ShowSlidesBit, value))
				{
					var template = GetEffectiveTemplate();
					if (template != null && template.Slides.Count > 0)
					{
						StopSlideShow();
						Invalidate();
					}
				}
			}
		}
		/// <summary>
		/// Flips the flag only; a running show is neither stopped nor restarted.
		/// </summary>
		internal void SetShowSlidesInternal(bool value)
		{
			SetFlag(ShowSlidesBit, value);
		}

		/// <summary>
		/// Gets the ordinal number of the slide that is currently being displayed.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public int SlideIndex
		{
			// Returns -1 whenever no show is running, even if _currentSlide still holds a position
			// from an earlier show.
			get { return IsSlideShowing ? _currentSlide : -1; }
		}

		/// <summary>
		/// Indicates whether the tile is visible.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("Tile.Visible", "Indicates whether the tile is visible."),
		DefaultValue(true)
		]
		public bool Visible
		{
			get
			{
				return GetFlag(VisibleBit);
			}
			set
			{
				// A checked tile updates the control's check count when its visibility changes,
				// and the group is refreshed so its layout includes or omits the tile.
				if (SetFlag(VisibleBit, value))
				{
					if (_group != null)
					{
						if (Checked && _group.TileControl != null)
							_group.TileControl.UpdateCheckCount();
						_group.Refresh(true, false);
					}
					// Hiding also stops slides, clears the layout flag so Invalidate ignores the
					// tile until SetPosition runs again, and frees the cached bitmap.
					if (!value)
					{
						StopSlideShow();
						HasLayout = false;
						DisposeCachedImage();
					}
				}
			}
		}

		/// <summary>
		/// Changes the flag without the group refresh, check-count update or slide stop that the
		/// public setter performs.
		/// </summary>
		internal void SetVisibleInternal(bool value)
		{
			SetFlag(VisibleBit, value);
		}

		/// <summary>
		/// Specifies whether the tile is checked.
		/// </summary>
		[
		C1Category("Behavior"),
		C1Description("Tile.Checked", "Specifies whether the tile is checked."),
		DefaultValue(false)
		]
		public bool Checked
		{
			get
			{
				return GetFlag(CheckedBit);
			}
			set
			{
				// The tile is repainted before RaiseCheckedChanged, which updates the control's
				// check count and raises CheckedChanged and the control's item check or uncheck
				// callback.
				if (SetFlag(CheckedBit, value))
				{
					Invalidate();
					RaiseCheckedChanged();
				}
			}
		}

		/// <summary>
		/// Turns the checked flag on silently: no repaint, no CheckedChanged and no check-count
		/// update.
		/// </summary>
		internal void SetCheckedOn()
		{
			SetFlag(CheckedBit, true);
		}

        /// <summary>
        /// Gets a value indicating whether tile responds to user interaction.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public bool Enabled
		{
			get
			{
				// The template's EnabledSelector picks the source. Default reads IntValue, Unbound
				// uses the template's own Enabled, and IntValue1 to IntValue5 read the matching
				// property, where any non-zero value means enabled. No effective template, or a
				// selector outside these cases, means disabled. Example: IntValue2 selected with
				// IntValue2 = -3 gives true; with 0, false.
				Template template = GetEffectiveTemplate();
				if (template != null)
				{
					switch (template.EnabledSelector)
					{
					case IntValueSelector.Default:
						return IntValue != 0;
					case IntValueSelector.Unbound:
						return template.Enabled;
					case IntValueSelector.IntValue1:
						return IntValue1 != 0;
					case IntValueSelector.IntValue2:
						return IntValue2 != 0;
					case IntValueSelector.IntValue3:
						return IntValue3 != 0;
					case IntValueSelector.IntValue4:
						return IntValue4 != 0;
					case IntValueSelector.IntValue5:
						return IntValue5 != 0;
					}
				}
				return false;
			}
		}

		//
		// Content properties
		//

		/// <summary>
		/// Specifies the text on the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.Text", "Specifies the text on the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				// Null is normalized to empty first. Only a real change touches the store and
				// repaints, and an empty string removes the key so the getter falls back to
				// string.Empty.
				if (value == null)
					value = string.Empty;
				if (Text != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text);
					else
						_props[TileProperty.Text] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Stores a non-empty value directly without repainting. An empty value is ignored rather
		/// than removing an existing entry, and null throws a NullReferenceException at
		/// value.Length.
		/// </summary>
		internal void SetTextInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text] = value;
		}

		/// <summary>
		/// Specifies the tooltip text for the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.ToolTipText", "Specifies the tooltip text for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string ToolTipText
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ToolTipText, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				// Unlike Text, changing the tooltip does not invalidate the tile.
				if (string.IsNullOrEmpty(value))
					_props.Remove(TileProperty.ToolTipText);
				else
					_props[TileProperty.ToolTipText] = value;
			}
		}

		internal void SetToolTipTextInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.ToolTipText] = value;
		}

		//
		// Color and image properties
		//

		/// <summary>
		/// Specifies the background color for the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.BackColor", "Specifies the background color for the tile."),
		Localizable(true)
		]
		public Color BackColor
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				// Color.Empty is the default and is never stored; setting it removes the key,
				// which also makes ShouldSerializeBackColor return false. Any non-empty color is
				// stored and serialized, even one equal to the control's TileBackColor.
				if (BackColor != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor);
					else
						_props[TileProperty.BackColor] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor()
		{
			// Key presence is the whole test, which holds because neither the setter nor
			// SetBackColorInternal ever stores Color.Empty.
			return _props.ContainsKey(TileProperty.BackColor);
		}

		/// <summary>
		/// Resets the <see cref="BackColor"/> property to its default value.
		/// </summary>
		public void ResetBackColor()
		{
			// Goes through the setter, so a reset removes the key and repaints when a color was
			// set.
			BackColor = Color.Empty;
		}

		/// <summary>
		/// Only non-empty colors are stored; an empty color leaves any existing value in place.
		/// </summary>
		internal void SetBackColorInternal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor] = value;
		}

		/// <summary>
		/// Specifies the foreground color for the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.ForeColor", "Specifies the foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				// Same storage rule as BackColor. The color actually used for drawing comes from
				// GetForeColor, which can override it.
				if (ForeColor != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor);
					else
						_props[TileProperty.ForeColor] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor()
		{
			return _props.ContainsKey(TileProperty.ForeColor);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor"/> property to its default value.
		/// </summary>
		public void ResetForeColor()
		{
			ForeColor = Color.Empty;
		}

		internal void SetForeColorInternal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor] = value;
		}

		/// <summary>
		/// Specifies an image displayed on the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.Image", "Specifies an image displayed on the tile."),
		DefaultValue(null),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Image Image
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image, out value))
					return (Image)value;
				return null;
			}
			set
			{
				// Images are compared by reference, so a different Image object with identical
				// pixels is still stored and repaints. The tile only holds the reference; no code
				// here disposes replaced images.
				if (Image != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image);
					else
						_props[TileProperty.Image] = value;
					Invalidate();
				}
			}
		}

		internal void SetImageInternal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image] = value;
		}

		/// <summary>
		/// Gets the <see cref="ImageList"/> of the tile's C1TileControl.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public ImageList ImageList
		{
			get
			{
				// A read-only pass-through to the owning control's list, which the
				// RelatedImageList attribute on ImageIndex and ImageKey names for the designer's
				// image editors.
				var tileControl = TileControl;
				return tileControl != null ? tileControl.ImageList : null;
			}
		}

		/// <summary>
		/// The index of an image in the C1TileControl.ImageList.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.ImageIndex", "The index of an image in the C1TileControl.ImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("ImageList"),
		TypeConverter(typeof(ImageIndexConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(-1),
		Localizable(true)
		]
		public int ImageIndex
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ImageIndex, out value))
					return (int)value;
				return -1;
			}
			set
			{
				if (ImageIndex != value)
				{
					// Any negative value counts as the default -1 and only removes the index. A
					// non-negative index also removes any stored ImageKey, so the public setters
					// never leave both set.
					if (value < 0)
					{
						_props.Remove(TileProperty.ImageIndex);
					}
					else
					{
						_props.Remove(TileProperty.ImageKey);
						_props[TileProperty.ImageIndex] = value;
					}
					Invalidate();
				}
			}
		}

		internal void SetImageIndexInternal(int value)
		{
			if (value >= 0)
				_props[TileProperty.ImageIndex] = value;
		}

		/// <summary>
		/// The image key in the C1TileControl.ImageList.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.ImageKey", "The image key in the C1TileControl.ImageList."),
		RefreshProperties(RefreshProperties.Repaint),
		RelatedImageList("ImageList"),
		TypeConverter(typeof(ImageKeyConverter)),
		Editor("System.Windows.Forms.Design.ImageIndexEditor, System.Design", typeof(UITypeEditor)),
		DefaultValue(""),
		Localizable(true)
		]
		public string ImageKey
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ImageKey, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (ImageKey != value)
				{
					// The counterpart of ImageIndex: a non-empty key removes any stored index, and
					// an empty key only removes the key.
					if (value.Length == 0)
					{
						_props.Remove(TileProperty.ImageKey);
					}
					else
					{
						_props.Remove(TileProperty.ImageIndex);
						_props[TileProperty.ImageKey] = value;
					}
					Invalidate();
				}
			}
		}

		internal void SetImageKeyInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.ImageKey] = value;
		}

		/// <summary>
		/// Specifies a symbol associated with the tile.
		/// </summary>
		[
		C1Category("Appearance"),
		C1Description("Tile.Symbol", "Specifies a symbol associated with the tile."),
		DefaultValue(TileSymbol.Power),
		Editor(typeof(SymbolEditor), typeof(UITypeEditor))
		]
		public TileSymbol Symbol
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Symbol, out value))
					return (TileSymbol)value;
				return TileSymbol.Power;
			}
			set
			{
				if (Symbol != value)
				{
					// TileSymbol.Power is the default and is never stored, which is why
					// LoadFromXml and SaveToXml both treat Power as the absent value.
					if (value == TileSymbol.Power)
						_props.Remove(TileProperty.Symbol);
					else
						_props[TileProperty.Symbol] = value;
					Invalidate();
				}
			}
		}

		internal void SetSymbolInternal(TileSymbol value)
		{
			if (value != TileSymbol.Power)
				_props[TileProperty.Symbol] = value;
		}

		//
		// Data properties
		//

		/// <summary>
		/// Specifies an integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("Data"),
		C1Description("Tile.IntValue", "Specifies an integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue, out value))
					return (int)value;
				return 0;
			}
			set
			{
				if (IntValue != value)
				{
					// Zero is the default and is removed from the store. When the template's
					// EnabledSelector is Default, this value decides Enabled, so changing it can
					// enable or disable the tile.
					if (value == 0)
						_props.Remove(TileProperty.IntValue);
					else
						_props[TileProperty.IntValue] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValueInternal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue] = value;
		}

		//
		// Utility properties
		//

		internal bool IsMoving
		{
			// While set, the Group and Index setters ignore assignments.
			get { return GetFlag(MovingBit); }
			set { SetFlag(MovingBit, value); }
		}

		//
		// MoreColors
		//

		/// <summary>
		/// Specifies the first additional background color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.BackColor1", "Specifies the first additional background color for the tile."),
		Localizable(true)
		]
		public Color BackColor1
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor1, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				// BackColor1 to BackColor5 and ForeColor1 to ForeColor5 share BackColor's storage,
				// reset and serialization rules; none of them takes part in GetBackColor or
				// GetForeColor.
				if (BackColor1 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor1);
					else
						_props[TileProperty.BackColor1] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor1"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor1()
		{
			return _props.ContainsKey(TileProperty.BackColor1);
		}

		/// <summary>
		/// Resets the <see cref="BackColor1"/> property to its default value.
		/// </summary>
		public void ResetBackColor1()
		{
			BackColor1 = Color.Empty;
		}

		internal void SetBackColor1Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor1] = value;
		}

		/// <summary>
		/// Specifies the second additional background color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.BackColor2", "Specifies the second additional background color for the tile."),
		Localizable(true)
		]
		public Color BackColor2
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor2, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (BackColor2 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor2);
					else
						_props[TileProperty.BackColor2] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor2"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor2()
		{
			return _props.ContainsKey(TileProperty.BackColor2);
		}

		/// <summary>
		/// Resets the <see cref="BackColor2"/> property to its default value.
		/// </summary>
		public void ResetBackColor2()
		{
			BackColor2 = Color.Empty;
		}

		internal void SetBackColor2Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor2] = value;
		}

		/// <summary>
		/// Specifies the third additional background color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.BackColor3", "Specifies the third additional background color for the tile."),
		Localizable(true)
		]
		public Color BackColor3
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor3, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (BackColor3 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor3);
					else
						_props[TileProperty.BackColor3] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor3"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor3()
		{
			return _props.ContainsKey(TileProperty.BackColor3);
		}

		/// <summary>
		/// Resets the <see cref="BackColor3"/> property to its default value.
		/// </summary>
		public void ResetBackColor3()
		{
			BackColor3 = Color.Empty;
		}

		internal void SetBackColor3Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor3] = value;
		}

		/// <summary>
		/// Specifies the fourth additional background color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.BackColor4", "Specifies the fourth additional background color for the tile."),
		Localizable(true)
		]
		public Color BackColor4
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor4, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (BackColor4 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor4);
					else
						_props[TileProperty.BackColor4] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor4"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor4()
		{
			return _props.ContainsKey(TileProperty.BackColor4);
		}

		/// <summary>
		/// Resets the <see cref="BackColor4"/> property to its default value.
		/// </summary>
		public void ResetBackColor4()
		{
			BackColor4 = Color.Empty;
		}

		internal void SetBackColor4Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor4] = value;
		}

		/// <summary>
		/// Specifies the fifth additional background color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.BackColor5", "Specifies the fifth additional background color for the tile."),
		Localizable(true)
		]
		public Color BackColor5
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.BackColor5, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (BackColor5 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.BackColor5);
					else
						_props[TileProperty.BackColor5] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="BackColor5"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeBackColor5()
		{
			return _props.ContainsKey(TileProperty.BackColor5);
		}

		/// <summary>
		/// Resets the <see cref="BackColor5"/> property to its default value.
		/// </summary>
		public void ResetBackColor5()
		{
			BackColor5 = Color.Empty;
		}

		internal void SetBackColor5Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.BackColor5] = value;
		}

		/// <summary>
		/// Specifies the first additional foreground color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.ForeColor1", "Specifies the first additional foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor1
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor1, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (ForeColor1 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor1);
					else
						_props[TileProperty.ForeColor1] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor1"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor1()
		{
			return _props.ContainsKey(TileProperty.ForeColor1);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor1"/> property to its default value.
		/// </summary>
		public void ResetForeColor1()
		{
			ForeColor1 = Color.Empty;
		}

		internal void SetForeColor1Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor1] = value;
		}

		/// <summary>
		/// Specifies the second additional foreground color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.ForeColor2", "Specifies the second additional foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor2
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor2, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (ForeColor2 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor2);
					else
						_props[TileProperty.ForeColor2] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor2"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor2()
		{
			return _props.ContainsKey(TileProperty.ForeColor2);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor2"/> property to its default value.
		/// </summary>
		public void ResetForeColor2()
		{
			ForeColor2 = Color.Empty;
		}

		internal void SetForeColor2Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor2] = value;
		}

		/// <summary>
		/// Specifies the third additional foreground color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.ForeColor3", "Specifies the third additional foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor3
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor3, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (ForeColor3 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor3);
					else
						_props[TileProperty.ForeColor3] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor3"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor3()
		{
			return _props.ContainsKey(TileProperty.ForeColor3);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor3"/> property to its default value.
		/// </summary>
		public void ResetForeColor3()
		{
			ForeColor3 = Color.Empty;
		}

		internal void SetForeColor3Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor3] = value;
		}

		/// <summary>
		/// Specifies the fourth additional foreground color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.ForeColor4", "Specifies the fourth additional foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor4
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor4, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (ForeColor4 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor4);
					else
						_props[TileProperty.ForeColor4] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor4"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor4()
		{
			return _props.ContainsKey(TileProperty.ForeColor4);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor4"/> property to its default value.
		/// </summary>
		public void ResetForeColor4()
		{
			ForeColor4 = Color.Empty;
		}

		internal void SetForeColor4Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor4] = value;
		}

		/// <summary>
		/// Specifies the fifth additional foreground color for the tile.
		/// </summary>
		[
		C1Category("MoreColors", "More Colors"),
		C1Description("Tile.ForeColor5", "Specifies the fifth additional foreground color for the tile."),
		Localizable(true)
		]
		public Color ForeColor5
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.ForeColor5, out value))
					return (Color)value;
				return Color.Empty;
			}
			set
			{
				if (ForeColor5 != value)
				{
					if (value.IsEmpty)
						_props.Remove(TileProperty.ForeColor5);
					else
						_props[TileProperty.ForeColor5] = value;
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Determines whether to serialize the <see cref="ForeColor5"/> property.
		/// </summary>
		/// <returns>True if value has been explicitly assigned to property.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected bool ShouldSerializeForeColor5()
		{
			return _props.ContainsKey(TileProperty.ForeColor5);
		}

		/// <summary>
		/// Resets the <see cref="ForeColor5"/> property to its default value.
		/// </summary>
		public void ResetForeColor5()
		{
			ForeColor5 = Color.Empty;
		}

		internal void SetForeColor5Internal(Color value)
		{
			if (!value.IsEmpty)
				_props[TileProperty.ForeColor5] = value;
		}

		//
		// MoreImages
		//

		/// <summary>
		/// Specifies the first additional image that can be displayed on the tile.
		/// </summary>
		[
		C1Category("MoreImages", "More Images"),
		C1Description("Tile.Image1", "Specifies the first additional image that can be displayed on the tile."),
		DefaultValue(null)
		]
		public Image Image1
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image1, out value))
					return (Image)value;
				return null;
			}
			set
			{
				// Image1 to Image5 follow Image's rules, but GetImage does not consult them; it
				// looks only at ImageKey, ImageIndex and Image.
				if (Image1 != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image1);
					else
						_props[TileProperty.Image1] = value;
					Invalidate();
				}
			}
		}

		internal void SetImage1Internal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image1] = value;
		}

		/// <summary>
		/// Specifies the second additional image that can be displayed on the tile.
		/// </summary>
		[
		C1Category("MoreImages", "More Images"),
		C1Description("Tile.Image2", "Specifies the second additional image that can be displayed on the tile."),
		DefaultValue(null)
		]
		public Image Image2
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image2, out value))
					return (Image)value;
				return null;
			}
			set
			{
				if (Image2 != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image2);
					else
						_props[TileProperty.Image2] = value;
					Invalidate();
				}
			}
		}

		internal void SetImage2Internal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image2] = value;
		}

		/// <summary>
		/// Specifies the third additional image that can be displayed on the tile.
		/// </summary>
		[
		C1Category("MoreImages", "More Images"),
		C1Description("Tile.Image3", "Specifies the third additional image that can be displayed on the tile."),
		DefaultValue(null)
		]
		public Image Image3
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image3, out value))
					return (Image)value;
				return null;
			}
			set
			{
				if (Image3 != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image3);
					else
						_props[TileProperty.Image3] = value;
					Invalidate();
				}
			}
		}

		internal void SetImage3Internal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image3] = value;
		}

		/// <summary>
		/// Specifies the fourth additional image that can be displayed on the tile.
		/// </summary>
		[
		C1Category("MoreImages", "More Images"),
		C1Description("Tile.Image4", "Specifies the fourth additional image that can be displayed on the tile."),
		DefaultValue(null)
		]
		public Image Image4
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image4, out value))
					return (Image)value;
				return null;
			}
			set
			{
				if (Image4 != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image4);
					else
						_props[TileProperty.Image4] = value;
					Invalidate();
				}
			}
		}

		internal void SetImage4Internal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image4] = value;
		}

		/// <summary>
		/// Specifies the fifth additional image that can be displayed on the tile.
		/// </summary>
		[
		C1Category("MoreImages", "More Images"),
		C1Description("Tile.Image5", "Specifies the fifth additional image that can be displayed on the tile."),
		DefaultValue(null)
		]
		public Image Image5
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Image5, out value))
					return (Image)value;
				return null;
			}
			set
			{
				if (Image5 != value)
				{
					if (value == null)
						_props.Remove(TileProperty.Image5);
					else
						_props[TileProperty.Image5] = value;
					Invalidate();
				}
			}
		}

		internal void SetImage5Internal(Image value)
		{
			if (value != null)
				_props[TileProperty.Image5] = value;
		}

		//
		// More text
		//

		/// <summary>
		/// Specifies the first additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text1", "Specifies the first additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text1
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text1, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				// Text1 to Text9 use the same null-to-empty normalization and empty-removes rule
				// as Text, and each real change repaints.
				if (value == null)
					value = string.Empty;
				if (Text1 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text1);
					else
						_props[TileProperty.Text1] = value;
					Invalidate();
				}
			}
		}

		internal void SetText1Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text1] = value;
		}

		/// <summary>
		/// Specifies the second additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text2", "Specifies the second additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text2
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text2, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text2 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text2);
					else
						_props[TileProperty.Text2] = value;
					Invalidate();
				}
			}
		}

		internal void SetText2Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text2] = value;
		}

		/// <summary>
		/// Specifies the third additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text3", "Specifies the third additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text3
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text3, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text3 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text3);
					else
						_props[TileProperty.Text3] = value;
					Invalidate();
				}
			}
		}

		internal void SetText3Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text3] = value;
		}

		/// <summary>
		/// Specifies the fourth additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text4", "Specifies the fourth additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text4
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text4, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text4 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text4);
					else
						_props[TileProperty.Text4] = value;
					Invalidate();
				}
			}
		}

		internal void SetText4Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text4] = value;
		}

		/// <summary>
		/// Specifies the fifth additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text5", "Specifies the fifth additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text5
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text5, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text5 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text5);
					else
						_props[TileProperty.Text5] = value;
					Invalidate();
				}
			}
		}

		internal void SetText5Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text5] = value;
		}

		/// <summary>
		/// Specifies the sixth additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text6", "Specifies the sixth additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text6
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text6, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text6 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text6);
					else
						_props[TileProperty.Text6] = value;
					Invalidate();
				}
			}
		}

		internal void SetText6Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text6] = value;
		}

		/// <summary>
		/// Specifies the seventh additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text7", "Specifies the seventh additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text7
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text7, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text7 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text7);
					else
						_props[TileProperty.Text7] = value;
					Invalidate();
				}
			}
		}

		internal void SetText7Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text7] = value;
		}

		/// <summary>
		/// Specifies the eighth additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text8", "Specifies the eighth additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text8
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text8, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text8 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text8);
					else
						_props[TileProperty.Text8] = value;
					Invalidate();
				}
			}
		}

		internal void SetText8Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text8] = value;
		}

		/// <summary>
		/// Specifies the ninth additional text string for the tile.
		/// </summary>
		[
		C1Category("MoreText", "More Text"),
		C1Description("Tile.Text9", "Specifies the ninth additional text string for the tile."),
		DefaultValue(""),
		Localizable(true)
		]
		public string Text9
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.Text9, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (Text9 != value)
				{
					if (value.Length == 0)
						_props.Remove(TileProperty.Text9);
					else
						_props[TileProperty.Text9] = value;
					Invalidate();
				}
			}
		}

		internal void SetText9Internal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.Text9] = value;
		}

		//
		// MoreValues
		//

		/// <summary>
		/// Specifies the first additional integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("MoreValues", "More Values"),
		C1Description("Tile.IntValue1", "Specifies the first additional integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue1
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue1, out value))
					return (int)value;
				return 0;
			}
			set
			{
				// IntValue1 to IntValue5 store only non-zero values; the template's
				// EnabledSelector can pick any of them to decide Enabled.
				if (IntValue1 != value)
				{
					if (value == 0)
						_props.Remove(TileProperty.IntValue1);
					else
						_props[TileProperty.IntValue1] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValue1Internal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue1] = value;
		}

		/// <summary>
		/// Specifies the second additional integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("MoreValues", "More Values"),
		C1Description("Tile.IntValue2", "Specifies the second additional integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue2
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue2, out value))
					return (int)value;
				return 0;
			}
			set
			{
				if (IntValue2 != value)
				{
					if (value == 0)
						_props.Remove(TileProperty.IntValue2);
					else
						_props[TileProperty.IntValue2] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValue2Internal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue2] = value;
		}

		/// <summary>
		/// Specifies the third additional integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("MoreValues", "More Values"),
		C1Description("Tile.IntValue3", "Specifies the third additional integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue3
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue3, out value))
					return (int)value;
				return 0;
			}
			set
			{
				if (IntValue3 != value)
				{
					if (value == 0)
						_props.Remove(TileProperty.IntValue3);
					else
						_props[TileProperty.IntValue3] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValue3Internal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue3] = value;
		}

		/// <summary>
		/// Specifies the fourth additional integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("MoreValues", "More Values"),
		C1Description("Tile.IntValue4", "Specifies the fourth additional integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue4
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue4, out value))
					return (int)value;
				return 0;
			}
			set
			{
				if (IntValue4 != value)
				{
					if (value == 0)
						_props.Remove(TileProperty.IntValue4);
					else
						_props[TileProperty.IntValue4] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValue4Internal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue4] = value;
		}

		/// <summary>
		/// Specifies the fifth additional integer value that can be used by template elements.
		/// </summary>
		[
		C1Category("MoreValues", "More Values"),
		C1Description("Tile.IntValue5", "Specifies the fifth additional integer value that can be used by template elements."),
		DefaultValue(0)
		]
		public int IntValue5
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.IntValue5, out value))
					return (int)value;
				return 0;
			}
			set
			{
				if (IntValue5 != value)
				{
					if (value == 0)
						_props.Remove(TileProperty.IntValue5);
					else
						_props[TileProperty.IntValue5] = value;
					Invalidate();
				}
			}
		}

		internal void SetIntValue5Internal(int value)
		{
			if (value != 0)
				_props[TileProperty.IntValue5] = value;
		}

		//
		// Accessibility
		//

		/// <summary>
		/// The description of action associated with the tile that will be reported to accessibility clients.
		/// </summary>
		[
		Browsable(false),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		EditorBrowsable(EditorBrowsableState.Advanced)
		]
		public string AccessibleDefaultActionDescription
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.AccessibleDefaultActionDescription, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				// Not read by LoadFromXml or written by SaveToXml, and a change does not repaint.
				if (AccessibleDefaultActionDescription != value)
				{
					if (value.Length == 0)
					{
						_props.Remove(TileProperty.AccessibleDefaultActionDescription);
					}
					else
					{
						_props[TileProperty.AccessibleDefaultActionDescription] = value;
					}
				}
			}
		}

		internal void SetAccessibleDefaultActionDescriptionInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.AccessibleDefaultActionDescription] = value;
		}

		/// <summary>
		/// The description that will be reported to accessibility clients.
		/// </summary>
		[
		C1Category("Accessibility"),
		C1Description("Tile.AccessibleDescription", "The description that will be reported to accessibility clients."),
		DefaultValue(""),
		Localizable(true)
		]
		public string AccessibleDescription
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.AccessibleDescription, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (AccessibleDescription != value)
				{
					if (value.Length == 0)
					{
						_props.Remove(TileProperty.AccessibleDescription);
					}
					else
					{
						_props[TileProperty.AccessibleDescription] = value;
					}
				}
			}
		}

		internal void SetAccessibleDescriptionInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.AccessibleDescription] = value;
		}

		/// <summary>
		/// The name that will be reported to accessibility clients.
		/// </summary>
		[
		C1Category("Accessibility"),
		C1Description("Tile.AccessibleName", "The name that will be reported to accessibility clients."),
		DefaultValue("")
		]
		public string AccessibleName
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.AccessibleName, out value))
					return (string)value;
				return string.Empty;
			}
			set
			{
				if (value == null)
					value = string.Empty;
				if (AccessibleName != value)
				{
					if (value.Length == 0)
					{
						_props.Remove(TileProperty.AccessibleName);
					}
					else
					{
						_props[TileProperty.AccessibleName] = value;
					}
				}
			}
		}

		internal void SetAccessibleNameInternal(string value)
		{
			if (value.Length > 0)
				_props[TileProperty.AccessibleName] = value;
		}

		/// <summary>
		/// The role that will be reported to accessibility clients.
		/// </summary>
		[
		C1Category("Accessibility"),
		C1Description("Tile.AccessibleRole", "The role that will be reported to accessibility clients."),
		DefaultValue(AccessibleRole.Default)
		]
		public AccessibleRole AccessibleRole
		{
			get
			{
				object value;
				if (_props.TryGetValue(TileProperty.AccessibleRole, out value))
					return (AccessibleRole)value;
				return AccessibleRole.Default;
			}
			set
			{
				if (AccessibleRole != value)
				{
					// Default is never stored, so SaveToXml writes the role, by enum name, only
					// when it differs from Default.
					if (value == AccessibleRole.Default)
					{
						_props.Remove(TileProperty.AccessibleRole);
					}
					else
					{
						_props[TileProperty.AccessibleRole] = value;
					}
				}
			}
		}

		internal void SetAccessibleRoleInternal(AccessibleRole value)
		{
			if (value != AccessibleRole.Default)
				_props[TileProperty.AccessibleRole] = value;
		}

		#endregion

		#region Events

		/// <summary>
		/// Occurs when the tile is redrawing, after painting the tile's template.
		/// </summary>
		[C1Category("Appearance"), C1Description("Tile.Paint", "Occurs when the tile is redrawing, after painting the tile's template.")]
		public event PaintEventHandler Paint;

		/// <summary>
		/// Raises the <see cref="Paint"/> event.
		/// </summary>
		/// <param name="e">The event args that contains the event data.</param>
		protected virtual void OnPaint(PaintEventArgs e)
		{
			// RenderImage calls this with a Graphics on the cached bitmap, after the template is
			// drawn and before the border and check glyphs. Handler output therefore lies under
			// the check indicator and persists until the cache is invalidated.
			if (Paint != null)
				Paint(this, e);
		}

		/// <summary>
		/// Occurs when the tile is clicked.
		/// </summary>
		[C1Category("Action"), C1Description("Tile.Click", "Occurs when the tile is clicked.")]
		public event EventHandler Click;

		/// <summary>
		/// Raises the <see cref="Click"/> event.
		/// </summary>
		/// <param name="e">The event args that contains the event data.</param>
		protected virtual void OnClick(EventArgs e)
		{
			if (Click != null)
				Click(this, e);
		}

		internal void RaiseClick()
		{
			// Disposed tiles raise nothing. The tile's own Click fires before the control's
			// item-click notification.
			if (IsDisposed)
				return;
			OnClick(EventArgs.Empty);
			var group = _group;
			if (group != null)
			{
				var tileControl = group.TileControl;
				if (tileControl != null)
					tileControl.OnItemClick(this);
			}
		}

		/// <summary>
		/// Occurs when the tile is checked or unchecked.
		/// </summary>
		[C1Category("PropertyChanged", "Property Changed"), C1Description("Tile.CheckedChanged", "Occurs when the tile is checked or unchecked.")]
		public event EventHandler CheckedChanged;

		/// <summary>
		/// Raises the <see cref="CheckedChanged"/> event.
		/// </summary>
		/// <param name="e">The event args that contains the event data.</param>
		protected virtual void OnCheckedChanged(EventArgs e)
		{
			if (CheckedChanged != null)
				CheckedChanged(this, e);
		}

		internal void RaiseCheckedChanged()
		{
			if (IsDisposed)
				return;
			// The check count is refreshed only for visible tiles, and before any handler runs, so
			// CheckedChanged handlers and the control's check callbacks see the updated count.
			var tileControl = TileControl;
			if (Visible && tileControl != null)
				tileControl.UpdateCheckCount();
			OnCheckedChanged(EventArgs.Empty);
			if (tileControl != null)
			{
				if (Checked)
					tileControl.OnItemCheck(this);
				else
					tileControl.OnItemUncheck(this);
			}
		}

		/// <summary>
		/// Causes the tile to raise the <see cref="Click"/> event.
		/// </summary>
		public void PerformClick()
		{
			// A click is simulated only when the tile is visible and enabled, its group exists and
			// is visible, and the control exists, is visible and is enabled. Otherwise nothing is
			// raised and no error is reported; RaiseClick itself performs none of these checks.
			if (!Visible || !Enabled)
				return;
			var group = _group;
			if (group == null || !group.Visible)
				return;
			var tileControl = group.TileControl;
			if (tileControl != null && tileControl.Visible && tileControl.Enabled)
				RaiseClick();
		}

		#endregion

		#region Tile state and rendering

		/// <summary>
		/// Forces the tile to re-draw the image of its contents.
		/// </summary>
		public void Invalidate()
		{
			// Hidden tiles are skipped. ConsumeImageCacheFlag clears the cache flag and reports
			// whether it was set; when no cached image existed, the next DrawTile renders anyway,
			// so nothing more is needed.
			if (!Visible)
				return;
			if (!ConsumeImageCacheFlag())
				return;
			// Slide bitmaps are disposed but the array is kept, so a running show continues and
			// re-renders its slides on demand.
			DisposeSlideImages(false);
			var group = _group;
			// Without a group, or before the first SetPosition, the tile has no screen position to
			// repaint.
			if (group == null || !HasLayout)
				return;
			var tileControl = group.TileControl;
			if (tileControl == null)
				return;
			// The group is repainted only when the tile overlaps the visible range on the scroll
			// axis: its start must not exceed the maximum offset and its end must not be negative.
			// Example: group.X 0, tile X 500, ScrollOffset -600 and width 120 give start -100 and
			// end 20, so the group repaints; with width 90 the end is -10 and it does not.
			if (tileControl.HorizontalMode)
			{
				int coord = group.X + _layoutX + tileControl.ScrollOffset;
				if (coord <= tileControl.HorizontalOffsetMax)
				{
					coord += _layoutWidth;
					if (coord >= 0)
						group.Invalidate();
				}
			}
			else
			{
				int coord = group.Y + _layoutY + tileControl.ScrollOffset;
				if (coord <= tileControl.VerticalOffsetMax)
				{
					coord += _layoutHeight;
					if (coord >= 0)
						group.Invalidate();
				}
			}
		}

		/// <summary>
		/// Obtains a copy of the tile's background color.
		/// </summary>
		/// <returns>The background color of the tile.</returns>
		public Color GetBackColor()
		{
			// Without a control, the tile's own color is used, or SeaGreenColor if unset. With a
			// control, the checked state (flipped by IsCheckInverted) and hover take precedence
			// over the tile's own color. The tile's color applies only when neither does and it is
			// non-empty; otherwise TileBackColor is used.
			Color c = this.BackColor;
			var tileControl = TileControl;
			if (tileControl == null)
			{
				if (c.IsEmpty)
					c = TileResources.SeaGreenColor;
				return c;
			}

			bool check = Checked;
			if (IsCheckInverted)
				check = !check;
			// Check colors apply only when the control defines CheckBackColor. A hot checked tile
			// gets HotCheckBackColor only if both HotBackColor and HotCheckBackColor are set.
			// Example: checked, hot, HotBackColor set and HotCheckBackColor empty gives
			// CheckBackColor.
			if (check && !tileControl.CheckBackColor.IsEmpty)
			{
				if (IsHot && !tileControl.HotBackColor.IsEmpty && !tileControl.HotCheckBackColor.IsEmpty)
					c = tileControl.HotCheckBackColor;
				else
					c = tileControl.CheckBackColor;
			}
			else if (IsHot && !tileControl.HotBackColor.IsEmpty)
			{
				c = tileControl.HotBackColor;
			}
			else if (c.IsEmpty)
			{
				c = tileControl.TileBackColor;
			}
			return c;
		}

		/// <summary>
		/// Obtains a copy of the tile's foreground color.
		/// </summary>
		/// <returns>The foreground color of the tile.</returns>
		public Color GetForeColor()
		{
			// Mirrors GetBackColor's precedence, but a non-empty HotBackColor is what enables the
			// hot fore colors. A checked tile without CheckForeColor keeps its own fore color,
			// falling back to TileForeColor.
			Color c = this.ForeColor;
			var tileControl = TileControl;
			if (tileControl == null)
			{
				if (c.IsEmpty)
					c = TileResources.PaleWhiteColor;
				return c;
			}

			bool check = Checked;
			if (IsCheckInverted)
				check = !check;
			if (check && !tileControl.CheckBackColor.IsEmpty)
			{
				if (IsHot && !tileControl.HotBackColor.IsEmpty && !tileControl.HotCheckForeColor.IsEmpty)
					c = tileControl.HotCheckForeColor;
				else if (!tileControl.CheckForeColor.IsEmpty)
					c = tileControl.CheckForeColor;
				else if (c.IsEmpty)
					c = tileControl.TileForeColor;
			}
			else if (IsHot && !tileControl.HotBackColor.IsEmpty && !tileControl.HotForeColor.IsEmpty)
			{
				c = tileControl.HotForeColor;
			}
			else if (c.IsEmpty)
			{
				c = tileControl.TileForeColor;
			}
			return c;
		}

		/// <summary>
		/// Obtains a copy of the tile's image.
		/// </summary>
		/// <returns>The image displayed on the tile.</returns>
		public Image GetImage()
		{
			// Resolution order is ImageKey in the control's ImageList, else ImageIndex when within
			// 0..Count-1, else the Image property. A key that yields no image, an out-of-range
			// index or a missing list all fall through to Image, which may itself be null.
			Image result = null;
			int imageIndex = ImageIndex;
			string imageKey = ImageKey;
			if (imageIndex >= 0 || imageKey.Length > 0)
			{
				ImageList imageList = null;
				var tileControl = TileControl;
				if (tileControl != null)
					imageList = tileControl.ImageList;
				if (imageList != null)
				{
					if (imageKey.Length > 0)
						result = imageList.Images[imageKey];
					else if (imageIndex >= 0 && imageIndex < imageList.Images.Count)
						result = imageList.Images[imageIndex];
				}
			}
			if (result == null)
				result = Image;
			return result;
		}

		#endregion

		#region Internal services

		internal bool SetSelectionFlags(bool borderHighlight, bool dashedSelection)
		{
			// The non-short-circuit | makes both SetFlag calls run, and the result is true if
			// either flag changed, so a caller can tell whether a repaint is due.
			return SetFlag(BorderHighlightBit, borderHighlight) | SetFlag(DashedSelectionBit, dashedSelection);
		}

		/// <summary>
		/// Produces a finished still image of the tile at time t and ends its slide show.
		/// </summary>
		internal Bitmap RenderFrame(long t)
		{
			// During a transition the cache flag is cleared to force a re-render, and t is pushed
			// 1000 seconds ahead in its 100-nanosecond ticks. The elapsed transition time becomes
			// at least 1,000,000 ms, so for any shorter TransitionDuration RenderImage completes
			// the switch to the incoming slide instead of returning a half-blended frame.
			if (IsTransitioning)
			{
				ConsumeImageCacheFlag();
				t += 10000000000L; // 1000 sec
			}

			if (!HasCachedImage)
				RenderImage(TileControl, t);
			// The show is stopped after rendering; StopSlideShow leaves _bitmap alone, so the
			// returned bitmap holds the last frame.
			StopSlideShow();
			return _bitmap;
		}

		/// <summary>
		/// Paints the tile onto the control's surface from the cached bitmap, rendering it first
		/// when needed; t is forwarded to RenderImage.
		/// </summary>
		internal void DrawTile(Graphics graphics, C1TileControl tileControl, long t)
		{
			// A tile flagged to skip painting draws nothing.
			if (IsPaintSkipped)
				return;

			var tilePadding = tileControl.Padding;
			int width = _layoutWidth, height = _layoutHeight;
			// x and y start as the group position plus the tile's group-relative position; padding
			// and scroll offset are added further down.
			int x = (_group.X + _layoutX), y = (_group.Y + _layoutY);
			bool flipH = tileControl.IsMirrored;

			Rectangle rect;
			// An unchecked, shifted tile on a control that allows checking gets the unchecked
			// glyph, or the check-mark glyph when checking is inverted, at its top-right corner.
			// The glyph sits 4 scaled pixels in from the edges and does not move with the shift.
			// The shared glyph images are used only inside TileResources.imageLock.
			if (_checkShift != 0 && !Checked && tileControl.AllowChecking)
			{
				lock (TileResources.imageLock)
				{
					var image = IsCheckInverted ? tileControl.GetCheckMarkImage() : tileControl.GetUncheckedImage();
					int width2 = TileHelpers.ScaleByDpi(image.Width), height2 = TileHelpers.ScaleByDpi(image.Height);
					int gap = TileHelpers.ScaleByDpi(4); // for both horiz and vert
					int xx = tilePadding.Left + x + width - width2 - gap;
					int yy = tilePadding.Top + y + gap;
					if (tileControl.HorizontalMode)
						xx += tileControl.ScrollOffset;
					else
						yy += tileControl.ScrollOffset;
					if (flipH)
						xx = tileControl.GetFlippedCoordinate(xx, width2);
					graphics.DrawImage(image, xx, yy, width2, height2);
				}
			}

			// The control's zoom border overrides the tile's own border thickness. The outline
			// grows by the DPI-scaled border on every side: a scaled border of 3 moves x and y
			// back by 3 and widens width and height by 6. A negative border shrinks the outline,
			// and a tile shrunk to nothing is not drawn.
			int dw = tileControl.ZoomBorder;
			if (dw == 0)
				dw = _borderThickness;
			if (dw != 0)
			{
				dw = TileHelpers.ScaleByDpi(dw);
				x -= dw;
				y -= dw;
				width += dw + dw;
				height += dw + dw;
				if (width <= 0 || height <= 0)
					return;
			}

			// The scroll offset applies along the scroll axis and the check shift across it. A
			// tile wholly before 0 or past the maximum offset on that axis is culled.
			if (tileControl.HorizontalMode)
			{
				x += tileControl.ScrollOffset;
				y += _checkShift;
				if (x > tileControl.HorizontalOffsetMax || x + width < 0)
					return;
			}
			else
			{
				y += tileControl.ScrollOffset;
				x += _checkShift;
				if (y > tileControl.VerticalOffsetMax || y + height < 0)
					return;
			}

			// Rendering can leave _bitmap null, for instance when no effective template exists and
			// no bitmap was made earlier; then nothing is drawn.
			if (!HasCachedImage)
			{
				RenderImage(tileControl, t);
				if (_bitmap == null)
					return;
			}

			x += tilePadding.Left;
			y += tilePadding.Top;

			// Mirroring swaps left and right padding on the local copy (Padding is a struct, so
			// the control's value is untouched) and flips x across the client area.
			if (flipH)
			{
				int tmp = tilePadding.Left; tilePadding.Left = tilePadding.Right; tilePadding.Right = tmp;
				x = tileControl.GetFlippedCoordinate(x, width);
			}

			// outerRect reaches 2 scaled pixels beyond the tile on each side and frames the hot,
			// focus and design-time borders.
			int delta = TileHelpers.ScaleByDpi(2);
			var outerRect = new Rectangle(x - delta, y - delta, width + delta + delta, height + delta + delta);
			// rect becomes the padded client area, which bounds the unscaled draw below.
			rect = tileControl.ClientRectangle;
			rect.X += tilePadding.Left;
			rect.Y += tilePadding.Top;
			rect.Width -= tilePadding.Horizontal;
			rect.Height -= tilePadding.Vertical;

			// With a border in effect, the whole layout-sized bitmap is stretched into the grown
			// or shrunk rectangle.
			if (dw != 0)
				// Paint semi-transparent tile (during zoom animation):
				graphics.DrawImage(_bitmap, new Rectangle(x, y, width, height), new Rectangle(0, 0, _layoutWidth, _layoutHeight), GraphicsUnit.Pixel);
			else
			{
				// Clip image against 'rect' manually (speed):
				int ux = 0, uy = 0;
				// An overhang on the left or top advances the source origin by the same amount it
				// moves the destination. Example: rect.X 10, x 4, width 100 gives d 6, source x 6,
				// destination x 10 and width 94.
				if (x < rect.X)
				{
					int d = rect.X - x;
					ux += d;
					x += d;
					width -= d;
				}
				if (x + width > rect.Right)
					width = rect.Right - x;
				if (y < rect.Y)
				{
					int d = rect.Y - y;
					uy += d;
					y += d;
					height -= d;
				}
				if (y + height > rect.Bottom)
					height = rect.Bottom - y;
				if (width > 0 && height > 0)
					graphics.DrawImage(_bitmap, x, y, new Rectangle(ux, uy, width, height), GraphicsUnit.Pixel);
			}

			// Draw tile border:
			if (IsHot && tileControl.HotBackColor.IsEmpty)
				TileHelpers.DrawBorder(graphics, outerRect, tileControl.HotBorderColor, TileHelpers.ScaleByDpi(4), tileControl.TileRoundedCorners);

			// The focus border sits half a delta inside outerRect and is 2 scaled pixels thick.
			// The hot border above is 4 thick and appears only when the control has no
			// HotBackColor.
			if (IsFocused)
				TileHelpers.DrawBorder(graphics, new Rectangle(outerRect.X + delta / 2, outerRect.Y + delta / 2, outerRect.Width - delta, outerRect.Height - delta), tileControl.FocusedBorderColor, TileHelpers.ScaleByDpi(2), tileControl.TileRoundedCorners);

			// Design-time selection takes precedence over the overlay. A highlighted tile gets a
			// light hatch frame plus handles, and the overlay's dark hatch is drawn only when no
			// highlight is set.
			if (HasBorderHighlight)
			{
				TileHelpers.DrawLightHatchBorder(graphics, outerRect, TileResources.BlackColor, TileResources.WhiteColor);

				if (HasDashedSelection)
				{
					// Paint rectangle showing the tile's layout size:
					TileHelpers.DrawSelectionHandles(graphics, outerRect);
					// The control's HighlightRectangle is group-relative. It is moved by group
					// position, padding and scroll offset like the tile, grown 2 pixels up and
					// left and 1 right and down for the pen width, then mirrored if needed.
					rect = tileControl.HighlightRectangle;
					if (rect.Width > 0 && rect.Height > 0)
					{
						tilePadding = tileControl.Padding;
						rect.X += _group.X + tilePadding.Left;
						rect.Y += _group.Y + tilePadding.Top;
						if (tileControl.HorizontalMode)
							rect.X += tileControl.ScrollOffset;
						else
							rect.Y += tileControl.ScrollOffset;
						rect.X -= 2; rect.Y -= 2; rect.Width += 3; rect.Height += 3; // inc. 1px of pen's width
						if (flipH)
							rect.X = tileControl.GetFlippedCoordinate(rect.X, rect.Width);
						using (var pen = new Pen(TileResources.RedColor))
						{
							pen.DashStyle = DashStyle.Dash;
							graphics.DrawRectangle(pen, rect);
						}
					}
				}
				else
					TileHelpers.DrawResizeHandles(graphics, outerRect);
			}
			else if (HasOverlay)
				TileHelpers.DrawDarkHatchBorder(graphics, outerRect, TileResources.GreenColor, TileResources.LimeGreenColor);
		}

		/// <summary>
		/// Sets nextSlideTime to t plus the slide's display time. AdvanceSlideAfter plus the
		/// control's AdvanceVariance result is clamped at 0 and multiplied by 10000 to turn
		/// milliseconds into ticks. Example: 3000 with a variance of -500 gives 2500 ms, so
		/// nextSlideTime = t + 25,000,000.
		/// </summary>
		private void ScheduleNextSlide(C1TileControl tileControl, Slide slide, long t)
		{
			int displayDuration = slide.AdvanceSlideAfter;
			displayDuration += tileControl.AdvanceVariance(slide.AdvanceVariance);
			nextSlideTime = 10000L * Math.Max(0, displayDuration) + t;
		}

		/// <summary>
		/// Brings the slide show up to time t and redraws _bitmap. Without an effective template
		/// nothing is drawn and the cache flag is left as it was.
		/// </summary>
		private void RenderImage(C1TileControl tileControl, long t)
		{
			var template = GetEffectiveTemplate();
			if (template == null)
				return;

			int slideCount = template.Slides.Count;

			// Check if tile is ready to show slides:
			if (IsSlideStartPending)
			{
				// A pending start is consumed on every render, whether or not a show begins. With
				// slides and ShowSlides, the show starts at _currentSlide (reset to 0 if the
				// template now has fewer slides), the first advance is scheduled, and the control
				// is asked to post an advance event for this tile.
				IsSlideStartPending = false;
				if (slideCount > 0 && ShowSlides)
				{
					if (_currentSlide >= slideCount)
						_currentSlide = 0;
					IsSlideShowing = true;
					var slide = template.Slides[_currentSlide];
					ScheduleNextSlide(tileControl, slide, t);
					tileControl.PostSlideAdvanceEvent(this);
				}
			}

			double transitionProgress = 0d;
			var transitionType = SlideTransition.None;
			int nextSlideIndex = _currentSlide;
			var slideBitmaps = _slideBitmaps;

			if (IsSlideShowing)
			{
				// The slide array is sized to the current slide count the first time it is needed
				// after a stop.
				if (slideBitmaps == null)
					_slideBitmaps = slideBitmaps = new Bitmap[slideCount];

				// Check if it's time to change slides:
				if (t > nextSlideTime)
				{
					// Once t passes nextSlideTime, the incoming slide is the next index, wrapping
					// from the last slide back to 0. Its bitmap is rendered once and cached.
					nextSlideIndex++;
					if (nextSlideIndex == slideCount)
						nextSlideIndex = 0;

					var newSlide = template.Slides[nextSlideIndex];

					// Cache next slide bitmap if not existing:
					if (slideBitmaps[nextSlideIndex] == null)
					{
						var bitmap = new Bitmap(_layoutWidth, _layoutHeight, PixelFormat.Format32bppPArgb);
						using (var g = Graphics.FromImage(bitmap))
							template.DrawSlide(g, this, newSlide);
						slideBitmaps[nextSlideIndex] = bitmap;
					}

					// Load next slide transition info:
					transitionType = newSlide.Transition;
					if (transitionType != SlideTransition.None)
					{
						int transitionDuration = newSlide.TransitionDuration;
						// Elapsed time is measured in milliseconds from nextSlideTime. Progress is
						// 1 - (1 - s^a)^(1/a), with s the elapsed fraction and a the acceleration:
						// a = 1 is linear, and a = 2 at s = 0.5 gives 1 - sqrt(0.75), about 0.134.
						// An acceleration of 0.0001 or less, or a transition past its duration,
						// means the switch happens now.
						int elapsedTransitionTime = (int)((t - nextSlideTime) / 10000);
						double transitionAcceleration = newSlide.TransitionAcceleration;
						if (elapsedTransitionTime < transitionDuration && transitionAcceleration > 0.0001)
						{
							double time = (double)elapsedTransitionTime / (double)transitionDuration;
							transitionProgress = 1d - Math.Pow(1d - Math.Pow(time, transitionAcceleration), 1d / transitionAcceleration);
							// nextSlideTime is not rescheduled during a transition, so every frame
							// measures from the same start.
							IsTransitioning = true;
						}
						else
						{
							transitionType = SlideTransition.None;
						}
					}

					// No transition, switch to new slide:
					if (transitionType == SlideTransition.None)
					{
						// Release cached bitmap from previous slide:
						if (slideCount > 2)
						{
							// With more than two slides, the outgoing slide's bitmap is freed,
							// since it is not shown again until the show wraps. With one or two
							// slides it is kept, because it is needed again at the next advance.
							var bitmap = slideBitmaps[_currentSlide];
							if (bitmap != null)
							{
								slideBitmaps[_currentSlide] = null;
								bitmap.Dispose();
							}
						}

						// The incoming slide becomes current and its display time is scheduled
						// from t rather than from the old nextSlideTime, so lateness is not
						// carried over.
						_currentSlide = nextSlideIndex;
						ScheduleNextSlide(tileControl, newSlide, t);
						IsTransitioning = false;
					}
				}

				// Cache current slide bitmap if not existing:
				if (slideBitmaps[_currentSlide] == null)
				{
					// The current slide is also cached lazily, so after a stop or an invalidation
					// it is re-rendered on demand.
					var bitmap = new Bitmap(_layoutWidth, _layoutHeight, PixelFormat.Format32bppPArgb);
					using (var g = Graphics.FromImage(bitmap))
						template.DrawSlide(g, this, template.Slides[_currentSlide]);
					slideBitmaps[_currentSlide] = bitmap;
				}
			}

			//
			// Draw tile bitmap:
			//

			if (_bitmap != null)
			{
				// The tile bitmap is reused across renders and recreated only when the layout size
				// differs from the size it was made at.
				if (_bitmapWidth != _layoutWidth || _bitmapHeight != _layoutHeight)
				{
					_bitmap.Dispose();
					_bitmap = null;
				}
			}

			if (_bitmap == null)
			{
				_bitmap = new Bitmap(_layoutWidth, _layoutHeight, PixelFormat.Format32bppPArgb);
				_bitmapWidth = _layoutWidth;
				_bitmapHeight = _layoutHeight;
			}

			// The cache flag is set before drawing, so an Invalidate made while the image is drawn
			// clears it again and the next paint renders anew.
			HasCachedImage = true;

			using (var graphics2 = Graphics.FromImage(_bitmap))
			{
				// Clearing to the control's back color fills the corners that the rounded-corner
				// clip leaves unpainted.
				graphics2.Clear(tileControl.BackColor);
				if (tileControl.TileRoundedCorners)
					graphics2.Clip = new Region(DrawUtil.CreatePath(Corners.All, false, new Rectangle(0, 0, _layoutWidth, _layoutHeight)));

				// Without a running show the template draws the background. During a show it
				// composes the cached slide bitmaps, blending the current and incoming slides by
				// transitionProgress while transitioning.
				if (!IsSlideShowing)
					template.DrawBackground(graphics2, this);
				else
				{
					if (!IsTransitioning)
						template.DrawSlideStatic(graphics2, this, slideBitmaps[_currentSlide]);
					else
						template.DrawSlideDynamic(graphics2, this, slideBitmaps[_currentSlide], slideBitmaps[nextSlideIndex], transitionType, transitionProgress);
				}

				var pea = new PaintEventArgs(graphics2, new Rectangle(0, 0, _layoutWidth, _layoutHeight));
				OnPaint(pea);

				// The thin 1-pixel border is drawn unless the tile shows as checked with no
				// CheckBackColor. That case gets a CheckBorderColor border 4 scaled pixels thick
				// instead.
				bool useCheckBackColor = !tileControl.CheckBackColor.IsEmpty;
				bool check = Checked;
				if (IsCheckInverted)
					check = !check;
				if (useCheckBackColor || !check)
					DrawTileBorder(graphics2, tileControl.TileRoundedCorners, tileControl.TileBorderColor, new Rectangle(0, 0, Width, Height), 1);

				// Paint 'Checked'/'Unchecked' glyph indicator in the upper-right corner:
				if (check)
				{
					if (!useCheckBackColor)
					{
						int delta2 = TileHelpers.ScaleByDpi(4); // for both horiz and vert
						DrawTileBorder(graphics2, tileControl.TileRoundedCorners, tileControl.CheckBorderColor, new Rectangle(0, 0, Width, Height), delta2);
					}

					// With non-inverted checking, the check mark sits 4 scaled pixels in from the
					// top-right corner, or the top-left when mirrored. When no CheckBackColor is
					// set, a corner image is painted under it first.
					if (!IsCheckInverted)
					{
						// Draw small check-mark image in a solid rectangle in the upper-right corner:
						lock (TileResources.imageLock)
						{
							bool flipH = tileControl.IsMirrored;
							Image image;
							int width, height;
							if (!useCheckBackColor)
							{
								image = tileControl.GetCheckCornerImage();
								width = TileHelpers.ScaleByDpi(image.Width);
								height = TileHelpers.ScaleByDpi(image.Height);
								if (!flipH)
									graphics2.DrawImage(image, Width - width, 0, width, height);
								else
									graphics2.DrawImage(image, 0, 0, width, height);
							}

							image = tileControl.GetCheckMarkImage();
							width = TileHelpers.ScaleByDpi(image.Width);
							height = TileHelpers.ScaleByDpi(image.Height);
							int delta2 = TileHelpers.ScaleByDpi(4); // for both horiz and vert
							if (!flipH)
								graphics2.DrawImage(image, Width - width - delta2, delta2, width, height);
							else
								graphics2.DrawImage(image, delta2, delta2, width, height);
						}
					}
				}
			}
		}

		/// <summary>
		/// Rounded borders fill a path of thickness delta. Square borders use a pen of width delta,
		/// which strokes centered on the rectangle, so the rectangle is shrunk by delta and placed
		/// at delta/2 to keep the stroke inside. Example: delta 4 on 100x80 draws at (2, 2, 96,
		/// 76), covering 0..100 and 0..80. X and Y are overwritten, so r must start at the origin,
		/// as both callers pass.
		/// </summary>
		private void DrawTileBorder(Graphics graphics, bool rounded, Color color, Rectangle r, int delta)
		{
			if (rounded)
			{
				using (var brush = new SolidBrush(color))
				using (var path = DrawUtil.CreateBorderPath(Corners.All, false, r, (Thickness)delta))
				{
					graphics.FillPath(brush, path);
				}
			}
			else
			{
				r.Width -= delta;
				r.Height -= delta;
				r.X = delta / 2;
				r.Y = delta / 2;
				using (var pen = new Pen(color, delta))
					graphics.DrawRectangle(pen, r);
			}
		}

		/// <summary>
		/// Marks the cached image stale and reports whether it had been valid; the bitmap itself is
		/// kept so RenderImage can reuse it.
		/// </summary>
		internal bool ConsumeImageCacheFlag()
		{
			if (HasCachedImage)
			{
				HasCachedImage = false;
				return true;
			}
			return false;
		}

		/// <summary>
		/// Frees the tile bitmap; the cache flag is cleared only when a bitmap existed.
		/// </summary>
		internal void DisposeCachedImage()
		{
			if (_bitmap != null)
			{
				HasCachedImage = false;
				_bitmap.Dispose();
				_bitmap = null;
			}
		}

		/// <summary>
		/// Forgets the bitmap without disposing it and marks the cache stale.
		/// </summary>
		internal void ResetCachedImage()
		{
			HasCachedImage = false;
			_bitmap = null;
		}

		/// <summary>
		/// When a show is running, this ends it, frees all slide bitmaps along with the array, and
		/// tells the control to stop this tile's slides. The start-pending flag is set in every
		/// case, so the next RenderImage starts a show again if ShowSlides allows.
		/// </summary>
		internal void StopSlideShow()
		{
			if (IsSlideShowing)
			{
				IsSlideShowing = false;
				IsTransitioning = false;
				DisposeSlideImages(true);
				var tileControl = TileControl;
				if (tileControl != null)
					tileControl.StopSlides(this);
			}
			IsSlideStartPending = true;
		}

		/// <summary>
		/// Disposes and nulls every cached slide bitmap. releaseCollection also drops the array, so
		/// the next show allocates one sized to the slide count at that time.
		/// </summary>
		internal void DisposeSlideImages(bool releaseCollection)
		{
			var slideBitmaps = _slideBitmaps;
			if (slideBitmaps != null)
			{
				for (int i = 0; i < slideBitmaps.Length; i++)
				{
					var bitmap = slideBitmaps[i];
					if (bitmap != null)
					{
						slideBitmaps[i] = null;
						bitmap.Dispose();
					}
				}
				if (releaseCollection)
					_slideBitmaps = null;
			}
		}

		/// <summary>
		/// Sets the back-reference only; the group's Tiles collection is not changed here.
		/// </summary>
		internal void SetOwnerGroup(Group group)
		{
			_group = group;
		}

		/// <summary>
		/// Hidden tiles are not refreshed. Visible ones drop slide bitmaps and mark the cache
		/// stale, so the next render recreates images at the new size.
		/// </summary>
		internal void OnSizeChanged()
		{
			if (Visible)
			{
				DisposeSlideImages(false);
				ConsumeImageCacheFlag();
				if (_group != null)
					_group.Refresh(true, false);
			}
		}

		/// <summary>
		/// Cell positions affect layout only when automatic layout is off, so only then is the
		/// group refreshed.
		/// </summary>
		internal void OnPositionChanged()
		{
			if (!Visible || _group == null)
				return;
			var tileControl = _group.TileControl;
			if (tileControl != null && !tileControl.AutomaticLayout)
				_group.Refresh(true, false);
		}

		/// <summary>
		/// Also marks the tile as laid out, which enables Invalidate's repaint path.
		/// </summary>
		internal void SetPosition(int x, int y)
		{
			_layoutX = x;
			_layoutY = y;
			HasLayout = true;
		}

		/// <summary>
		/// Only records the size; the next render recreates the cached bitmap because its recorded
		/// size no longer matches.
		/// </summary>
		internal void SetSize(int w, int h)
		{
			_layoutWidth = w;
			_layoutHeight = h;
		}

		/// <summary>
		/// Classifies a control-client point as one of eight resize handles, the tile body, or
		/// None. The point must lie in the padded client area and is shifted into content
		/// coordinates. The tile rectangle is placed with scroll offset and mirroring, grown by 4
		/// pixels and moved up and left by 5.
		/// </summary>
		internal Placement HitTest(Point pt)
		{
			var tileControl = _group.TileControl;
			var padding = TileHelpers.MirrorPadding(tileControl.Padding, tileControl.IsMirrored);
			var rc = tileControl.ClientRectangle;
			rc.X += padding.Left;
			rc.Y += padding.Top;
			rc.Width -= padding.Horizontal;
			rc.Height -= padding.Vertical;
			if (rc.Contains(pt))
			{
				// Convert pt to tile's coord sys:
				pt.X -= padding.Left;
				pt.Y -= padding.Top;

				int width = _layoutWidth, height = _layoutHeight;
				int px = (_group.X + _layoutX), py = (_group.Y + _layoutY);
				if (tileControl.HorizontalMode)
					px += tileControl.ScrollOffset;
				else
					py += tileControl.ScrollOffset;
				if (tileControl.IsMirrored)
					px = tileControl.GetMirroredCoordinate(px, width);
				int delta = 4;
				width += delta; height += delta; // because border is drawn 1 px wider and higher
				px -= delta + 1; py -= delta + 1;

				// Resize handles exist only in manual layout. Each is a 7x7 square at a corner or
				// edge midpoint, tested in fixed order, so where squares overlap on a small tile
				// the first match wins. Example: px 100 and width 104 put TopCenter at x 152..158.
				if (!tileControl.AutomaticLayout)
				{
					int dw = width / 2, dh = height / 2;
					rc = new Rectangle(px, py, 7, 7);
					if (rc.Contains(pt)) return Placement.TopLeft;
					rc.X = px + dw;
					if (rc.Contains(pt)) return Placement.TopCenter;
					rc.X = px + width;
					if (rc.Contains(pt)) return Placement.TopRight;
					rc.X = px; rc.Y = py + dh;
					if (rc.Contains(pt)) return Placement.MiddleLeft;
					rc.X = px + width;
					if (rc.Contains(pt)) return Placement.MiddleRight;
					rc.X = px; rc.Y = py + height;
					if (rc.Contains(pt)) return Placement.BottomLeft;
					rc.X = px + dw;
					if (rc.Contains(pt)) return Placement.BottomCenter;
					rc.X = px + width;
					if (rc.Contains(pt)) return Placement.BottomRight;
				}
				// The body rectangle starts 5 pixels right of and below the grown outline's corner
				// and is 4 pixels smaller than it in each dimension.
				rc.X = px + 5; rc.Y = py + 5; rc.Width = width - 4; rc.Height = height - 4;
				if (rc.Contains(pt)) return Placement.Center;
			}
            return Placement.None;
        }

		/// <summary>
		/// The tile's own template wins, and a disposed one counts as none, with no fallback. A
		/// null template falls back to the control's DefaultTemplate while the control is not
		/// disposed.
		/// </summary>
		internal Template GetEffectiveTemplate()
		{
			var template = _template;
			if (template == null)
			{
				var tileControl = TileControl;
				if (tileControl != null && !tileControl.IsDisposed)
					template = tileControl.DefaultTemplate;
			}
			else if (template.IsDisposed)
				template = null;
			return template;
		}

		#endregion

		#region Tile flag helpers

		internal bool IsInGroupLayout
		{
			// True only when the tile has a group whose BorderStyles is set.
			get
			{
				var group = _group;
				return group != null && group.BorderStyles;
			}
		}

		private bool HasCachedImage
		{
			get { return GetFlag(CachedImageBit); }
			set { SetFlag(CachedImageBit, value); }
		}

		/// <summary>
		/// DrawTile draws this as a dark hatch border when no selection highlight is set; the
		/// setter does not repaint.
		/// </summary>
		internal bool HasOverlay
		{
			get { return GetFlag(HasOverlayBit); }
			set { SetFlag(HasOverlayBit, value); }
		}

		/// <summary>
		/// Read-only here; it changes together with the dashed-selection flag through
		/// SetSelectionFlags.
		/// </summary>
		internal bool HasBorderHighlight
		{
			get { return GetFlag(BorderHighlightBit); }
		}

		internal bool HasDashedSelection
		{
			get { return GetFlag(DashedSelectionBit); }
		}

		/// <summary>
		/// Changing the hover state does not invalidate by itself, although GetBackColor,
		/// GetForeColor and DrawTile all read it.
		/// </summary>
		internal bool IsHot
		{
			get { return GetFlag(HotBit); }
			set { SetFlag(HotBit, value); }
		}

		internal bool IsPaintSkipped
		{
			get { return GetFlag(PaintSkippedBit); }
			set { SetFlag(PaintSkippedBit, value); }
		}

		internal bool IsFocused
		{
			get { return GetFlag(FocusedBit); }
			set { SetFlag(FocusedBit, value); }
		}

		/// <summary>
		/// Flips how the checked state is shown in GetBackColor, GetForeColor, RenderImage and
		/// DrawTile, and repaints on change.
		/// </summary>
		internal bool IsCheckInverted
		{
			get { return GetFlag(CheckInvertedBit); }
			set
			{
				if (SetFlag(CheckInvertedBit, value))
					Invalidate();
			}
		}

		internal bool IsSlideStartPending
		{
			get { return GetFlag(SlideStartPendingBit); }
			set { SetFlag(SlideStartPendingBit, value); }
		}

		internal bool IsSlideShowing
		{
			get { return GetFlag(SlideShowingBit); }
			set { SetFlag(SlideShowingBit, value); }
		}

		internal bool IsTransitioning
		{
			get { return GetFlag(TransitioningBit); }
			set { SetFlag(TransitioningBit, value); }
		}

		/// <summary>
		/// DrawTile draws this border around the cached bitmap rather than into it, so a change
		/// only invalidates the group and keeps the tile's cached image.
		/// </summary>
		internal int BorderThickness
		{
			get { return _borderThickness; }
			set
			{
				if (_borderThickness != value)
				{
					_borderThickness = value;
					if (_group != null)
						_group.Invalidate();
				}
			}
		}

		/// <summary>
		/// Like the border thickness, the shift is applied when blitting, so only the group is
		/// invalidated.
		/// </summary>
		internal int CheckShift
		{
			get { return _checkShift; }
			set
			{
				if (_checkShift != value)
				{
					_checkShift = value;
					if (_group != null)
						_group.Invalidate();
				}
			}
		}

		/// <summary>
		/// Set by SetPosition and cleared when the tile is hidden.
		/// </summary>
		private bool HasLayout
		{
			get { return GetFlag(HasLayoutBit); }
			set { SetFlag(HasLayoutBit, value); }
		}

		internal bool IsLocked
		{
			get { return GetFlag(LockedBit); }
			set { SetFlag(LockedBit, value); }
		}

		/// <summary>
		/// Requires every bit of the mask to be set; with the single-bit constants above this is a
		/// plain bit test.
		/// </summary>
		private bool GetFlag(uint flag)
		{
			return (_flags & flag) == flag;
		}

		/// <summary>
		/// Returns true only when the stored bit actually changed, which setters use to skip
		/// redundant repaints and events. Example: setting VisibleBit while it is already set
		/// returns false and leaves _flags unchanged.
		/// </summary>
		private bool SetFlag(uint flag, bool value)
		{
			if (value)
			{
				if ((_flags & flag) != flag)
				{
					_flags |= flag;
					return true;
				}
			}
			else
			{
				if ((_flags & flag) != 0)
				{
					_flags &= ~flag;
					return true;
				}
			}
			return false;
		}

		#endregion
	}
}
