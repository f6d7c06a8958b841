/*
 * Represents one titled block of tiles inside the tile control and handles its persistence, layout
 * and painting. Load and Save round-trip the title, visibility and tiles through XML. One of
 * LayoutAutoH, LayoutAutoV or LayoutManual computes each visible tile's pixel size and position
 * and the group's own Width and Height. Draw then uses those values together with the location set
 * through SetLocation and the control's scroll offset. Boolean state lives as bits in one flags
 * word, and SetFlags reports whether anything changed, so setters such as Visible and
 * TextBoundsUpdated react only to real changes. Most internal methods read the host control
 * without checking for null, so they rely on SetTileControl having attached the group first.
 */
#region Using directives

using C1.Drawing;
using C1.Win.C1Tile.Design;
using C1.Win.C1Tile.Localization;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Xml;
using Xml = C1.Framework.XmlUtil;

#endregion

namespace C1.Win.C1Tile
{
    /// <summary>
    /// Defines a Group object to put into <see cref="C1TileControl"/>.
    /// </summary>
    /// <remarks>Groups are created and destroyed by <see cref="GroupCollection"/> that has <see cref="GroupCollection.Add(C1.Win.C1Tile.Group)"/>
    /// and <see cref="GroupCollection.Remove(C1.Win.C1Tile.Group)"/> methods.
    /// The <see cref="Index"/> property determines a group's position within that collection.</remarks>
    [DesignTimeVisible(false)]
    [ToolboxItem(false)]
    public partial class Group : Component
    {
        #region Flags

        /// <summary>
        /// Each flag is a distinct bit in _flags. GetFlags treats its argument as a mask and
        /// returns true only when all the mask's bits are set.
        /// </summary>
        private const uint FLAG_Disposed = 0x00000001;
        private const uint FLAG_DirtyLayout = 0x00000002;
        private const uint FLAG_TextBoundsUpdated = 0x00000004;
        private const uint FLAG_NeedsTooltip = 0x00000008;
        private const uint FLAG_Empty = 0x00000010;
        private const uint FLAG_DesignerHot = 0x00000020;
        private const uint FLAG_DesignerSelected = 0x00000040;
        private const uint FLAG_InCollectionEditor = 0x00000080;
        private const uint FLAG_Visible = 0x00000100;

        #endregion

        #region Private fields

        /// <summary>
        /// Host control, or null until SetTileControl is called. Dispose resets it to null. The
        /// layout methods and Draw dereference it unchecked, while Index, Rtl, Invalidate and
        /// SetDirty tolerate null.
        /// </summary>
        private C1TileControl _tc;
        private string _name = string.Empty;
        /// <summary>
        /// Bit set for the FLAG_ constants, read and written only through GetFlags and SetFlags.
        /// </summary>
        private uint _flags;
        private object _userData;
        private string _text = string.Empty;
        private TileCollection _tiles;
        /// <summary>
        /// Pixel size written by the layout methods (SetWidth can later replace the width) and read
        /// by Draw for culling, the title area and the Paint rectangle.
        /// </summary>
        private int _w;
        private int _h;

        // absolute location within C1TileControl.Client rect when control is scrolled to zero:
        private int _x;
        private int _y;

        // updated by Draw method:
        private Rectangle _textBounds;

        #endregion

        #region Ctors

        /// <summary>
        /// Creates an instance of the Group class.
        /// </summary>
        public Group()
        {
            // The flag is set directly because the Visible setter walks _tiles, which is still
            // null at this point. Going through the setter here would fail.
            SetFlags(FLAG_Visible, true);
            // Marks a new group as needing layout before its first draw.
            DirtyLayout = true;
            _tiles = new TileCollection(this);
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Releases the unmanaged of Group and optionally disposes of the managed resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed teardown runs only on explicit disposal, not from a finalizer path.
            if (disposing)
            {
                if (_tc != null)
                {
                    // Detaches the group from the host's collection first, so the control no
                    // longer lays out or draws it, then drops the back reference.
                    GroupCollection groups = _tc.Groups;
                    if (groups.Count > 0)
                    {
                        // The removal is skipped when the host collection is already empty.
                        groups.Remove(this);
                    }
                    _tc = null;
                }
                _tiles.Clear(true);
            }
            base.Dispose(disposing);
            // The disposed bit is set after base disposal, so IsDisposed becomes true only once
            // everything above has run.
            SetFlags(FLAG_Disposed, true);
        }

