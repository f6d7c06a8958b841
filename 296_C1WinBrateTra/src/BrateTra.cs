namespace C1.Win.BrateTra {
  using System;
  using System.Drawing;
  using System.Drawing.Design;
  using System.Collections;
  using System.Collections.Generic;
  using System.ComponentModel;
  using System.Linq;
  using System.Windows.Forms;
  using System.Runtime.InteropServices;
  using System.Data;
  using System.Reflection;
  using System.Drawing.Drawing2D;
  using C1.Win.BrateTra.Util;

#region Exported Grid

  /// <summary>
  /// Represents a full-featured data grid with outline trees, cell merging, and many other advanced features.
  /// </summary>
  [   
      System.Runtime.InteropServices.ComVisible(true),
      LicenseProvider(typeof(System.ComponentModel.LicenseProvider)),
      ToolboxBitmap(typeof(BrateTra), "BrateTra.png"),
      Designer(typeof(global::C1.Win.BrateTra.Design.GridDesigner)),
      C1Description("BrateTra", "Represents a full-featured data grid with outline trees, cell merging, and many other advanced features."),
      Docking(DockingBehavior.Ask)
  ]
  public class BrateTra : BrateTraBase
  {
    private AllowMergingEnum _allowMerging;
    internal CellRangeCollection _mergedRanges;
    private Font _themedFont;
    private AllowMergingEnum _allowMergingFixed = AllowMergingEnum.Default;
    private IDictionary _mergeTable = new MergedRangeDictionary();

    internal CellLabelControl CellLabelControl
    {
      get { return _cellLabelControl; }
    }

    /// <summary>
    /// Initializes a new instance of the grid.
    /// </summary>
    public BrateTra()
    {
      C1.Util.Licensing.ProviderInfo.Validate(typeof(BrateTra), this);
      Initialize();
    }

    /// <summary>
    /// Initializes a new instance of the grid using a runtime license key.
    /// </summary>
    /// <param name="runtimeKey">Runtime license key.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public BrateTra(string runtimeKey)
    {
      C1.Util.Licensing.ProviderInfo.Validate(typeof(BrateTra), this, Assembly.GetCallingAssembly(), runtimeKey);
      Initialize();
    }

    private void ResetThemedFont()
    {
      if (Object.Equals(this.Font, this._themedFont))
      {
        _themedFont = null;
        ResetFont();
      }
      else { _themedFont = null; }
    }

    /// <summary>
    /// Virtual method called from ThemeChanged before theme properties are applied.
    /// Override this method if you want to modify theme before applying.
    /// </summary>
    /// <param name="newTheme">New applied theme.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    protected virtual void OnBeforeThemeApplied(object newTheme)
    {
    }

    /// <summary>
    /// Method called when theme of parent Form of the control has changed.
    /// </summary>
    /// <param name="newTheme">New applied theme.</param>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public virtual void ThemeChanged(object newTheme)
    {
      OnBeforeThemeApplied(newTheme);
      Theme = newTheme;

      if (newTheme == null)
      {
        if (ThemeScrollBars != null) ThemeScrollBars.ResetScrollBarsStyle();

        var csm = this.ColumnContextMenuStrip;
        if (csm != null) csm.ResetStyles();

        if (ColumnPickerView != null) ColumnPickerView.ResetStyles();
        UpdateColumnPickerToolIcon(SystemColors.WindowText);

        ResetThemedFont();
        bool useCompatibleTextRendering = this.UseCompatibleTextRendering;
        Styles.ReinitStyleContext(VisualStyle);
        this.UseCompatibleTextRendering = useCompatibleTextRendering;
        VisualStyle = VisualStyle.Custom;
        return;
      }

      var tp = new C1.Win.C1Themes.Shared.C1ThemeProxy(Theme);

      string stylesWithModifiers = Styles.BuildString(true, true);
      bool __useCompatibleTextRendering = this.UseCompatibleTextRendering;
      Styles.ReinitStyleContext(VisualStyle);
      this.UseCompatibleTextRendering = __useCompatibleTextRendering;

      // Grid base properties
      var vs = tp.GetEnum<VisualStyle>(@"BrateTra\VisualStyle", VisualStyle.Custom);
      if (vs != VisualStyle) VisualStyle = vs;

      if (!String.IsNullOrEmpty(stylesWithModifiers)) Styles.ParseString(stylesWithModifiers);

      if (vs != VisualStyle.Custom) return;

      SetStyleFromTheme(Styles[SellaRexEnum.Normal], tp, @"BrateTra\Styles\Normal");
      SetStyleFromTheme(Styles[SellaRexEnum.Alternate], tp, @"BrateTra\Styles\Alternate");
      SetStyleFromTheme(Styles[SellaRexEnum.Hover], tp, @"BrateTra\Styles\Hover");
      SetStyleFromTheme(Styles[SellaRexEnum.Fixed], tp, @"BrateTra\Styles\Fixed");
      SetStyleFromTheme(Styles[SellaRexEnum.Highlight], tp, @"BrateTra\Styles\Highlight");
      SetStyleFromTheme(Styles[SellaRexEnum.Focus], tp, @"BrateTra\Styles\Focus");
      SetStyleFromTheme(Styles[SellaRexEnum.Editor], tp, @"BrateTra\Styles\Editor");
      SetStyleFromTheme(Styles[SellaRexEnum.Search], tp, @"BrateTra\Styles\Search");
      SetStyleFromTheme(Styles[SellaRexEnum.Frozen], tp, @"BrateTra\Styles\Frozen");
      SetStyleFromTheme(Styles[SellaRexEnum.FrozenAlternate], tp, @"BrateTra\Styles\FrozenAlternate");
      SetStyleFromTheme(Styles[SellaRexEnum.NewRow], tp, @"BrateTra\Styles\NewRow");
      SetStyleFromTheme(Styles[SellaRexEnum.EmptyArea], tp, @"BrateTra\Styles\EmptyArea");
      SetStyleFromTheme(Styles[SellaRexEnum.SelectedColumnHeader], tp, @"BrateTra\Styles\SelectedColumnHeader");
      SetStyleFromTheme(Styles[SellaRexEnum.SelectedRowHeader], tp, @"BrateTra\Styles\SelectedRowHeader");
      SetStyleFromTheme(Styles[SellaRexEnum.GrandTotal], tp, @"BrateTra\Styles\GrandTotal");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal0], tp, @"BrateTra\Styles\Subtotal0");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal1], tp, @"BrateTra\Styles\Subtotal1");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal2], tp, @"BrateTra\Styles\Subtotal2");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal3], tp, @"BrateTra\Styles\Subtotal3");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal4], tp, @"BrateTra\Styles\Subtotal4");
      SetStyleFromTheme(Styles[SellaRexEnum.Subtotal5], tp, @"BrateTra\Styles\Subtotal5");
      SetStyleFromTheme(Styles[SellaRexEnum.FilterEditor], tp, @"BrateTra\Styles\FilterEditor");
      SellaRex footer = Styles[SellaRexEnum.Footer];

      var path = @"BrateTra\Styles\Footer";
      SetStyleFromTheme(footer, tp, path);    
      path = path + @"\Font";
      if (!tp.HasValue(path)) footer.Font = tp.GetMergedFont(path, footer.Font);

      path = @"BrateTra\Styles\Normal\Font";
      if (tp.HasValue(path)) _themedFont = tp.GetFont(path);
      else
      {
        ResetThemedFont();
        Font f = tp.GetMergedFont(path, this.Font);
        if (!Object.Equals(f, this.Font)) _themedFont = f;        
      }

      // Tree
      Tree.Indent = tp.GetInt(@"BrateTra\Tree\Indent", 13);
      Tree.LineColor = tp.GetColor(@"BrateTra\Tree\LineColor", Color.DarkGray);
      Tree.LineStyle = tp.GetEnum<DashStyle>(@"BrateTra\Tree\LineStyle", DashStyle.Dot);
      var nc = tp.GetImage(@"BrateTra\Tree\NodeImageCollapsed", null);
      var ne = tp.GetImage(@"BrateTra\Tree\NodeImageExpanded", null);
      Tree.NodeImageCollapsed = nc;
      Tree.NodeImageExpanded = ne;

      // ImageColors
      DBCursorColor = tp.HasValue(@"BrateTra\ImageColors\DBCursorColor")
        ? tp.GetColor(@"BrateTra\ImageColors\DBCursorColor")
        : (Color?)null;

      GridModel.ExpressionHelper.ThemeChanged(newTheme);

      Cols.ThemeChanged(newTheme);

      // scrollbars
      if (this.ThemeScrollBars != null) this.ThemeScrollBars.ApplyScrollBarsStyle(newTheme, @"BaseThemeProperties\ScrollBars",
                      this.ForceScrollBars && (this.ScrollBars == ScrollBars.Vertical || this.ScrollBars == ScrollBars.Both),
                      this.ForceScrollBars && (this.ScrollBars == ScrollBars.Horizontal || this.ScrollBars == ScrollBars.Both));

      var cm = this.ColumnContextMenuStrip;
      if (cm != null) cm.ApplyTheme(newTheme, @"BrateTra\ColumnContextMenu");

      if (ColumnPickerView != null) ColumnPickerView.ApplyTheme(newTheme);
      UpdateColumnPickerToolIcon(tp.GetColor(@"BrateTra\Styles\Fixed\ForeColor", SystemColors.WindowText));
    }

    /// <summary>
    /// Shows the column picker dialog.
    /// </summary>
    public override void ShowColumnPicker()
    {
      base.ShowColumnPickerThemed(this.Theme);
    }

    /// <summary>
    /// Shows the column picker dialog or closes it if it is already open.
    /// </summary>
    /// <param name="theme">Theme to use if not null. Otherwise theme is set to the grig theme.</param>
    internal override void ShowOrCloseColumnPicker(object theme = null)
    {
      base.ShowOrCloseColumnPicker(theme ?? this.Theme);
    }

    private void SetStyleFromTheme(SellaRex style, C1.Win.C1Themes.Shared.C1ThemeProxy tp, string path)
    {
      var bgr = tp.GetBrush(path + @"\Background", null) as C1.Win.C1Themes.Shared.ThemeSolidBrush;
      if (bgr != null) style.BackColor = bgr.Color;

      if (tp.FormatVersion < C1.Win.C1Themes.Shared.ThemeVersions.NewBackgroundsFormatVersion)
      {
        if (tp.HasValue(path + @"\Background\BackImage"))
          style.BackgroundImage = tp.GetImage(path + @"\Background\BackImage");

        bool hasBackImAlignment = true;
        hasBackImAlignment = tp.HasValue(path + @"\Background\BackImageAlignment");
        if (hasBackImAlignment)
        {
          string align = tp.GetEnum(path + @"\Background\BackImageAlignment", null);
          switch (align)
          {
            case "LeftTop": style.BackgroundImageLayout = ImageAlignEnum.LeftTop; break;
            case "CenterTop": style.BackgroundImageLayout = ImageAlignEnum.CenterTop; break;
            case "RightTop": style.BackgroundImageLayout = ImageAlignEnum.RightTop; break;
            case "LeftCenter": style.BackgroundImageLayout = ImageAlignEnum.LeftCenter; break;
            case "CenterCenter": style.BackgroundImageLayout = ImageAlignEnum.CenterCenter; break;
            case "RightCenter": style.BackgroundImageLayout = ImageAlignEnum.RightCenter; break;
            case "LeftBottom": style.BackgroundImageLayout = ImageAlignEnum.LeftBottom; break;
            case "CenterBottom": style.BackgroundImageLayout = ImageAlignEnum.CenterBottom; break;
            case "RightBottom": style.BackgroundImageLayout = ImageAlignEnum.RightBottom; break;
            default: hasBackImAlignment = false; break;
          }
        }
        if (!hasBackImAlignment)
        {
          if (tp.HasValue(path + @"\Background\BackImageScaling"))
          {
            string scell = tp.GetEnum(path + @"\Background\BackImageScaling", null);
            switch (scell)
            {
              case "Stretch": style.BackgroundImageLayout = ImageAlignEnum.Stretch; break;
              case "Tile": style.BackgroundImageLayout = ImageAlignEnum.Tile; break;
              case "TileStretch": style.BackgroundImageLayout = ImageAlignEnum.TileStretch; break;

              case "TileStretchHorizontal":style.BackgroundImageLayout= ImageAlignEnum.Hide; break;
              case "TileStretchVertical": style.BackgroundImageLayout = ImageAlignEnum.Hide; break;
              case "Clip": style.BackgroundImageLayout = ImageAlignEnum.Hide; break;
              case "Hide": style.BackgroundImageLayout = ImageAlignEnum.Hide; break;
              case "Scale": style.BackgroundImageLayout = ImageAlignEnum.Hide; break;
            }
          }
        }
      }
      else
      {
        if (tp.HasValue(path + @"\BackImage"))
          style.BackgroundImage = tp.GetImage(path + @"\BackImage");

        if (tp.HasValue(path + @"\BackImageLayout"))
          style.BackgroundImageLayout = tp.GetEnum<ImageAlignEnum>(path + @"\BackImageLayout", ImageAlignEnum.LeftTop);
      }

      if (tp.HasValue(path + @"\Border\Color"))
        style.Border.Color = tp.GetColor(path + @"\Border\Color");

      if (tp.HasValue(path + @"\Border\Direction"))
        style.Border.Direction = tp.GetEnum<BorderDirEnum>(path + @"\Border\Direction", BorderDirEnum.Both);

      if (tp.HasValue(path + @"\Border\Style"))
        style.Border.Style = tp.GetEnum<BorderStyleEnum>(path + @"\Border\Style", BorderStyleEnum.Flat);

      if (tp.HasValue(path + @"\Border\Width"))
      {
        int w = tp.GetInt(path + @"\Border\Width");
        style.Border.Width = Math.Max(0, w);
      }

      if (tp.HasValue(path + @"\Display"))
        style.Display = tp.GetEnum<DisplayEnum>(path + @"\Display", DisplayEnum.Stack);

      var fontPath = path + @"\Font";
      if (tp.HasValue(fontPath))
      {
        style.Font = tp.GetFont(fontPath);
      }
      else
      {
        style.ResetFont();
        Font f = tp.GetMergedFont(fontPath, style.Font);
        if (!Object.Equals(f, style.Font)) style.Font = f;
      }

      if (tp.HasValue(path + @"\ForeColor"))
        style.ForeColor = tp.GetColor(path + @"\ForeColor");

      if (tp.HasValue(path + @"\ImageAlign"))
        style.ImageAlign = tp.GetEnum<ImageAlignEnum>(path + @"\ImageAlign", ImageAlignEnum.LeftCenter);

      if (tp.HasValue(path + @"\ImageSpacing"))
        style.ImageSpacing = tp.GetInt(path + @"\ImageSpacing");

      if (tp.HasValue(path + @"\Margins"))
      {
        var m = tp.GetThickness(path + @"\Margins");
        style.Margins = new System.Drawing.Printing.Margins(m.Left, m.Right, m.Top, m.Bottom);
      }

      if (tp.HasValue(path + @"\SearchBackColor"))
        style.SearchBackColor = tp.GetColor(path + @"\SearchBackColor");

      if (tp.HasValue(path + @"\TextAlign"))
        style.TextAlign = tp.GetEnum<TextAlignEnum>(path + @"\TextAlign", TextAlignEnum.GeneralCenter);

      if (tp.HasValue(path + @"\TextDirection"))
        style.TextDirection = tp.GetEnum<TextDirectionEnum>(path + @"\TextDirection", TextDirectionEnum.Normal);

      if (tp.HasValue(path + @"\TextEffect"))
        style.TextEffect = tp.GetEnum<TextEffectEnum>(path + @"\TextEffect", TextEffectEnum.Flat);

      if (tp.HasValue(path + @"\Trimming"))
        style.Trimming = tp.GetEnum<StringTrimming>(path + @"\Trimming", StringTrimming.None);

      if (tp.HasValue(path + @"\WordWrap"))
        style.WordWrap = tp.GetBool(path + @"\WordWrap");
    }

    #region ** Font

    private Font _font; // font set by user

    /// <summary>
    /// Gets or sets the font of the control.
    /// </summary>
    /// <remarks>
    /// This is a shortcut for setting the font of the <see cref="Styles"/> collection.
    /// Setting this property to null is the same as calling ResetFont().
    /// </remarks>
    public override Font Font
    {
      get { return _font ?? base.Font; }
      set
      {
        if (!Object.Equals(this._font, value))
        {
          this._font = value;
          OnFontChanged(EventArgs.Empty);
        }
      }
    }

    /// <summary>
    /// Resets the font property to its default value.
    /// </summary>
    public override void ResetFont()
    {
      base.ResetFont();
      Font = (this.Theme != null ? _themedFont : null);
    }

    /// <summary>
    /// Gets whether the font property needs to be serialized.
    /// </summary>
    /// <returns>True if the property needs to be serialized, false otherwise.</returns>
    protected bool ShouldSerializeFont()
    {
      if (this.Theme != null) return !Object.Equals(this._font, _themedFont);
      return this._font != null;
    }

    #endregion ** Font

    /// <summary>
    /// Gets or sets a value indicating how cells in the grid should be merged.
    /// </summary>
    [
    C1Description("AllowMerging", "Gets or sets how cells should be merged."),
    Browsable(true),
    DefaultValue(AllowMergingEnum.None),
    C1Category("Behavior")
    ]
    public AllowMergingEnum AllowMerging
    {
      get { return this._allowMerging; }
      set
      {
        if (value == AllowMergingEnum.Default) value = AllowMergingEnum.None;
        _mergeTable.Clear();
        if (_allowMerging != value)
        {
          _allowMerging = value;
          Invalidate();
        }
      }
    }


    /// <summary>
    /// Gets or sets a value indicating how non-scrollable cells in the grid should be merged.
    /// </summary>
    [
    C1Description("AllowMergingFixed", "Gets or sets how non-scrollable cells should be merged."),
    Browsable(true),
    DefaultValue(AllowMergingEnum.Default),
    C1Category("Behavior")
    ]
    public AllowMergingEnum AllowMergingFixed
    {
      get { return this._allowMergingFixed; }
      set
      {
        _mergeTable.Clear();
        if (_allowMergingFixed != value)
        {
          _allowMergingFixed = value;
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Gets the range of merged cells that contains a cell.
    /// </summary>
    /// <param name="row">Row index of the cell for which to find the merged range.</param>
    /// <param name="col">Column index of the cell for which to find the merged range.</param>
    /// <param name="clip">Clip the merged range that appears on screen partially.</param>
    /// <returns>A CellRange that represents the merged range that contains the cell.</returns>
    public virtual CellRange GetMergedRange(int row, int col, bool clip)
    {
      // verify
      AllowMergingEnum allow = GetAllowMerging(row, col);
      if (!GridModel.MultiRowHelper.IsMergingAllowed(row, col)
          && (allow == AllowMergingEnum.None || GridModel.IsBadRowCol(row, col)))
        return new CellRange(GridModel, row, col);

      // get cached value if possible
      CellRange rgRet;
      Point pt = new Point(col, row);
      object o = _mergeTable[pt];
      if (o != null)
      {
        rgRet = (CellRange)o;
        // A cached range created for another grid model is stale; the whole cache is dropped and
        // only this entry is kept.
        if (rgRet._grid != GridModel)
        {
          this._mergeTable.Clear();
          _mergeTable[pt] = rgRet;
        }
      }
      else
      {
        rgRet = GetMergedRangeInternal(row, col);
        for (int r = rgRet.r1; r <= rgRet.r2; r++)
          for (int c = rgRet.c1; c <= rgRet.c2; c++)
            _mergeTable[new Point(c, r)] = rgRet;
      }

      // clip as necessary
      if (clip
          && allow != AllowMergingEnum.Spill
          && allow != AllowMergingEnum.Nodes
          && allow != AllowMergingEnum.Custom)
      {
        // clip non-fixed rows
        if (rgRet.r1 >= Rows.Fixed + Rows.Frozen)
        {
          if (this.TopRow > -1)rgRet.r1 = Math.Max(rgRet.r1, this.TopRow);
          if (this.BottomRow > -1) rgRet.r2 = Math.Min(rgRet.r2, this.BottomRow);
        }

        // clip non-fixed columns
        if (rgRet.c1 >= Cols.Fixed + Cols.Frozen)
        {
          if (this.LeftCol > -1)rgRet.c1 = Math.Max(rgRet.c1, this.LeftCol);
          if (this.RightCol > -1)rgRet.c2 = Math.Min(rgRet.c2, this.RightCol);
        }
      }

      // done
      if (!rgRet.IsValid)
      {
        this._mergeTable.Clear();
        rgRet = new CellRange(GridModel, row, col);
      }
      return rgRet;
    }
    /// <summary>
    /// Gets the range of merged cells that contains a cell.
    /// </summary>
    /// <param name="row">Row index of the cell for which to find the merged range.</param>
    /// <param name="col">Column index of the cell for which to find the merged range.</param>
    /// <returns>A CellRange that represents the merged range that contains the cell.</returns>
    public CellRange GetMergedRange(int row, int col)
    {
      return GetMergedRange(row, col, false);
    }

    CellRange GetMergedRangeInternal(int row, int col)
    {
      // validate
      CellRange rg = new CellRange(GridModel, row, col);
      if (GridModel.MultiRowHelper.IsMergingAllowed(row, col))
        return GridModel.MultiRowHelper.GetFieldCellRange(row, col);
      if (!rg.IsValid || (!MergeCol(row, col) && !MergeRow(row, col))) return rg;

      // take user property on first preference
      AllowMergingEnum allowMerging = GetAllowMerging(row, col);
      if (allowMerging == AllowMergingEnum.Custom)
      {
        if (_mergedRanges != null)
        {
          int i = _mergedRanges.IndexOf(row, col);
          if (i > -1) rg = _mergedRanges[i];
        }
        return rg;
      }
      if (allowMerging == AllowMergingEnum.Spill) return GetSpillRange(rg, true);
      if (allowMerging == AllowMergingEnum.Nodes) return GetSpillRange(rg, false);

      // honor AllowMergingEnum.FixedOnly
      if (allowMerging == AllowMergingEnum.FixedOnly && !GridModel.IsCellFixed(row, col)) return rg;

      // merge default algorithm
      return GetDefaultMergedRange(rg, true, true);
    }

    /// <summary>
    /// Gets the array of cells merged explicitly by user (through code or by setting the <see cref="AllowMergingEnum.Custom"/> enum value).
    /// </summary>
    [Browsable(false)]
    public CellRangeCollection MergedRanges
    {
      get
      {
        if (_mergedRanges == null) _mergedRanges = new CellRangeCollection(this);
        return _mergedRanges;
      }
    }

    // same as GetMergedRange but tries to use stored values first (_mergeTable) to keep code (e.g. GetDefaultMergedRange) from unhandled recursion
    bool TryGetStoredMergedRange(int row, int col, out CellRange mergedRange)
    {
      AllowMergingEnum allow = GetAllowMerging(row, col);
      if (!GridModel.MultiRowHelper.IsMergingAllowed(row, col)
          && (allow == AllowMergingEnum.None || GridModel.IsBadRowCol(row, col)) )
      {
        mergedRange = new CellRange(GridModel, row, col);
        return true;
      }

      // get cached value if possible
      Point pt = new Point(col, row);
      object o = _mergeTable[pt];
      if (o == null)
      {
        mergedRange = CellRange.Empty;
        return false;
      }

      mergedRange = (CellRange)o;
      return true;
    }

    CellRange GetDefaultMergedRange(CellRange rg, bool vert, bool horz)
    {
      int r = rg.r1, c = rg.c1;
      object val = GetData(r, c);
      // Nothing found.
      if (CustomComparer == null && IsEmpty(val, r, c)) return rg;
      // check row
      RowCollection rows = Rows;
      if (MergeCol(r, c) && !rows[rg.r1].IsNode && vert)
      {
        int fix = rows.Fixed;
        int frz = fix + rows.Frozen;
        int tr = 0, br = rows.Count - 1; // restrictions follow as set by previous column, not to go beyond
        CellRange prg = CellRange.Empty;
        // With RestrictCols, a vertical merge may not extend beyond the vertical merge of the cell
        // to its left. Column 0 and the first scrollable column have no left neighbour to restrict
        // them.
        bool bPrev = c > 0 && c != this.Cols.Fixed && RestrictCols(r, c);
        if (bPrev && TryGetStoredMergedRange(r, c - 1, out prg))
        {
          tr = prg.r1;
          br = prg.r2;
        }
        // When the left neighbour's cached range covers a single row (tr == br), this cell cannot
        // merge vertically at all.
        if (tr == br)
          rg = new CellRange(GridModel, r, c);
        else
        {
          // Vertical merging never crosses a band boundary: fixed rows merge only with fixed rows,
          // frozen with frozen and scrollable with scrollable. For example, with Fixed = 1 and
          // Frozen = 2, a scrollable cell can merge only within rows 3 to Count-1.
          if (r < fix)
            rg = MergeVert(rg, Math.Max(0, tr), Math.Min(fix - 1, br), val);
          else if (r < frz)
            rg = MergeVert(rg, Math.Max(fix, tr), Math.Min(frz - 1, br), val);
          else
            rg = MergeVert(rg, Math.Max(frz, tr), Math.Min(rows.Count - 1, br), val);

          // restrict to previous column's range
          if (bPrev && !prg.IsValid && rg.r2 > rg.r1)
                {
                    CellRange prev = new CellRange(GridModel, r, c - 1);
                    prev = GetDefaultMergedRange(prev, true, false);
                    if (rg.r1 < prev.r1) rg.r1 = prev.r1;
                    if (rg.r2 > prev.r2) rg.r2 = prev.r2;
                }
        }
      }

      // check column
      if (rg.r1 == rg.r2 && MergeRow(r, c) && horz)
      {
        int fix = this.Cols.Fixed;
        int frz = fix + this.Cols.Frozen;
        int tc = 0, bc = this.Cols.Count - 1; // restrictions follow as set by previous row, not to go beyond
        CellRange prg = CellRange.Empty;
        // This mirrors the column restriction for RestrictRows: the merge stays within the
        // horizontal range of the row above.
        bool bPrev = r > 0 && r != this.Rows.Fixed && RestrictRows(r, c);
        if (bPrev && TryGetStoredMergedRange(r - 1, c, out prg))
        {
          tc = prg.c1;
          bc = prg.c2;
        }
        if (tc == bc)
          rg.c2 = rg.c1;
        else
        {
          if (c < fix)
            rg = MergeHorz(rg, Math.Max(0, tc), Math.Min(fix - 1, bc), val);
          else if (c < frz)
            rg = MergeHorz(rg, Math.Max(fix, tc), Math.Min(frz - 1, bc), val);
          else
            rg = MergeHorz(rg, Math.Max(frz, tc), Math.Min(this.Cols.Count - 1, bc), val);

          // restrict to previous row's range
          if (bPrev && !prg.IsValid && rg.c2 > rg.c1)
          {
            CellRange prev = GetMergedRange(r - 1, c);
            if (rg.c1 < prev.c1) rg.c1 = prev.c1;
            if (rg.c2 > prev.c2) rg.c2 = prev.c2;
          }
        }
      }

      return rg;
    }

    CellRange MergeVert(CellRange rg, int min, int max, object data)
    {
      RowCollection rows = this.Rows;
      // Node rows act as barriers, so a vertical merge never absorbs an outline node row.
      while(rg.r1 > min && !rows[rg.r1-1].IsNode && MergeCell(rg.r1-1, rg.c1, data))
        rg.r1--;
      while(rg.r2 < max && !rows[rg.r2+1].IsNode && MergeCell(rg.r2+1, rg.c1, data))
        rg.r2++;
      return rg;
    }
    CellRange MergeHorz(CellRange rg, int min, int max, object data)
    {
      while(rg.c1 > min && MergeCell(rg.r1, rg.c1-1, data))
      {
        // invalid merged range on left
        CellRange prg = GetCellRange(rg.r1, rg.c1-1);
        prg = GetDefaultMergedRange(prg, true, false);
        if (prg.r1 != prg.r2) break;

        // ok, merge
        rg.c1--;
      }
      while(rg.c2 < max && MergeCell(rg.r1, rg.c2+1, data))
      {
        // invalid merged range on right
        CellRange prg = GetCellRange(rg.r1, rg.c2+1);
        prg = GetDefaultMergedRange(prg, true, false);
        if (prg.r1 != prg.r2) break;

        // ok, merge
        rg.c2++;
      }
      return rg;
    }

    CellRange GetSpillRange(CellRange rg, bool measure)
    {
      // if there's a spill already, return it
      CellRange spill = GetSpillRange(rg, measure, true);
      if (spill.ContainsCol(rg.c1) && spill != rg) return spill;
      // Only Spill mode grows a new spill rightward from this cell. Nodes mode only joins a spill
      // that already exists.
      if (this.AllowMerging == AllowMergingEnum.Spill)
        return GetSpillRange(rg, measure, false);
      return rg;
    }
    CellRange GetSpillRange(CellRange rg, bool measure, bool searchToLeft)
    {
      int r = rg.r1, c = rg.c1;
      ColumnCollection cols = this.Cols;

          // cell is empty? try to find spill range to the left
      if (IsEmpty(r, c))
      {
        if (searchToLeft && c > 0 && c != cols.Fixed && c != cols.Fixed + cols.Frozen && cols[c - 1].Visible)
        {
          CellRange prev = GetCellRange(r, c - 1);
          prev = GetSpillRange(prev, measure, true);
          return prev.ContainsCol(c) ? prev : rg;
        }
        if (!searchToLeft && c < cols.Count - 1 && c >= cols.Fixed && c >= cols.Fixed + cols.Frozen && cols[c + 1].Visible)
        {
          CellRange prev = GetCellRange(r, c + 1);
          prev = GetSpillRange(prev, measure, false);
          return prev.ContainsCol(c) ? prev : rg;
        }
      }

      // invalid column
      if (!cols[c].Visible) return rg;

      // get style alignment
      Util.Styles.Style s = this.GridModel.GetStyleDisplay(r, c);
      Util.Styles.AlignHorzEnum ah = (Util.Styles.AlignHorzEnum)s.GetAttribute("AlignHorz");
      if (this.AllowMerging == AllowMergingEnum.Nodes && ah == Util.Styles.AlignHorzEnum.Far) 
          return rg;

      // numeric values don't spill
      var val = GetData(r, c);
      // With General or Far alignment, numeric values stay inside their own cell. Near- or
      // center-aligned numbers may still spill.
      if (ah == Util.Styles.AlignHorzEnum.General || ah == Util.Styles.AlignHorzEnum.Far)
      {
        if (val != null)
        {
          Type tp = val.GetType();
          if (tp != null && Types.IsNumeric(tp)) return rg;
        }
      }

      // can't spill beyond fixed/non-fixed cells
      int limit = ah == Util.Styles.AlignHorzEnum.Far ? cols.Fixed + cols.Frozen : cols.Count - 1;
      if (c < cols.Fixed) limit = cols.Fixed - 1;
      else if (c < cols.Fixed + cols.Frozen) limit = cols.Fixed + cols.Frozen - 1;

      // can't spill beyond limit or if adjacent cells are not empty
      if ((ah == Util.Styles.AlignHorzEnum.Far && (c <= limit || !IsEmpty(r, c - 1)))
        || (ah != Util.Styles.AlignHorzEnum.Far && (c >= limit || !IsEmpty(r, c + 1))))
        return rg;

      // get spill size
      int width = int.MaxValue;
      if (measure)
      {
        using (System.Drawing.Graphics g = CreateGraphics())
        {
          Image img; CheckEnum ck;
          string text = GetDataDisplay(r, c, out img, out ck);
          width = s.GetWidth(g, text, img);
        }
        // add tree indent+bullets if the cell is in tree column
        if (!Rows[r].IsFooter)
        width += GridModel.Tree.TreeWidth(c);
      }
      int ww = cols[c].WidthDisplay;

      if (ah == Util.Styles.AlignHorzEnum.Far)
      {
        // expand to left
        while (ww < width && rg.c1 > limit)
        {
          if (!IsEmpty(r, rg.c1 - 1)) return rg;
          rg.c1--;
          ww += cols[rg.c1].WidthDisplay;
          rg.Spill = SpillType.ToLeft;
        }
      }
      else
      {
        // expand to right
        while (ww < width && rg.c2 < limit)
        {
          if (!IsEmpty(r, rg.c2 + 1)) return rg;
          rg.c2++;
          ww += cols[rg.c2].WidthDisplay;
          rg.Spill = SpillType.ToRight;
        }
      }

      // done
      return rg;
    }

    /// <summary>
    /// Swaps the rows and columns of the grid.
    /// </summary>
    public void Transpose()
    {
      // Rows and columns must keep identical counts during the swap so that every cell has a
      // mirror position. Both are first enlarged to the larger size and shrunk again afterwards.
      BeginUpdate();
      // keep old values
      int cCount     = Cols.Count;
      int cFixed     = Cols.Fixed;
      int cFrozen    = Cols.Frozen;
      int rCount     = Rows.Count;
      int rFixed     = Rows.Fixed;
      int rFrozen    = Rows.Frozen;
      // Filters and sort flags are cleared, because they describe columns that no longer exist
      // once rows and columns are swapped.
      this.FilterDefinition = null;

      // Copy each Row and Column properties
      PropertyDescriptorCollection props = TypeDescriptor.GetProperties(typeof(RowCol));
      List<Dictionary<string, object>> colProps = new List<Dictionary<string, object>>();
      List<Dictionary<string, object>> rowProps = new List<Dictionary<string, object>>();
      for (int i = 0; i < Cols.Count; i++)
      {
          Cols[i].Sort = SortFlags.None;
          Dictionary<string, object> props1 = new Dictionary<string, object>();
          for(int j=0; j < props.Count; j ++)
          {
              props1.Add(props[j].Name, props[j].GetValue(Cols[i]));
              if (props[j].CanResetValue(Cols[i]))
                  props[j].ResetValue(Cols[i]);
          }
          colProps.Add(props1);
      }
      for (int i = 0; i < Rows.Count; i++)
      {            
          Dictionary<string, object> props1 = new Dictionary<string, object>();
          for (int j = 0; j < props.Count; j++)
          {
              props1.Add(props[j].Name, props[j].GetValue(Rows[i]));
              if (props[j].CanResetValue(Rows[i]))
                  props[j].ResetValue(Rows[i]);
          }
          rowProps.Add(props1);
      }

      // keep merged ranges
      CellRangeCollection mergedRanges = new CellRangeCollection(this);
      for (int i = 0; i < MergedRanges.Count; i++)
          mergedRanges.Add(new CellRange(this.GridModel, MergedRanges[i].c1, MergedRanges[i].r1, MergedRanges[i].c2, MergedRanges[i].r2));
      MergedRanges.Clear();

      // fill with empty Rows and Columns
      Cols.Count = Rows.Count = Math.Max(cCount, rCount);
      Cols.Fixed = Rows.Fixed = Math.Max(cFixed, rFixed);
      Cols.Frozen = Rows.Frozen = Math.Max(cFrozen, rFrozen);

      // swap values without touching Row & Column properties, styles or anything else
      for (int c = 0; c < Cols.Count; c++)
        for (int r = c + 1; r < Rows.Count; r++)
        {
          object val = this[r, c];
          this[r, c] = this[c, r];
          this[c, r] = val;
        }

      // shrink to fit
      Cols.Count = rCount;
      Cols.Fixed = rFixed;
      Cols.Frozen = rFrozen;
      Rows.Count = cCount;
      Rows.Fixed = cFixed;
      Rows.Frozen = cFrozen;

      // set original Row and Column properties
      for (int i = 0; i < Cols.Count; i++)
          for (int j = 0; j < props.Count; j++)
          {
              props[j].SetValue(Cols[i], rowProps[i][props[j].Name]);
          }
      // set original Row and Column properties
      for (int i = 0; i < Rows.Count; i++)
          for (int j = 0; j < props.Count; j++)
          {
              props[j].SetValue(Rows[i], colProps[i][props[j].Name]);
          }

      // transpose merged ranges
      for (int i = 0; i < mergedRanges.Count; i++)
          MergedRanges.Add(mergedRanges[i]);
      EndUpdate();
    }


    /// <summary>
    /// Clears the contents of the grid.
    /// </summary>
    public override void Clear()
    {
      base.Clear();
      if (this.MergedRanges != null) this.MergedRanges.Clear();
    }
    #region ** event handlers
    /// <summary>
    /// Gets the theme state of a header cell.
    /// </summary>
    /// <param name="row">Number of the row.</param>
    /// <param name="col">Number of the column.</param>
    /// <returns>State of the header.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override int GetHeaderThemeState(int row, int col)
    {
      // Returns 2 when the hot-tracked cell lies anywhere inside the merged header, so the whole
      // header shows as hot. Otherwise it returns 1.
      if(!MergeCell(row, col))
      {
      return base.GetHeaderThemeState(row, col);
      }
      CellRange rg = GetMergedRange(row, col);
      if(rg.Contains(this.HotTrack.Y, this.HotTrack.X))
      return 2;
      
      return 1;
    }
    #endregion

    #region ** draw merged cells
    /// <summary>
    /// Override to collect all glyphs drawn in a specific cell.
    /// </summary>
    /// <param name="row">Number of the row.</param>
    /// <param name="col">Number of the col.</param>
    /// <param name="rc">Cell rectangle.</param>
    /// <param name="glyphLeft">Glyph displayed in the left side.</param>
    /// <param name="glyphRight">Glyph displayed in the right side.</param>
    /// <param name="glyphSort">Glyph that indicates cell sorting.</param>
    /// <param name="glyphExpression">Glyph that indicates cell expression.</param>
    /// <param name="glyphPin">Glyph that indicates cell pinning.</param>
    /// <param name="glyphDetails">Glyph that indicates row details.</param>
    /// <returns>True if glyphs have been added, false otherwise.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    internal override bool GetCellGlyphs(int row, int col, System.Drawing.Rectangle rc,
      out Image glyphLeft, out Image glyphRight, out Image glyphSort,
      out Image glyphExpression, out Image glyphPin, out Image glyphDetails)
    {
      // get glyphs for scroll ranges
      CellRange rg = GetMergedRange(row, col);
      // Glyphs are taken from the bottom row and left column of the range, so a merged node header
      // shows its tree glyph where the last row of the range expects it.
      bool gl = base.GetCellGlyphs(rg.r2, rg.c1, rc, out glyphLeft, out glyphRight, out glyphSort, out glyphExpression, out glyphPin, out glyphDetails);

      // no image in column fixed cells, points to column header (C1TFGRID-1328)
      if (rg.c1 != rg.c2)
      {
        if (!this.MultiRow.MultiRowEnabled || 
            !this.MultiRow.IsInRange(rg.r1, rg.r2))
        {
          glyphExpression =
          glyphSort =
          glyphRight = null;

          gl = glyphLeft != null;
        }
      }
      return gl;
    }

    internal override Image GetDBCursor(int row, int col, ref Rectangle rc, Image glyphLeft)
    { 
      // add cursor if necessary
      if (glyphLeft == null && col == 0 && Cols.Fixed > 0 && _showCursor && rc.Width > 12)
      {
        CellRange rg = GetMergedRange(row, col);
        if (rg.ContainsRow(this.Row))
          glyphLeft = AddGlyph(row, col, ref rc, GlyphEnum.DBCursor, true);
      }

      // done
      return glyphLeft;
    }

    /// <summary>
    /// Virtual method that sets the data value of the specified grid cell.
    /// </summary>
    /// <param name="row">Number of the row to edit.</param>
    /// <param name="col">Number of the column to edit.</param>
    /// <param name="data">New data value for the cell.</param>
    /// <param name="coerce">Whether the value should be coerced.</param>
    /// <returns>True when successful, false when the new value is rejected.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override bool SetDataEdit(int row, int col, object data, bool coerce)
    {
      // normal cell?
      if (!MergeCell(row, col))
        return base.SetDataEdit(row, col, data, coerce);

      // merged cell, set own cell
      CellRange rg = GetMergedRange(row, col);
      switch (GetAllowMerging(row, col))
      {
        case AllowMergingEnum.Spill:
          // A spill writes only to its source cell: the right end for a leftward spill and the
          // left end otherwise. Nodes also write only to the left cell, while the other modes
          // write the value to every cell in the range.
          if (rg.Spill == SpillType.ToLeft)
            rg.c1 = rg.c2;
          else
            rg.c2 = rg.c1;
          break;
        case AllowMergingEnum.Nodes:
          rg.c2 = rg.c1;
          break;
      }

      // handle empty string as null (C1TFGRID-1270)
      data = HandleEmptyAsNull(data);

      // done
      return base.SetData(rg, data, coerce);
    }

    /// <summary>
    /// Sets the check value of the specified grid cell.
    /// </summary>
    /// <param name="row">Number of the row to change.</param>
    /// <param name="col">Number of the column to change.</param>
    /// <param name="check">New check value for the cell.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void SetCellCheckEdit(int row, int col, CheckEnum check)
    {
      // normal cell?
      if (!MergeCell(row, col))
      {
        base.SetCellCheckEdit(row, col, check);
        return;
      }

      // checkbox cell?
      if (IsCellCheckBox(row, col))
      {
        if (check == CheckEnum.TSGrayed)
        {
          // Checkbox cells go through SetDataEdit: the grayed state becomes null, and the other
          // states become a bool.
          SetDataEdit(row, col, null, true);
        }
        else
        {
          bool value = check == CheckEnum.Checked || check == CheckEnum.TSChecked;
          SetDataEdit(row, col, value, true);
        }
        return;
      }

      // merged cell, set own cell
      CellRange rg = GetMergedRange(row, col);
      switch (this._allowMerging)
      {
        case AllowMergingEnum.Spill:
        case AllowMergingEnum.Nodes:
          rg.c2 = rg.c1;
          break;
      }
      for (row = rg.r1; row <= rg.r2; row++)
        for (col = rg.c1; col <= rg.c2; col++)
          this.GridModel.SetCellCheck(row, col, check);
    }

    /// <summary>
    /// Invalidates a specific area of the control and causes a paint message to be sent.
    /// </summary>
    /// <param name="rg">The area to invalidate.</param>
    public override void Invalidate(CellRange rg)
    {
      // avoid flicker
      if (this.UpdateCount > 0) return;

      // non-merging case?
      if (!rg.IsValid || !ContainsMergedCells(rg))
        { base.Invalidate(rg); return; }

      // make sure the range is normalized
      rg.Normalize();

      // fixed cells if any
      int fRows = -1;
      if (this.Rows != null) fRows  = this.Rows.Fixed + this.Rows.Frozen - 1;

      int fCols = -1;
      if (this.Cols != null) fCols  = this.Cols.Fixed + this.Cols.Frozen - 1;

      // Each screen area (the fixed corner, fixed columns, fixed rows and the scrollable view) is
      // intersected separately, then enlarged to whole merged ranges, so no partially covered
      // merged cell is left half repainted.
      CellRange rgFixed  = GetCellRange(0, 0, fRows, fCols);
      CellRange rgfixed2  = IntersectRangesAndEnlargeWithMerged(rgFixed, rg);

      CellRange rgBot = GetCellRange(this.ViewRange.TopRow, 0, this.ViewRange.BottomRow, fCols);
      CellRange rgBot2 = IntersectRangesAndEnlargeWithMerged(rgBot, rg);

      CellRange rgTop = GetCellRange(0, this.ViewRange.LeftCol, fRows, this.ViewRange.RightCol);
      CellRange rgTop2 = IntersectRangesAndEnlargeWithMerged(rgTop, rg);

      CellRange rgMid = IntersectRangesAndEnlargeWithMerged(this.ViewRange, rg);

      if (rgfixed2.IsValid)
        base.Invalidate(rgfixed2);

      if (rgBot2.IsValid)
        base.Invalidate(rgBot2);

      if (rgTop2.IsValid)
        base.Invalidate(rgTop2);

      if (rgMid.IsValid)
        base.Invalidate(rgMid);
    }

    private CellRange IntersectRangesAndEnlargeWithMerged(CellRange range, CellRange intersectionRange)
    {
      CellRange rg = intersectionRange.Intersection(range);

      if(rg.IsValid)
      {
        // expand rng to include merged cells
        for (int r = rg.TopRow; r <= rg.BottomRow; r++)
        {
            rg = rg.Union(GetMergedRange(r, rg.c1, true));
            if (rg.c1 != rg.c2 )
              rg = rg.Union(GetMergedRange(r, rg.c2, true));              
        }

        for (int c = rg.LeftCol; c <= rg.RightCol; c++)
        {
            rg = rg.Union(GetMergedRange(rg.r1, c, true));
            if (rg.r1 != rg.r2)
            rg = rg.Union(GetMergedRange(rg.r2, c, true));
        }
      }
      
      return rg;
    }

    /// <summary>
    /// Gets the display rectangle for a cell (including merged).
    /// </summary>
    /// <param name="row">Row index of the cell to retrieve the display rectangle for.</param>
    /// <param name="col">Column index of the cell to retrieve the display rectangle for.</param>
    /// <param name="clipHorz">Whether the display rectangle should be clipped on the left/right edges.</param>
    /// <param name="clipVert">Whether the display rectangle should be clipped on the top/bottom edges.</param>
    /// <returns>Rectangle that represents the display area for the cell.</returns>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override Rectangle GetCellRectDisplay(int row, int col, bool clipHorz, bool clipVert)
    {
      // do only merged cells
      if (row < 0 || col < 0) return base.GetCellRectDisplay(row, col, clipHorz, clipVert);
      if (!MergeCell(row, col)) 
        return base.GetCellRectDisplay(row, col, clipHorz, clipVert);

      // get merged range
      CellRange rg = GetMergedRange(row, col, clipHorz|clipVert);
      if (rg.IsSingleCell) return base.GetCellRectDisplay(row, col, clipHorz, clipVert);

      // get rects for top left and bottom right cells
      Rectangle rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, clipHorz, clipVert);
      Rectangle rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, clipHorz, clipVert);

      // return joined rectangles
      return Rectangle.Union(rc1, rc2);
    }

    // return display rectangle for editor
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override Rectangle GetCellRectEditor(int row, int col)
    {
      // use top-left corner of merged cells as editor start
      if (MergeCell(row, col))
      {
        CellRange rg = GetMergedRange(row, col, true);
        row = rg.TopRow;
        col = rg.LeftCol;
      }
      return base.GetCellRectEditor(row, col);
    }

    // need to convert to legitimate cell before editing 
    // (e.g. user double-clicks on cell to edit it)
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override bool StartEditing(int row, int col, char key, bool force)
    {
      if (MergeCell(row, col)
          && this.EditHandler.GetEditorType(row, col) != EditorTypeEnum.Checkbox)
      {
        CellRange rg = GetMergedRange(row, col);
        row = rg.r1;
        // Editing is redirected to the cell that holds the value: the right end for a leftward
        // spill and the top-left cell otherwise. Checkbox cells are excluded so a click toggles
        // the cell actually hit.
        col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
      }
      return base.StartEditing(row, col, key, force);
    }

    // need to convert to legitimate cell before editing 
    // (e.g. user clicks on merged cell to start editing)
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override bool StartEditing(int row, int col, Point ptMouse, bool dblClick)
    {
      if (MergeCell(row, col)
          && this.EditHandler.GetEditorType(row, col) != EditorTypeEnum.Checkbox)
      {
        CellRange rg = GetMergedRange(row, col);

        row = rg.r1;
        col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
      }
      return base.StartEditing(row, col, ptMouse, dblClick);
    }
    
    /// <summary>
    /// Determines whether a cell is the same as the current cursor.
    /// </summary>
    /// <param name="row">The index of the row that contains the cell to check.</param>
    /// <param name="col">The index of the column that contains the cell to check.</param>
    /// <returns>Whether the cell is the same as the current cursor.</returns>
    public override bool IsCellCursor(int row, int col)
    {
      if (!MergeCell(row, col))
        return base.IsCellCursor(row, col);
      bool h, c; ScanRange(row, col, out h, out c);
      return c;
    }
    /// <summary>
    /// Determines whether a cell is highlighted because it is a selected cell (including merged).
    /// </summary>
    /// <param name="row">The index of the row that contains the cell to check.</param>
    /// <param name="col">The index of the column that contains the cell to check.</param>
    /// <returns>Whether the cell is highlighted.</returns>
    public override bool IsCellHighlighted(int row, int col)
    {
      if (DesignMode) return false;
      if (!MergeCell(row, col))
        return base.IsCellHighlighted(row, col);
      if (this.HighLight == HighLightEnum.Never) return false;
      if (this.HighLight == HighLightEnum.WithFocus && !this.ContainsFocus) return false;

      // Fixed cells are never highlighted as selected, even when they are merged.
      if (this.GridModel.IsCellFixed(row, col)) return false;

      bool h, c; ScanRange(row, col, out h, out c);
      // When the focus rectangle or an open editor marks the cursor, the merged cursor cell is not
      // painted as highlighted as well.
      if (c) // merged cell is the cursor
      {
        if (this.FocusRect != FocusRectEnum.None && this.Focused) return false;
        if (this.Editor != null) return false; // ##45781
      }
      return h;
    }
    /// <summary>
    /// Determines whether a cell should be highlighted because it is hovered (including merged).
    /// </summary>
    /// <param name="row">The index of the row that contains the cell to check.</param>
    /// <param name="col">The index of the column that contains the cell to check.</param>
    /// <returns>Whether the cell is highlighted.</returns>
    public override bool IsCellHovered(int row, int col)
    {
      if (DesignMode || row < 0 || col < 0) return false;
      if (!MergeCell(row, col))
        return base.IsCellHovered(row, col);
      CellRange rg = GetMergedRange(row, col, true);
      if (this.Editor != null && rg.ContainsRow(EditHandler.Row) && rg.ContainsCol(EditHandler.Col))
        return false;
      bool h, c, hover;
      ScanRange(row, col, out h, out c, out hover);
      return hover;
    }

    internal override void UpdateHoverRange(int row, int col)
    {
      if (this.DesignMode || this.HoverMode == HoverMode.None) return;

      if (row < 0 || col < 0)
      {
        ClearHoveredCells();
        return;
      }

      if (!MergeCell(row, col))
      {
        base.UpdateHoverRange(row, col);
        return;
      }

      // e.g #37244: Find the last mouse moved row and col if already hovered 
      if (IsCellAlreadyHovered(row, col))
        return;

      ClearHoveredCells();
      this.LastHoverMode = this.GridModel.HoverModeBySelectionMode;

      switch (this.GridModel.HoverModeBySelectionMode)
      {
        case HoverMode.Cell:
          var hoverRange = GetMergedRange(row, col, true);
          Invalidate(hoverRange);
          this.HoveredCellRanges.Add(hoverRange);
        break;
        case HoverMode.Row:
         // Row hover covers the fixed/frozen part of the row as a single range. Each visible
         // scrollable cell is then added as its merged range, so merged cells light up whole.
         CellRange hoverRange1 = GetCellRange(row, 0, row, Cols.Fixed + Cols.Frozen - 1);
          Invalidate(hoverRange1);
          this.HoveredCellRanges.Add(hoverRange1);
          int LC = LeftCol;
          if(LC >= 0)
          this.InvalidateHoveredCells(Cols, LC, RightCol, row);
          break;
        case HoverMode.Column:
          var hoverRange2 = GetCellRange(0, col, Rows.Fixed + Rows.Frozen -1, col);
          Invalidate(hoverRange2);
          this.HoveredCellRanges.Add(hoverRange2);
          int TR = TopRow;
          if(TR >= 0)
          this.InvalidateHoveredCells(Rows, TR, BottomRow, -1, col);
          break;
      }
    }

    internal void InvalidateHoveredCells(RowColCollection items, int startIndex, int endIndex, int row = -1, int col = -1)
    {
      for(int i = startIndex; i <= endIndex; i++)
      {
        if(items[i].IsVisible)
        {
          var hoverRange = GetMergedRange(row < 0 ? i : row, col < 0 ? i : col, true);
          if(!this.HoveredCellRanges.Contains(hoverRange))
          {
            Invalidate(hoverRange);
            this.HoveredCellRanges.Add(hoverRange);
          }
        }
      }
    }

    /// <summary>
    /// Determines whether a cell is already Hovered (including merged).
    /// </summary>
    /// <param name="row">The index of the row that contains the cell is hovered.</param>
    /// <param name="col">The index of the column that contains the cell is hovered.</param>
    /// <returns>Whether the cell is already hovered.</returns>
    internal bool IsCellAlreadyHovered(int row, int col)
    {
      foreach (var range in HoveredCellRanges)
      {
        if (this.GridModel.HoverModeBySelectionMode == HoverMode.Cell &&
          range.Contains(row, col))
          return true;
        if (this.GridModel.HoverModeBySelectionMode == HoverMode.Row &&
          range.IsSingleRow &&
          range.ContainsRow(row))
          return true;
        // if a merged range, then check the first row if already hovered - #37244IT
        if (this.GridModel.HoverModeBySelectionMode == HoverMode.Row &&
          !range.IsSingleRow &&
          range.ContainsRow(row) &&
          row == this.HoveredCellRanges.FirstOrDefault(x => x.IsSingleRow).r1)
          return true;
        if (this.GridModel.HoverModeBySelectionMode == HoverMode.Column &&
          range.IsSingleColumn &&
          range.ContainsCol(col))
          return true;
        // if a merged range, then check the first column if already hovered - #37244IT
        if (this.GridModel.HoverModeBySelectionMode == HoverMode.Column &&
          !range.IsSingleColumn &&
          range.ContainsCol(col) &&
          col == this.HoveredCellRanges.FirstOrDefault(x => x.IsSingleColumn).c1)
          return true;
      }
      return false;
    }

    /// <summary>
    /// Determines whether a cell is selected as a column header.
    /// </summary>
    /// <param name="row">The index of the row that contains the cell to check.</param>
    /// <param name="col">The index of the column that contains the cell to check.</param>
    /// <returns>Whether the cell is selected as a column header.</returns>
    public override bool IsCellSelectedColumnHeader(int row, int col)
    {
      if (!MergeCell(row, col))
        return base.IsCellSelectedColumnHeader(row, col);
      if (row < Rows.Fixed)
      {
        foreach (CellRange rg in GetSelectionsNormalized())
        {
          CellRange rgm = GetMergedRange(row, col);
          for (int c = rgm.c1; c <= rgm.c2; c++)
            if (rg.ContainsCol(c)) return true;
        }
      }
      return false;
    }
    
    /// <summary>
    /// Determines whether a cell is selected as a row header.
    /// </summary>
    /// <param name="row">The index of the row that contains the cell to check.</param>
    /// <param name="col">The index of the column that contains the cell to check.</param>
    /// <returns>Whether the cell is selected as a row header.</returns>
    public override bool IsCellSelectedRowHeader(int row, int col)
    {
      if (!MergeCell(row, col))
        return base.IsCellSelectedRowHeader(row, col);

      if (col < this.Cols.Fixed)
      {
        foreach (CellRange rg in this.GetSelectionsNormalized())
        {
          CellRange rgm = GetMergedRange(row, col);
          for (int r = rgm.r1; r <= rgm.r2; r++)
            if (rg.ContainsRow(r)) return true;
        }
      }
      return false;
    }

    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override int CheckNodeChildren(int row, int col, int level)
    {
      if (!MergeCell(row, col))
      {
        return base.CheckNodeChildren(row, col, level);
      }

      CellRange rg = GetMergedRange(row, col);
      return base.CheckNodeChildren(rg.r2, col, level);
    }

    /// <summary>
    /// Draws a row on the grid.
    /// </summary>
    /// <param name="e">The paint event arguments.</param>
    /// <param name="row">The index of the row to draw.</param>
    /// <param name="colorMode">New color mode.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void DrawRow(PaintEventArgs e, int row, DrawColorMode colorMode)
    {
      // empty grid? done
      if (this.Cols.Count == 0) return;
      // check if merging turned off
      if (this.AllowMerging == AllowMergingEnum.None && (this.AllowMergingFixed == AllowMergingEnum.None || this.AllowMergingFixed == AllowMergingEnum.Default))
      {
        // normal cell drawing
        base.DrawRow(e, row, colorMode);
        return;
      }

      // do not draw merged cells in adding new row until it is merging with up and down cells from same field - #50870
      if (Rows[row].IsNew && !Selection.ContainsRow(row))
      {
        // normal cell drawing
        base.DrawRow(e, row, colorMode);
        return;
      }

      // get cell rectangle
      Rectangle rc = this.GridModel.GetCellRect(row, 0);
      int nFixedRows = this.Rows.Fixed + this.Rows.Frozen;
      if (row >= nFixedRows) rc.Y = rc.Top + ScrollPosition.Y;

      // off-screen? done
      if (rc.Height <= 0) return;


      Region rgnSave = e.Graphics.Clip;
       {
          // The scrollable cells are drawn under a clip limited to the scrollable area, so merged
          // rectangles that reach into the fixed area are not painted over it. The fixed cells are
          // drawn afterwards, without the clip.
          Rectangle rectC1 = BuildScrollableRectangle(1, 0);

          e.Graphics.IntersectClip(rectC1); // only update the Rectangle of merged region - #32551

          // scrollable cells
          int cLeft  = LeftCol;
          int cRight = RightCol;
          if (cLeft > -1 && cRight > -1)
            for (int c = cLeft; c <= cRight; c = DrawCell(e, row, c, colorMode), c++);
            }
      e.Graphics.Clip = rgnSave;
      rgnSave.Dispose();

      // horizontal scroll position affects frozen cellss
      Brush brushSave = this.SkipBrush;
      if (brushSave != null) this.SkipBrush = null;

          // fixed cell
          int colLimit = this.Cols.Fixed + this.Cols.Frozen;
          for (int col = 0; col < colLimit; col = DrawCell(e, row, col, colorMode), col++);

      this.SkipBrush = brushSave;
    }

    /// <summary>
    /// Virtual method responsible for drawing grid cells.
    /// </summary>
    /// <param name="e">The paint event arguments.</param>
    /// <param name="row">The index of the row to draw.</param>
    /// <param name="col">The index of the column to draw.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override int DrawCell(PaintEventArgs e, int row, int col, DrawColorMode colorMode)
    {
      // normal cell?
      if (!MergeCell(row, col))
        return base.DrawCell(e, row, col, colorMode);

      // merged cell
      CellRange rg = GetMergedRange(row, col);

      bool bWasMerged = !rg.IsSingleCell;

      bool bAdjusted = false;
      // Leading hidden rows and columns are dropped from the range, so the drawn range starts at a
      // visible cell.
      while (rg.r1 < rg.r2 && Rows[rg.r1].SizeDisplay == 0){rg.r1++; bAdjusted = true;}
      while (rg.c1 < rg.c2 && Cols[rg.c1].SizeDisplay == 0) { rg.c1++; bAdjusted = true; }
      
      // duplicate base drawing logic if merged range is single cell OR
      // if multiple rows range but not spill or subtotal mode OR the row is footer row with merged but not spill mode
      if (rg.IsSingleCell
        && (!bWasMerged || bWasMerged && this.AllowMerging != AllowMergingEnum.Spill && (!Rows[row].IsNode || this.AllowMerging != AllowMergingEnum.Nodes ))
        || this.Rows[row].IsFooter)
        return base.DrawCell(e, row, col, colorMode);

      // don't draw same merged cell more than once...
      if (row > rg.r1 && (row > this.TopRow || (row > 0 && row < this.Rows.Fixed)))
        return rg.c2;
      if (col > rg.c1 && (col > this.LeftCol || (col > 0 && col < this.Cols.Fixed)))
        return rg.c2;

      bool bMultiRow = rg.r2 > rg.r1;
      bool bMultiColumn = rg.c2 > rg.c1;
      if (this.AllowMerging == AllowMergingEnum.Nodes || this.AllowMerging == AllowMergingEnum.Spill)
      {
        if (bAdjusted)
        {
        rg = GetMergedRange(row, col);
        }
        // In Spill and Nodes modes the rectangle is not clipped horizontally, so the text keeps
        // its full spill width.
        bMultiColumn = false;
      }

      // calculate rectangle for merged cells
      var rc1 = base.GetCellRectDisplay(rg.r1, rg.c1, bMultiColumn, bMultiRow);
      var rc2 = base.GetCellRectDisplay(rg.r2, rg.c2, bMultiColumn, bMultiRow);
      Rectangle rc = Rectangle.Union(rc1, rc2);
      Rectangle rcClient = this.ClientRectangle;

      // off-screen?? done
      if (rc.Left > rcClient.Right) return rg.c2;
      if (!e.Graphics.IsVisible(rc) || rc.Width == 0 || rc.Height == 0) return rg.c2;

      // dirty?
      if (!IsDirty(rc)) return rg.c2;

      // get source cell and draw
      row = rg.r1;
      // The text and style are taken from the source cell, which is the right end for a leftward
      // spill.
      col = rg.Spill == SpillType.ToLeft ? rg.c2 : rg.c1;
      Image img; CheckEnum ck;
      string text = GetDataDisplay(row, col, out img, out ck);
      Util.Styles.Style s = GetStyleDisplay(row, col);

      IList<CharacterRange> search = GetSearchDisplay(text, row, col);
      DrawCell(e.Graphics, row, col, s, rc, text, search, img, ck, null, colorMode);

      // draw frozen edges
      DrawFrozenEdges(e.Graphics, rg.r2, rg.c2, rc, colorMode);

      // if the cell is in fixed or visible area, then re- exclude clip again; #37235
      if (col < Cols.Fixed + Cols.Frozen)
        e.Graphics.ExcludeClip(rc); //redraw frozen cells except intersect region; #29852

      return rg.c2;
    }


    /// <summary>
    /// Draws the image on the specified cell without drawing the text (including merged).
    /// </summary>
    /// <param name="g">Graphics object to draw on.</param>
    /// <param name="row">Number of the row.</param>
    /// <param name="col">Number of the column.</param>
    /// <param name="rcBounds">Boundaries of the cell being drawn.</param>
    /// <param name="colorMode">The new color mode.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void DrawCellImage(System.Drawing.Graphics g, int row, int col, System.Drawing.Rectangle rcBounds, DrawColorMode colorMode)
    {
      // normal cell?
      if (!MergeCell(row, col))
        { base.DrawCellImage(g, row, col, rcBounds, colorMode); return; }

      // merged cell
      CellRange rg = this.GetMergedRange(row, col);
      while (rg.r1 < rg.r2 && !Rows[rg.r1].Visible){rg.r1++;}
      while (rg.c1 < rg.c2 && !Cols[rg.c1].Visible) { rg.c1++; }

      // draw source cell
      if (rg.r1 < row || rg.c1 < col) return;
      Rectangle rc = this.GridModel.GetCellRect(rg.r1, rg.c1);
      if (rg.r2 > rg.r1 || rg.c2 > rg.c1)
        rc = Rectangle.Union(rc, this.GridModel.GetCellRect(rg.r2, rg.c2));
      rc.Intersect(rcBounds);
      if (rc.Width == 0) return;
      if (this.Rtl)
        rc.X = rcBounds.Width - rc.Width - rc.X;
      Image img; CheckEnum ck;
      string text = GetDataDisplay(row, col, out img, out ck);
      Util.Styles.Style s = GetStyleDisplay(rg.r1, rg.c1);

      IList<CharacterRange> search = GetSearchDisplay(text, row, col);
      DrawCell(g, rg.r1, rg.c1, s, rc, text, search, img, ck, null, colorMode);
    }

    /// <summary>
    /// Moves the selection by the given cursor movement amount.
    /// </summary>
    /// <param name="move">The type of movement for the selection cursor.</param>
    /// <param name="extend">Extend the existing selection.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void MoveSelection(MoveCursorEnum move, bool extend)
    {
      if (_allowMerging == AllowMergingEnum.None)
        { base.MoveSelection(move, extend); return; }

      // get selection
      CellRange rg = this.SelHandler.GetRange();
      // When extending, the move starts from the far corner of the selection. The cursor then
      // jumps to the edge of the merged range in the direction of travel, so one keypress leaves
      // the range.
      int r = extend ? rg.r2 : rg.r1;
      int c = extend ? rg.c2 : rg.c1;

      // skip merged ranges over arrows and page up/down
      rg = GetMergedRange(r, c);
      switch (move)
      {
        // skip merged ranges
        case MoveCursorEnum.CellUp: r = rg.r1; break;
        case MoveCursorEnum.CellDown: r = rg.r2; break;
        case MoveCursorEnum.CellPrev: c = rg.c1; break;
        case MoveCursorEnum.CellLeft: c = rg.c1; break;
        case MoveCursorEnum.CellRight: c = rg.c2; break;
        case MoveCursorEnum.CellNext: c = rg.c2; break;
      }

      // call base class
      MoveSelection(move, extend, r, c);
    }

    /// <summary>
    /// Determines the width of the specified columns to fit their contents.
    /// </summary>
    /// <param name="g">Graphics object to use when measuring text.</param>
    /// <param name="row1">Index of the first row to examine.</param>
    /// <param name="col1">Index of the first column to resize.</param>
    /// <param name="row2">Index of the last row to examine.</param>
    /// <param name="col2">Index of the last column to resize.</param>
    /// <param name="extra">Extra space to add to column widths.</param>
    /// <param name="flags">Autosize flags.</param>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void AutoSizeCols(System.Drawing.Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
    {
      // not using merging? revert to standard algorithm
      if (this._allowMerging == AllowMergingEnum.None)
        { base.AutoSizeCols(g, row1, col1, row2, col2, extra, flags); return; }

      // control flags
      bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
      bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
      bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

      int maxWidth = -1;
      for (int c = col1; c <= col2; c++) // #42587 - Optimized the code
      {
        // get column, adjust for tree indent and column glyph widths
        Column col = this.Cols[c];

        // set initial max width if isNode
        int treeWidth = this.Tree.TreeWidth(c);
        // In ButtonBar tree style the tree column is at least as wide as the tree width plus one
        // indent. extra is subtracted because it is added back when the width is applied.
        if (treeWidth > 0 && (this.Tree.Style & TreeStyleFlags.ButtonBar) != 0)
          maxWidth = treeWidth + this.Tree.Indent - extra;

        // retrieve sorting glyph width to add when calculating cell width
        int glyphWidth = 0;
        if (col.AllowSorting && this.ShowSortPosition != SortPositionEnum.None)
          glyphWidth = Glyphs[GlyphEnum.Ascending].Width;

        // take combo/map width to adjust cell width if necessary
        int comboWidth = col.AllowEditing
          && (!string.IsNullOrEmpty(col.ComboList) || col.DataMap != null)
          ? System.Windows.Forms.SystemInformation.VerticalScrollBarWidth : 0;

        // find the maximum width in this column
        int r = -1, maxCell = -1;

        for (int i = row1; i <= row2; i++)
        {
          // The first pass measures with GDI+ to find the widest cell. Only that cell is measured
          // again without forcing GDI+ to get its exact width.
          int width = CalculateCellWidth(g, true, i, c, !Rows[i].IsFooter? treeWidth : 0, comboWidth, glyphWidth, skipHidden, skipMerged);

          // keep track of index of cell with maximum width
          if (width > maxWidth)
          {
            maxWidth = width;
            r = i;
            maxCell = c;
          }
        }

        // return exact size for max width column/cell
        if (r > -1 && maxCell > -1)
        {
          maxWidth = CalculateCellWidth(g, false, r, maxCell, !Rows[r].IsFooter ? treeWidth : 0, comboWidth, glyphWidth, skipHidden, skipMerged);
        }

        // apply maximum width for all the columns, only.
        if (!sameSize && maxWidth > -1)
        {
          Cols[c].Width = maxWidth + extra;
          // maxWidth is reset for each column unless SameSize is set, in which case it carries the
          // maximum across all columns.
          maxWidth = -1;
        }
      }

      // done
      if (sameSize && maxWidth > -1)
      {
        for (int c = col1; c <= col2; c++)
            Cols[c].Width = maxWidth + extra;
      }
    }

    int CalculateCellWidth(System.Drawing.Graphics g, bool forceGDIP, int row, int col, int treeWidth, int btnWidth, int sortGlyphWidth, bool skipHidden, bool skipMerged)
    {
      // take info from cell
      int rows = this.Rows.Count;
      if (rows == 0 || row >= rows) return -1;
      if (skipHidden && this.Rows[row].HeightDisplay == 0) return -1;
      Image img; CheckEnum ck;
      string text = GetDataDisplay(row, col, out img, out ck);
      Util.Styles.Style s = GetStyleDisplay(row, col);

      // User require to Autosize with CellFormatting event, so overcome #28933 issue
      bool ownerDrawn = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;
      // The owner-draw and CellFormatting handlers run here, so the measurement uses the text,
      // image and style they would actually draw.
      if (ownerDrawn || IsCellFormatting)
      {
        SellaRex concatenatedStyle = new SellaRex(s);
        OwnerDrawCellEventArgs odea = new OwnerDrawCellEventArgs(this, g, row, col, concatenatedStyle, System.Drawing.Rectangle.Empty, text, img, DrawColorMode.Color);

        if (ownerDrawn)
          OnOwnerDrawCellInternal(odea);

        if (IsCellFormatting && !odea.Handled)
          OnCellFormatting(odea);

        text = odea.Text;
        img = odea.Image;
        s = odea.StyleDisplay;
      }

      // get check box images if needed
      if (img == null && ck != CheckEnum.None)
      {
        img = GetCheckImage(ck, s);
      }
      if (img == null)
      {
        // A cell with no image and no text contributes -1, so it never sets the column width.
        if (text == null || text.Length == 0) return -1;
      }

      // calculate the width of cell in single line
      int width = s.GetWidth(g, forceGDIP, text, img);

      // take care of glyph width as well
      if (_showErrors && GetErrorInfo(row, col) != null)
      {
        Rectangle r = Rectangle.Empty;
        Image bmp = GetC1ErrorProviderIconImage(row, col, ref r, false);
        if (bmp == null)
        {
          bmp = AddGlyph(row, col, ref r, GlyphEnum.ErrorInfo, false);
        }
        if (bmp != null) width += bmp.Width;
      }

      // check if the cell is merged
      if (MergeCell(row, col))
      {
        CellRange rg = GetMergedRange(row, col);
        if (skipMerged && !rg.IsSingleCell) return -1;

        // e.g #54941 - Get width for perfect division
        width /= (rg.c2 - rg.c1) + 1;
      }

      // add tree indent width & sorting glyph for fixed area if necessary.
      width += treeWidth;
      // Fixed rows reserve room for the sort glyph, and data rows reserve room for the combo
      // button.
      width += row < this.Rows.Fixed ? sortGlyphWidth : btnWidth; // checkbox is in fixed col/not in data cell; so compare row instead col; ##46195
 
      // done
      return width;
    }
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void AutoSizeRows(System.Drawing.Graphics g, int row1, int col1, int row2, int col2, int extra, AutoSizeFlags flags)
    {
      // not using merging? revert to standard algorithm
      if (this._allowMerging == AllowMergingEnum.None)
        { base.AutoSizeRows(g, row1, col1, row2, col2, extra, flags); return; }

            // control last valid rows and columns as we know
      if (row2 > this.Rows.Count - 1) row2 = this.Rows.Count - 1;
      if (col2 > this.Cols.Count - 1) col2 = this.Cols.Count - 1;

      // control flags
      bool skipHidden = (flags & AutoSizeFlags.IgnoreHidden) != 0;
      bool skipMerged = (flags & AutoSizeFlags.IgnoreMerged) != 0;
      bool sameSize = (flags & AutoSizeFlags.SameSize) != 0;

      int maxHeight = -1;
      int maxHeight1 = 0, maxSymbolRight = 0;
      for (int r = row1; r <= row2; r++)
      {
        int maxRow = -1, maxCell = -1;
        if (!sameSize)
        {
          maxHeight1 = 0;
          maxSymbolRight = 0;
        }

        //find the maximum height in this row
        for (int c = col1; c <= col2; c++)
        {
          int sr;
          int height = CalculateCellHeight(g, r, c, skipHidden, skipMerged, true, out sr);

          // we take the amp in height in one cell over others based on width and height as well - #52366 
          if (height > 0)
          {
            // Ties in height go to the cell whose symbolRight is larger. That cell is then
            // measured exactly, without symbol measurement.
            if (height > maxHeight1 || (height == maxHeight1 && sr > maxSymbolRight))
            {
              maxHeight1 = height;
              maxSymbolRight = sr;
              maxRow = r;
              maxCell = c;
            }
            else if (height == maxHeight1 && sr == maxSymbolRight)
            {
              maxRow = r;
              maxCell = c;
            }
          }
        }

        // get exact size of best row/column pair
        if (maxRow > -1 && maxCell > -1)
        {
          maxHeight = CalculateCellHeight(g, maxRow, maxCell, skipHidden, skipMerged);
        }

        // apply maximum height if not the default
        if (!sameSize && maxHeight > -1)
        {
          int hextra = maxHeight + extra;
          // A height at or below the default is stored as -1, so the row reverts to the default
          // height.
          if (hextra <= this.Rows.DefaultSizeDisplay) hextra = -1;
          Rows[r].Height = hextra;
          maxHeight = -1;
        }
      }

      // done
      if (sameSize && maxHeight > -1)
      {
        int hextra = maxHeight + extra;
        if (hextra <= this.Rows.DefaultSizeDisplay) hextra = -1;
        for (int r = row1; r <= row2; r++)
          Rows[r].Height = hextra;
      }
    }
    int CalculateCellHeight(System.Drawing.Graphics g, int row, int col, bool skipHidden, bool skipMerged)
    {
          int maxSymbolRight = 0;
       return CalculateCellHeight(g, row, col, skipHidden, skipMerged, false, out maxSymbolRight);
    }
    int CalculateCellHeight(System.Drawing.Graphics g, int row, int col, bool skipHidden, bool skipMerged, bool measureSymbol, out int symbolRight)
    {
      symbolRight = 0;

      // take info from cell
      int cols = this.Cols.Count;
      if (cols == 0 || col >= cols) return -1;
      if (skipHidden && this.Cols[col].WidthDisplay == 0) return -1;
      Image img; CheckEnum ck;
      string text = GetDataDisplay(row, col, out img, out ck);
      Util.Styles.Style s = GetStyleDisplay(row, col);

      // User require to Autosize with CellFormatting event
      bool ownerDrawn = _drawMode == DrawModeEnum.OwnerDraw || GetRenderer() != null;
      if (ownerDrawn || IsCellFormatting)
      {
        SellaRex concatenatedStyle = new SellaRex(s);
        OwnerDrawCellEventArgs odea = new OwnerDrawCellEventArgs(this, g, row, col, concatenatedStyle, System.Drawing.Rectangle.Empty, text, img, DrawColorMode.Color);

        if (ownerDrawn)
          OnOwnerDrawCellInternal(odea);

        if (IsCellFormatting && !odea.Handled)
          OnCellFormatting(odea);

        text = odea.Text;
        img = odea.Image;
        s = odea.StyleDisplay;
      }

      // get check box images if needed
      if (img == null && ck != CheckEnum.None)
      {
        img = GetCheckImage(ck, s);
      }
      if (img == null)
      {
        if (text == null || text.Length == 0) return -1;
      }

      // take care of tree indent if col == tree column // explicit - no need to leave out fixed rows; ##49565
      int indent = this.Rows[row].IsFooter ? 0 : this.Tree.TreeWidth(col);

      // get cell width and then use it to measure height
      Rectangle rc = GetCellRectDisplay(row, col, false, false);
      int width = rc.Width - indent;
      int h = s.GetHeight(g, width, text, img, measureSymbol, out symbolRight);

      // check if the cell is merged
      if (MergeCell(row, col))
      {
        CellRange rg = GetMergedRange(row, col);
        if (skipMerged && !rg.IsSingleCell) return -1;

        // e.g #49731 - Get height for perfect division
        h /= (rg.r2 - rg.r1) + 1;
      }

      // done
      return h;
    }
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected internal override void OnGridChanged(object sender, GridChangedEventArgs e)
    {
      // clear merged ranges if necessary...
      switch (e.GridChangedType)
      {
        // grid changes:
        case GridChangedTypeEnum.GridChanged:   // Any changes.
        case GridChangedTypeEnum.LayoutChanged: // A change to the size, fonts, data type, visibility, or display.
        case GridChangedTypeEnum.RepaintGrid:   // Repaint the grid.
        case GridChangedTypeEnum.RowMoved:      // Row.Position.
        case GridChangedTypeEnum.RowAdded:      // Row added to collection.
        case GridChangedTypeEnum.RowRemoved:    // Row removed from collection.
        case GridChangedTypeEnum.ColMoved:      // Column.Position.
        case GridChangedTypeEnum.ColAdded:      // Column added to collection.
        case GridChangedTypeEnum.ColRemoved:    // Column removed from collection.
          _mergeTable.Clear();
          Invalidate();
          break;
        // triggers
        case GridChangedTypeEnum.StyleApplied:  // A style has been applied to a range.
          _mergeTable.Clear();
          // After a style is applied the cache is cleared, but only Spill mode repaints, because
          // alignment changes the spill extent.
          if (AllowMerging != AllowMergingEnum.Spill) break; // # 28521
          Invalidate();
          break;
        case GridChangedTypeEnum.StyleChanged:  // A style has been changed.
          if (_inOwnerDraw) break; // no need to clean/invalidate merged cells as we don't do any painting in OwnerDraw. ##48066
          _mergeTable.Clear();
          if (AllowMerging == AllowMergingEnum.None) break;
          Invalidate();
          break;
        case GridChangedTypeEnum.CellChanged:   // A cell value has been changed.
          // when a cell value is changed, skip clearing the merged cells for Spill, Nodes & Custom - #47557
          if (AllowMerging != AllowMergingEnum.Spill && AllowMerging != AllowMergingEnum.Nodes
              && AllowMerging != AllowMergingEnum.Custom
              && e.r1 > -1 && e.c1 > -1 && !MergeCell(e.r1, e.c1)) break;
          _mergeTable.Clear();
          Invalidate();
          break;
        // calc help
        case GridChangedTypeEnum.ExpressionsAllowed: // AllowExpressions changed to true
          if (this.GridModel.ExpressionHelper.ExpressionEditors != null)
            break;
          this.GridModel.ExpressionHelper.AttachExpressionEditor();
          break;
        case GridChangedTypeEnum.ExpressionChanged: // expression changed for any column
          if (e.c1 < 0) break;
          GridModel.ExpressionHelper.UpdateExpression(Cols[e.c1]);
          break;
        case GridChangedTypeEnum.GroupExpressionChanged: // group expression changed for any column
          if (e.c1 < 0) break;
          UpdateGroups();
          break;
        // shouldn't be here
        case GridChangedTypeEnum.RepaintRange:  // We need to repaint this range. No need to clean/invalidate merged cells
          break;
        case GridChangedTypeEnum.Update: // Row/Col Heights/widths, back color ect changed
          break;
        case GridChangedTypeEnum.BeforeCollapse:
          break;
        case GridChangedTypeEnum.AfterCollapse:
          break;
        case GridChangedTypeEnum.EnsureVisible:
          break;
        case GridChangedTypeEnum.Select:
          break;
        case GridChangedTypeEnum.RowSelected:
          break;
        case GridChangedTypeEnum.ColSelected:
          break;
        case GridChangedTypeEnum.BeforeSelChange:
          break;
        case GridChangedTypeEnum.AfterSelChange:
          break;
        // unknown situation? clean and invalidate merged cells
        default:
          _mergeTable.Clear();
          Invalidate();
          break;
      }

      // call base class
      base.OnGridChanged(sender, e);
    }
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    protected override void OnScroll(ScrollBars sb)
    {
      // version 1.4.9.4: invalidate cropped merged ranges to avoid strange display (see issue #18468)
      int rowsCount = this.Rows.Count;
      int colsCount = this.Cols.Count;
      if (this.UseScrollWindow && Visible && rowsCount > 0 && colsCount > 0)
      {
        bool isScrollableCellCountGTScrollPos = rowsCount > this.Rows.Fixed && colsCount > this.Cols.Fixed;
        bool frozenCells = this.Rows.Fixed > 0 || this.Cols.Fixed > 0;
        bool mergedCellsNormal = (this._allowMerging != AllowMergingEnum.None) && (this._allowMerging != AllowMergingEnum.Default);
        bool mergedCellsFixed = (this._allowMergingFixed != AllowMergingEnum.None)
          && ((this._allowMergingFixed != AllowMergingEnum.Default) || mergedCellsNormal);
        // Cropped merged ranges are repainted only when merging is active and the cache holds any
        // ranges.
        bool mergedCells = isScrollableCellCountGTScrollPos && (this._mergeTable.Count > 0) && (this.MultiRow.Enabled || mergedCellsNormal);
        bool mergedFixedCells = frozenCells && (this._mergeTable.Count > 0) && (this.MultiRow.Enabled || mergedCellsFixed);
        bool rowsExpanded = isScrollableCellCountGTScrollPos && this.RowDetailProvider != null;
        if (mergedCells || mergedFixedCells || rowsExpanded)
        {
          Rectangle rc = this.ScrollableVisibleRectangle;
          if (rc.IsEmpty) rc = this.ScrollableRectangle;

          if (mergedCells || mergedFixedCells)
          {
            // horizontal scroll
            if (sb == ScrollBars.Horizontal || sb == ScrollBars.Both)
            {
              // The edge strip exposed by the scroll is left out, so only columns that remain
              // visible on both sides are checked for merged ranges cut by the old view edge.
              int dx = this.LastScrollPosition.X - ScrollPosition.X;
              int cl = rc.Left;
              int cr = rc.Right;
              if (dx > 0)
                cr -= dx;
              else
                cl -= dx;
              int rt = GetRowAt(0, true); // partially visible
              int rb = GetRowAt(ClientRectangle.Bottom, true, true); // #52341 
              int cf = GetColAt(cl, true);
              int cc = GetColAt(cr, true);
              if (rt < 0) rt = 0;
              if (rb < 0) rb = Rows.Count - 1;
              if (cf < 0) cf = 0;
              if (cc < 0) cc = Cols.Count - 1;
              int cf1 = cf;
              if (Cols[cf].Left < cl - ScrollPosition.X) cf1++;
              int cc1 = cc;
              if (Cols[cc].Right > cr - ScrollPosition.X) cc1--;

              // Without fixed merging, the rows and columns are raised to the scrollable area.
              // Without scrollable merging, the rows are limited to the fixed rows.
              if (!mergedFixedCells)
                {
                rt = Math.Max(rt, this.Rows.Fixed);
                rb = Math.Max(rb, this.Rows.Fixed);
                cf = Math.Max(cf, this.Cols.Fixed);
                cc = Math.Max(cc, this.Cols.Fixed);
              }
              else if (!mergedCells)
                {
                int maxr = Math.Max(0, this.Rows.Fixed - 1);
                rt = Math.Min(rt, maxr);
                rb = Math.Min(rb, maxr);
              }

              for (int r = rt; r <= rb; r++)
              {
                if (Rows[r].IsVisible)
                {
                  // invalidate cropped left column
                  SetMergedColsDirty(r, cf, cf1, cc1);

                  // invalidate cropped right column
                  if (cc != cf) SetMergedColsDirty(r, cc, cf1, cc1);
                }
              }
            }
          }

          // vertical scroll
          if (sb == ScrollBars.Vertical || sb == ScrollBars.Both)
          {
            int dy = this.LastScrollPosition.Y - ScrollPosition.Y;
            int rt = rc.Top;
            int rb = rc.Bottom;
            if (dy > 0)
              rb -= dy;
            else
              rt -= dy;
            int cl = GetColAt(0, true);
            int cr = GetColAt(ClientRectangle.Right, true);
            int rf = GetRowAt(rt, true);
            int rc1 = GetRowAt(rb, true, true); // (partail visile, allow invisuble); RowDetailProvider returns invisible row - #49701
            if (rf < 0) rf = 0;
            if (rc1 < 0) rc1 = Rows.Count - 1;
            if (cl < 0) cl = 0;
            if (cr < 0) cr = Cols.Count - 1;
            int rf1 = rf;
            if (Rows[rf].Top < rt - ScrollPosition.Y) rf1++;
            int rc2 = rc1;
            if (Rows[rc1].Bottom > rb - ScrollPosition.Y) rc2--;

            if (!mergedFixedCells)
              {
              rf  = Math.Max(rf,  this.Rows.Fixed);
              rc1 = Math.Max(rc1, this.Rows.Fixed);
              cl  = Math.Max(cl,  this.Cols.Fixed);
              cr  = Math.Max(cr,  this.Cols.Fixed);
              }

            //just invalidate as specified #48345
            if (mergedCells || mergedFixedCells)
            for (int c = cl; c <= cr; c++)
            {
              if (Cols[c].IsVisible)
              {
                // invalidate cropped top row
                SetMergedRowsDirty(rf, c, rf1, rc2);

                // invalidate cropped bottom row
                if (rc1 != rf) SetMergedRowsDirty(rc1, c, rf1, rc2);
              }
            }

            // invalidate DetailRow's
            if (rowsExpanded)
            {
              rt = rc.Top;
              rb = rc.Bottom;
              // Detail rows are marked dirty both at their old and new offsets, so no stale copy
              // of the detail content stays on screen after scrolling.
              if (dy > 0) 
                rt -= dy;
              else
                rb -= dy;
              rf = Math.Max(GetRowAt(rt, true), this.Rows.Fixed);
              rc1 = Math.Min(GetRowAt(rb, true, true), this.Rows.Count - 1);

              for (int r = rf; r <= rc1; r++)
              {
                Row row = this.Rows[r];
                if (row.IsVisible && row is DetailRow)
                {
                  Rectangle rcr = Rectangle.Union(GetCellRectDisplay(r, cl), GetCellRectDisplay(r, cr));
                  Rectangle rcr1 = rcr;
                  rcr1.Offset(0, dy);    // moved down
                  this.SetDirty(rcr1);
                  rcr1 = rcr;
                  rcr1.Offset(0, -dy); // moved up 
                  this.SetDirty(rcr1);
        }
      }
            }
          }
        }
      }

      // revert...
      base.OnScroll(sb);
    }
    void SetMergedRowsDirty(int row, int col, int lastTopRow, int lastBottomRow)
    {
      CellRange rg = this.GetMergedRange(row, col);
      if (rg.r1 != rg.r2 && rg.IsValid) // #29422 as we allow invliad so ensure before further operations
      {
        // A merged range is repainted only when it extends beyond the rows that stay visible, so
        // its clipped drawing from before the scroll is refreshed.
        if (rg.r1 < lastTopRow || rg.r2 > lastBottomRow)
          Invalidate(rg);
      }
    }

    void SetMergedColsDirty(int row, int col, int lastLeftCol, int lastRightCol)
    {
      CellRange rg = this.GetMergedRange(row, col);
      if (rg.c1 != rg.c2 && rg.IsValid) // #29422 as we allow invliad so ensure before further operations
      {
        if (rg.c1 < lastLeftCol || rg.c2 > lastRightCol)
          Invalidate(rg);
      }
    }

    AllowMergingEnum GetAllowMerging(int row, int col)
    {
      // AllowMergingFixed applies only to fixed cells. When it is Default, fixed cells follow
      // AllowMerging.
      if (!this.IsCellFixed(row, col) || this._allowMergingFixed == AllowMergingEnum.Default) return this._allowMerging;
      return this._allowMergingFixed;
    }
    bool ContainsMergedCells(CellRange rg)
    {
      return this.GetAllowMerging(rg.r1, rg.c1) != AllowMergingEnum.None
        || this.GetAllowMerging(rg.r2, rg.c2) != AllowMergingEnum.None;
    }

    // column scan
    bool MergeCol(int row, int col)
    {
      AllowMergingEnum allow = GetAllowMerging(row, col);
      switch (allow)
      {
        // for single spill/node case we should exclude FixedOnly as it allows spill for fix case only; #37184
        case AllowMergingEnum.Spill:
        case AllowMergingEnum.Nodes:
          return false;
        case AllowMergingEnum.Custom:
          return true;
      }
      if (!this.Cols[col].AllowMerging)
        return false;
      // With RestrictCols, a column merges only if the column to its left merges too, checked
      // recursively back to the first scrollable column.
      if (col > this.Cols.Fixed && RestrictCols(row, col) && !MergeCol(row, col - 1))
        return false;
      return true;
    }
    
    // row scan
    bool MergeRow(int row, int col)
    {
      // for spill case, :ignore, and never go for auto merging when spilling; #37309
      switch (this.GetAllowMerging(row, col))
      {
        case AllowMergingEnum.Spill:
        case AllowMergingEnum.Custom:
          return true;
        case AllowMergingEnum.Nodes:
          return this.Rows[row].IsNode || this.Rows[row].AllowMerging;
      }
      return this.Rows[row].AllowMerging;
    }

    // general check (whll only scan rows/cols, nothing else) for bounds checking..
    bool MergeCell(int row, int col)
    {
      if (GridModel.MultiRowHelper.IsMergingAllowed(row, col))
        return true;

      // use mode
      switch (GetAllowMerging(row, col))
      {
        // column scan only with restrictions
        case AllowMergingEnum.None:
          return false;
        // column scan only
        case AllowMergingEnum.Spill:
          return true;
        // row scan only
        case AllowMergingEnum.Nodes:
          return this.Rows[row].IsNode;
        // user-specified
        case AllowMergingEnum.Custom:
          return true;
      }

      // row/col scan
      return this.Rows[row].AllowMerging || this.Cols[col].AllowMerging;
    }
    bool MergeCell(int row, int col, object data)
    {
      // check for duplicates
      object o = GetData(row, col);
      // A custom comparer replaces every other test, including the empty check, so even empty
      // cells may merge under it.
      if (GridModel._customComparer != null) return GridModel._customComparer.Compare(o, data) == 0;
      // Empty cells and values of different runtime types never merge. For example, the int 1 and
      // the long 1 do not.
      if (IsEmpty(o, row, col) || GetType(data) != GetType(o)) return false;
      // #48165 consider String as IComparable
      if (data != null && o != null && (typeof(IComparable).IsAssignableFrom(data.GetType())))
        return ((IComparable)data).CompareTo(o) == 0;
      return object.Equals(data, o);
    }

    Type GetType(object o)
    {
      if (o == null) return null;
      return o.GetType();
    }
    bool RestrictRows(int row, int col)
    {
      AllowMergingEnum am = GetAllowMerging(row, col);
      if (am == AllowMergingEnum.RestrictRows || am == AllowMergingEnum.RestrictAll)
        return true;
      return false;
    }
    bool RestrictCols(int row, int col)
    {
      AllowMergingEnum am = GetAllowMerging(row, col);
      if (am == AllowMergingEnum.RestrictCols || am == AllowMergingEnum.RestrictAll)
        return true;
      return false;
    }

    void ScanRange(int row, int col, out bool highlight, out bool cursor)
    {
      bool hover;
      ScanRange(row, col, out highlight, out cursor, out hover);
    }

    void ScanRange(int row, int col, out bool highlight, out bool cursor, out bool hover)
    {
      highlight = false;
      cursor = false;
      hover = false;
      CellRange rg = GetMergedRange(row, col);
      for (row = rg.r1; row <= rg.r2; row++)
      {
        for (col = rg.c1; col <= rg.c2; col++)
        {
          if (this.GridModel.IsCellSelected(row, col)) highlight = true;
          if (this.GridModel.IsCellCursor(row, col)) cursor = true;
          if (this.GridModel.IsCellHovered(row, col, HotTrack.Y, HotTrack.X)) hover = true; 
          // The scan stops early once all three flags are set.
          if (highlight && cursor && hover) break;
        }
        if (highlight && cursor && hover) break;
      }
    }

    /// <summary>
    /// A sparse two-dimensional cache indexed by Point(col, row): an ArrayList of rows, each row an
    /// ArrayList of columns. Missing or negative keys read as null, and writes with negative keys
    /// are ignored. Clear drops everything, and individual entries are never removed.
    /// </summary>
    internal class MergedRangeDictionary : ArrayList, IDictionary
    {
      /// <summary>Gets or sets an element. This property allows using the dictionary as a virtual 2-D array of arrays.</summary>
      object IDictionary.this[object key]
      {
        get
        {
          // validate
          Point pt = (Point)key;
          if (pt.Y >= Count) return null;
          if (pt.Y < 0) return null;
          ArrayList rowVals = this[pt.Y] as ArrayList;
          if (rowVals == null) return null;
          if (pt.X >= rowVals.Count) return null;
          if (pt.X < 0) return null;

          // return value
          return rowVals[pt.X];
        }
        set
        {
          // validate
          Point pt = (Point)key;
          if (pt.X < 0 || pt.Y < 0) return;

          // make sure we have enough row entries
          while (pt.Y >= Count) Add(null);

          // make sure we have enough column entries
          ArrayList rowVals = (ArrayList)this[pt.Y];
          if (rowVals == null) this[pt.Y] = rowVals = new ArrayList();
          while (pt.X >= rowVals.Count) rowVals.Add(null);

          // save value
          rowVals[pt.X] = value;
        }
      }

      /// <summary>Adds an item to the dictionary.</summary>
      void IDictionary.Add(object key, object value)
      {
        ((IDictionary)this)[key] = value;
      }

      /// <summary>Returns whether a particular key is used in the dictionary.</summary>
      bool IDictionary.Contains(object key)
      {
        return ((IDictionary)this)[key] != null;
      }

      /// <summary>Removes an element from the dictionary (not supported).</summary>
      void IDictionary.Remove(object key)
      {
        throw new NotSupportedException();
      }

      /// <summary>Gets whether the dictionary has a fixed size (returns false).</summary>
      bool IDictionary.IsFixedSize
      {
        get { return false; }
      }

      /// <summary>Gets whether the dictionary is read-only (returns false).</summary>
      bool IDictionary.IsReadOnly
      {
        get { return false; }
      }

      /// <summary>Gets a collection containing the keys used in this dictionary (not supported).</summary>
      ICollection IDictionary.Keys
      {
        get { throw new NotSupportedException(); }
      }

      /// <summary>Gets a collection containing the values in this dictionary (not supported).</summary>
      ICollection IDictionary.Values
      {
        get { throw new NotSupportedException(); }
      }

      /// <summary>Returns an enumerator for the dictionary (not supported).</summary>
      IDictionaryEnumerator IDictionary.GetEnumerator()
      {
        throw new NotSupportedException();
      }
    }

    bool IsEmpty(object o)
    {
      if (o == null || o == System.DBNull.Value) return true;
      if (o is string && ((string)o).Length == 0) return true;
      return false;
    }
    bool IsEmpty(int row, int col)
    {
      object o = GetData(row, col);
      return IsEmpty(o, row, col);
    }
    bool IsEmpty(object o, int row, int col)
    {
      if (!IsEmpty(o))
        return false;
      // A cell with an image or a checkbox is not empty even without data, so nothing spills over
      // it and it still takes part in merging checks.
      if (GetCellImage(row, col) != null)
        return false;
      if (this.IsCellCheckBox(row, col))
        return false;
      return true;
    }
    #endregion
  }

#endregion // Exported Grid
}
