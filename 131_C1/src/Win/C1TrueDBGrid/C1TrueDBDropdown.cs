/*
 * Provides a grid-based drop-down list that an editor cell opens to let the user pick a row from a
 * bound list, translating between a display column (DisplayMember) and a value column
 * (ValueMember). A consumer calls PrepareSize with the cell rectangle, which sizes the control and
 * computes where to place it, can locate the current value, and raises DropDownOpen. While the
 * list is open, ProcessCtlKey, ProcessAutoCompletion, LocateRecord and IncrementalLocateRecord
 * move the highlighted row, and mouse tracking and clicks do the same. HideCombo and the mouse,
 * Clear and Apply handlers close it and notify the stored IDropDownConsumer. Most grid-wide
 * property setters write the value to every split in m_splits and then re-lay out with
 * m_views.OnSizeChanged and Invalidate, while the getters read only the current view. ThemeChanged
 * either resets every style to fixed defaults or pulls colours, fonts and styles from a theme
 * proxy, and then recomputes row, heading and caption heights.
 */
namespace C1.Win.C1TrueDBGrid
{
  using System;
  using System.Data;
  using System.Drawing;
  using System.Windows.Forms;
  using System.ComponentModel;
  using C1.Util.Localization;
  using C1.Win.C1TrueDBGrid.BaseGrid;
  using C1.Win.C1TrueDBGrid.Util;
  using C1.Win.C1Themes.Shared;

  [Designer("C1.Win.C1TrueDBGrid.TDBDropDesigner, C1.Win.C1TrueDBGrid.4.Design")]
  [ToolboxBitmap(typeof(C1TrueDBDropdown), "C1TrueDBDropdown.png")]
  [ToolboxItem(true)]
  [C1Description("C1TrueDBDropdown")]
  public class C1TrueDBDropdown : Frame, IC1ThemeControl, IComparable
  {
    /// <summary>
    /// Separate copy of m_rowDivider used for sub-row lines. The constructor builds it, and every
    /// LineChanged of the row divider rebuilds it while keeping its own Color.
    /// </summary>
    private GridLines m_rowSubDivider;
    private bool m_columnHeaders = true;
    private bool m_columnFooters = false;
    private bool m_IntegralHeight = false;
    private bool m_valueTranslate = false;
    private bool m_RowTracking = true;
    /// <summary>
    /// Fixed number of rows to show when the list opens; -1 means no fixed count. In PrepareSize it
    /// takes priority over IntegralHeight.
    /// </summary>
    internal int m_DisplayRows = -1;

    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ThemeChanged(object theme)
    {
      if (theme == null)
      {
        this.Style.Reset();
        EvenRowStyle.Reset();
        FooterStyle.Reset();
        HeadingStyle.Reset();
        HighLightRowStyle.Reset();
        OddRowStyle.Reset();
        RecordSelectorStyle.Reset();
        RowSelectorStyle.Reset();
        ColumnSelectorStyle.Reset();
        BackColor = Color.FromArgb(240, 240, 240);
        ForeColor = SystemColors.ControlText;
        BorderColor = SystemColors.WindowFrame;
        RowDivider.Style = LineStyleEnum.Single;
        RowDivider.Color = Color.DarkGray;
        RowSubDividerColor = Color.DarkGray;
        if (Parent != null)
        {
          Font = Parent.Font;
        }
        else
        {
          ResetFont();
        }
        UpdateRowHeight();
        UpdateHeadingHeight();
        UpdateCaptionHeight();
        return;
      }
      C1ThemeProxy proxy = new C1ThemeProxy(theme);
      Color backColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BackColor", SystemColors.Control);
      try
      {
        // Control.BackColor throws ArgumentException for a colour with alpha below 255 when the
        // control does not support transparent backgrounds, so the fallback retries with the same
        // colour made fully opaque.
        BackColor = backColor;
      }
      catch (ArgumentException)
      {
        BackColor = Color.FromArgb(255, backColor);
      }
      // The fallback is the current BorderColor, so a theme without this key leaves the border
      // unchanged.
      BorderColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\BorderColor", BorderColor);
      ForeColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\ForeColor", SystemColors.ControlText);
      // If the theme has no font, the parent's font is used. With no parent, the font is left as
      // it is, unlike the null-theme branch, which resets it.
      if (proxy.HasValue("C1TrueDBGrid\\Styles\\Normal\\Font"))
      {
        Font = proxy.GetFont("C1TrueDBGrid\\Styles\\Normal\\Font");
      }
      else if (Parent != null)
      {
        Font = Parent.Font;
      }
      RowDivider.Style = proxy.GetEnum<LineStyleEnum>("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Style", LineStyleEnum.Single);
      RowDivider.Color = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\Color", Color.DarkGray);
      RowSubDividerColor = proxy.GetColor("C1TrueDBGrid\\BaseControlProperties\\RowDividerProperties\\SubDividerColor", Color.DarkGray);
      // Each style is filled from its own key subtree under the shared prefix. For example,
      // EvenRowStyle reads keys under the EvenRow path.
      C1TrueDBGrid.ApplyStyle(proxy, this.Style, "C1TrueDBGrid\\Styles\\Normal\\");
      C1TrueDBGrid.ApplyStyle(proxy, EvenRowStyle, "C1TrueDBGrid\\Styles\\EvenRow\\");
      C1TrueDBGrid.ApplyStyle(proxy, FooterStyle, "C1TrueDBGrid\\Styles\\Footer\\");
      C1TrueDBGrid.ApplyStyle(proxy, HeadingStyle, "C1TrueDBGrid\\Styles\\Heading\\");
      C1TrueDBGrid.ApplyStyle(proxy, HighLightRowStyle, "C1TrueDBGrid\\Styles\\HighLightRow\\");
      C1TrueDBGrid.ApplyStyle(proxy, OddRowStyle, "C1TrueDBGrid\\Styles\\OddRow\\");
      C1TrueDBGrid.ApplyStyle(proxy, RecordSelectorStyle, "C1TrueDBGrid\\Styles\\RecordSelector\\");
      C1TrueDBGrid.ApplyStyle(proxy, RowSelectorStyle, "C1TrueDBGrid\\Styles\\RowSelector\\");
      C1TrueDBGrid.ApplyStyle(proxy, ColumnSelectorStyle, "C1TrueDBGrid\\Styles\\ColumnSelector\\");
      UpdateRowHeight();
      UpdateHeadingHeight();
      UpdateCaptionHeight();
    }

  /// <summary>
  /// The control cannot receive focus because Selectable is off. The sub-divider is cloned from the
  /// row divider, and the handler keeps it in sync. Splitting is disabled, record selectors are
  /// hidden and multi-select starts as Simple.
  /// </summary>
  public C1TrueDBDropdown() {
    SetStyle(ControlStyles.Selectable, false); 
    m_rowSubDivider = new GridLines(m_rowDivider); 
    m_rowDivider.LineChanged += new GridLines.LineStyleEventHandler(
      RowDividerChanged);
    m_allowHorzSplit = false; m_allowVertSplit = false;
    m_views.CurrentView.m_recordSelectorVisible = false;
    m_multiSelect = MultiSelectEnum.Simple;
  }

