/*
 * Adds cell merging to the base grid control. It works out which neighbouring cells form one
 * merged range, caches those ranges per cell, and routes painting, editing, selection, hit
 * rectangles, autosizing and invalidation through them. CellMergeFlags combines AllowMerging and
 * AllowMergingFixed into one mode per cell. GetMergedRange checks the point-keyed cache first and
 * otherwise computes the range through GetMergedRange2, which picks custom ranges, horizontal
 * spill or node merging, or the generic value-comparing Merge. Every computed range is stored
 * under each cell it covers, so the property setters and OnGridChanged clear the cache whenever
 * data, layout, styles or merge settings change. ThemeChanged separately copies values read by
 * ThemeReader into the named styles and the tree settings.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;
using C1.Win.BrateTra.Util;
using C1.Win.BrateTra.Util.Styles;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Grid control that layers merge handling over BrateTraBase by overriding its drawing,
	/// editing, selection, autosize and change-notification members. The Docking attribute makes
	/// the designer ask whether to dock the control when it is dropped on a form.
	/// </summary>
	[ComVisible(true)]
	[System.Windows.Forms.Docking(DockingBehavior.Ask)]
	[LicenseProvider(typeof(LicenseProvider))]
	[ToolboxBitmap(typeof(BrateTra), "BrateTra.png")]
	[Designer("C1.Win.BrateTra.Design.GridDesigner, C1.Win.BrateTra.4.Design, Version=4.0.20152.64")]
	public class BrateTra : BrateTraBase
	{
		#region ** fields

		/// <summary>
		/// Merge mode for scrollable cells, and for fixed cells whenever _allowMergingFixed is
		/// Default. Assignments through the AllowMerging setter turn Default into None, so this
		/// field only holds Default if it is written directly.
		/// </summary>
		private AllowMergingEnum _allowMerging;
		/// <summary>
		/// Scroll position saved at the end of every OnScroll call. The next call subtracts the
		/// current position from it to find how many pixels were scrolled.
		/// </summary>
		private Point _lastScrollPos;
		/// <summary>
		/// Ranges the user merged by hand. They are consulted only when a cell's mode is Custom.
		/// The field stays null until MergedRanges is first read, so code that uses it directly
		/// checks for null.
		/// </summary>
		internal CellRangeCollection mergedRangeList;
		/// <summary>
		/// Merge mode for fixed cells. Default means fixed cells follow _allowMerging, as
		/// CellMergeFlags shows.
		/// </summary>
		private AllowMergingEnum _allowMergingFixed = AllowMergingEnum.Default;
		/// <summary>
		/// Cache from a Point (X = column, Y = row) to that cell's merged CellRange. A range is
		/// written under every cell it spans, so a lookup from any member cell hits. It goes stale
		/// whenever data or layout changes and must be cleared then.
		/// </summary>
		private IDictionary _mergedCache = new PointKeyedDictionary();

		#endregion ** fields

		#region ** ctors

		/// <summary>
		/// Initializes a new instance of the <see cref="BrateTra"/> control.
		/// </summary>
		public BrateTra() : base()
		{
			// Validation runs before InitializeGrid, so it happens before any grid setup.
			ProviderInfo.Validate(typeof(BrateTra), this);
			InitializeGrid();
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="BrateTra"/> control.
		/// </summary>
		/// <param name="runtimeKey">
		/// Runtime key
		/// </param>
		[
		EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)
		]
		public BrateTra(string runtimeKey)
		{
			// This variant passes the calling assembly and the supplied runtime key to the
			// validation instead of the two-argument form.
			ProviderInfo.Validate(typeof(BrateTra), this, Assembly.GetCallingAssembly(), runtimeKey);

			InitializeGrid();
		}

		#endregion ** ctors

        #region ** Theming interface

        /// <summary>
        /// Changes the current theme of the control.
        /// </summary>
        /// <param name="newTheme">File path or theme name.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public virtual void ThemeChanged(object newTheme)
        {
            // A null theme leaves every style and tree setting unchanged.
            if (newTheme == null)
                return;
            // The reader is created once and shared by every lookup below, including
            // UpdateStyleFromTheme.
            ThemeReader helper = new ThemeReader(newTheme);
            // The current styles are serialized before Styles.Clear wipes them. In Custom mode the
            // string is parsed back after the theme values are written, so those stored settings
            // are applied last.
            string stylesXml = Styles.BuildStyleString(true, true);
            //
            ShowThemedHeaders = ShowThemedHeadersEnum.None;
            // UseCompatibleTextRendering is saved here and written back after Styles.Clear, so its
            // value survives the style reset.
            bool useCompatibleTextRendering = this.UseCompatibleTextRendering;
            Styles.Clear();
            // The freshly cleared style context gets the control's current right-to-left setting.
            Styles.Context.Rtl = this.Rtl;
            this.UseCompatibleTextRendering = useCompatibleTextRendering;
            // When the theme has no VisualStyle entry, the result is Custom, which leads to the
            // per-style theme values being applied.
            C1.Win.BrateTra.VisualStyle visualStyle = helper.GetValue<VisualStyle>(
                "BrateTra\\VisualStyle", C1.Win.BrateTra.VisualStyle.Custom);
            if (visualStyle != this.VisualStyle)
                this.VisualStyle = visualStyle;
            // A built-in visual style ends here. The per-style values, the re-parse of the saved
            // styles and the tree settings below are applied only for Custom.
            if (visualStyle != VisualStyle.Custom)
                return;
            //
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Normal], helper, "BrateTra\\Styles\\Normal");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Alternate], helper, "BrateTra\\Styles\\Alternate");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Fixed], helper, "BrateTra\\Styles\\Fixed");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Highlight], helper, "BrateTra\\Styles\\Highlight");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Focus], helper, "BrateTra\\Styles\\Focus");
            this.UpdateStyleFromTheme(this.Styles[SellaRexEnum.Editor], helper, "BrateTra\\Styles\\Editor");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Search], helper, "BrateTra\\Styles\\Search");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Frozen], helper, "BrateTra\\Styles\\Frozen");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.NewRow], helper, "BrateTra\\Styles\\NewRow");
            this.UpdateStyleFromTheme(this.Styles[SellaRexEnum.EmptyArea], helper, "BrateTra\\Styles\\EmptyArea");
            this.UpdateStyleFromTheme(this.Styles[SellaRexEnum.SelectedColumnHeader], helper, "BrateTra\\Styles\\SelectedColumnHeader");
            this.UpdateStyleFromTheme(this.Styles[SellaRexEnum.SelectedRowHeader], helper, "BrateTra\\Styles\\SelectedRowHeader");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.GrandTotal], helper, "BrateTra\\Styles\\GrandTotal");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal0], helper, "BrateTra\\Styles\\Subtotal0");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal1], helper, "BrateTra\\Styles\\Subtotal1");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal2], helper, "BrateTra\\Styles\\Subtotal2");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal3], helper, "BrateTra\\Styles\\Subtotal3");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal4], helper, "BrateTra\\Styles\\Subtotal4");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.Subtotal5], helper, "BrateTra\\Styles\\Subtotal5");
            this.UpdateStyleFromTheme(Styles[SellaRexEnum.FilterEditor], helper, "BrateTra\\Styles\\FilterEditor");
            //
            if (!string.IsNullOrEmpty(stylesXml))
                Styles.ParseString(stylesXml);
            //
            Tree.Indent = helper.GetValue("BrateTra\\Tree\\Indent", 13);
            // Tree line color and style fall back to DarkGray and Dot when the theme lacks them,
            // and the indent above falls back to 13.
            Tree.LineColor = helper.GetColor("BrateTra\\Tree\\LineColor", Color.DarkGray);
            Tree.LineStyle = helper.GetValue<DashStyle>("BrateTra\\Tree\\LineStyle", DashStyle.Dot);
            // A null default means a theme without node images clears any images set before.
            Tree.NodeImageCollapsed = helper.GetValue("BrateTra\\Tree\\NodeImageCollapsed", (Image)null);
            Tree.NodeImageExpanded = helper.GetValue("BrateTra\\Tree\\NodeImageExpanded", (Image)null);
        }
        /// <summary>
        /// Copies one style's settings from the theme subtree at path into sellaRex. Every property
        /// except the background color is set only when StyleHasValue reports an entry, so absent
        /// entries keep their current values. The background image follows one of two layouts,
        /// depending on whether the theme file predates the current format version.
        /// </summary>
        private void UpdateStyleFromTheme(SellaRex sellaRex, ThemeReader helper, string path)
        {
            // The cast with as yields null when the entry is missing or is not a ThemeBackground,
            // and the back color is then kept.
            var background = helper.GetValue(path + "\\Background", (object)null) as C1.Win.C1Themes.ThemeBackground;
            if (background != null)
            {
                // GetSolidColor may return null, for example for a background with no single solid
                // color. The ?? then keeps the existing BackColor.
                sellaRex.BackColor = background.GetSolidColor() ?? sellaRex.BackColor;
            }

            // Older theme files nest the image under Background and give the layout as separate
            // alignment and scaling names. Newer files store BackImage and BackImageLayout
            // directly under the style path.
            if (helper.GetVersion() < C1.Win.C1Themes.C1Theme.FormatVersion)
            {
                if (helper.StyleHasValue(path + "\\Background\\BackImage"))
                {
                    sellaRex.BackgroundImage = helper.GetImage(path + "\\Background\\BackImage");
                }

                // succeedToParsing starts as "an alignment entry exists" and is set back to false
                // if the name is not recognized. So scaling is read only when alignment did not
                // set a layout. For example, alignment "Middle" with scaling "Tile" ends as Tile,
                // while alignment "RightTop" with any scaling ends as RightTop.
                bool succeedToParsing = helper.StyleHasValue(path + "\\Background\\BackImageAlignment");
                if (succeedToParsing)
                {
                    string alignValue = helper.GetString(path + "\\Background\\BackImageAlignment", null);
                    switch (alignValue)
                    {
                        case "LeftTop":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.LeftTop;
                            break;
                        case "CenterTop":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.CenterTop;
                            break;
                        case "RightTop":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.RightTop;
                            break;
                        case "LeftCenter":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.LeftCenter;
                            break;
                        case "CenterCenter":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.CenterCenter;
                            break;
                        case "RightCenter":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.RightCenter;
                            break;
                        case "LeftBottom":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.LeftBottom;
                            break;
                        case "CenterBottom":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.CenterBottom;
                            break;
                        case "RightBottom":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.RightBottom;
                            break;
                        default:
                            succeedToParsing = false;
                            break;
                    }
                }

                // An unrecognized scaling name matches no case and leaves BackgroundImageLayout as
                // it was.
                if (!succeedToParsing && helper.StyleHasValue(path + "\\Background\\BackImageScaling"))
                {
                    string alignValue = helper.GetString(path + "\\Background\\BackImageScaling", null);
                    switch (alignValue)
                    {
                        case "Stretch":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.Stretch;
                            break;
                        case "Tile":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.Tile;
                            break;
                        case "TileStretch":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.TileStretch;
                            break;
                        // These five scaling names have no matching layout of their own and all
                        // map to Hide.
                        case "TileStretchHorizontal":
                        case "TileStretchVertical":
                        case "Clip":
                        case "Hide":
                        case "Scale":
                            sellaRex.BackgroundImageLayout = ImageAlignEnum.Hide;
                            break;
                    }
                }
            }
            else
            {
                if (helper.StyleHasValue(path + "\\BackImage"))
                {
                    sellaRex.BackgroundImage = helper.GetImage(path + "\\BackImage");
                }

                if (helper.StyleHasValue(path + "\\BackImageLayout"))
                {
                    // In the newer format the layout is read straight as the enum, with LeftTop as
                    // the fallback.
                    sellaRex.BackgroundImageLayout = helper.GetValue<ImageAlignEnum>(
                        path + "\\BackImageLayout", ImageAlignEnum.LeftTop);
                }
            }

            // Border color, direction, style and width are each applied independently, so a theme
            // may override just one of them.
            if (helper.StyleHasValue(path + "\\Border\\Color"))
                sellaRex.Border.Color = helper.GetColorKey(path + "\\Border\\Color");

            if (helper.StyleHasValue(path + "\\Border\\Direction"))
                sellaRex.Border.Direction = helper.GetValue<BorderDirEnum>(path + "\\Border\\Direction", BorderDirEnum.Both);

            if (helper.StyleHasValue(path + "\\Border\\Style"))
                sellaRex.Border.Style = helper.GetValue<BorderStyleEnum>(path + "\\Border\\Style", BorderStyleEnum.Flat);

            if (helper.StyleHasValue(path + "\\Border\\Width"))
            {
                // A negative width from the theme is clamped, so -3 becomes 0.
                int width = helper.GetInt(path + "\\Border\\Width");
                sellaRex.Border.Width = Math.Max(0, width);
            }

            if (helper.StyleHasValue(path + "\\Display"))
                sellaRex.Display = helper.GetValue<DisplayEnum>(path + "\\Display", DisplayEnum.Stack);

            if (helper.StyleHasValue(path + "\\Font"))
                sellaRex.Font = helper.GetFontKey(path + "\\Font");

            if (helper.StyleHasValue(path + "\\ForeColor"))
                sellaRex.ForeColor = helper.GetColorKey(path + "\\ForeColor");

            if (helper.StyleHasValue(path + "\\ImageAlign"))
                sellaRex.ImageAlign = helper.GetValue<ImageAlignEnum>(path + "\\ImageAlign", ImageAlignEnum.LeftCenter);

            if (helper.StyleHasValue(path + "\\ImageSpacing"))
                sellaRex.ImageSpacing = helper.GetInt(path + "\\ImageSpacing");

            if (helper.StyleHasValue(path + "\\Margins"))
            {
                // The theme's Padding is converted to printing Margins, whose constructor order is
                // left, right, top, bottom, so the values are passed in that order.
                var padding = helper.GetPadding(path + "\\Margins");
                sellaRex.Margins = new System.Drawing.Printing.Margins(padding.Left, padding.Right, padding.Top, padding.Bottom);
            }

            if (helper.StyleHasValue(path + "\\TextAlign"))
                sellaRex.TextAlign = helper.GetValue<TextAlignEnum>(path + "\\TextAlign", TextAlignEnum.GeneralCenter);

            if (helper.StyleHasValue(path + "\\TextDirection"))
                sellaRex.TextDirection = helper.GetValue<TextDirectionEnum>(path + "\\TextDirection", TextDirectionEnum.Normal);

            if (helper.StyleHasValue(path + "\\TextEffect"))
                sellaRex.TextEffect = helper.GetValue<TextEffectEnum>(path + "\\TextEffect", TextEffectEnum.Flat);

            if (helper.StyleHasValue(path + "\\Trimming"))
                sellaRex.Trimming = helper.GetValue<StringTrimming>(path + "\\Trimming", StringTrimming.None);

            // WordWrap is read as a bool only when the entry exists, so an absent entry keeps the
            // current wrapping.
            if (helper.StyleHasValue(path + "\\WordWrap"))
                sellaRex.WordWrap = helper.GetBool(path + "\\WordWrap");
        }
        #endregion

        #region ** object model
    
        /// <summary>
        /// Gets or sets how cells should be merged.
        /// </summary>
		[C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior")]
		[C1.Win.Localization.C1Description(typeof(RuntimeStrings), "AllowMerging", "Gets or sets how cells should be merged.")]
		[DefaultValue(AllowMergingEnum.None)]
        [Browsable(true)]
        public AllowMergingEnum AllowMerging
        {
            // Returns the stored mode. The setter never stores Default.
            get { return _allowMerging; }
            // Default is stored as None. The cache is emptied on every assignment, even when the
            // value is unchanged, but a repaint is requested only when the value actually changes.
            set
            {
                // set value
                if (value == AllowMergingEnum.Default)
                    value = AllowMergingEnum.None;

                // clear cached values
                _mergedCache.Clear();

                // in case cached values will change
                if (_allowMerging != value)
                {
                    _allowMerging = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Gets or sets how non-scrollable cells should be merged.
        /// </summary>
        [Browsable(true)]
        [DefaultValue(AllowMergingEnum.Default)]
        [C1.Win.Localization.C1Category(typeof(RuntimeStrings), "Behavior")]
        [C1.Win.Localization.C1Description(typeof(RuntimeStrings), "AllowMergingFixed", "Gets or sets how non-scrollable cells should be merged.")]
        public AllowMergingEnum AllowMergingFixed
        {
            // Unlike AllowMerging, Default is kept here, meaning fixed cells defer to
            // AllowMerging.
            get { return _allowMergingFixed; }
            // Every assignment clears the merge cache, and only a changed value triggers
            // Invalidate.
            set
            {
                // clear cached values
                _mergedCache.Clear();

                // in case cached values will change
                if (_allowMergingFixed != value)
                {
                    _allowMergingFixed = value;
                    Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets a <see cref="CellRange"/> that represents a range merged with the cell at the 
        /// specified position.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="col">Index of the column that contains the cell.</param>
        /// <param name="clip">Flag to clip the range to the visible range.</param>
        /// <returns>A <see cref="CellRange"/> object.</returns>
        public virtual CellRange GetMergedRange(int row, int col, bool clip)
        {
            // test merging
            AllowMergingEnum merge = CellMergeFlags(row, col);
            // With no merging for this cell, a one-cell range is returned without touching the
            // cache.
            if (merge == AllowMergingEnum.None)
                return new CellRange(Core, row, col);
            // Positions outside the grid also get a one-cell range. This check runs before the
            // cache so such positions never enter it.
            if (Core.IsCellOutOfRange(row, col))
                return new CellRange(Core, row, col);

            // get from cached range
            CellRange rg;
            // The key puts the column in X and the row in Y, matching PointKeyedDictionary, which
            // indexes its outer list by Y.
            Point key = new Point(col, row);
            object cres = _mergedCache[key];
            // On a miss, GetMergedRange2 computes the unclipped range and it is written under
            // every covered cell. For example, rows 2 to 4 in column 1 store keys (1,2), (1,3) and
            // (1,4), so later lookups from any of those cells hit.
            if (cres != null)
            {
                rg = (CellRange)cres;
                // When the cached range belongs to a grid other than Core, the whole cache is
                // emptied and only this key's entry is written back.
                if (rg.grid != Core)
                {
                    _mergedCache.Clear();
                    _mergedCache[key] = rg;
                }
            }

                // have to calculate
            else
            {
                // get non-clipped range
                rg = GetMergedRange2(row, col);

                // store in cache for later
                for (int r = rg.r1; r <= rg.r2; r++)
                    for (int c = rg.c1; c <= rg.c2; c++)
                        _mergedCache[new Point(c, r)] = rg;
            }

            // clip to visible range
            if (clip && merge != AllowMergingEnum.Spill && merge != AllowMergingEnum.Nodes && merge != AllowMergingEnum.Custom)
            {
                // Clipping applies only to ranges starting in the scrollable part. Fixed and
                // frozen ranges are never clipped. A range over rows 5 to 20 with TopRow 8 and
                // BottomRow 15 becomes rows 8 to 15. A value of -1 for TopRow or BottomRow leaves
                // that side as it is. Spill, Nodes and Custom ranges are never clipped.
                if (rg.r1 >= Rows.Fixed + Rows.Frozen)
                {
                    if (TopRow > -1)
                        rg.r1 = Math.Max(rg.r1, TopRow);
                    if (BottomRow > -1)
                        rg.r2 = Math.Min(rg.r2, BottomRow);
                }
                // Columns follow the same rule, clamping to LeftCol and RightCol when the range
                // starts at or beyond Fixed + Frozen.
                if (rg.c1 >= Cols.Fixed + Cols.Frozen)
                {
                    if (LeftCol > -1)
                        rg.c1 = Math.Max(rg.c1, LeftCol);
                    if (RightCol > -1)
                        rg.c2 = Math.Min(rg.c2, RightCol);
                }
            }

            // discard invalid ranges
            if (!rg.IsValid)
            {
                // If clipping or merging left an invalid range, the whole cache is dropped and the
                // caller gets the single cell.
                _mergedCache.Clear();
                rg = new CellRange(Core, row, col);
            }

            //
            return rg;
        }
        /// <summary>
        /// Gets a <see cref="CellRange"/> that represents a range merged with the cell at the 
        /// specified position.
        /// </summary>
        /// <param name="row">Index of the row that contains the cell.</param>
        /// <param name="col">Index of the column that contains the cell.</param>
        /// <returns>A <see cref="CellRange"/> object.</returns>
        public CellRange GetMergedRange(int row, int col)
        {
            // The overload without clip returns the full, unclipped range.
            return GetMergedRange(row, col, false);
        }
        // used internally
        CellRange GetMergedRange2(int row, int col)
        {
            // make cell range
            CellRange rc = new CellRange(Core, row, col);

            // bail if no row/column
            if (!rc.IsValid || !IsMergedVert(row, col) && !IsMergedHorz(row, col))
                return rc;

            //
            AllowMergingEnum flags = CellMergeFlags(row, col);

            // check for user merged cells
            if (flags == AllowMergingEnum.Custom)
            {
                // In Custom mode only ranges from MergedRanges count. The cell joins the stored
                // range that IndexOf finds for it; otherwise it stays single, and values are never
                // compared.
                if (this.mergedRangeList != null)
                {
                    int index = this.mergedRangeList.IndexOf(row, col);
                    if (index > -1)
                    {
                        rc = this.mergedRangeList[index];
                    }
                }
                return rc;
            }
            // bail if Cell spilling is enabled
            if (flags == AllowMergingEnum.Spill)
                return MergeHorz(rc, true);
            // bail if Nodes spilling is enabled
            if (flags == AllowMergingEnum.Nodes)
                return MergeHorz(rc, false);

            // use generic merge
            if (flags == AllowMergingEnum.FixedOnly && !Core.IsFixedCell(row, col))
                return rc;
            // Reaching this point means a value-based mode, so the generic merge is allowed to
            // grow the range both vertically and horizontally. In FixedOnly mode, only fixed cells
            // get this far.
            return Merge(rc, true, true);
        }

        /// <summary>
        /// Gets the collection of custom merged ranges.
        /// </summary>
        [Browsable(false)]
        public CellRangeCollection MergedRanges
        {
            // Creates the collection on first access, so this property never returns null.
            get
            {
                if (mergedRangeList == null)
                {
                    mergedRangeList = new CellRangeCollection(this);
                }
                return mergedRangeList;
            }
        }
        /// <summary>
        /// Grows a one-cell range by comparing neighbours against the top-left cell's value. It
        /// merges vertically first, within the cell's band, and then horizontally only if the range
        /// is still one row high. A cell that CanMerge reports as empty (no value, image or
        /// checkbox) is returned unmerged.
        /// </summary>
        CellRange Merge(CellRange rg, bool mergeVert, bool mergeHorz)
        {
            // start with specified cell
            int r = rg.r1;
            int c = rg.c1;
            // val is the value that every neighbour is compared with in MergeVert and MergeHorz.
            object val = GetData(r, c);

            // do not merge ranges with empty cells
            if (CanMerge(val, r, c))
                return rg;

            // merge cells above/below (unless this is a node)
            RowCollection rows = Rows;
            // Node rows never take part in vertical merging, even when the column allows it.
            if (IsMergedVert(r, c) && !rows[rg.r1].IsNode)
            {
                if (mergeVert)
                {
                    // Vertical growth stays inside the band holding the row. Fixed rows are 0 to
                    // f-1, frozen rows f to f2-1, and scrollable rows f2 to Count-1. With Fixed 1
                    // and Frozen 2, row 2 can merge only within rows 1 and 2.
                    int f = rows.Fixed;
                    int f2 = f + rows.Frozen;
                    if (r < f)
                    {
                        rg = MergeVert(rg, 0, f - 1, val);
                    }
                    else if (r < f2)
                    {
                        rg = MergeVert(rg, f, f2 - 1, val);
                    }
                    else
                    {
                        rg = MergeVert(rg, f2, rows.Count - 1, val);
                    }
                    // With row restriction on columns, a vertical range may not extend past the
                    // vertical merge of the column to its left. For example, if column 2 matches
                    // in rows 3 to 6 but column 1 merges only rows 3 to 4, the range shrinks to
                    // rows 3 to 4. Because the left cell is merged with the same rule, the limit
                    // cascades leftward. Column 0 and the first non-fixed column are not
                    // restricted.
                    if (rg.r2 > rg.r1 && c > 0 && c != this.Cols.Fixed
                        && IsMergedVertRestricted(r, c))
                    {
                        CellRange rgn = new CellRange(Core, r, c - 1);
                        rgn = Merge(rgn, true, false);
                        if (rg.r1 < rgn.r1)
                            rg.r1 = rgn.r1;
                        if (rg.r2 > rgn.r2)
                            rg.r2 = rgn.r2;
                    }
                }
            }

            // merge cells to left/right
            if (rg.r1 == rg.r2 && IsMergedHorz(r, c))
            {
                // Horizontal growth is attempted only for single-row results, so a range is never
                // both taller and wider from value merging. It again stays inside the fixed,
                // frozen or scrollable column band.
                if (mergeHorz)
                {
                    int f = this.Cols.Fixed;
                    int f2 = f + this.Cols.Frozen;
                    if (c < f)
                    {
                        rg = MergeHorz(rg, 0, f - 1, val);
                    }
                    else if (c < f2)
                    {
                        rg = MergeHorz(rg, f, f2 - 1, val);
                    }
                    else
                    {
                        rg = MergeHorz(rg, f2, this.Cols.Count - 1, val);
                    }
                    // With RestrictRows or RestrictAll, a horizontal range cannot extend past the
                    // horizontal span of the merged range in the row above. That span is taken
                    // from the cached GetMergedRange. Row 0 and the first non-fixed row skip this
                    // check.
                    if (rg.c2 > rg.c1 && r > 0 && r != this.Rows.Fixed
                        && IsMergedHorzRestricted(r, c))
                    {
                        CellRange rgn = GetMergedRange(r - 1, c);
                        if (rg.c1 < rgn.c1)
                            rg.c1 = rgn.c1;
                        if (rg.c2 > rgn.c2)
                            rg.c2 = rgn.c2;
                    }
                }
            }

            // done
            return rg;
        }
        //
        CellRange MergeVert(CellRange rg, int r1, int r2, object val)
        {
            // scan upward until there's a difference
            RowCollection rows = Rows;
            // Moves the top edge up, and below that the bottom edge down, while the next row is
            // inside the band, is not a node and holds an equal value. Every comparison uses
            // column rg.c1 and the original val, not the neighbour's own value.
            while (rg.r1 > r1 && !rows[rg.r1 - 1].IsNode
                    && CompareMergedData(rg.r1 - 1, rg.c1, val))
            {
                rg.r1--;
            }

            // scan downward until there's a difference
            while (rg.r2 < r2 && !rows[rg.r2 + 1].IsNode
                    && CompareMergedData(rg.r2 + 1, rg.c1, val))
            {
                rg.r2++;
            }

            // done testing
            return rg;
        }
        //
        CellRange MergeHorz(CellRange rg, int c1, int c2, object val)
        {
            // scan left until there's a difference
            while (rg.c1 > c1 && CompareMergedData(rg.r1, rg.c1 - 1, val))
            {
                // Each candidate column is first merged vertically on its own. If that neighbour
                // belongs to a multi-row range, horizontal growth stops there so the two ranges
                // cannot overlap.
                CellRange rgT = GetCellRange(rg.r1, rg.c1 - 1);
                rgT = Merge(rgT, true, false);
                if (rgT.r1 != rgT.r2) break;
                rg.c1--;
            }

            // scan right until there's a difference
            while (rg.c2 < c2 && CompareMergedData(rg.r1, rg.c2 + 1, val))
            {
                // The right-hand scan uses the same rule as the left one, stopping at c2 or at the
                // first neighbour that differs or merges vertically.
                CellRange rgT = GetCellRange(rg.r1, rg.c2 + 1);
                rgT = Merge(rgT, true, false);
                if (rgT.r1 != rgT.r2) break;
                rg.c2++;
            }

            // done testing
            return rg;
        }

        // merge empty/data
        CellRange MergeHorz(CellRange rg, bool testWidths)
        {
            // Spill and node merging: a cell with content extends right over empty neighbours, and
            // an empty cell reports whatever range covers it from the left. With testWidths set,
            // spilling stops once the text fits. Without it, spilling takes every following empty
            // cell up to the band's end.
            int r = rg.r1;
            int c = rg.c1;

            // empty cells belong to the range spilling from the left
            ColumnCollection cols = Cols;
            // An empty cell walks left through the recursion to the cell whose content spills. For
            // cells A="long", B and C empty, asking for C recurses to B and then to A. If A's
            // range covers C, that range is returned; otherwise C stays single. The walk does not
            // cross into or out of the fixed or frozen columns, or past a hidden column.
            if (CanMergeEmpty(r, c) && c > 0 && c != cols.Fixed && c != cols.Fixed + cols.Frozen && cols[c - 1].Visible)
            {
                CellRange rgl = GetCellRange(r, c - 1);
                rgl = MergeHorz(rgl, testWidths);
                if (rgl.ContainsCol(c))
                    return rgl;
                return rg;
            }

            // check alignment (right-aligned and numeric cells do not spill)
            if (!cols[c].Visible)
                return rg;
            // The resolved style supplies the horizontal alignment here and the text measurement
            // further down.
            Style style = Core.ResolveSellaRex(r, c);
            // Right-aligned cells never spill. With General alignment, numeric values don't spill
            // either, while text and other values may. Any other alignment is allowed to spill.
            HorzAlignKind align = (HorzAlignKind)style.GetAttribute("AlignHorz");
            if (align != HorzAlignKind.General)
            {
                if (align == HorzAlignKind.Right)
                    return rg;
            }
            else
            {
                object valueCell = GetData(r, c);
                if (valueCell != null)
                {
                    Type typeCell = valueCell.GetType();
                    if (typeCell != null && GridValues.IsNumericType(typeCell))
                        return rg;
                }
            }

            // get end of range
            int max = cols.Count - 1;
            // max is the last column of the cell's band, so spilling never leaves the fixed,
            // frozen or scrollable columns.
            if (c < cols.Fixed)
                max = cols.Fixed - 1;
            else if (c < cols.Fixed + cols.Frozen)
                max = cols.Fixed + cols.Frozen - 1;
            // Nothing spills from the band's last column or when the next cell is not empty.
            if (c >= max || !CanMergeEmpty(r, c + 1))
                return rg;
            // Int32.MaxValue makes the loop below run until the band ends or a non-empty cell is
            // reached. That is the Nodes behaviour, which calls this method with testWidths false.
            int wid = Int32.MaxValue;
            if (testWidths)
            {
                // A temporary Graphics is created just to measure the display text and image, and
                // it is disposed in the finally block even if measuring throws.
                Graphics g = CreateGraphics();
                try
                {
                    Image img;
                    CheckEnum checkVal;
                    string txt = GetDataDisplay(r, c, out img, out checkVal);
                    wid = style.MeasureText(g, txt, img);
                }
                finally
                {
                    if (g != null)
                        ((IDisposable)g).Dispose();
                }
                // The tree indent counts toward the space the text needs in a tree column.
                wid += Core.Tree.GetColumnIndent(c);
            }
            // Empty columns are added until the displayed width covers the text. For text 150 wide
            // and columns 60, 50 and 50, the sum goes 60, then 110, then 160, so the range ends
            // two columns to the right. The loop stops early at a non-empty cell.
            int dwid = cols[c].WidthDisplay;
            while (dwid < wid && rg.c2 < max)
            {
                if (!CanMergeEmpty(r, rg.c2 + 1))
                    return rg;
                rg.c2++;
                dwid += cols[rg.c2].WidthDisplay;
            }
            return rg;
        }
        ///<summary>Clears the grid and its custom merged ranges.</summary>
        public override void Clear()
        {
            // The base grid is cleared first, then the custom merged ranges, so no custom range
            // outlives the grid contents.
            base.Clear();
            if (this.MergedRanges != null)
            {
                this.MergedRanges.Clear();
            }
        }
        #endregion ** object model

        #region ** merging overrides

		/// <summary>
		/// Retrieves the index of the data dictionary that represents the cell's theme state.
		/// </summary>
		/// <param name="row">Row index.</param>
		/// <param name="col">Column index.</param>
		/// <returns>An index into the ThemeStateDictionary that provides the cell's
		/// theme state.</returns>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override int GetHeaderThemeState(int row, int col)
        {
            // Unmerged headers use the base state. A merged header reports 2 when the hot-tracked
            // cell (Y = row, X = column) lies anywhere in its range and 1 otherwise, so the whole
            // merged header lights up together.
            if (!IsMerged(row, col))
				return base.GetHeaderThemeState(row, col);

            CellRange rg = GetMergedRange(row, col);
            Point hit = HotTrack;
            if (!rg.Contains(hit.Y, HotTrack.X))
                return 1;
            return 2;
        }

        /// <summary>
        /// Glyphs for a merged cell come from the range's bottom row and first column. A range
        /// spanning several columns keeps only the left glyph, and the result is true only when
        /// that glyph exists.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool GetCellGlyphs(int row, int col, Rectangle rc, out Image glyphLeft, out Image glyphRight, out Image glyphSort)
        {
            // check merged range
            CellRange rg = GetMergedRange(row, col, false);
            bool result = base.GetCellGlyphs(rg.r2, rg.c1, rc, out glyphLeft, out glyphRight, out glyphSort);
            if (rg.c1 != rg.c2)
            {
                glyphSort = glyphRight = null;
                result = (glyphLeft != null);
            }
            return result;
        }

        // customization
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool SetDataEdit(int row, int col, object data, bool coerce)
        {
            // apply to merged range
            if (!IsMerged(row, col))
                return base.SetDataEdit(row, col, data, coerce);
            // An edit on a merged cell writes the value to every cell of the merged range through
            // base.SetData. Spill and Nodes ranges are cut to their first column, so the empty
            // cells that the text spills over are left unchanged.
            CellRange rg = GetMergedRange(row, col, false);

            // For Nodes or Spill get only 1 column for editing
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.Spill:
                case AllowMergingEnum.Nodes:
                    rg.c2 = rg.c1;
                    break;
            }

            return base.SetData(rg, data, coerce);
        }

        /// <summary>
        /// For a merged checkbox cell, the check state becomes data through SetDataEdit, which
        /// fills the merged range. For other merged cells, the check state is set on every cell of
        /// the range. The Spill and Nodes narrowing here tests _allowMerging itself rather than the
        /// per-cell mode.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void SetCellCheckEdit(int row, int col, CheckEnum check)
        {
            // apply to merged range
            if (!IsMerged(row, col))
            {
                base.SetCellCheckEdit(row, col, check);
                return;
            }

            // handle check box
            if (IsCellCheckBox(row, col))
            {
                // The grayed state is stored as null.
                if (check == CheckEnum.TSGrayed)
                {
                    SetDataEdit(row, col, null, true);
                    return;
                }

                // Checked and TSChecked both become true, and every other state becomes false.
                bool val = (check == CheckEnum.Checked || check == CheckEnum.TSChecked);
                SetDataEdit(row, col, val, true);
                return;
            }
            CellRange rg = GetMergedRange(row, col, false);

            // For Nodes or Spill get only 1 column for editing
            switch (this._allowMerging)
            {
                case AllowMergingEnum.Spill:
                case AllowMergingEnum.Nodes:
                    rg.c2 = rg.c1;
                    break;
            }

            // handle check data
            for (row = rg.r1; row <= rg.r2; row++)
            {
                for (col = rg.c1; col <= rg.c2; col++)
                {
                    this.Core.SetCheckState(row, col, check);
                }
            }
        }

        /// <summary>
        /// Invalidates a cell range.
        /// </summary>
        /// <param name="rg">A <see cref="CellRange"/> representing the range to invalidate.</param>
        public override void Invalidate(CellRange rg)
        {
            // ignore if invalidation disabled
            if (this.UpdateCount > 0)
                return;

            // handle unmerged cells
            if (!rg.IsValid || !IsVolatileMerge(rg))
            {
                // Invalid ranges, and ranges whose two corners both have no merging, go straight
                // to base without expansion.
                base.Invalidate(rg);
                return;
            }

            // make sure range is normalized
            rg.Normalize();

            // expand for rows
            for (int r = rg.r1; r <= rg.r2; r++)
            {
                // Every row's first and last columns are unioned with their merged ranges, and
                // then so are the top and bottom rows of the inner columns. Merged ranges that
                // only touch the requested area are then repainted whole. rg grows during the
                // loops, so the new rows and columns are visited too. For example, invalidating
                // cell (5,2) inside a range over rows 3 to 6 expands to rows 3 to 6.
                rg = rg.Union(GetMergedRange(r, rg.c1, true));
                if (rg.c1 != rg.c2)
                    rg = rg.Union(GetMergedRange(r, rg.c2, true));
            }

            // expand for top/bottom rows
            for (int c = rg.c1 + 1; c <= rg.c2 - 1; c++)
            {
                rg = rg.Union(GetMergedRange(rg.r1, c, true));
                if (rg.r1 != rg.r2)
                    rg = rg.Union(GetMergedRange(rg.r2, c, true));
            }

            // done, invalidate expanded range
            base.Invalidate(rg);
        }

        /// <summary>
        /// The rectangle of a merged cell is the union of the display rectangles of its range's
        /// top-left and bottom-right cells. When either clip flag is set, the range is clipped to
        /// the visible rows and columns first.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
        {
            // check row and column
            if (row < 0 || col < 0)
            {
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
            }

            // dont handle unmerged cells
            if (!IsMerged(row, col))
            {
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
            }

            // get merged range, handle unmerged cells
            // if only a single cell comes back, get the cell without merging
            CellRange rg = GetMergedRange(row, col, clipHorz || clipVert);
            // A range of one cell falls back to the base rectangle for the original cell.
            if (rg.IsSingleCell)
            {
                return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
            }

            // calculate rectangle using range
            Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, clipHorz, clipVert);
            Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, clipHorz, clipVert);
            return Rectangle.Union(rc1, rc2);
        }

        /// <summary>
        /// The editor is placed by the top-left cell of the clipped range, so a range partly
        /// scrolled off edits from its first visible cell.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override Rectangle GetCellRectEditor(int row, int col)
        {
            // convert expanded row/column into resting edit cell
            if (IsMerged(row, col))
            {
                // Using the clipped range here keeps the editor over the visible part of the
                // merged cell.
                CellRange rg = GetMergedRange(row, col, true);
                row = rg.r1;
                col = rg.c1;
            }

            // done
            return base.GetCellRectEditor(row, col);
        }

        /// <summary>
        /// Keyboard-started editing moves to the range's top-left cell, so all cells of a merged
        /// block edit the same anchor. Checkbox cells keep their own position.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool StartEditing(int row, int col, char key, bool force)
        {
            // convert expanded row/column into resting edit cell
            if (IsMerged(row, col) && this.EditHandler.GetEditStyle(row, col) != CellEditorType.CheckBox)
            {
                CellRange rg = GetMergedRange(row, col, false);
                row = rg.r1;
                col = rg.c1;
            }

            // done
            return base.StartEditing(row, col, key, force);
        }

        /// <summary>
        /// Mouse-started editing uses the same redirection to the top-left cell, again leaving
        /// checkbox cells where they are.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
        {
            // convert expanded row/column into resting edit cell
            if (IsMerged(row, col) && this.EditHandler.GetEditStyle(row, col) != CellEditorType.CheckBox)
            {
                CellRange rg = GetMergedRange(row, col, false);
                row = rg.r1;
                col = rg.c1;
            }

            // done
            return base.StartEditing(row, col, ptMouse, dblClick);
        }

        ///<summary>Returns a value indicating whether the specified cell is the current cell.</summary>
        ///<param name="row">Row index.</param>
        ///<param name="col">Column index.</param>
        ///<returns><b>True</b> if the specified cell is the current cell.</returns>
        public override bool IsCellCursor(int row, int col)
        {
            // handle unmerged cells
            if (!IsMerged(row, col))
            {
                // Unmerged cells use the base test.
                return base.IsCellCursor(row, col);
            }

            // test merged
            IsMergedSelectionFocus(row, col, out bool headerOnly, out bool cursorCell);
            // A merged cell counts as the cursor cell when any cell in its range satisfies
            // Core.IsCellHighlighted, so the whole block reports the same value.
            return cursorCell;
        }

        /// <summary>
        /// Returns a value indicating whether the specified cell is highlighted.
        /// </summary>
        /// <param name="row">Row index.</param>
        /// <param name="col">Column index.</param>
        /// <returns><b>True</b> if the cell is highlighted.</returns>
        public override bool IsCellHighlighted(int row, int col)
        {
            // do not highlight controls in the designer
            if (DesignMode)
            {
                // In design mode nothing is highlighted, merged or not.
                return false;
            }

            // handle unmerged cells
            if (!IsMerged(row, col))
            {
                return base.IsCellHighlighted(row, col);
            }

            // check behavior
            int hl = (int)HighLight;
            // HighLight set to Never turns highlighting off for merged cells.
            if (hl == (int)HighLightEnum.Never)
            {
                return false;
            }
            // With WithFocus, merged cells are highlighted only while the control has focus.
            if (hl == (int)HighLightEnum.WithFocus && !Focused)
            {
                return false;
            }

            // do not highlight fixed cells
            if (Core.IsFixedCell(row, col))
            {
                // Fixed cells are never highlighted, even when merged.
                return false;
            }

            // test merged
            IsMergedSelectionFocus(row, col, out bool headerOnly, out bool cursorCell);

            // hide current cell if showing the focus rectangle or the editor
            if (cursorCell)
            {
                // The cursor block is not highlighted while a focus rectangle is drawn with focus,
                // or while an editor exists.
                if (this.FocusRect != FocusRectEnum.None && Focused)
                    return false;
                if (this.Editor != null)
                    return false;
            }

            //
            return headerOnly;
        }

        // test selected column header
        internal override bool IsSelectedColumnHeader(int row, int col)
        {
            // A merged header in a fixed row is reported as selected when any column it spans is
            // selected in the current Row. Merged cells outside the fixed rows report false.
            if (!IsMerged(row, col))
                return base.IsSelectedColumnHeader(row, col);
            if (row < this.Rows.Fixed)
            {
                CellRange rg = GetMergedRange(row, col);
                for (int c = rg.c1; c <= rg.c2; c++)
                {
                    if (IsCellSelected(this.Row, c))
                        return true;
                }
            }
            // Merged cells below the fixed rows are never reported as selected column headers
            // here.
            return false;
        }

        // test selected row header
        internal override bool IsSelectedRowHeader(int row, int col)
        {
            // A merged header in a fixed column is reported as selected when any row it spans is
            // selected in the current Col. Merged cells outside the fixed columns report false.
            if (!IsMerged(row, col))
                return base.IsSelectedRowHeader(row, col);
            if (col < this.Cols.Fixed)
            {
                CellRange rg = GetMergedRange(row, col);
                for (int r = rg.r1; r <= rg.r2; r++)
                {
                    if (IsCellSelected(r, this.Col))
                        return true;
                }
            }
            // Merged cells outside the fixed columns are never reported as selected row headers
            // here.
            return false;
        }

        // expand CheckParent to change the cell range,
        // not the row/col
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override int CheckNodeChildren(int row, int col, int level)
        {
            // apply to merged range
            if (!IsMerged(row, col))
                return base.CheckNodeChildren(row, col, level);
            // For a merged cell, the base method is called with the bottom row of the unclipped
            // merged range in place of the given row.
            CellRange rg = GetMergedRange(row, col, false);
            row = (this.SubtotalPosition == SubtotalPositionEnum.AboveData)
                        ? rg.r2
                        : rg.r1;
            return base.CheckNodeChildren(rg.r2, col, level);
        }

        /// <summary>
        /// Paints one row with merge awareness. The scrollable columns are drawn first inside the
        /// scrollable clip, then the fixed and frozen columns. DrawCell returns the last column it
        /// covered, so the loops jump past merged columns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void DrawRow(PaintEventArgs e, int row)
        {
            // no columns? no painting
            if (this.Cols.Count < 1)
                return;

            // bail if no merging in sight
            if (AllowMerging == AllowMergingEnum.None &&
                (AllowMergingFixed == AllowMergingEnum.None || AllowMergingFixed == AllowMergingEnum.Default))
            {
                // With no merging set for either part, the base row painting is used.
                base.DrawRow(e, row);
                return;
            }

            // do not paint merged cells for the AddNewRow
            if (this.Rows[row].IsNew && !Selection.ContainsRow(row))
            {
                // An add-new row that is not in the selection is painted without merging.
                base.DrawRow(e, row);
                return;
            }

            // get row rectangle
            Rectangle rc = Core.GetCellRectangle(row, 0);
            // Rows past the fixed and frozen ones get the scroll offset added, and a row of zero
            // height is not painted.
            int rff = this.Rows.Fixed + this.Rows.Frozen;
            if (row >= rff) rc.Y += ScrollPosition.Y;
            if (rc.Height <= 0)
                return;

            // handle scrollable cells
            Region hold = e.Graphics.Clip;
            // In the loop, c is set to the last column DrawCell handled and then incremented. A
            // merged range over columns 3 to 5, drawn at column 3, returns 5, so drawing resumes
            // at column 6.
            e.Graphics.IntersectClip(BuildScrollableRectangle(1, 0));
            int c1 = this.LeftCol;
            int c2 = this.RightCol;
            if (c1 > -1 && c2 > -1)
            {
                for (int c = c1; c <= c2; c++) c = DrawCell(e, row, c);
            }
            // The saved clip is restored before the fixed columns are drawn, so they are not cut
            // off by the scrollable area.
            e.Graphics.Clip = hold;

            // handle non-scrollable cells: turn off skip brush now we're back to clipped coordinates
            Brush br = SkipBrush;
            // The current SkipBrush is kept in br so it can be put back after the fixed and frozen
            // columns are drawn.
            if (br != null)
                SkipBrush = null;

            // Fixed and frozen columns are drawn with the same skip rule, using the value DrawCell
            // returns.
            for (int i = 0, count = this.Cols.Fixed + this.Cols.Frozen; i < count; i++) i = DrawCell(e, row, i);

            // restore skip brush
            this.SkipBrush = br;
        }

        /// <summary>
        /// Draws a merged range once, from its anchor cell, and returns the last column it covers
        /// so the caller can skip the rest. Unmerged cells return whatever base.DrawCell returns.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override int DrawCell(PaintEventArgs e, int row, int col)
        {
            // handle normal cells
            if (!IsMerged(row, col))
            {
                return base.DrawCell(e, row, col);
            }

            // expand row/col spans (don't span zero-sized rows/columns)
            CellRange rg = GetMergedRange(row, col, false);
            // Leading rows and columns of zero display size are dropped, so the anchor is the
            // first cell that is actually shown.
            while (rg.r1 < rg.r2 && this.Rows[rg.r1].SizeDisplay == 0)
                ++rg.r1;
            while (rg.c1 < rg.c2 && this.Cols[rg.c1].SizeDisplay == 0)
                ++rg.c1;

            // handle unmerged cells
            if (rg.IsSingleCell)
            {
                // A range that shrank to one cell is drawn normally.
                return base.DrawCell(e, row, col);
            }

            // only draw one cell of each merged range
            if (row > rg.r1)
            {
                // A cell below the anchor skips drawing unless it is the top visible row, which
                // draws the range when the anchor has scrolled off. Fixed rows other than row 0
                // always skip. Columns follow the same rule with LeftCol and the fixed columns.
                if (row > this.TopRow || (row > 0 && row < this.Rows.Fixed))
                    return rg.c2;
            }
            if (col > rg.c1)
            {
                if (col > this.LeftCol || (col > 0 && col < this.Cols.Fixed))
                    return rg.c2;
            }
            // draw the merged cell, but only if it's visible
            bool vert = rg.r2 > rg.r1;
            // Spill and Nodes ranges are not clipped horizontally when their rectangle is
            // computed, while multi-row ranges are clipped vertically.
            bool horz = rg.c2 > rg.c1;
            if (_allowMerging == AllowMergingEnum.Nodes || _allowMerging == AllowMergingEnum.Spill)
                horz = false; // must just merge vertically, when scrolling

            Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, horz, vert);
            Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, horz, vert);
            Rectangle rc = Rectangle.Union(rc1, rc2);

            Rectangle rcView = this.ClientRectangle;
            // A range starting right of the client area, or one that is not visible or has zero
            // width or height, is skipped but still reports rg.c2.
            if (rc.Left > rcView.Right)
                return rg.c2;

            if (!e.Graphics.IsVisible(rc) || rc.Width == 0 || rc.Height == 0)
                return rg.c2;

            // Content, image and style all come from the anchor cell, and the bottom-right cell
            // decides the frozen edge lines.
            row = rg.r1;
            col = rg.c1;
            Image img;
            CheckEnum checkVal;
            string txt = GetDataDisplay(row, col, out img, out checkVal);
            Style style = ResolveSellaRex(row, col);

            DrawCellContent(e.Graphics, row, col, style, rc, txt, img, checkVal);
            DrawFrozenEdges(e.Graphics, rg.r2, rg.c2, rc);

            // keep other cells from painting over merged fixed/frozen cells
            if (col < this.Cols.Fixed + this.Cols.Frozen)
                e.Graphics.ExcludeClip(rc);
            
            // Fixed and frozen merged cells are excluded from the clip above, so later cells in
            // the same pass cannot overpaint them.
            return rg.c2;
        }

        /// <summary>
        /// Draws the image form of a merged cell once per range, inside rcBounds, skipping hidden
        /// rows and columns at the range's start.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void DrawCellImage(Graphics g, int row, int col, Rectangle rcBounds)
        {
            // handle unmerged cells
            if (!IsMerged(row, col))
            {
                base.DrawCellImage(g, row, col, rcBounds);
                return;
            }

            // expand
            CellRange rg = GetMergedRange(row, col, false);
            while (rg.r1 < rg.r2 && !this.Rows[rg.r1].Visible)
                ++rg.r1;
            while (rg.c1 < rg.c2 && !this.Cols[rg.c1].Visible)
                ++rg.c1;

            // only draw one cell of each merged range
            if (rg.r1 < row || rg.c1 < col)
                return;

            // draw the merged cell, but only if it's visible
            Rectangle rc = Core.GetCellRectangle(rg.r1, rg.c1);
            if (rg.r2 > rg.r1 || rg.c2 > rg.c1)
                rc = Rectangle.Union(rc, Core.GetCellRectangle(rg.r2, rg.c2));

            // The range rectangle is trimmed to rcBounds, and nothing is drawn when no width
            // remains.
            rc.Intersect(rcBounds);
            if (rc.Width == 0)
                return;
            // In right-to-left layout the rectangle is mirrored within rcBounds. With width 400, X
            // 50 and width 100, X becomes 250.
            if (Rtl)
                rc.X = rcBounds.Width - rc.Width - rc.X;

            Image img;
            CheckEnum checkVal;
            string txt = GetDataDisplay(row, col, out img, out checkVal);
            // The style and the drawing position use the anchor cell, while the text and image are
            // read for the cell passed in.
            Style style = ResolveSellaRex(rg.r1, rg.c1);

            DrawCellContent(g, rg.r1, rg.c1, style, rc, txt, img, checkVal);
        }

		// overridden to match extended selection
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void MoveSelection(MoveCursorEnum move, bool extend)
        {
            // ignore if option is off
            if (_allowMerging == AllowMergingEnum.None)
            {
                // With _allowMerging None, movement is left to base, whatever AllowMergingFixed
                // is.
                base.MoveSelection(move, extend);
                return;
            }

            // move selection cursor to align with merged cell boundaries
            CellRange rg = SelHandler.GetFocusRange();
            // When extending, the moving end of the focus range is used; otherwise its start.
            int r = extend ? rg.r2 : rg.r1;
            int c = extend ? rg.c2 : rg.c1;
            // The position is snapped to the edge of its merged range in the direction of travel,
            // so one key press leaves the whole block. From rows 4 to 7, CellDown sets r to 7 and
            // the base move lands on row 8.
            rg = GetMergedRange(r, c, false);
            switch (move)
            {
                case MoveCursorEnum.CellUp: r = rg.r1; break;
                case MoveCursorEnum.CellDown: r = rg.r2; break;
                case MoveCursorEnum.CellPrev:  // in RTL, left and right are reversed...
                case MoveCursorEnum.CellLeft: c = rg.c1; break;
                case MoveCursorEnum.CellNext: // in RTL, left and right are reversed...
                case MoveCursorEnum.CellRight: c = rg.c2; break;
            }

            // then proceed normally
            MoveSelection(move, extend, r, c);
        }

        /// <summary>
        /// Sizes columns so merged text is split across the columns it spans. With SameSize, one
        /// shared maximum is applied to every column in the range.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void AutoSizeCols(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // bail if no merging
            if (_allowMerging == AllowMergingEnum.None)
            {
                base.AutoSizeCols(g, row1, col1, row2, col2, extra, flags);
                return;
            }

            // parse flags
            bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool ignoreMerge = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            // sweep columns measuring and assigning widths
            int wid = -1;
            // wid holds the widest measurement so far. It is reset after each column unless
            // SameSize keeps a running maximum across all columns.
            for (int c = col1; c <= col2; c++)
            {
                Column col = Cols[c];

                // treeColumn: adjust cell width
                GridTree gdt = Core.Tree;
                int widTree = gdt.GetColumnIndent(c);
                if (widTree > 0 && (gdt.StyleFlags & TreeStyleFlags.ButtonBar) != 0)
                {
                    // A tree column with a button bar starts from its indent plus IndentWidth,
                    // minus extra because extra is added back on assignment.
                    wid = widTree + gdt.IndentWidth - extra;
                }

                // get sorting/filtering magnitudes
                int sort = (col.AllowSorting && ShowSortPosition != ShowSortPositionEnum.None) ? Glyphs[GlyphEnum.Ascending].Width : 0,
                    filt = (col.AllowEditing && (!string.IsNullOrEmpty(col.ComboList) || col.DataMap != null))
                        ? SystemInformation.VerticalScrollBarWidth
                        : 0;

                // measure cells
                for (int r = row1; r <= row2; r++)
                {
                    if (ignoreHidden && Rows[r].HeightDisplay == 0) continue;

                    Image img;
                    CheckEnum check;
                    string txt = GetDataDisplay(r, c, out img, out check);
                    Style style = ResolveSellaRex(r, c);

                    // check for ownerdraw cells
                    if (DrawMode == DrawModeEnum.OwnerDraw
                     || GetRenderer() != null)
                    {
                        // When owner drawing or a renderer is active, the owner-draw event is
                        // raised on a copy of the style, so handlers can change the text, image
                        // and style that are measured.
                        SellaRex cs1 = new SellaRex(style);
                        OwnerDrawCellEventArgs e1 = new OwnerDrawCellEventArgs(this, g, r, c, cs1, Rectangle.Empty, txt, img);
                        base.RaiseOwnerDrawCell(e1);
                        txt = e1.Text;
                        img = e1.Image;
                        style = e1.StyleDisplay;
                    }

                    // get the current cell width
                    if (img == null && check != CheckEnum.None)
                        img = base.GetCheckGlyph(check);
                    // Cells with no text, image or checkbox do not affect the width.
                    if (img != null || (txt != null && txt.Length > 0))
                    {
                        int tmp = style.MeasureText(g, txt, img);

                        // adjust size when merged
                        if (IsMerged(r, c))
                        {
                            // A merged range's width is shared equally, so 300 pixels over three
                            // columns counts as 100 per column. With IgnoreMerged, multi-cell
                            // ranges are skipped entirely.
                            CellRange rg = GetMergedRange(r, c, false);

                            //
                            if (ignoreMerge && !rg.IsSingleCell)
                                continue;

                            // spread between columns of merged range
                            tmp /= (rg.c2 - rg.c1 + 1);
                        }
                        // The tree indent and the sort or filter room are added after the split,
                        // so each column gets them in full.
                        tmp += widTree; 
                        tmp += (r < Rows.Fixed ? sort : filt);
                        if (tmp > wid) wid = tmp;
                    }
                }

                // assign width to each column
                if (!sameSize && wid > -1)
                {
                    // The column gets the measured width plus extra. Columns with no content keep
                    // their width.
                    Cols[c].Width = wid + extra;
                    wid = -1;
                }
            }

            // assign width to "same size" columns
            if (sameSize && wid > -1)
            {
                // Every column in the range gets the single widest value.
                for (int c = col1; c <= col2; c++)
                {
                    Cols[c].Width = wid + extra;
                }
            }
        }

        /// <summary>
        /// Sizes rows the same way as AutoSizeCols, wrapping text to each cell's displayed width
        /// and splitting merged heights across the rows a range spans. Here wid holds a height.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected internal override void AutoSizeRows(Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
        {
            // bail if no merging
            if (_allowMerging == AllowMergingEnum.None)
            {
                base.AutoSizeRows(g, row1, col1, row2, col2, extra, flags);
                return;
            }

            // parse flags
            if (row2 > Rows.Count - 1) row2 = Rows.Count - 1;
            // Indices past the last row or column are clamped to the last one.
            if (col2 > Cols.Count - 1) col2 = Cols.Count - 1;
            bool ignoreHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
            bool ignoreMerge = (flags & AutoSizeFlags.IgnoreMerged) != 0;
            bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

            // sweep rows measuring and assigning heights
            int wid = -1;
            for (int r = row1; r <= row2; r++)
            {
                // measure cells
                for (int c = col1; c <= col2; c++)
                {
                    // With IgnoreHidden, columns displayed at zero width are not measured.
                    if (ignoreHidden && Cols[c].WidthDisplay == 0) continue;

                    Image img;
                    CheckEnum check;
                    string txt = GetDataDisplay(r, c, out img, out check);
                    Style style = ResolveSellaRex(r, c);

                    // check for ownerdraw cells
                    if (DrawMode == DrawModeEnum.OwnerDraw
                     || GetRenderer() != null)
                    {
                        SellaRex cs1 = new SellaRex(style);
                        OwnerDrawCellEventArgs e1 = new OwnerDrawCellEventArgs(this, g, r, c, cs1, Rectangle.Empty, txt, img);
                        base.RaiseOwnerDrawCell(e1);
                        txt = e1.Text;
                        img = e1.Image;
                        style = e1.StyleDisplay;
                    }

                    // get the current cell height
                    if (img == null && check != CheckEnum.None)
                        img = base.GetCheckGlyph(check);
                    if (img != null || (txt != null && txt.Length > 0))
                    {
                        int indent = Core.Tree.GetColumnIndent(c);
                        Rectangle rc = GetCellRectDisplay(r, c, false, false);
                        // The text is measured to fit the cell's displayed width minus the tree
                        // indent, so wrapped text yields a taller result.
                        int tmp = style.MeasureText(g, rc.Width - indent, txt, img);

                        // adjust size when merged
                        if (IsMerged(r, c))
                        {
                            // A merged height is divided by the number of rows in its range. With
                            // IgnoreMerged, multi-cell ranges are skipped.
                            CellRange rg = GetMergedRange(r, c, false);

                            //
                            if (ignoreMerge && !rg.IsSingleCell)
                                continue;

                            // spread between rows of merged range
                            tmp /= (rg.r2 - rg.r1 + 1);
                        }
                        if (tmp > wid) wid = tmp;
                    }
                }

                // assign height to each row
                if (!sameSize && wid > -1)
                {
                    int hgt = wid + extra;
                    // Heights no larger than Rows.DefaultSize are stored as -1. With DefaultSize
                    // 20, a measured 15 plus extra 4 gives 19, which becomes -1.
                    if (hgt <= Rows.DefaultSize) hgt = -1;
                    Rows[r].Height = hgt;
                    wid = -1;
                }
            }

            // assign height to "same size" rows
            if (sameSize && wid > -1)
            {
                // With SameSize, the tallest measurement is applied to every row in the range,
                // using the same DefaultSize rule.
                int hgt = wid + extra;
                if (hgt <= Rows.DefaultSize) hgt = -1;
                for (int r = row1; r <= row2; r++)
                {
                    Rows[r].Height = hgt;
                }
            }
        }

		// overridden to handle merging
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		protected internal override void OnGridChanged(object sender, GridChangedEventArgs e)
        {
            // Decides from the change type whether cached ranges are now stale, clears the cache
            // and repaints accordingly, then always passes the event on to base.
            switch (e.GridChangedType)
            {
                case GridChangedTypeEnum.GridChanged:
                case GridChangedTypeEnum.LayoutChanged:
                // Structural changes to the whole grid, rows or columns move cells around, so
                // every cached range is discarded and the grid repainted.
                case GridChangedTypeEnum.RepaintGrid:
                case GridChangedTypeEnum.RowMoved:
                case GridChangedTypeEnum.RowAdded:
                case GridChangedTypeEnum.RowRemoved:
                case GridChangedTypeEnum.ColMoved:
                case GridChangedTypeEnum.ColAdded:
                case GridChangedTypeEnum.ColRemoved:
                    _mergedCache.Clear();
                    Invalidate();
                    break;
                case GridChangedTypeEnum.StyleApplied:
                    _mergedCache.Clear();
                    // A newly applied style can change alignment, which spill merging depends on.
                    // The cache is always cleared, but only Spill mode repaints.
                    if (this.AllowMerging == AllowMergingEnum.Spill)
                        Invalidate();
                    break;
                case GridChangedTypeEnum.StyleChanged:
                    // Style changes raised while the data binding is sending list-change
                    // notifications are ignored here.
                    if (this.Core.Binding.ListChangeNotifying)
                        break;

                    _mergedCache.Clear();
                    if (this.AllowMerging != AllowMergingEnum.None)
						Invalidate();
                    break;
                case GridChangedTypeEnum.CellChanged:
                    // A data change clears the cache in Spill, Nodes and Custom modes, or when the
                    // changed cell can merge. Otherwise cached ranges stay valid.
                    if (this.AllowMerging == AllowMergingEnum.Spill
                        || this.AllowMerging == AllowMergingEnum.Nodes
                        || this.AllowMerging == AllowMergingEnum.Custom
                        || (e.r1 > -1 && e.c1 > -1 && IsMerged(e.r1, e.c1)))
                    {
                        _mergedCache.Clear();
                        Invalidate();
                    }
                    break;
                case GridChangedTypeEnum.RepaintRange:
                case GridChangedTypeEnum.Update:
                case GridChangedTypeEnum.BeforeCollapse:
                case GridChangedTypeEnum.AfterCollapse:
                case GridChangedTypeEnum.EnsureVisible:
                case GridChangedTypeEnum.Select:
                case GridChangedTypeEnum.RowSelected:
                case GridChangedTypeEnum.ColSelected:
                case GridChangedTypeEnum.BeforeSelChange:
                case GridChangedTypeEnum.AfterSelChange:
                    // Selection, collapse, repaint and scroll-into-view notifications do not
                    // change merges, so the cache is kept.
                    break;
                default:
                    // Any other change type clears the cache and repaints.
                    _mergedCache.Clear();
                    Invalidate();
                    break;
            }

            // continue normally
            base.OnGridChanged(sender, e);
        }
        #endregion ** merging overrides

        #region ** scrolling overrides

        /// <summary>
        /// Scrolling with UseScrollWindow moves already painted pixels, so merged ranges cut by the
        /// scroll edges must be repainted. Probe lines along those edges find them, and any range
        /// spanning more than one cell in the scroll direction is invalidated.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        protected override void OnScroll(ScrollBars sb)
        {
            // Without UseScrollWindow nothing extra is invalidated, but the scroll position below
            // is still recorded.
            if (UseScrollWindow)
            {
                // Merging counts only when one of the two modes is neither None nor Default.
                bool mergeScrol = this._allowMerging != AllowMergingEnum.None && this._allowMerging != AllowMergingEnum.Default;
                bool mergeFixed = this._allowMergingFixed != AllowMergingEnum.None && this._allowMergingFixed != AllowMergingEnum.Default;
                if (mergeScrol || mergeFixed)
                {
                    Rectangle sr = ScrollableRectangle;

                    // invalidate left/right scrolling columns (fully visible, not cell cut in half)
                    if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
                    {
                        // The probe edges are the scrollable area's sides, with one moved inward
                        // by the scrolled distance. With Left 50, Right 450 and a delta of 30,
                        // probing runs at x 50 and 420. A delta of -30 gives 80 and 450.
                        int delta = _lastScrollPos.X - ScrollPosition.X;
                        int[] vert = new int[2] { sr.Left, sr.Right };
                        if (delta > 0)
                            vert[1] -= delta;
                        else
                            vert[0] -= delta;
                        foreach (int x in vert)
                        {
                            for (int y = 0; y < ClientRectangle.Bottom; )
                            {
                                // Each probe walks down the column line cell by cell, stepping to
                                // one pixel below each cell's bottom. It stops at empty space or
                                // if a step would not move forward.
                                Point pt = GetCellAt(x, y, true);
                                if (pt.X < 0 || pt.Y < 0)
                                    break;
                                CellRange rg = GetMergedRange(pt.Y, pt.X, false);
                                if (rg.c1 != rg.c2)
                                    base.Invalidate(rg);
                                Rectangle rcp = GetCellRect(pt.Y, pt.X, false);
                                if (y > rcp.Bottom)
                                    break;
                                y = rcp.Bottom;
                                ++y;
                            }
                        }
                    }

                    // invalidate up/down scrolling rows
                    if (sb == ScrollBars.Vertical || sb == ScrollBars.Both)
                    {
                        // Vertical scrolling uses the same delta logic on the top and bottom edges
                        // of the scrollable area.
                        int delta = _lastScrollPos.Y - ScrollPosition.Y;
                        int[] horz = new int[2] { sr.Top, sr.Bottom };
                        if (delta > 0)
                            horz[1] -= delta;
                        else
                            horz[0] -= delta;
                        foreach (int y in horz)
                        {
                            for (int x = 0; x < ClientRectangle.Right; )
                            {
                                // This walk goes across the row line, invalidating merged ranges
                                // that span more than one row.
                                Point pt = GetCellAt(x, y, true);
                                if (pt.X < 0 || pt.Y < 0)
                                    break;
                                CellRange rg = GetMergedRange(pt.Y, pt.X, false);
                                if (rg.r1 != rg.r2)
                                    base.Invalidate(rg);
                                Rectangle rcp = GetCellRect(pt.Y, pt.X, false);
                                if (x > rcp.Right)
                                    break;
                                x = rcp.Right;
                                ++x;
                            }
                        }
                    }
                }
            }

            // done
            _lastScrollPos = ScrollPosition;
            // Base scrolling runs after the invalidation above and after the new position has been
            // recorded.
            base.OnScroll(sb);
        }
        #endregion ** scrolling overrides

        #region ** private stuff
        //
        AllowMergingEnum CellMergeFlags(int row, int col)
        {
            // Fixed cells use _allowMergingFixed unless it is Default. With AllowMerging Free and
            // AllowMergingFixed Default, a header cell gets Free; with AllowMergingFixed None, it
            // gets None.
            return IsCellFixed(row, col) && _allowMergingFixed != AllowMergingEnum.Default
                ? _allowMergingFixed
                : _allowMerging;
        }
        // test volatile merge range
        bool IsVolatileMerge(CellRange rg)
        { // check the two corners
            // Only the two corner cells are checked. A range that has merging on an inner cell but
            // not on either corner counts as not merged.
            return (CellMergeFlags(rg.r1, rg.c1) != AllowMergingEnum.None
                || CellMergeFlags(rg.r2, rg.c2) != AllowMergingEnum.None);
        }
        // can cell merge vertically
        bool IsMergedVert(int row, int col)
        {

            // Spill and Nodes never merge vertically, and Custom always may. Other modes need the
            // column's AllowMerging flag.
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.Spill:
                case AllowMergingEnum.Nodes:
                    return false;
                case AllowMergingEnum.Custom:
                    return true;
            }
            if (!this.Cols[col].AllowMerging)
                return false;
            // With column restriction, a cell right of the first non-fixed column can merge
            // vertically only if the cell to its left can. The recursion checks that chain
            // leftward.
            if (col > this.Cols.Fixed && IsMergedVertRestricted(row, col) && !IsMergedVert(row, col - 1))
                return false;
            return true;
        }
        // can cell merge horizontally
        bool IsMergedHorz(int row, int col)
        {

            // Spill and Custom may always grow horizontally. Nodes need a node row or the row's
            // AllowMerging flag, and other modes need the row flag.
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.Spill:
                case AllowMergingEnum.Custom:
                    return true;
                case AllowMergingEnum.Nodes:
                    return this.Rows[row].IsNode || this.Rows[row].AllowMerging;
            }
            return this.Rows[row].AllowMerging;
        }

        // can cell merge in any way
        bool IsMerged(int row, int col)
        {
            // This is the quick test every override uses before doing merge work. None is never
            // merged, Spill and Custom always, and Nodes only on node rows. Other modes merge when
            // the row or the column allows it.
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.None:
                    return false;
                case AllowMergingEnum.Spill:
                    return true;
                case AllowMergingEnum.Nodes:
                    return this.Rows[row].IsNode;
                case AllowMergingEnum.Custom:
                    return true;
            }
            return this.Rows[row].AllowMerging || this.Cols[col].AllowMerging;
        }
        // compare values...
        // This uses callback to let users compare values of merged data
        bool CompareMergedData(int row, int col, object val)
        {
            // get data
            object valCell = GetData(row, col);
            // When the core has a SortComparer, a result of zero alone decides equality, and the
            // empty-cell and type checks below are skipped.
            if (Core.SortComparer != null)
            {
                return Core.SortComparer.Compare(valCell, val) == 0;
            }

            // do not merge ranges with empty cells
            if (CanMerge(valCell, row, col))
                return false;

            // types should match, for example int 1 should not be merged with double 1
            if (GetCellType(val) != GetCellType(valCell))
                return false;

            // compare numbers this way ...
            if (val is IComparable && valCell != null)
                return ((IComparable)val).CompareTo(valCell) == 0;

            // compare anything else this way
            return object.Equals(val, valCell);
        }
        /// <summary>
        /// Returns null for a null value so two type lookups can be compared without a null check.
        /// </summary>
        Type GetCellType(object value)
        {
            if (value == null) 
                return null;
            return value.GetType();
        }
        //
        bool IsMergedHorzRestricted(int row, int col)
        {
            // Only RestrictRows and RestrictAll limit horizontal merges to the span of the row
            // above.
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.RestrictRows:
                case AllowMergingEnum.RestrictAll:
                    return true;
            }
            return false;
        }
        //
        bool IsMergedVertRestricted(int row, int col)
        {
            // Only RestrictCols and RestrictAll limit vertical merges to the span of the column to
            // the left.
            switch (CellMergeFlags(row, col))
            {
                case AllowMergingEnum.RestrictCols:
                case AllowMergingEnum.RestrictAll:
                    return true;
            }
            return false;
        }

        // improve cursor/selection rendering for merged cells
        void IsMergedSelectionFocus(int row, int col, out bool headerOnly, out bool cursorCell)
        {
            // Scans every cell of the unclipped range. headerOnly becomes true when any cell is in
            // the selection, cursorCell when any cell is highlighted by the core. The scan stops
            // as soon as both are true.
            headerOnly = cursorCell = false;
            CellRange rg = GetMergedRange(row, col, false);
            for (row = rg.r1; row <= rg.r2; row++)
            {
                for (col = rg.c1; col <= rg.c2; col++)
                {
                    if (Core.IsCellInSelection(row, col)) headerOnly = true;
                    if (Core.IsCellHighlighted(row, col)) cursorCell = true;
                    if (headerOnly && cursorCell) break;
                }
                if (headerOnly && cursorCell)
                    break;
            }
        }
        /// <summary>
        /// Null, DBNull and a zero-length string count as empty. A string of spaces does not.
        /// </summary>
        bool IsEmptyValue(object val)
        {
            if (val == null || val == DBNull.Value)
                return true;
            if (val is string && ((string)val).Length == 0)
                return true;
            return false;
        }
        // true if the cell is empty (no value, no image, no checkbox)
        bool CanMerge(object val, int row, int col)
        {
            // Returns true only for a cell with an empty value, no image and no checkbox. Merge
            // treats true as "do not merge", while the spill code treats it as "may be covered by
            // text from the left".
            if (!IsEmptyValue(val))
                return false;

            // cell has image?
            var img = GetCellImage(row, col);
            if (img != null)
                return false;

            // cell is checkbox, cannot merge as you should see the checkbox
            if (IsCellCheckBox(row, col))
                return false;

            return true;
        }
        bool CanMergeEmpty(int row, int col)
        {
            // Reads the cell's data and applies the same emptiness test as CanMerge.
            object val = GetData(row, col);
            return CanMerge(val, row, col);
        }
        #endregion ** private stuff

        // ======================================================================================
        // cell merging array
        internal class PointKeyedDictionary : System.Collections.ArrayList, IDictionary
        {
            // IDictionary interface (only for internal use!)
            object IDictionary.this[object key] { get { return GetItem((Point)key); } set { SetItem((Point)key, value); } }
            /// <summary>
            /// The dictionary interface is implemented only for the merge cache. The indexer, Add
            /// and Contains work, while Remove, Keys, Values and enumeration throw
            /// NotSupportedException. Clear and Count come from ArrayList, whose Clear empties
            /// everything at once. Contains is false for entries set to null.
            /// </summary>
            void IDictionary.Add(object key, object value) { ((IDictionary)this)[key] = value; }
            bool IDictionary.Contains(object key) { return ((IDictionary)this)[key] != null; }
            void IDictionary.Remove(object key) { throw new NotSupportedException(); }
            bool IDictionary.IsFixedSize { get { return false; } }
            bool IDictionary.IsReadOnly { get { return false; } }
            ICollection IDictionary.Keys { get { throw new NotSupportedException(); } }
            ICollection IDictionary.Values { get { throw new NotSupportedException(); } }
            IDictionaryEnumerator IDictionary.GetEnumerator() { throw new NotSupportedException(); }

            /// <summary>
            /// The data is a jagged list, with the outer index the row (Y) and each inner list
            /// indexed by column (X). Any missing or out-of-range slot, including negative
            /// coordinates, reads as null.
            /// </summary>
            object GetItem(Point pt)
            {
                if (pt.Y >= Count || pt.Y < 0) return null;

                ArrayList al = this[pt.Y] as ArrayList;
                if (al == null || pt.X >= al.Count || pt.X < 0) return null;

                return al[pt.X];
            }
            /// <summary>
            /// Negative coordinates are ignored. Otherwise both lists are padded with nulls up to
            /// the needed index. Setting (3,2) on an empty cache adds three row slots, creates a
            /// list for row 2, pads it to four entries and stores the value at index 3.
            /// </summary>
            void SetItem(Point pt, object o)
            {
                if (pt.X < 0 || pt.Y < 0) return;
                while (pt.Y >= Count) Add(null);
                ArrayList ra = (ArrayList)this[pt.Y];
                if (ra == null) this[pt.Y] = ra = new ArrayList();
                while (pt.X >= ra.Count) ra.Add(null);
                ra[pt.X] = o;
            }
        }
    }
}