        #endregion

        #region Load \ Save

        /// <summary>
        /// Restores the title and visibility, then replaces every tile with tiles rebuilt from the
        /// "tiles/tile" child nodes. If that path has no nodes, the group simply ends up empty. The
        /// group's name attribute is not read here.
        /// </summary>
        internal void Load(XmlNode node)
        {
            Text = Xml.Read(node, "text", string.Empty);
            Visible = Xml.Read(node, "visible", true);

            // When a designer change service is available, the whole tile replacement is bracketed
            // by change notifications on the Tiles property. Each new tile is also bracketed
            // individually, so designer tooling sees the edits.
            PropertyDescriptor prop = null;
            IComponentChangeService cs = null;
            C1TileControl tc = TileControl;
            if (tc != null)
                cs = tc.GetChangeService();
            if (cs != null)
            {
                prop = TypeDescriptor.GetProperties(this).Find("Tiles", false);
                cs.OnComponentChanging(this, prop);
            }

            Tiles.Clear(true);
            foreach (XmlNode tileNode in node.SelectNodes("tiles/tile"))
            {
                // Each tile is named and added to the collection before its own Load runs, so the
                // tile already belongs to this group while its properties are restored.
                Tile tile = new Tile();
                tile.Name = Xml.Read(tileNode, "name", string.Empty);
                Tiles.Add(tile);
                if (cs != null)
                    cs.OnComponentChanging(tile, null);
                tile.Load(tileNode);
                if (cs != null)
                    cs.OnComponentChanged(tile, null, null, null);
            }

            if (cs != null)
                cs.OnComponentChanged(this, prop, null, null);
        }

        /// <summary>
        /// Writes one element named by the caller, holding the name, title and visibility
        /// attributes and an optional tiles child. Name goes through the property, so a sited group
        /// saves its site name.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);

            Xml.Write(writer, "name", Name, string.Empty);
            Xml.Write(writer, "text", Text, string.Empty);
            Xml.Write(writer, "visible", Visible, true);

            // An empty tile collection writes no tiles element. Load then finds no tile nodes and
            // leaves the group empty, so the round trip still matches.
            if (ShouldSerializeTiles())
            {
                writer.WriteStartElement("tiles");
                foreach (Tile tile in Tiles)
                {
                    tile.Save(writer, "tile");
                }
                writer.WriteEndElement();
            }

            writer.WriteEndElement();
        }

        #endregion

        #region Public

        #region Fields & Properties

        /// <summary>
        /// Indicates that the <see cref="Group"/> is disposed of.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool IsDisposed
        {
            get
            {
                return GetFlags(FLAG_Disposed);
            }
        }

        /// <summary>
        /// Gets or sets a group's name.
        /// </summary>
        /// <remarks>If association to designer site is valid, site name will be returned instead of this property.</remarks>
        [Browsable(false)]
        public string Name
        {
            get
            {
                // When the group is sited in a designer, the site's name wins over the stored
                // field. StoredName exposes the raw field regardless.
                return Site == null ? _name : Site.Name;
            }
            set
            {
                _name = value ?? string.Empty;
            }
        }

        /// <summary>
        /// Internal backing field for <see cref="Name"/>.
        /// </summary>
        internal string StoredName
        {
            get
            {
                return _name;
            }
        }