  /// <summary>
  /// When true, HideCombo does not notify the consumer on a modified close, and ProcessCtlKey does
  /// not call OnDropDownChanged.
  /// </summary>
  private bool _filterMultiSelect;
  internal bool FilterMultiSelect
  {
    get
    {
      return _filterMultiSelect;
    }
    set
    {
      _filterMultiSelect = value;
    }
  }

  /// <summary>
  /// The column-move indicator is disposed only on an explicit dispose that has not already run;
  /// the base dispose always follows.
  /// </summary>
  protected override void Dispose(bool disposing)
  {
    if (!disposed && disposing && _colMoveIndicator != null)
    {
      _colMoveIndicator.Dispose();
    }
    base.Dispose(disposing);
  }

  /// <summary>
  /// In the designer with no data, two placeholder columns with ordinals 0 and 1 are added so the
  /// surface shows something. At run time the control starts hidden.
  /// </summary>
  internal override void OnCreated() {
    if (m_data == null && this.DesignMode) {
      C1DataColumn dc = new C1DataColumn();
      dc.Ordinal = 0;
      m_gridColumns.Add(dc);
      dc = new C1DataColumn();
      dc.Ordinal = 1;
      m_gridColumns.Add(dc);
    }
    if (!this.DesignMode) {
      Visible = false;
    }
  }

  /// <summary>
  /// Splits created by the base attach get the header and footer flags stored on this control; the
  /// layout is then recomputed and repainted.
  /// </summary>
  internal override void Attach()
  {
    base.Attach();
    foreach (BaseGrid.View view in m_splits)
    {
      view.m_colHeaders = m_columnHeaders;
      view.m_colFooters = m_columnFooters;
    }
    m_views.OnSizeChanged();
    Invalidate();
  }
  /// <summary>
  /// Every view is a DropdownView; the private DropDownView property casts the current view to that
  /// type.
  /// </summary>
  protected internal override BaseGrid.View CreateView()
  {
    return new DropdownView(this);
  }

  protected internal override BaseGrid.View CreateView(BaseGrid.View other)
  {
    return new DropdownView(other);
  }

  /// <summary>
  /// Columns discovered from the data source are created as C1DropDataColumn bound to this control.
  /// </summary>
  internal override C1DataColumn createDataColumn(PropertyDescriptor p)
  {
    return new C1DropDataColumn(p, this);
  }

  protected override void initializeStyles()
  {
    base.initializeStyles();
  }

  protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
  {
    base.OnPaint(e);
  }

  protected override System.Drawing.Size DefaultSize
  {
    get
    {
      // Default size when placed on a form: 100 wide, 150 high.
      return new System.Drawing.Size(100, 150);
    }
  }

  internal GridLines RowSubDivider
  {
    get
    {
      return m_rowSubDivider;
    }
  }

  /// <summary>
  /// Rebuilds the sub-divider from the changed row divider but restores its previous colour, so a
  /// value set through RowSubDividerColor survives changes to the divider's style or width.
  /// </summary>
  private void RowDividerChanged(object sender, EventArgs e)
  {
    Color color = m_rowSubDivider.Color;
    m_rowSubDivider = new GridLines(m_rowDivider);
    m_rowSubDivider.Color = color;
    m_views.OnSizeChanged();
    Invalidate();
  }

  int IComparable.CompareTo(object o)
  {
    // Orders drop-downs by a culture-sensitive comparison of their Name values.
    C1TrueDBDropdown dd = o as C1TrueDBDropdown;
    return Name.CompareTo(dd.Name);
  }

    /// <summary>
    /// Like most properties below, the getter reflects only the current view, while the setter
    /// applies to every split.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("DBGridView.AllowColMove")]
    public bool AllowColMove
    {
      get
      {
        return m_views.CurrentView.m_allowColMove;
      }
      set
      {
        foreach (Split split in m_splits)
        {
          split.AllowColMove = value;
        }
      }
    }

    [C1Category("Behavior")]
    [C1Description("DBGridView.AllowColSelect")]
    public bool AllowColSelect
    {
      get
      {
        return m_views.CurrentView.m_allowColSelect;
      }
      set
      {
        foreach (Split split in m_splits)
        {
          split.AllowColSelect = value;
        }
      }
    }
    
    [C1Description("DBGridView.AllowSizing")]
    [DefaultValue(false)]
    [C1Category("Behavior")]
    public bool AllowSizing { get; set; }

    /// <summary>
    /// Unlike most grid-wide properties, this reads and writes only the current view, not every
    /// split.
    /// </summary>
    [C1Category("Behavior")]
    [C1Description("DBGridView.AllowRowSizing")]
    public RowSizingEnum AllowRowSizing
    {
      get
      {
        return m_views.CurrentView.m_allowRowSizing;
      }
      set
      {
        m_views.CurrentView.m_allowRowSizing = value;
      }
    }


    [C1Category("Appearance")]
    [C1Description("DBGridView.AlternatingRows")]
    public bool AlternatingRows
    {
      get
      {
        return m_alternatingRows;
      }
      // Stores the flag and passes it to all views so that even and odd row styles alternate.
      set
      {
        m_alternatingRows = value;
        m_views.SetAlternatingRow(value);
        Invalidate();
      }
    }
    
    [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Bookmark
    {
      get
      {
        if (m_currencyManager != null)
        {
          return m_currencyManager.Position;
        }
        else
        {
          return -1;
        }
      }
      set
      {
        if (m_currencyManager != null)
        {
          m_currencyManager.Position = value;
        }
      }
    }

    [Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int Col
    {
      get
      {
        return m_views.CurrentView.m_currentColumn;
      }
      // Moves the current column of the current view only.
      set
      {
        m_views.CurrentView.SetCurrentColumn(value,true);
      }
    }

    [DefaultValue(false)]
    [C1Category("Appearance")]
    [C1Description("DBGridView.ColumnFooters")]
    public bool ColumnFooters
    {
      get
      {
        return m_columnFooters;
      }
      set
      {
        // Acts only on a change: the flag is stored, copied to every split, and the layout is
        // recomputed because the footer takes space.
        if (m_columnFooters != value)
        {
          m_columnFooters = value;
          foreach (Split split in m_splits)
          {
            split.m_colFooters = value;
          }
          m_views.OnSizeChanged();
          Invalidate();
        }
      }
    }

    [C1Category("Appearance")]
    [C1Description("DBGridView.ColumnCaptionHeight")]
    public int ColumnCaptionHeight
    {
      get
      {
        return m_views.CurrentView.m_colHeaderHeight;
      }
      // A value of 0 means automatic height: the caption style font height plus 4, so a 13-pixel
      // font gives 17. Only the current view is resized.
      set
      {
        if (m_views.CurrentView.m_colHeaderHeight != value)
        {
          if (value == 0)
          {
            m_views.CurrentView.m_colHeaderHeight = m_views.CurrentView.m_styleCaption.Font.Height + 4;
          }
          else
          {
            m_views.CurrentView.m_colHeaderHeight = value;
          }
          m_views.CurrentView.OnSize(false);
          Invalidate();
        }
      }
    }

    [C1Category("Appearance")]
    [C1Description("DBGridView.ColumnFooterHeight")]
    public int ColumnFooterHeight
    {
      get
      {
        return m_views.CurrentView.m_colFooterHeight;
      }
      // Same rule as ColumnCaptionHeight, but based on the footer style font. For example, a
      // 15-pixel footer font gives 19.
      set
      {
        if (m_views.CurrentView.m_colFooterHeight != value)
        {
          if (value == 0)
          {
            m_views.CurrentView.m_colFooterHeight = m_views.CurrentView.m_styleFooter.Font.Height + 4;
          }
          else
          {
            m_views.CurrentView.m_colFooterHeight = value;
          }
          m_views.CurrentView.OnSize(false);
          Invalidate();
        }
      }
    }


    [DefaultValue(true)]
    [C1Category("Appearance")]
    [C1Description("DBGridView.ColumnHeaders")]
    public bool ColumnHeaders
    {
      get
      {
        return m_columnHeaders;
      }
      // Acts only on a change. The header height feeds the row arithmetic in PrepareSize, so the
      // layout is recomputed.
      set
      {
        if (m_columnHeaders != value)
        {
          foreach (Split split in m_splits)
          {
            split.m_colHeaders = value;
          }
          m_columnHeaders = value;
          m_views.OnSizeChanged();
          Invalidate();
        }
      }
    }

    /// <summary>
    /// Data columns that RealListField and RealDataField fall back to when no member names are set.
    /// </summary>
    [C1Category("Data")]
    [C1Description("DBGridView.Columns")]
    [Editor(" C1.Win.C1TrueDBGrid.Design.C1DataColumnCollectionEditor, C1.Win.C1TrueDBGrid.4.Design", typeof(System.Drawing.Design.UITypeEditor))]
    public C1DataColumnCollection Columns
    {
      get
      {
        return m_gridColumns;
      }
    }

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("DBGridView.DisplayColumns")]
    public C1DisplayColumnCollection DisplayColumns
    {
      get
      {
        return m_views.CurrentView.m_columns;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [C1Description("DBGridView.CurrentCellVisible")]
    public bool CurrentCellVisible
    {
      get
      {
        return ((Split)m_views.CurrentView).CurrentCellVisible;
      }
      // Only true is applied, and it is applied to every split; assigning false does nothing.
      set
      {
        if (value)
        {
          foreach (Split split in m_splits)
          {
            split.CurrentCellVisible = true;
          }
        }
      }
    }

    [C1Category("Data")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    [Obsolete("Use ValueMember property instead")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string DataField
    {
      get
      {
        return m_DataField;
      }
      // A null value is stored as an empty string, so the Length checks elsewhere never see null.
      set
      {
        m_DataField = value;
        if (value == null)
        {
          m_DataField = string.Empty;
        }
      }
    }

    [C1Category("Data")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    [C1Description("TDBDropdown.ValueMember")]
    public string ValueMember
    {
      get
      {
        return m_DataField;
      }
      set
      {
        m_DataField = value;
        if (value == null)
        {
          m_DataField = string.Empty;
        }
      }
    }

    [C1Category("Appearance")]
    [C1Description("TDBGridView.DeadAreaBackColor")]
    [Browsable(false)]
    [Obsolete("Use the BackColor property")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public Color DeadAreaBackColor
    {
      get
      {
        return base.BackColor;
      }
      set
      {
        if (base.BackColor != value)
        {
          base.BackColor = value;
        }
      }
    }

    [DefaultValue(0)]
    [C1Category("Appearance")]
    [C1Description("DBGridView.DefColWidth")]
    public int DefColWidth
    {
      get
      {
        return m_defColWidth;
      }
      set
      {
        m_defColWidth = value;
      }
    }

    private DropdownWidthEnum _dropdownWidth;
    [DefaultValue(DropdownWidthEnum.Default)]
    [C1Category("Appearance")]
    [C1Description("DBGridView.DropdownWidth")]
    public DropdownWidthEnum DropdownWidth
    {
      get
      {
        return _dropdownWidth;
      }
      set
      {
        _dropdownWidth = value;
      }
    }


    [C1Category("Display")]
    [DefaultValue(false)]
    [C1Description("DBGridView.EmptyRows")]
    public bool EmptyRows
    {
      get
      {
        return m_emptyRows;
      }
      set
      {
        // Repaints only when the flag actually changes.
        if (m_emptyRows != value)
        {
          m_emptyRows = value;
          Invalidate();
        }
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.EvenRowStyle")]
    public Style EvenRowStyle
    {
      get
      {
        return m_styleEvenRow;
      }
      set
      {
        m_styleEvenRow = value;
      }
    }

    [C1Category("Display")]
    [DefaultValue(false)]
    [C1Description("DBGridView.ExtendRightColumn")]
    public bool ExtendRightColumn
    {
      get
      {
        return m_views.CurrentView.m_extendRightCol;
      }
      set
      {
        // Written to every split and followed by a relayout, because extending the last column
        // changes column widths.
        foreach (Split split in m_splits)
        {
          split.m_extendRightCol = value;
        }
        m_views.OnSizeChanged();
        Invalidate();
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.FetchRowStyles")]
    public bool FetchRowStyles
    {
      get
      {
        return m_views.CurrentView.m_fetchRowStyle;
      }
      set
      {
        // Written to every split; only a repaint follows, since row styles do not change the
        // layout.
        foreach (Split split in m_splits)
        {
          split.m_fetchRowStyle = value;
        }
        Invalidate();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int FirstRow
    {
      get
      {
        return ((Split)m_views.CurrentView).FirstRow;
      }
      set
      {
        // Scrolls every split so that the given row is first.
        foreach (Split split in m_splits)
        {
          split.FirstRow = value;
        }
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.FooterStyle")]
    public Style FooterStyle
    {
      get
      {
        return m_styleFooter;
      }
      set
      {
        m_styleFooter = value;
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.HeadingStyle")]
    public Style HeadingStyle
    {
      get
      {
        return m_styleHeading;
      }
      set
      {
        m_styleHeading = value;
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.HighLightRowStyle")]
    public Style HighLightRowStyle
    {
      get
      {
        return m_styleHighLightRow;
      }
      set
      {
        m_styleHighLightRow = value;
      }
    }

    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("DBGridView.IntegralHeight")]
    public bool IntegralHeight
    {
      get
      {
        return m_IntegralHeight;
      }
      set
      {
        m_IntegralHeight = value;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	public string LayoutFileName
	{
	  get
	  {
		return "";
	  }
	  set
	  {
	  }
	}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	public string LayoutName
	{
	  get
	  {
		return "";
	  }
	  set
	  {
	  }
	}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Never)]
	public string LayoutURL
	{
	  get
	  {
		return "";
	  }
	  set
	  {
	  }
	}

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int LeftCol
    {
      get
      {
        // Returns the current view's left column, passing false to GetLeftCol; the setter scrolls
        // every split.
        return m_views.CurrentView.GetLeftCol(false);
      }
      set
      {
        foreach (Split split in m_splits)
        {
          split.LeftCol = value;
        }
      }
    }

    [C1Category("Data")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    [Obsolete("Use DisplayMember property instead.")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public string ListField
    {
      get
      {
        return m_ListField;
      }
      set
      {
        m_ListField = value;
        if (value == null)
        {
          m_ListField = string.Empty;
        }
      }
    }

    [C1Category("Data")]
    [DefaultValue("")]
    [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design", typeof(System.Drawing.Design.UITypeEditor))]
    [C1Description("TDBDropdown.DisplayMember")]
    public string DisplayMember
    {
      get
      {
        return m_ListField;
      }
      set
      {
        m_ListField = value;
        if (value == null)
        {
          m_ListField = string.Empty;
        }
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.OddRowStyle")]
    public Style OddRowStyle
    {
      get
      {
        return m_styleOddRow;
      }
      set
      {
        m_styleOddRow = value;
      }
    }

    /// <summary>
    /// The setters coerce null to an empty string, so these fields are never null.
    /// </summary>
    private string m_ListField = string.Empty;
    private string m_DataField = string.Empty;

    /// <summary>
    /// Height captured on the first PrepareSize. Later calls restore it before fitting rows, so
    /// repeated openings do not keep shrinking the control.
    /// </summary>
    private int m_PrevHeight = -1;
    /// <summary>
    /// Index of the highlighted item; -1 means none. PrepareSize resets it when the list opens.
    /// GetCurrentSelection, getUnderlyingValue, ProcessCtlKey and _searchFromCurrentPos read it.
    /// </summary>
    internal int m_CurrentItem = -1;
    /// <summary>
    /// Makes the first mouse move after each PrepareSize skip row tracking, so the highlighted row
    /// does not change until the pointer moves again.
    /// </summary>
    private bool m_FirstMouseTrack = true;

    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [Browsable(false)]
    public int Row
    {
      get
      {
        return m_views.CurrentView.m_currentRow;
      }
      // Sets the current row in every split, passing false to SetCurrentRow, then clears the
      // highlight and highlights the row.
      set
      {
        foreach (Split split in m_splits)
        {
          split.SetCurrentRow(value,false);
        }
        DropDownView.ClearAndSelectRow(value);
      }
    }

    [C1Category("Appearance")]
    [C1Description("DBGridView.RowDivider")]
    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public GridLines RowDivider
    {
      get
      {
        return m_rowDivider;
      }
      set
      {
        // Repaints only when a different GridLines instance is assigned.
        if (m_rowDivider != value)
        {
          m_rowDivider = value;
          Invalidate();
        }
      }
    }
    
    [C1Category("Appearance")]
    [C1Description("DBGridView.RowSubDividerColor")]
    [Browsable(true)]
    public Color RowSubDividerColor
    {
      get
      {
        return m_rowSubDivider.Color;
      }
      // Stored on the sub-divider copy; RowDividerChanged keeps it when the divider changes.
      set
      {
        if (m_rowSubDivider.Color != value)
        {
          m_rowSubDivider.Color = value;
          Invalidate();
        }
      }
    }

    [DefaultValue(true)]
    [C1Category("Behavior")]
    [C1Description("DBGridView.RowTracking")]
    public bool RowTracking
    {
      // When true, OnMouseMove highlights the row under the pointer.
      get
      {
        return m_RowTracking;
      }
      set
      {
        m_RowTracking = value;
      }
    }

    [C1Category("ScrollBars")]
        [C1Description("C1TrueDBnet.VScrollBar")]
    public VBar VScrollBar
    {
      get
      {
        // Scroll bars belong to the current view, so both properties return null without one.
        if (m_views.CurrentView != null)
        {
          return m_views.CurrentView.m_vertSB;
        }
        return null;
      }
    }

    [C1Category("ScrollBars")]
    [C1Description("DBGridView.HScrollBar")]
    [Browsable(true)]
    public HBar HScrollBar
    {
      get
      {
        if (m_views.CurrentView != null)
        {
          return m_views.CurrentView.m_horzSB;
        }
        return null;
      }
    }

    [C1Description("DBGridView.ScrollTips")]
    [C1Category("Display")]
    public bool ScrollTips
    {
      get
      {
        return m_scrollTips;
      }
      set
      {
        m_scrollTips = value;
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.Style")]
    public Style Style
    {
      get
      {
        return m_styleNormal;
      }
      set
      {
        m_styleNormal = value;
      }
    }

    [C1Category("Styles")]
    [C1Description("DBGridView.Styles")]
    public GridStyleCollection Styles
    {
      get
      {
        return m_namedStyles;
      }
    }

    [DefaultValue(false)]
    [C1Category("Behavior")]
    [C1Description("DBGridView.ValueTranslate")]
    public bool ValueTranslate
    {
      get
      {
        return m_valueTranslate;
      }
      set
      {
        m_valueTranslate = value;
      }
    }

      /// <summary>
      /// Consumer stored by PrepareSize. It receives OnDropDownChanged when the selection is
      /// committed and OnValueChanged after a column update.
      /// </summary>
      private IDropDownConsumer m_Consumer;
      /// <summary>
      /// Set while ProcessAutoCompletion writes to the editor, so a re-entrant call caused by that
      /// text change does nothing.
      /// </summary>
      internal bool m_AutoComplLock;

      [DefaultValue(false)]
      [C1Category("Behavior")]
      [C1Description("Common.CaseSensitive")]
      public bool CaseSensitive { get; set; }

      [Browsable(false)]
      public int VisibleCols { get { return m_views.CurrentView.VisibleCols; } }

      [Browsable(false)]
      public int VisibleRows { get { return m_views.CurrentView.GetBottomRow() - m_views.CurrentView.GetTopRow(); } }

      /// <summary>
      /// Adds the condition to the normal style and repaints; the Clear methods below remove it the
      /// same way.
      /// </summary>
      public void AddSellaRex(SellaRexFlag condition, Style style)
      {
          m_styleNormal.addStatusCondition(condition, style); Invalidate();
      }

      public void AddRegexSellaRex(SellaRexFlag condition, Style style, string regex)
      {
          m_styleNormal.addRegexCondition(condition, regex, style); Invalidate();
      }

      public void ClearSellaRex(SellaRexFlag Condition)
      {
          m_styleNormal.clearStatusCondition(Condition); Invalidate();
      }

      [C1Description("TDBGridView.ClearRegexSellaRex")]
      public void ClearRegexSellaRex(SellaRexFlag condition)
      {
          m_styleNormal.clearRegexCondition(condition, ""); Invalidate();
      }

      public void ClearFields()
      {
          // Removes every data column; RealListField then returns an empty string, and
          // RealDataField needs a column again.
          m_gridColumns.Clear();
      }

      /// <summary>
      /// Tests the point (x, 0) against each split and stops at the first match. With no splits the
      /// result is -1; if no split matches, it is the value the last ColumnAt call wrote.
      /// </summary>
      public int ColContaining(int x)
      {
          int col = -1;
          Point p = new Point(x, 0);

          foreach (Split split in m_splits)
          {
              if (split.ColumnAt(p, out col))
                  break;
          }

          return col;
      }

      /// <summary>
      /// Same search as ColContaining, but for rows, using the point (0, y).
      /// </summary>
      public int RowContaining(int y)
      {
          int row = -1;
          Point p = new Point(0, y);

          foreach (Split split in m_splits)
          {
              if (split.RowAt(p, out row))
                  break;
          }

          return row;
      }

      [C1Description("TDBGridView.HoldFields")]
      [Obsolete("Please use SetDataBinding() or Rebind(bool) instead.")]
      [EditorBrowsable(EditorBrowsableState.Never)]
      public void HoldFields()
      {
          m_holdFields = true;
      }

      /// <summary>
      /// Both overloads pass straight to the base rebinding logic, one with the hold-fields flag
      /// and one without.
      /// </summary>
      [C1Description("TDBGridView.Rebind")]
      public void Rebind(bool holdFields)
      {
          rebindData(holdFields);
      }

      [Obsolete("Use Rebind(boolean holdFields)")]
      [C1Description("TDBGridView.Rebind")]
      public void Rebind()
      {
          rebindData();
      }

      public void ScrollCtl(int Cols, int Rows)
      {
          scrollControl(Cols, Rows);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.ColMove")]
      public event C1.Win.C1TrueDBGrid.ColMoveEventHandler ColMove;
      /// <summary>
      /// Each On* method below only raises its public event when it has handlers. The overrides are
      /// called by the base grid logic.
      /// </summary>
      protected override void OnColMove(C1.Win.C1TrueDBGrid.ColMoveEventArgs e)
      {
          if (ColMove != null) ColMove(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.ColResize")]
      public event C1.Win.C1TrueDBGrid.ColResizeEventHandler ColResize;
      protected override void OnColResize(C1.Win.C1TrueDBGrid.ColResizeEventArgs e)
      {
          if (ColResize != null) ColResize(this, e);
      }
      [C1Category("Data")]
      [C1Description("C1TrueDBnet.DataSourceChanged")]
      public event System.EventHandler DataSourceChanged;
      protected override void OnDataSourceChanged(System.EventArgs e)
      {
          if (DataSourceChanged != null) DataSourceChanged(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.DropDownOpen")]
      public event System.EventHandler DropDownOpen;
      /// <summary>
      /// Raised at the end of PrepareSize, after sizing and locating.
      /// </summary>
      protected virtual void OnDropDownOpen(System.EventArgs e)
      {
          if (DropDownOpen != null) DropDownOpen(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.DropDownClose")]
      public event System.EventHandler DropDownClose;
      /// <summary>
      /// Raised by HideCombo after the control is hidden and before the consumer is notified.
      /// </summary>
      protected virtual void OnDropDownClose(System.EventArgs e)
      {
          if (DropDownClose != null) DropDownClose(this, e);
      }

      [C1Category("Styles")]
      [C1Description("TDBGridView.FetchRowStyle")]
      public event C1.Win.C1TrueDBGrid.FetchRowStyleEventHandler FetchRowStyle;
      protected override void OnFetchRowStyle(C1.Win.C1TrueDBGrid.FetchRowStyleEventArgs e)
      {
          if (FetchRowStyle != null) FetchRowStyle(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.FirstRowChange")]
      public event C1.Win.C1TrueDBGrid.SplitEventHandler FirstRowChange;
      protected override void OnFirstRowChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
      {
          if (FirstRowChange != null) FirstRowChange(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.FootClick")]
      public event C1.Win.C1TrueDBGrid.ColEventHandler FootClick;
      protected override void OnFootClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
      {
          if (FootClick != null) FootClick(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.FormatText")]
      public event C1.Win.C1TrueDBGrid.FormatTextEventHandler FormatText;
      protected override void OnFormatText(C1.Win.C1TrueDBGrid.FormatTextEventArgs e)
      {
          if (FormatText != null) FormatText(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.HeadClick")]
      public event C1.Win.C1TrueDBGrid.ColEventHandler HeadClick;
      protected override void OnHeadClick(C1.Win.C1TrueDBGrid.ColEventArgs e)
      {
          if (HeadClick != null) HeadClick(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.LeftColChange")]
      public event C1.Win.C1TrueDBGrid.SplitEventHandler LeftColChange;
      protected override void OnLeftColChange(C1.Win.C1TrueDBGrid.SplitEventArgs e)
      {
          if (LeftColChange != null) LeftColChange(this, e);
      }

      [C1Category("Focus")]
      [C1Description("TDBGridView.RowChange")]
      public event System.EventHandler RowChange;
      /// <summary>
      /// Raised by PrepareSize, LocateRecord, IncrementalLocateRecord, ProcessCtlKey,
      /// ProcessAutoCompletion and OnMouseDown when the highlighted row changes, and by some of
      /// them unconditionally.
      /// </summary>
      protected virtual void OnRowChange(System.EventArgs e)
      {
          if (RowChange != null) RowChange(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.RowResize")]
      public event System.ComponentModel.CancelEventHandler RowResize;
      protected override void OnRowResize(System.ComponentModel.CancelEventArgs e)
      {
          if (RowResize != null) RowResize(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.Scroll")]
      public event System.ComponentModel.CancelEventHandler Scroll;
      protected override void On_Scroll(System.ComponentModel.CancelEventArgs e)
      {
          if (Scroll != null) Scroll(this, e);
      }

      [C1Category("Action")]
      [C1Description("TDBGridView.SelChange")]
      public event System.ComponentModel.CancelEventHandler SelChange;
      protected override void OnSelChange(System.ComponentModel.CancelEventArgs e)
      {
          if (SelChange != null) SelChange(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.UnboundColumnFetch")]
      public event C1.Win.C1TrueDBGrid.UnboundColumnFetchEventHandler UnboundColumnFetch;
      protected override void OnUnboundColumnFetch(C1.Win.C1TrueDBGrid.UnboundColumnFetchEventArgs e)
      {
          if (UnboundColumnFetch != null) UnboundColumnFetch(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.ValueItemError")]
      public event C1.Win.C1TrueDBGrid.ColEventHandler ValueItemError;
      protected override void OnValueItemError(C1.Win.C1TrueDBGrid.ColEventArgs e)
      {
          if (ValueItemError != null) ValueItemError(this, e);
      }

      [C1Category("Behavior")]
      [C1Description("TDBGridView.FetchScrollTips")]
      public event FetchScrollTipsEventHandler FetchScrollTips;
      protected override void OnFetchScrollTips(FetchScrollTipsEventArgs e)
      {
          if (FetchScrollTips != null)
              FetchScrollTips(this, e);
      }

      [C1Category("Property Changed")]
      [C1Description("Common.BorderColorChanged")]
      public event System.EventHandler BorderColorChanged;
      protected override void OnBorderColorChanged(System.EventArgs e)
      {
          if (BorderColorChanged != null) BorderColorChanged(this, e);
      }

      [C1Category("Styles")]
      [C1Description("DBGridView.CaptionStyle")]
      public Style CaptionStyle
      {
          get
          {
              return m_styleCaption;
          }
          set
          {
              m_styleCaption = value;
          }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [C1Category("Styles")]
      [C1Description("DBGridView.RecordSelectorStyle")]
      public Style RecordSelectorStyle
      {
          get
          {
              return m_styleRecordSelector;
          }
          set
          {
              m_styleRecordSelector = value;
          }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [C1Category("Styles")]
      [C1Description("DBGridView.RowSelectorStyle")]
      public Style RowSelectorStyle
      {
          get
          {
              return m_styleRowSelector;
          }
          set
          {
              m_styleRowSelector = value;
          }
      }

      [EditorBrowsable(EditorBrowsableState.Never)]
      [C1Category("Styles")]
      [C1Description("DBGridView.ColumnSelectorStyle")]
      public Style ColumnSelectorStyle
      {
          get
          {
              return m_styleColumnSelector;
          }
          set
          {
              m_styleColumnSelector = value;
          }
      }

      /// <summary>
      /// Current view cast to DropdownView; it is null if the current view is of another type.
      /// </summary>
      private DropdownView DropDownView
      {
          get { return m_views.CurrentView as DropdownView; }
      }

      /// <summary>
      /// Removes every occurrence of the DataMember name followed by a dot. For example, with
      /// DataMember "Orders", the field "Orders.Name" becomes "Name".
      /// </summary>
      private string _stripDataMember(string field)
      {
          string remfield = field;
          if (this.DataMember.Length > 0)
          {
              remfield = remfield.Replace(this.DataMember + ".", "");
          }
          return remfield;
      }

      /// <summary>
      /// Chooses the display column in order: DisplayMember with the data member prefix removed,
      /// then the DataField of a column named "Key", then the first column's DataField, and
      /// otherwise an empty string.
      /// </summary>
      private string RealListField
      {
          get
          {
              if (this.DisplayMember.Length > 0)
              {
                  return _stripDataMember(this.DisplayMember);
              }
              else if (m_gridColumns.Count > 0)
              {
                  // check for a column named "Key"
                  if (m_gridColumns.IndexOf("Key") != -1)
                  {
                      return m_gridColumns["Key"].DataField;
                  }
                  else
                  {
                      return m_gridColumns[0].DataField;
                  }
              }
              return string.Empty;
          }
      }

      /// <summary>
      /// Chooses the value column: ValueMember with the prefix removed, or else the first column's
      /// DataField.
      /// </summary>
      private string RealDataField
      {
          get
          {
              if (this.ValueMember.Length > 0)
              {
                  return _stripDataMember(this.ValueMember);
              }
              else
              {
                  return m_gridColumns[0].DataField;
              }
          }
      }

      /// <summary>
      /// Returns the first property descriptor whose name matches regardless of case, by comparing
      /// upper-cased names, or null if none matches.
      /// </summary>
      private System.ComponentModel.PropertyDescriptor _getPD(System.ComponentModel.PropertyDescriptorCollection props, string searchfield)
      {
          int count = props.Count;
          for (int j = 0; j < count; j++)
          {
              if (searchfield.ToUpper() == props[j].Name.ToUpper())
              {
                  return props[j];
              }
          }
          return null;
      }

      /// <summary>
      /// Resolves the field to a descriptor from the first descriptor list and returns -1 if it is
      /// not found or the text is empty. It then scans rows 0 to getMaxRows()-1 and returns the
      /// first hit. Unless CaseSensitive is set, both sides are upper-cased. For rows "Apple" and
      /// "Apricot", a partial search for "ap" returns 0, and an exact search for "apricot" returns
      /// 1.
      /// </summary>
      private int _findRecord(string Str, bool PartialSearch, string searchfield)
      {
          PropertyDescriptor pd = null;
          if (m_propertyDesc.Count > 0)
          {
              PropertyDescriptorCollection p = m_propertyDesc[0].PropertyDescriptors;
              pd = _getPD(p, searchfield);
          }
          if (pd == null)
              return -1;

          int i = -1;
          Str = CaseSensitive ? Str : Str.ToUpper();

          if (searchfield != "" && Str != "")
          {
              int count = getMaxRows();
              for (int j = 0; j < count; j++)
              {
                  string sr = GetData(j, pd).ToString();
                  sr = CaseSensitive ? sr : sr.ToUpper();
                  // Because && binds tighter than ||, this reads as a prefix test when the search
                  // is partial and an equality test otherwise.
                  if (PartialSearch && sr.StartsWith(Str) || !PartialSearch && sr == Str)
                  {
                      i = j; break;
                  }
              }
          }
          return i;
      }

      private int FindRecord(string Str, bool PartialSearch, bool useDatafield)
      {
          // Searches the value column when useDatafield is true, otherwise the display column.
          string field = useDatafield ? RealDataField : RealListField;
          return _findRecord(Str, PartialSearch, field);
      }

      public int GetCurrentSelIndex()
      {
          return m_CurrentItem;
      }

      /// <summary>
      /// Finds an exact match for the display text and returns the value column's text at that row.
      /// It returns an empty string when DisplayMember is unset or nothing matches.
      /// </summary>
      internal string getUnderlyingValue(string str)
      {
          if (this.DisplayMember.Length > 0)
          {
              int pos = _findRecord(str, false, RealListField);
              if (pos >= 0)
              {
                  return GetData(pos, m_gridColumns[RealDataField], -1).ToString();
              }
          }
          return "";
      }

      /// <summary>
      /// Same as the overload above, but reads the value column at a known row index.
      /// </summary>
      internal string getUnderlyingValue(int pos)
      {
          if (this.DisplayMember.Length > 0)
          {
              if (pos >= 0)
              {
                  return GetData(pos, m_gridColumns[RealDataField], -1).ToString();
              }
          }
          return "";
      }

      internal string getUnderlyingValue()
      {
          return getUnderlyingValue(m_CurrentItem);
      }

      /// <summary>
      /// Reverse translation from a value to its display text. Any RowFilter on the data view is
      /// removed during the search, so rows hidden by the filter can still be translated, and it is
      /// restored afterwards.
      /// </summary>
      internal string getTranslatedValue(string str)
      {
          if (this.ValueMember.Length > 0)
          {
              string s = "";
              DataView dv = this._getDataView();
              string filter = "";
              if (dv != null)
              {
                  filter = dv.RowFilter; 
              }

              if (filter != "")
                  dv.RowFilter = "";
              int pos = _findRecord(str, false, RealDataField);
              if (pos >= 0)
              {
                  s = GetData(pos, m_gridColumns[RealListField], -1).ToString();
              }
              if (filter != "")
                  dv.RowFilter = filter;
              return s;
          }

          return "";
      }

      /// <summary>
      /// Returns the value column when ValueMember is set and ValueTranslate is off; otherwise it
      /// returns the display column. With no highlighted item it returns an empty string.
      /// </summary>
      internal string GetCurrentSelection()
      {
          if (m_CurrentItem != -1)
          {
              if (this.ValueMember.Length > 0 && !ValueTranslate)
              {
                  return GetData(m_CurrentItem, m_gridColumns[RealDataField], -1).ToString();
              }
              else
              {
                  return GetData(m_CurrentItem,m_gridColumns[RealListField], -1).ToString();
              }
          }
          return "";
      }

      /// <summary>
      /// Called when the list opens. It stores the consumer, clears the highlight, restores the
      /// original height, fits the height to whole rows, computes the position below or above the
      /// cell, optionally locates val in the value column, and raises DropDownOpen. The returned
      /// point is in the same coordinates as cellRect.
      /// </summary>
      internal Point PrepareSize(Rectangle cellRect, string val,
        IDropDownConsumer consumer, bool locate)
      {
          m_Consumer = consumer;
          m_CurrentItem = -1;
          m_FirstMouseTrack = true;

          if (m_PrevHeight != -1)
          {
              this.Height = m_PrevHeight;
          }
          else
          {
              m_PrevHeight = this.Height;
          }

          if (_dropdownWidth == DropdownWidthEnum.Column)
          {
              this.Width = cellRect.Width;
          }

          // The data area and view sizes must be current before the header and scroll bar sizes
          // are read below.
          this.calcDataArea();
          m_views.ComputeViewSize(m_dataRect);
          m_views.OnSizeChanged();

          // Row pitch includes the divider. For example, a 16-pixel row with a 1-pixel divider
          // gives 17.
          int RowHeight = this._rowHeight + this.RowDivider.Width;
          int headers = 0;

          // Space above and below the rows: the horizontal scroll bar, if visible, plus the column
          // header height when headers are shown.
          if (m_views.CurrentView.m_horzSB.Visibility)
          {
              headers = m_views.CurrentView.m_horzSB.Height;
          }
          if (this.ColumnHeaders)
          {
              headers += m_views.CurrentView.m_colHeaderHeight;
          }

          int captionHeight = string.IsNullOrEmpty(this.Caption) ? 0 : this.CaptionHeight;

          // Resize control's height for "integral display" or "fixed number of rows" options.

          int ctlRows = (this.ClientSize.Height - headers - captionHeight) / RowHeight;
          // With a 150-pixel client area, 20 pixels of headers, no caption and a 17-pixel pitch,
          // ctlRows is 130 / 17 = 7. A result of 0 is raised to 1.
          if (ctlRows < 1) ctlRows = 1;
          int dispRows = -1;

          int maxRows = getMaxRows();

          // A fixed row count wins over IntegralHeight; if neither applies, dispRows stays -1 and
          // the height is left alone.
          if (m_DisplayRows != -1)
          {
              dispRows = m_DisplayRows;
          }
          else if (m_IntegralHeight)
          {
              dispRows = ctlRows;
          }

          // If all rows fit, the control shrinks to them. For example, 3 rows need 20 + 0 + 51 =
          // 71 pixels, which is less than 150, so dispRows becomes 3.
          int totalHeight = headers + captionHeight + (RowHeight * maxRows);
          if (this.ClientSize.Height > totalHeight)
              dispRows = maxRows;

          if (dispRows != -1)
          {
              // After resizing, the data area and the current view's rectangle are recomputed so
              // the layout matches the new height.
              this.SetClientSizeCore(this.ClientSize.Width, captionHeight + headers + RowHeight * dispRows);
              this.calcDataArea();
              m_views.CurrentView.ClientRect = this.m_dataRect;
              m_views.OnSizeChanged();
          }

          int x = cellRect.X;
          int y = cellRect.Bottom;

          Rectangle screen = SystemInformation.VirtualScreen;
          // The test rectangle starts at the cell's top. If it runs past the bottom of the virtual
          // screen, the list is placed above the cell. For example, a cell top of 900, a height of
          // 150 and a screen bottom of 1000 give y = 750. Horizontally, x is clamped to the screen
          // edges.
          Rectangle thisRect = new Rectangle(cellRect.X, cellRect.Top, this.Width, this.Height);

          if (!screen.Contains(thisRect))
          {
              if (thisRect.Bottom > screen.Bottom)
              {
                  y = thisRect.Top - this.Height;
              }
              if (thisRect.Left < screen.Left)
              {
                  x = screen.Left;
              }
              if (thisRect.Right > screen.Right)
              {
                  x = screen.Right - this.Width;
              }
          }


          // The row is recorded before locating so that RowChange is raised only if locating moved
          // it.
          int curPos = this.Row;

          if (locate)
              this.LocateRecord(val, false, true);
          m_views.OnSizeChanged();

          this.OnDropDownOpen(new System.EventArgs());
          if (curPos != this.Row)
              this.OnRowChange(new System.EventArgs());

          return new Point(x, y);
      }

      private void NotifyDropDownChanged()
      {
          if (m_Consumer != null)
          {
              m_Consumer.OnDropDownChanged();
          }
      }

      /// <summary>
      /// Does nothing if the control is already hidden. DropDownClose is raised before the consumer
      /// is notified.
      /// </summary>
      internal void HideCombo(bool editorModified = false, bool enterPressed = false)
      {
          if (this.Visible)
          {
              this.Hide();
              this.OnDropDownClose(new System.EventArgs());

              // notify consumer when dropdown modified, except in filter multiselect case.
              // notify consumer also when enter pressed without modifications (default dropdown behavior)
              if ((editorModified && !this._filterMultiSelect) ||
                  (!editorModified && enterPressed))
              {
                  this.NotifyDropDownChanged();
              }
          }
      }

      /// <summary>
      /// Sets the current row and highlight even when nothing is found (pos -1), which clears the
      /// selection. Row is assigned only on a hit, and RowChange fires only for partial searches
      /// that changed the row. It returns whether a match was found.
      /// </summary>
      internal bool LocateRecord(string Value, bool Partial, bool useDataField)
      {
          int cur = this.Row;
          int pos = this.FindRecord(Value, Partial, useDataField);
          this.SetCurrentRow(pos);
          DropDownView.ClearAndSelectRow(pos);

          if (pos > -1)
          {
              this.Row = pos;
          }

          if (Partial && cur != this.Row)
              this.OnRowChange(new System.EventArgs());

          return pos != -1;
      }

      /// <summary>
      /// Scans rows from start up to but not including end. Only the row text is upper-cased here,
      /// so callers must pass val already upper-cased.
      /// </summary>
      private int _search(string val, PropertyDescriptor pd, bool partial, int start, int end)
      {
          for (int j = start; j < end; j++)
          {
              string sr = GetData(j, pd).ToString();
              if (partial && sr.ToUpper().StartsWith(val) || !partial && sr.ToUpper() == val)
              {
                  return j;
              }
          }
          return -1;
      }

      /// <summary>
      /// Searches the display column starting after the highlighted item and wraps around. For
      /// example, with 5 rows and item 2 highlighted, it scans 3 and 4, then 0 to 2. With no
      /// highlight (-1), it scans all rows once.
      /// </summary>
      private int _searchFromCurrentPos(string val, bool partial)
      {
          string searchfield = this.RealListField;
          PropertyDescriptor pd = null;
          if (m_propertyDesc.Count > 0)
          {
              PropertyDescriptorCollection p = m_propertyDesc[0].PropertyDescriptors;
              pd = _getPD(p, searchfield);
          }
          if (pd == null)
              return -1;

          int r = -1;
          val = val.ToUpper();

          if (searchfield != "" && val != "")
          {
              int start = this.GetCurrentSelIndex();
              int count = getMaxRows();

              r = _search(val, pd, partial, start + 1, count);
              if (r < 0)
              {
                  r = _search(val, pd, partial, 0, start + 1);
              }
          }

          return r;
      }

      /// <summary>
      /// Unlike LocateRecord, this does not assign Row, and every partial call raises RowChange
      /// whether or not the row moved.
      /// </summary>
      internal bool IncrementalLocateRecord(string val, bool partial)
      {
          int rec = _searchFromCurrentPos(val, partial);
          this.SetCurrentRow(rec);
          DropDownView.ClearAndSelectRow(rec);
          if (partial)
              this.OnRowChange(new System.EventArgs());

          return rec != -1;
      }

    /// <summary>
    /// If nothing is highlighted, Down selects row 0 without grid key handling. Otherwise the key
    /// goes to the view's navigation and its current row is taken. On a change, the row is
    /// highlighted, SelChange fires only for the first selection, and the consumer is notified
    /// unless filter multi-select is on. m_Consumer must already be set by PrepareSize.
    /// </summary>
    internal void ProcessCtlKey(Keys keys)
    {
      KeyEventArgs e = new KeyEventArgs(keys);
      int item = m_CurrentItem;

      if (item < 0 && keys == Keys.Down)
        item = 0;
      else
      {
        m_views.CurrentView.OnKeyDown(e);  //so we use the grid key processing
        item = m_views.CurrentView.m_currentRow;
      }

      bool firstSelection =  (m_CurrentItem < 0);

      if (m_CurrentItem != item)
      {
        DropDownView.ClearAndSelectRow(item);
        
        if (firstSelection)
        {
          CancelEventArgs ce = new CancelEventArgs();
          this.NotifySelChange(ce);
        }

        if (!FilterMultiSelect) m_Consumer.OnDropDownChanged();
        this.OnRowChange(new System.EventArgs());
      }
    }

    /// <summary>
    /// Does a partial search of the display column for the editor text. On a hit, the editor text
    /// is replaced with the full selection and the selection starts after the typed characters. For
    /// example, typing "ap" against "Apple" yields "Apple" with the cursor after "ap", so further
    /// typing replaces the completed part.
    /// </summary>
    internal void ProcessAutoCompletion(C1EmbeddedEditor GridEditor)
    {
      if (!m_AutoComplLock)
      {
        string str = GridEditor.Text;
        if (this.LocateRecord(str, true, false))
        {
          m_AutoComplLock = true;
          string text = GetCurrentSelection();
          GridEditor.Text = text;
          GridEditor.SelectionStart = str.Length;
          GridEditor.SelectionLength = text.Length;
          m_AutoComplLock = false;
          this.OnRowChange(new System.EventArgs());
        }
      }
    }
    /// <summary>
    /// Highlights the row under the pointer when RowTracking is on, skipping the first move after
    /// each opening.
    /// </summary>
    protected override void OnMouseMove(System.Windows.Forms.MouseEventArgs e)
    {
      base.OnMouseMove(e);

      if (m_RowTracking && !m_FirstMouseTrack)
      {
              DropDownView.TrackRow(e.X, e.Y);
      }
      m_FirstMouseTrack = false;
    }

    /// <summary>
    /// The row is captured before base handling. A pick outside multi-select finishes the click
    /// through base.OnMouseUp and raises SelChange and RowChange if the row changed or item 0 is
    /// clicked again. It then hides without notifying and notifies explicitly, so a click always
    /// commits.
    /// </summary>
    protected override void OnMouseDown(System.Windows.Forms.MouseEventArgs e)
    {
      int tempPrevRow = Row;
      base.OnMouseDown(e);

      bool f = DropDownView.PickupRow(e.X, e.Y);
      if (f && !_multiSelect)
      {
        base.OnMouseUp(e);
        if (tempPrevRow != Row || (tempPrevRow == Row && m_CurrentItem == 0))
        {
          CancelEventArgs ce = new CancelEventArgs();
          this.NotifySelChange(ce);
          this.OnRowChange(new System.EventArgs());
        }
        this.HideCombo();
        this.NotifyDropDownChanged();
      }
    }

      /// <summary>
      /// DataSource must be a C1FilterVal array here; otherwise the cast throws. Closing and
      /// notifying follow, as in OnApplyBtnClicked.
      /// </summary>
      internal void OnClearBtnClicked()
      {
          ((C1FilterVal[])DataSource)[0].Selected = true;	// "All" item is always in row = 0.
          this.HideCombo();
          this.NotifyDropDownChanged();
      }

      internal void OnApplyBtnClicked()
      {
          this.HideCombo();
          this.NotifyDropDownChanged();
      }

      /// <summary>
      /// Repaints after the base mouse-up so the highlighted row is redrawn.
      /// </summary>
      protected override void OnMouseUp(System.Windows.Forms.MouseEventArgs e)
      {
          base.OnMouseUp(e);
          Invalidate();
      }

      internal event C1.Win.C1TrueDBGrid.ColEventHandler AfterColUpdate;

      /// <summary>
      /// After the base handling, the internal AfterColUpdate event is raised first, then the
      /// consumer is told that the value changed.
      /// </summary>
      protected override void OnAfterColUpdate(C1.Win.C1TrueDBGrid.ColEventArgs e)
      {
          base.OnAfterColUpdate(e);
          if (AfterColUpdate != null)
              AfterColUpdate(this, e);
          if (m_Consumer != null)
              m_Consumer.OnValueChanged();
      }

      /// <summary>
      /// Forwards Alt key combinations to the hosting DropDownForm, if that is the parent;
      /// OnKeyDown does the same after base key processing.
      /// </summary>
      internal void DropKeyDown(System.Windows.Forms.KeyEventArgs e)
      {
          if (e.Alt && this.Parent is DropDownForm)
              ((DropDownForm)this.Parent).DropKeyDown(e);
      }

      protected override void OnKeyDown(System.Windows.Forms.KeyEventArgs e)
      {
          base.OnKeyDown(e);
          if (e.Alt && this.Parent is DropDownForm)
              ((DropDownForm)this.Parent).DropKeyDown(e);
      }

      /// <summary>
      /// With no NumberFormat set, returns the value's ToString. The special format "FormatText
      /// Event" raises FormatText with the column index, row and text, and uses the handler's
      /// Value. Any other format goes to NumberFormat.DoFormat with the column's descriptor.
      /// </summary>
      internal string DisplayFormat(Object o, int row, C1DataColumn dc)
      {
          string result = o.ToString();
          string format = dc.NumberFormat;

          if (format != null && format.Length > 0)
          {
              if (format == "FormatText Event")
              {
                  FormatTextEventArgs e = new FormatTextEventArgs(m_gridColumns.IndexOf(dc), row, result, dc);
                  this.OnFormatText(e);
                  result = e.Value;
              }
              else
              {
                  result = C1.Win.C1TrueDBGrid.Util.NumberFormat.DoFormat(o, format, dc.m_desc);
              }
          }

          return result;
      }

      /// <summary>
      /// Every displayed cell value passes through DisplayFormat, so column formats also apply in
      /// the drop-down.
      /// </summary>
      internal override object GetDisplayData(int row, C1DataColumn dc, int originalRow = -1)
      {
          object val = base.GetDisplayData(row, dc);
          return DisplayFormat(val, row, dc);
      }

      /// <summary>
      /// When true, OnMouseDown does not close the list on a pick.
      /// </summary>
      internal void SetMultiselect(bool value)
      {
          _multiSelect = value;
      }

      /// <summary>
      /// Plain stored strings; the filter Apply, Cancel and Clear texts have no behaviour of their
      /// own in this class.
      /// </summary>
      internal string FilterApplyText
      {
          get
          {
              return _filterApplyText;
          }
          set
          {
              _filterApplyText = value;
          }
      }
      private string _filterApplyText;

      internal string FilterCancelText
      {
          get
          {
              return _filterCancelText;
          }
          set
          {
              _filterCancelText = value;
          }
      }
      private string _filterCancelText;
      internal string FilterClearText
      {
          get
          {
              return _filterClearText;
          }
          set
          {
              _filterClearText = value;
          }
      }
      private string _filterClearText;

      private const int WM_CANCELMODE = 0x1F;
      private const int WM_ACTIVATE = 0x6;
      protected override void WndProc(ref Message m)
      {
          base.WndProc(ref m);
      }
      private bool _multiSelect;
  }
}