        /// <summary>
        /// Gets a <see cref="C1TileControl"/> which hosts this group.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1TileControl TileControl
        {
            get
            {
                return _tc;
            }
        }

        /// <summary>
        /// Gets or sets a group's index in <see cref="C1TileControl.Groups"/> collection.
        /// </summary>
        [C1Category("Design")]
        [C1Description("Group.Index", "Gets or sets the index of group in C1TileControl.Groups collection (read-only in the collection editor).")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Index
        {
            get
            {
                // Returns -1 when the group is not attached or the host collection does not
                // contain it.
                C1TileControl tc = _tc;
                if (tc != null)
                    return tc.Groups.IndexOf(this);
                return -1;
            }
            set
            {
                C1TileControl tc = _tc;
                // Assignment is ignored while detached, for negative values, and while the
                // collection editor owns the group.
                if (tc == null || value < 0 || InCollectionEditor)
                    return;

                GroupCollection groups = tc.Groups;
                int oldIndex = groups.IndexOf(this);
                // Values past the end are clamped to the last slot. For example, with 5 groups an
                // assignment of 9 becomes 4.
                if (value >= groups.Count)
                    value = groups.Count - 1;
                // Nothing happens if the position is unchanged or the group is missing from the
                // collection.
                if (oldIndex == value || oldIndex < 0)
                    return;

                IComponentChangeService cs = tc.GetChangeService();
                if (cs == null)
                {
                    // RemoveAt followed by Insert leaves the group exactly at the requested index.
                    // For example, moving from 1 to 3 in 5 groups removes it, leaving 4 items,
                    // then inserts it at 3.
                    groups.RemoveAt(oldIndex);
                    groups.Insert(value, this);
                }
                else
                {
                    Exception ex = null;
                    // In the designer the move runs inside a transaction and is reported as a
                    // change of the control's Groups property. On failure the transaction is
                    // cancelled and the exception is rethrown after the catch.
                    DesignerTransaction dt = tc.GetDesignerHost().CreateTransaction(Strings.SetIndexPropertyTransaction);
                    try
                    {
                        PropertyDescriptor prop = TypeDescriptor.GetProperties(tc).Find("Groups", false);
                        cs.OnComponentChanging(tc, prop);
                        groups.RemoveAt(oldIndex);
                        groups.Insert(value, this);
                        cs.OnComponentChanged(tc, prop, null, null);
                        if (dt != null)
                            dt.Commit();
                    }
                    catch (Exception e)
                    {
                        ex = e;
                        if (dt != null)
                            dt.Cancel();
                    }
                    if (ex != null)
                        throw ex;
                }
                // After a successful move the control scrolls to the group's new position.
                tc.ScrollToGroup(this, true);
            }
        }

        /// <summary>
        /// Gets or sets application defined user data associated with the group.
        /// </summary>
        [C1Category("Data")]
        [C1Description("Group.Tag", "User-defined data associated with the group.")]
        [Bindable(true)]
        [TypeConverter(typeof(StringConverter))]
        [DefaultValue(null)]
        [Localizable(false)]
        public object Tag
        {
            get
            {
                return _userData;
            }
            set
            {
                _userData = value;
            }
        }

        /// <summary>
        /// Gets a tile collection of current group.
        /// </summary>
        [C1Category("Data")]
        [C1Description("Group.Tiles", "The collection of tiles.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(TileCollectionEditor), typeof(UITypeEditor))]
        public TileCollection Tiles
        {
            get
            {
                return _tiles;
            }
        }

        /// <summary>
        /// Determines whether <see cref="Tiles"/> should be serialized at the design time.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected bool ShouldSerializeTiles()
        {
            // Design-time serialization of Tiles is skipped when there are no tiles.
            return _tiles.Count > 0;
        }

        /// <summary>
        /// Gets the horizontal position for a later rendering origin.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int X
        {
            get
            {
                return _x;
            }
        }

        /// <summary>
        /// Gets the vertical position for a later rendering origin.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Y
        {
            get
            {
                return _y;
            }
        }

        /// <summary>
        /// Gets the width of Group.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Width
        {
            get
            {
                return _w;
            }
        }

        /// <summary>
        /// Gets the height of Group.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public int Height
        {
            get
            {
                return _h;
            }
        }

        /// <summary>
        /// Gets or sets the text associated with the group.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Group.Text", "Specifies the group title.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string Text
        {
            get
            {
                return _text;
            }
            set
            {
                // Null is stored as an empty string, so _text is never null. Draw relies on this
                // when it reads _text.Length.
                if (value == null)
                    value = string.Empty;
                if (_text != value)
                {
                    _text = value;
                    // A changed title clears NeedsTooltip through the TextBoundsUpdated setter and
                    // forces Draw to measure the text again.
                    TextBoundsUpdated = true;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the <see cref="Group"/> is visible.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Group.Visible", "Indicates whether the Group is visible.")]
        [DefaultValue(true)]
        public bool Visible
        {
            get
            {
                return GetFlags(FLAG_Visible);
            }
            set
            {
                // The body runs only when the visible bit actually flips. Assigning the current
                // value does nothing.
                if (SetFlags(FLAG_Visible, value))
                {
                    TileCollection tiles = _tiles;
                    bool changed = false;
                    bool clearChecked = false;

                    // Only tiles that are themselves visible count. When hiding, each one is also
                    // moved to its pending slide-show state and has its bitmap released.
                    for (int i = 0; i < tiles.Count; i++)
                    {
                        Tile tile = tiles[i];
                        if (tile.Visible)
                        {
                            if (!value)
                            {
                                tile.ToPendingSlideShow();
                                tile.DisposeBitmap();
                            }

                            // If any visible tile is checked, the control's checked tiles are
                            // cleared below. This happens on both hide and show.
                            if (tile.Checked)
                                clearChecked = true;

                            changed = true;
                        }
                    }

                    // The group's layout and the control are marked dirty only when at least one
                    // visible tile was found. Toggling a group with no visible tiles changes only
                    // the flag.
                    if (changed)
                    {
                        DirtyLayout = true;
                        if (_tc != null)
                        {
                            if (clearChecked)
                                _tc.ClearCheckedTiles();
                            _tc.SetDirty(false, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// While set, the Index setter ignores assignments.
        /// </summary>
        internal bool InCollectionEditor
        {
            get
            {
                return GetFlags(FLAG_InCollectionEditor);
            }
            set
            {
                SetFlags(FLAG_InCollectionEditor, value);
            }
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when the group is redrawing.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Group.Paint", "Occurs when the group is redrawing.")]
        public event PaintEventHandler Paint;

        #endregion

        #region Methods

        /// <summary>
        /// Raises the <see cref="Paint"/> event.
        /// </summary>
        /// <param name="e">An <see cref="PaintEventArgs" /> containing event data.</param>
        protected virtual void OnPaint(PaintEventArgs e)
        {
            // Draw raises this with the group's on-screen rectangle, after padding and
            // right-to-left mirroring have been applied, before any tile is drawn.
            if (Paint != null)
                Paint(this, e);
        }

        #endregion

        #endregion

        #region Internals

        #region Layout

        /// <summary>
        /// Flows tiles into maxCells rows, growing to the right. heights[j] holds the next free
        /// column, in cells, of row j. A hidden group returns with Empty set and its previous size
        /// untouched. A group with only hidden tiles keeps Empty and gets width p.Horizontal - cs.
        /// </summary>
        internal void LayoutAutoH(int maxCells)
        {
            Empty = true;
            DirtyLayout = false;

            if (!Visible)
                return;

            C1TileControl tc = _tc;
            Padding p = tc.GroupPadding;
            int cs = tc.CellSpacing;
            // Cell pitch includes spacing. A tile spanning n cells measures n*pitch - spacing,
            // e.g. 2 cells of width 100 with spacing 10 give 2*110-10 = 210 px.
            int cw = tc.CellWidth + cs;
            int ch = tc.CellHeight + cs;
            int[] heights = new int[maxCells];
            int maxLeft = 0;
            int maxTop = p.Top;
            TileCollection tiles = _tiles;

            // single pass algorythm
            for (int i = 0; i < tiles.Count; i++)
            {
                Tile tile = tiles[i];
                if (!tile.Visible)
                    continue;

                int w = tile.HorizontalSize;
                int h = tile.VerticalSize;
                tile.SetSize(w * cw - cs, h * ch - cs);
                // The default spot is the column right of everything placed so far, in row 0. It
                // is used when no earlier gap fits.
                int left = maxLeft;
                int top = 0;

                // Scans every start row where the tile's height fits. A row is taken only if its
                // free column lies strictly left of the best found so far and no row in the span
                // extends further right, so ties keep the topmost row. Example with 3 rows: a 2x2
                // tile goes to (0,0), giving [2,2,0]. Next, a 1x1 goes to row 2 column 0, another
                // 1x1 to row 2 column 1, and a further 1x1 to column 2 of row 0.
                for (int j = 0; j <= maxCells - h; j++)
                {
                    int hj = heights[j];
                    if (hj >= left)
                        continue;

                    bool valid = true;
                    for (int k = j + 1; k < j + h; k++)
                    {
                        if (heights[k] > hj)
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        left = hj;
                        top = j;
                    }
                }

                tile.SetLocation(left * cw + p.Left, top * ch + p.Top);

                left += w;
                // The Min guards tiles taller than maxCells. For those the scan above never runs,
                // so they land at row 0 and only the existing rows are updated.
                int n = Math.Min(maxCells, top + h);
                for (int j = top; j < n; j++)
                {
                    heights[j] = left;
                }
                maxLeft = Math.Max(maxLeft, left);
                maxTop = Math.Max(maxTop, tile.Y + tile.Height);
                Empty = false;
            }

            // Width comes from the column count. Height comes from the lowest tile's pixel bottom,
            // which already includes p.Top, plus the bottom padding.
            _w = p.Horizontal + maxLeft * cw - cs;
            _h = p.Bottom + maxTop;
            TextBoundsUpdated = true;
        }

        /// <summary>
        /// Column-wise mirror of LayoutAutoH. Tiles flow into maxCells columns and grow downward,
        /// and widths[k] holds the next free row, in cells, of column k. The gap search,
        /// tie-breaking and clamping rules are the same with the axes swapped.
        /// </summary>
        internal void LayoutAutoV(int maxCells)
        {
            Empty = true;
            DirtyLayout = false;

            if (!Visible)
                return;

            C1TileControl tc = _tc;
            Padding p = tc.GroupPadding;
            int cs = tc.CellSpacing;
            int cw = tc.CellWidth + cs;
            int ch = tc.CellHeight + cs;
            int[] widths = new int[maxCells];
            int maxLeft = p.Left;
            int maxTop = 0;
            TileCollection tiles = _tiles;

            // single pass algorythm
            for (int i = 0; i < tiles.Count; i++)
            {
                Tile tile = tiles[i];
                if (!tile.Visible)
                    continue;

                int w = tile.HorizontalSize;
                int h = tile.VerticalSize;
                tile.SetSize(w * cw - cs, h * ch - cs);
                int left = 0;
                int top = maxTop;

                for (int k = 0; k <= maxCells - w; k++)
                {
                    int wk = widths[k];
                    if (wk >= top)
                        continue;

                    bool valid = true;
                    for (int j = k + 1; j < k + w; j++)
                    {
                        if (widths[j] > wk)
                        {
                            valid = false;
                            break;
                        }
                    }
                    if (valid)
                    {
                        top = wk;
                        left = k;
                    }
                }

                tile.SetLocation(left * cw + p.Left, top * ch + p.Top);

                top += h;
                int n = Math.Min(maxCells, left + w);
                for (int k = left; k < n; k++)
                {
                    widths[k] = top;
                }
                maxTop = Math.Max(maxTop, top);
                maxLeft = Math.Max(maxLeft, tile.X + tile.Width);
                Empty = false;
            }

            // Height is computed from the row count and width from the rightmost tile's pixel
            // edge, the reverse of LayoutAutoH.
            _h = p.Vertical + maxTop * ch - cs;
            _w = p.Right + maxLeft;
            TextBoundsUpdated = true;
        }

        /// <summary>
        /// Places each visible tile at its own 1-based LeftCell/TopCell with no packing or overlap
        /// checks. The group grows to cover the furthest tile edge, and an empty group measures
        /// just its padding.
        /// </summary>
        internal void LayoutManual()
        {
            Empty = true;
            DirtyLayout = false;

            if (!Visible)
                return;

            C1TileControl tc = _tc;
            Padding p = tc.GroupPadding;
            int cs = tc.CellSpacing;
            int cw = tc.CellWidth + cs;
            int ch = tc.CellHeight + cs;
            TileCollection tiles = _tiles;
            int maxLeft = p.Left;
            int maxTop = p.Top;
            for (int i = 0; i < tiles.Count; i++)
            {
                Tile tile = tiles[i];
                if (!tile.Visible) 
                    continue;

                int w = tile.HorizontalSize * cw - cs;
                int h = tile.VerticalSize * ch - cs;
                tile.SetSize(w, h);
                // Cell 1 starts at the padding edge. For example, LeftCell 3 with pitch 110 and
                // left padding 20 gives x = 2*110+20 = 240.
                int left = (tile.LeftCell - 1) * cw + p.Left;
                int top = (tile.TopCell - 1) * ch + p.Top;
                tile.SetLocation(left, top);
                maxLeft = Math.Max(maxLeft, left + w);
                maxTop = Math.Max(maxTop, top + h);
                Empty = false;
            }

            _w = p.Right + maxLeft;
            _h = p.Bottom + maxTop;
            TextBoundsUpdated = true;
        }

        #endregion

        #region Render

        internal void Draw(Graphics g, long tick)
        {
            C1TileControl tc = _tc;
            int x = _x;
            int y = _y;
            int w = _w;
            int h = _h;
            // Only the scroll axis is offset and culled. The group is skipped when it lies wholly
            // before or after the viewport; for example, x=500, offset=-600, w=200 gives x=-100,
            // and since -100+200 is still at least 0 the group is drawn.
            int offset = tc.ScrollOffset;
            if (tc.Horizontal)
            {
                x += offset;
                if (x > tc.ViewportWidth || x + w < 0)
                    return;
            }
            else
            {
                y += offset;
                if (y > tc.ViewportHeight || y + h < 0)
                    return;
            }

            // The control's padding is added after culling, so the culling test works in unpadded
            // coordinates.
            x += tc.Padding.Left;
            y += tc.Padding.Top;
            bool rtl = Rtl;

            _textBounds = Rectangle.Empty;
            if (_text.Length > 0)
            {
                // The title occupies the group's top padding band, offset by the control's text
                // origin. No title is drawn when that band has no positive width or height.
                int tw = w - tc.GroupTextX;
                int th = tc.GroupPadding.Top - tc.GroupTextY;
                if (tw > 0 && th > 0)
                {
                    if (_textBounds.Width != tw || _textBounds.Height != th)
                    {
                        // actual maximum allowed width of text is below w, so we must measure it
                        TextBoundsUpdated = true;
                    }

                    Font font = tc.GetGroupTextFont();
                    TextFormatFlags tff = Const.GroupTextFormatFlags;
                    Color clr = tc.GetGroupForeColor();

                    // Title bounds are recomputed on every draw. The TextBounds property exposes
                    // them until the next draw, and they stay Empty when no title is drawn.
                    _textBounds = new Rectangle(x + tc.GroupTextX, y + tc.GroupTextY, tw, th);
                    if (rtl)
                    {
                        tff |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
                        // In right-to-left mode the text rectangle's X is mirrored and the flags
                        // switch to right-aligned right-to-left rendering.
                        _textBounds.X = tc.MirrorX(_textBounds.X, tw);
                    }

                    TextRenderer.DrawText(g, _text, font, _textBounds, clr, tff);

                    if (TextBoundsUpdated)
                    {
                        // The title is measured with unlimited width. NeedsTooltip becomes true
                        // when the natural width exceeds the available width, meaning the drawn
                        // title is clipped.
                        NeedsTooltip = TextRenderer.MeasureText(g, _text, font, new Size(int.MaxValue, th), tff)
                            .Width > tw;
                        TextBoundsUpdated = false;
                    }
                }
            }

            // The group rectangle is mirrored only now, so the Paint rectangle and designer
            // adornments match the mirrored position while the title used its own mirrored bounds.
            if (rtl)
                x = tc.MirrorX(x, w);

            PaintEventArgs paintArgs = new PaintEventArgs(g, new Rectangle(x, y, w, h));
            OnPaint(paintArgs);

            TileCollection tiles = _tiles;
            bool selected = false;
            Tile hot = null;
            Tile changed = null;
            Tile focused = null;

            // Ordinary tiles are drawn first, in collection order. Tiles in special states are
            // held back and drawn afterwards so they overlay their neighbours. When a tile
            // qualifies for several states, hover/designer-hot outranks focused/designer-sizable,
            // which outranks a pending check change, which outranks designer selection.
            for (int i = 0; i < tiles.Count; i++)
            {
                Tile tile = tiles[i];

                if (!tile.Visible)
                    continue;

                if (tile.Hovering || tile.DesignerHot)
                {
                    hot = tile;
                }
                else if (tile.Focused || tile.DesignerSizable)
                {
                    focused = tile;
                }
                else if (tile.CheckDelta != 0)
                {
                    changed = tile;
                }
                else if (tile.DesignerSelected)
                {
                    selected = true;
                }
                else
                {
                    tile.Draw(g, tc, tick);
                }
            }

            // Designer-selected tiles get a second pass, drawn over the ordinary tiles.
            if (selected)
            {
                for (int i = 0; i < tiles.Count; i++)
                {
                    Tile tile = tiles[i];
                    if (tile.Visible && tile.DesignerSelected && !tile.DesignerHot)
                        tile.Draw(g, tc, tick);
                }
            }

            // Focused, hot and changing tiles are drawn last in that order, so a tile in the
            // middle of a check change ends up on top.
            if (focused != null)
                focused.Draw(g, tc, tick);

            if (hot != null)
                hot.Draw(g, tc, tick);

            if (changed != null)
                changed.Draw(g, tc, tick);

            if (DesignerSelected || DesignerHot)
            {
                // The designer outline is inset 1 px inside the group rectangle. Selection takes
                // precedence over the hot highlight.
                Rectangle selRect = new Rectangle(x + 1, y + 1, w - 2, h - 2);
                if (DesignerSelected)
                {
                    Util.DrawSelectionRect(g, selRect, Theme.DesignSelectedColor1, Theme.DesignSelectedColor2);
                    Util.DrawSelectionAdornment(g, selRect);
                }
                else
                {
                    Util.DrawHotRect(g, selRect, Theme.DesignHotGroupColor1, Theme.DesignHotGroupColor2);
                }
            }
        }

        #endregion

        internal bool Rtl
        {
            get
            {
                // A detached group always reports left-to-right.
                if (_tc == null)
                    return false;

                return _tc.Rtl;
            }
        }

        internal void SetTileControl(C1TileControl tc)
        {
            _tc = tc;
        }

        /// <summary>
        /// Coordinates are relative to the control's client area at zero scroll, and Draw adds the
        /// scroll offset and padding to them.
        /// </summary>
        internal void SetLocation(int x, int y)
        {
            _x = x;
            _y = y;
        }

        /// <summary>
        /// Replaces the width computed by the last layout pass until the next one runs.
        /// </summary>
        internal void SetWidth(int w)
        {
            _w = w;
        }

        internal bool Empty
        {
            get
            {
                return GetFlags(FLAG_Empty);
            }
            set
            {
                SetFlags(FLAG_Empty, value);
            }
        }

        internal Rectangle TextBounds
        {
            get
            {
                return _textBounds;
            }
        }

        internal bool TextBoundsUpdated
        {
            get
            {
                return GetFlags(FLAG_TextBoundsUpdated);
            }

            set
            {
                // NeedsTooltip is cleared only when the flag changes from false to true, so the
                // next Draw recomputes it from a fresh measurement.
                if (SetFlags(FLAG_TextBoundsUpdated, value) && value)
                    NeedsTooltip = false;
            }
        }

        internal bool NeedsTooltip
        {
            get
            {
                return GetFlags(FLAG_NeedsTooltip);
            }

            set
            {
                SetFlags(FLAG_NeedsTooltip, value);
            }
        }

        internal bool DesignerHot
        {
            get
            {
                return GetFlags(FLAG_DesignerHot);
            }
            set
            {
                SetFlags(FLAG_DesignerHot, value);
            }
        }

        internal bool DesignerSelected
        {
            get
            {
                return GetFlags(FLAG_DesignerSelected);
            }
            set
            {
                SetFlags(FLAG_DesignerSelected, value);
            }
        }

        /// <summary>
        /// Unlike the DesignerSelected setter, reports whether the selection bit actually changed.
        /// </summary>
        internal bool SetDesignerSelected(bool value)
        {
            return SetFlags(FLAG_DesignerSelected, value);
        }

        internal bool DirtyLayout
        {
            get
            {
                return GetFlags(FLAG_DirtyLayout);
            }
            set
            {
                SetFlags(FLAG_DirtyLayout, value);
            }
        }

        /// <summary>
        /// A hidden group is left untouched. With dirtyTiles, every tile drops its slide bitmaps
        /// and cached bitmap. With bubble, the host control is also marked dirty, without bubbling
        /// further.
        /// </summary>
        internal void SetDirty(bool bubble, bool dirtyTiles)
        {
            if (Visible)
            {
                if (dirtyTiles)
                {
                    TileCollection tiles = _tiles;
                    for (int j = 0; j < tiles.Count; j++)
                    {
                        Tile tile = tiles[j];
                        tile.ClearSlideBmps(false);
                        tile.ClearBitmap();
                    }
                }

                DirtyLayout = true;
                if (bubble && _tc != null)
                {
                    _tc.SetDirty(false, false);
                }
            }
        }

        internal void Invalidate()
        {
            // Repaint requests from a detached or hidden group are dropped.
            if (_tc != null && Visible)
            {
                _tc.InvalidateInt();
            }
        }

        private bool GetFlags(uint flags)
        {
            return (_flags & flags) == flags;
        }

        /// <summary>
        /// Returns true only when at least one bit in the mask changed. Setting reports true if any
        /// bit was missing, and clearing reports true if any bit was set. Callers use the result to
        /// skip work on repeated assignments.
        /// </summary>
        private bool SetFlags(uint flags, bool value)
        {
            if (value)
            {
                if ((_flags & flags) != flags)
                {
                    _flags |= flags;
                    return true;
                }
            }
            else
            {
                if ((_flags & flags) != 0)
                {
                    _flags &= ~flags;
                    return true;
                }
            }
            return false;
        }

        #endregion
    }
}
