namespace C1.Win.RenvaLin
{
  using System;
  using System.Collections;
  using System.Collections.Generic;
  using System.Windows.Forms;
  using System.Drawing;
  using System.IO;
  using System.Xml;
  using System.Xml.Serialization;
  using System.ComponentModel;
  using System.ComponentModel.Design;
  using System.Security.Permissions;
  using C1.Win.MisaVia;
  using C1.Win.RenvaLin.Localization;
  using System.Globalization;

  #region RenvaLin
  /// <summary>
  /// The <see cref="RenvaLin"/> control provides a simple Gantt chart for displaying activities measured against a timeline.
  /// </summary>
  public partial class RenvaLin : System.Windows.Forms.UserControl, System.ComponentModel.ISupportInitialize, System.ComponentModel.ISite, System.IServiceProvider, C1.Win.C1Themes.Shared.IC1ThemeControl
  {
    /// <summary>
    /// Writes the control's settings as attributes first and child elements after, because XML
    /// writers require all attributes of an element before any child content. LoadInner reads the
    /// same names, so renaming a key here breaks files written earlier.
    /// </summary>
    private void SaveInner(XmlWriter writer)
    {
      XmlUtil.Write(writer, "version", 1, 0);
      XmlUtil.Write(writer, "gridWidth", this.GridWidth, 300);
      XmlUtil.Write(writer, "showNonworkingTime", this.ShowNonworkingTime, true);
      // Colors are written only when they differ from their defaults. On load, a missing attribute
      // resets the property, so an omitted value round-trips as the default.
      if (this.ShouldSerializeNonworkingTimeColor())
      {
        writer.WriteAttributeString("nonworkingTimeColor", Util.FormatColor(this.NonworkingTimeColor));
      }
      XmlUtil.Write(writer, "showStartFinish", this.ShowStartFinish, true);
      if (this.ShouldSerializeStartFinishLineColor())
      {
        writer.WriteAttributeString("startFinishLineColor", Util.FormatColor(this.StartFinishLineColor));
      }
      XmlUtil.Write(writer, "showToday", this.ShowToday, true);
      XmlUtil.Write(writer, "showLinks", this.ShowLinks, true);
      if (this.ShouldSerializeTodayLineColor())
      {
        writer.WriteAttributeString("todayLineColor", Util.FormatColor(this.TodayLineColor));
      }
      if (this.ShouldSerializeMarqueeColor())
      {
        writer.WriteAttributeString("marqueeColor", Util.FormatColor(this.MarqueeColor));
      }
      if (this.ShouldSerializeBarTextForeColor())
      {
        writer.WriteAttributeString("barTextForeColor", Util.FormatColor(this.BarTextForeColor));
      }
      // Fonts are tested on the backing fields, not the properties. Only an explicitly assigned
      // font is written; a null field is restored as null on load.
      if (_barTextFont != null)
      {
        writer.WriteAttributeString("barTextFont", Util.FormatFont(_barTextFont));
      }
      if (_groupFont != null)
      {
        writer.WriteAttributeString("groupFont", Util.FormatFont(_groupFont));
      }
      if (_summaryFont != null)
      {
        writer.WriteAttributeString("summaryFont", Util.FormatFont(_summaryFont));
      }
      if (this.ShouldSerializeGroupBackColor())
      {
        writer.WriteAttributeString("groupBackColor", Util.FormatColor(_groupBackColor));
      }
      if (this.ShouldSerializeBarHeight())
      {
        XmlUtil.Write(writer, "barHeight", _barHeight, 11);
      }
      XmlUtil.Write(writer, "adaptiveBarHeight", _adaptiveBarHeight, false);
      this.Timescale.Save(writer, "timescale");
      this.ProgressLine.Save(writer, "progressLine");
      this.Schedule.Save(writer, "schedule");
      this.Project.Save(writer, "project");
      this.Columns.Save(writer, "columns");
      this.GroupDefinition.Save(writer, "groupDefinition");
      this.FilterDefinition.Save(writer, "filterDefinition");
      // Mapping the empty prefix to the empty namespace stops XmlSerializer from adding xsi/xsd
      // namespace declarations to the options element.
      XmlSerializerNamespaces ns = new XmlSerializerNamespaces();
      ns.Add("", "");
      XmlSerializer xs = new XmlSerializer(typeof(Options));
      xs.Serialize(writer, this.Options, ns);
    }

    /// <summary>
    /// Restores the state written by SaveInner. Scalar settings come first, then the sub-objects,
    /// then Options. Options replaces the field only when an "options" element exists; otherwise
    /// the current options stay as they are.
    /// </summary>
    private void LoadInner(XmlNode node)
    {
      this.Version = XmlUtil.Read(node, "version", 1);
      this.GridWidth = XmlUtil.Read(node, "gridWidth", 300);
      this.ShowNonworkingTime = XmlUtil.Read(node, "showNonworkingTime", true);
      this.ShowStartFinish = XmlUtil.Read(node, "showStartFinish", true);
      this.ShowToday = XmlUtil.Read(node, "showToday", true);
      this.ShowLinks = XmlUtil.Read(node, "showLinks", true);
      _barHeight = XmlUtil.Read(node, "barHeight", 11);
      _adaptiveBarHeight = XmlUtil.Read(node, "adaptiveBarHeight", false);
      // When a theme has been applied, the saved colors and fonts are skipped entirely, so the
      // theme's appearance is not overwritten by the file.
      if (!this.ThemeApplied)
      {
        // An empty string here means the attribute is absent. In that case the color is reset to
        // its default rather than left at its current value.
        var color = XmlUtil.Read(node, "nonworkingTimeColor", string.Empty);
        if (color.Length > 0)
        {
          this.NonworkingTimeColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetNonworkingTimeColor();
        }
        color = XmlUtil.Read(node, "startFinishLineColor", string.Empty);
        if (color.Length > 0)
        {
          this.StartFinishLineColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetStartFinishLineColor();
        }
        color = XmlUtil.Read(node, "todayLineColor", string.Empty);
        if (color.Length > 0)
        {
          this.TodayLineColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetTodayLineColor();
        }
        color = XmlUtil.Read(node, "marqueeColor", string.Empty);
        if (color.Length > 0)
        {
          this.MarqueeColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetMarqueeColor();
        }
        color = XmlUtil.Read(node, "barTextForeColor", string.Empty);
        if (color.Length > 0)
        {
          this.BarTextForeColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetBarTextForeColor();
        }
        string font = XmlUtil.Read(node, "barTextFont", string.Empty);
        if (font.Length > 0)
        {
          this.BarTextFont = Util.ParseFont(font);
        }
        else
        {
          this.BarTextFont = null;
        }
        font = XmlUtil.Read(node, "groupFont", string.Empty);
        if (font.Length > 0)
        {
          this.GroupFont = Util.ParseFont(font);
        }
        else
        {
          this.GroupFont = null;
        }
        font = XmlUtil.Read(node, "summaryFont", string.Empty);
        if (font.Length > 0)
        {
          this.SummaryFont = Util.ParseFont(font);
        }
        else
        {
          this.SummaryFont = null;
        }
        color = XmlUtil.Read(node, "groupBackColor", string.Empty);
        if (color.Length > 0)
        {
          this.GroupBackColor = Util.ParseColor(color);
        }
        else
        {
          this.ResetGroupBackColor();
        }
      }
      // The sub-objects are loaded in a different order from the one SaveInner wrote them in.
      // Project and Columns load after the schedule, grouping and filter definitions, so changing
      // this order may change what they see while loading.
      this.Timescale.Load(XmlUtil.GetSubNode(node, "timescale"));
      this.ProgressLine.Load(XmlUtil.GetSubNode(node, "progressLine"));
      this.Schedule.Load(XmlUtil.GetSubNode(node, "schedule"));
      this.GroupDefinition.Load(XmlUtil.GetSubNode(node, "groupDefinition"));
      this.FilterDefinition.Load(XmlUtil.GetSubNode(node, "filterDefinition"));
      this.Project.Load(XmlUtil.GetSubNode(node, "project"));
      this.Columns.Load(XmlUtil.GetSubNode(node, "columns"));
      XmlNode optionsNode = XmlUtil.GetSubNode(node, "options");
      // Compared against XmlUtil.EmptyNode, not null, because GetSubNode returns that sentinel
      // when the child is missing.
      if (optionsNode != XmlUtil.EmptyNode)
      {
        XmlSerializer xs = new XmlSerializer(typeof(Options));
        // Deserializes from the node's OuterXml because XmlSerializer reads from a reader, not
        // from an XmlNode.
        _options = (Options)xs.Deserialize(new System.IO.StringReader(optionsNode.OuterXml));
      }
    }

    internal bool Initializing
    {
      get { return _initializing; }
    }

    /// <summary>
    /// True while the control is initializing or while the _updating counter is nonzero. Zoom
    /// events are not raised in this state.
    /// </summary>
    internal bool UpdatingSuppressed
    {
      get { return _initializing || (_updating != 0); }
    }

    internal int Version
    {
      get { return _version; }
      set { _version = value; }
    }

    internal bool IsDesignMode
    {
      get
      {
        return base.DesignMode;
      }
    }

    internal bool Grouping
    {
      get
      {
        return _grouping;
      }
      set
      {
        if (_grouping != value)
        {
          _grouping = value;
        }
      }
    }

    /// <summary>
    /// Gets the <see cref="C1.GanttView.RenvaLinStorage"/> object of the control.
    /// </summary>
    [C1Category("Data")]
    [C1Description("RenvaLin.DataStorage", "The RenvaLinStorage object.")]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
    public C1.GanttView.RenvaLinStorage DataStorage
    {
      get { return _dataStorage; }
    }

    /// <summary>
    /// Gets the <see cref="Project" /> object that encapsulates the data and functionality related to the project.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Project Project
    {
      get { return _project; }
    }

    /// <summary>
    /// Gets the <see cref="Schedule" /> object that encapsulates the data and functionality related to scheduling.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public Schedule Schedule
    {
      get { return _schedule; }
    }

    /// <summary>
    /// Provides access to the underlying <see cref="T:System.Windows.Forms.ToolStrip" /> control by <see cref="RenvaLin"/> for customization purpose.
    /// </summary>
    /// <remarks>
    /// The <see cref="ToolStrip"/> property allows you to directly access <see cref="T:System.Windows.Forms.ToolStrip" /> control by <see cref="RenvaLin"/> and add own <see cref="T:System.Windows.Forms.ToolStripItem" /> objects to <see cref="T:System.Windows.Forms.ToolStrip" />. 
    /// This is useful when you want to extend the control's built-in toolbar with more commands.
    /// </remarks>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ToolStrip ToolStrip
    {
      get
      {
        return _toolStrip;
      }
    }

    /// <summary>
    /// Gets the built-in <see cref="T:System.Windows.Forms.ContextMenuStrip" /> of the grid view.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ContextMenuStrip GridContextMenu
    {
      get { return this.gridContextMenu; }
    }

    /// <summary>
    /// Gets the built-in <see cref="T:System.Windows.Forms.ContextMenuStrip" /> of the chart view.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ContextMenuStrip ChartContextMenu
    {
      get { return chartContextMenu; }
    }

    /// <summary>
    /// Gets or sets the index of the selected task.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedTaskIndex
    {
      // Grid row 0 is never reported as a task, so the task index is the row minus one. For
      // example, row 3 gives index 2. Row 0 or an out-of-range row gives -1.
      get
      {
        int row = this._grid.Row, rowCount = this._grid.Rows.Count;
        if (row > 0 && row < rowCount)
        {
          return row - 1;
        }
        else 
        {
          return -1;
        }
      }
      set
      {
        // Converts the task index back to a grid row. Values that land outside rows 1 to Count-1
        // are ignored, and the selection stays unchanged.
        value ++;
        if (value > 0 && value < this._grid.Rows.Count)
        {
          this._grid.Row = value;
        }
      }
    }

    /// <summary>
    /// Gets or sets the currently selected task.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Task SelectedTask
    {
      get
      {
        int row = this._grid.Row, count = this._grid.Rows.Count;
        C1.Win.BrateTra.RowCollection rows = this._grid.Rows;
        if (row > 0 && row < count)
        {
          object source = rows[row].DataSource;
          Task task = source as Task;
          // A row's data source may be a Task itself or a TaskWrapper around one. Any other source
          // yields null.
          if (task == null && source is TaskWrapper)
          {
            task = (source as TaskWrapper).WrappedTask;
          }
          return task;
        }
        else
        {
          return null;
        }
      }
      set
      {
        if (value != null)
        {
          // Rows are matched by ID, not by reference, so a different instance with the same ID
          // selects that row. If no row matches, the selection is left unchanged.
          int id = value.ID;
          C1.Win.BrateTra.RowCollection rows = this._grid.Rows;
          for (int i = 0; i < rows.Count; ++ i)
          {
            object dataSource = rows[i].DataSource;
            if (dataSource != null && dataSource is BaseTask && ((BaseTask)dataSource).ID == id)
            {
              this._grid.Row = i;
              return;
            } 
          }
        }
        else
        {
          // A null task moves the cursor to row 0, which the getters report as no selection.
          this._grid.Row = 0;
        }
      }
    }

    /// <summary>
    /// Gets or sets the zoom factor of the chart view.
    /// </summary>
    [C1Category("Appearance")]
    [C1Description("RenvaLin.ChartViewZoomFactor", "Gets or Sets zoom factor of the chart view. The value must be between 0 and 11.")]
    [RefreshProperties(RefreshProperties.All)]
    public float ChartViewZoomFactor
    {
      get
      {
        // A negative _zoomFactor means the value has not been computed yet. UpdateZoomFactor is
        // called to derive it before it is returned.
        if (_zoomFactor < 0)
        {
          UpdateZoomFactor();
        }
        return _zoomFactor;
      }
      set
      {
        IgnoreChartScrollingAdjust();

        // Outside 0..11 the setter throws in design mode, so the designer reports the bad value.
        // At run time it clamps to the nearest bound instead.
        if (value < 0 || value > 11f)
        {
          if (this.IsDesignMode)
          {
            Util.ThrowArgumentOutOfRangeException("ChartViewZoomFactor", DesignStrings.ZoomFactorOutOfRange);
          }
          else if (value > 11f)
          {
            value = 11f;
          }
          else if (value < 0)
          {
            value = 0;
          }
        }

        // The equality and tier checks come before the Before event, so a no-op assignment raises
        // nothing. With no visible tier, the setter returns and the stored factor stays unchanged.
        if (_zoomFactor == value) return;

        ScaleTier tier = Timescale.GetLowestVisibleTier();
        if (tier == null) return;

        if (!UpdatingSuppressed)
        {
          RaiseBeforeZoomFactorChange();
        }

        // This flag is held set while tier properties are rewritten below and cleared before the
        // final assignment.
        _ignoreZoomFactorChanged = true;
        // The integer part of the factor selects a zoom level. The fraction interpolates toward
        // the next level.
        int intv = (int)(Math.Floor(value));
        ZoomLevel[] levels = Util.GetZoomLevelFromTier(Timescale.GetTierLayer(tier), CultureInfo);
        ZoomLevel level = levels[intv];

        int lowerUnitWidthOfDay = Util.GetUnitWidthFromFormat(level.Format, this.Font, CultureInfo);
        double lowerWidthOfDay = Util.GetDayWidth(level.Units, level.Count, level.Format, this.Font, CultureInfo);

        ZoomLevel higherLevel = intv < levels.Length - 1 ? levels[intv + 1] : level;
        double higherWidthOfDay = Util.GetDayWidth(higherLevel.Units, higherLevel.Count, higherLevel.Format, this.Font, CultureInfo);

        // Linear interpolation of pixel width per day. For example, with a factor of 2.25, a
        // level-2 width of 10 and a level-3 width of 30, the expected width is 10 + 0.25 * 20 = 15
        // pixels per day.
        double expectedDayWidth = lowerWidthOfDay + (value - Math.Floor(value)) * (higherWidthOfDay - lowerWidthOfDay);
        // The width of one tier unit is the per-day width times the unit's length in days. For
        // example, 15 pixels per day with a 7-day unit gives 105 pixels.
        int actuallyUnitWidth = (int)(expectedDayWidth * Util.TsToTimeSpan(level.Units, level.Count).TotalDays);

        // When a unit is more than twice as wide as its label needs, the next finer level is used
        // instead. Its Count is then increased until one unit is wide enough for that level's
        // label, up to a cap of 50.
        if (actuallyUnitWidth > 2 * lowerUnitWidthOfDay)
        {
          level = higherLevel;
          intv++;

          lowerUnitWidthOfDay = Util.GetUnitWidthFromFormat(level.Format, this.Font, CultureInfo);
          actuallyUnitWidth = (int)(expectedDayWidth * Util.TsToTimeSpan(level.Units, level.Count).TotalDays);

          while (actuallyUnitWidth < lowerUnitWidthOfDay && level.Count < 50)
          {
            level.Count++;
            actuallyUnitWidth = (int)(expectedDayWidth * Util.TsToTimeSpan(level.Units, level.Count).TotalDays);
          }
        }

        tier.Units = level.Units;
        tier.Count = level.Count;
        tier.Format = level.Format;
        tier.MinWidth = actuallyUnitWidth;

        // The lowest tier's resulting day width is the target that every higher tier is fitted to,
        // so all tiers stay on the same scale.
        double targetDayWidth = Chart.CalcDayWidth(tier);

        ScaleTier higherTier = Timescale.GetHigherTier(tier);
        while (higherTier != null)
        {
          levels = Util.GetZoomLevelFromTier(Timescale.GetTierLayer(higherTier), CultureInfo);
          // Higher tiers use the same level index as the lowest tier (intv, possibly bumped
          // above), so the tiers change level together.
          level = levels[intv];

          higherTier.Units = level.Units;
          higherTier.Count = level.Count;
          higherTier.Format = level.Format;
          higherTier.MinWidth = Util.GetUnitWidthFromFormat(level.Format, this.Font, CultureInfo);

          // Count grows until this tier's day width no longer exceeds the lowest tier's day width,
          // with the same cap of 50.
          while (Chart.CalcDayWidth(higherTier) > targetDayWidth && higherTier.Count < 50)
          {
            higherTier.Count++;
          }

          higherTier = Timescale.GetHigherTier(higherTier);
        }

        _ignoreZoomFactorChanged = false;
        _zoomFactor = value;
        // Marks the factor as explicitly set, which makes ShouldSerializeZoomFactor persist it,
        // and clears the dirty flag.
        _isZoomFactorAssignBySetMethod = true;
        _isZoomFactorDirty = false;

        if (!UpdatingSuppressed)
        {
          RaiseZoomFactorChanged();
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the zoom factor should be persisted.
    /// </summary>
    /// <returns>True if the zoom factor was assigned explicitly and is valid.</returns>
    private bool ShouldSerializeZoomFactor()
    {
      // Persists the factor only when it was set through the property and has already been
      // computed. A negative value means it has not been computed.
      return _isZoomFactorAssignBySetMethod && _zoomFactor >= 0;
    }

    /// <summary>
    /// Gets the currently active comparer used to sort tasks.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IComparer<Task> CurrentComparer
    {
      get
      {
        return Tasks.CurrentComparer;
      }
    }

    /// <summary>
    /// Gets or sets the start date of the chart for display. If not set, use <see cref="Chart.MinDate"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTime? ChartStartDate
    {
      get
      {
        // The getter never returns null. With no explicit start date it falls back to the chart's
        // MinDate. Assigning null removes the override.
        if (!_chart.ChartStartDate.HasValue)
        {
          return new DateTime?(_chart.MinDate);
        }
        return _chart.ChartStartDate;
      }
      set
      {
        // Compares against the stored value, not the getter, so clearing an override that was
        // equal to MinDate still takes effect and repaints the header.
        if (_chart.ChartStartDate != value)
        {
          _chart.ChartStartDate = value;
          _chart.InvalidateHeader(true);
        }
      }
    }

    /// <summary>
    /// Gets or sets the finish date of the chart for display. If not set, use <see cref="Chart.MaxDate"/>.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DateTime? ChartFinishDate
    {
      get
      {
        // Same fallback as ChartStartDate, using MaxDate when no finish date has been set.
        if (!_chart.ChartFinishDate.HasValue)
        {
          return new DateTime?(_chart.MaxDate);
        }
        return _chart.ChartFinishDate;
      }
      set
      {
        if (_chart.ChartFinishDate != value)
        {
          _chart.ChartFinishDate = value;
          _chart.InvalidateHeader(true);
        }
      }
    }

    /// <summary>
    /// Gets or sets the associated <see cref="DragNotificationBase"/> instance to display
    /// the dragging topic.
    /// </summary>
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public DragNotificationBase DragNotificationControl
    {
      get;set;
    }

    #region new UI appearance properties

    private Color _toolbarBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    /// <summary>
    /// Gets or sets the background color of the tool bar.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.ToolbarBackColor", "Specifies the custom background color of the toolbar.")]
    public Color ToolbarBackColor
    {
      get
      {
        return _toolbarBackColor;
      }
      set
      {
        // Empty colors are ignored, so the property can never become Empty. The stored value
        // always updates, but the toolbar is painted with it only under the Custom visual style.
        if (!value.IsEmpty && (_toolbarBackColor.IsEmpty || _toolbarBackColor != value))
        {
          _toolbarBackColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._toolStrip.BackColor = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="ToolbarBackColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="ToolbarBackColor"/> property should be persisted.</returns>
    private bool ShouldSerializeToolbarBackColor()
    {
      return ToolbarBackColor != System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    /// <summary>
    /// Resets the <see cref="ToolbarBackColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetToolbarBackColor()
    {
      this.ToolbarBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    private Color _splitterColor = Preset.DefaultSplitterColor;
    /// <summary>
    /// Gets or sets the color to paint the splitter between the grid and chart views.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.SplitterColor", "Specifies the custom color of the splitter between the grid and chart views.")]
    public Color SplitterColor
    {
      get
      {
        return _splitterColor;
      }
      set
      {
        // Same rule as ToolbarBackColor: Empty is ignored, and the splitter is recolored only when
        // VisualStyle is Custom.
        if (!value.IsEmpty && (_splitterColor.IsEmpty || _splitterColor != value))
        {
          _splitterColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._splitter.BackColor = value;
          }              
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="SplitterColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="SplitterColor"/> should be persisted.</returns>
    private bool ShouldSerializeSplitterColor()
    {
      return SplitterColor != Preset.DefaultSplitterColor;
    }

    /// <summary>
    /// Resets the <see cref="SplitterColor"/> property back to its default value.
    /// </summary>
    public void ResetSplitterColor()
    {
      this.SplitterColor = Preset.DefaultSplitterColor;
    }

    private Color _cellBorderColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    /// <summary>
    /// Gets or sets the color to paint cell borders in the grid and chart views.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.CellBorderColor", "Specifies the custom color of cell borders in the grid and chart views.")]
    public Color CellBorderColor
    {
      get
      {
        return _cellBorderColor;
      }
      set
      {
        if (!value.IsEmpty && (_cellBorderColor.IsEmpty || _cellBorderColor != value))
        {
          _cellBorderColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            // One color drives the normal and highlight borders in the grid and the normal border
            // in the chart. Applied only under the Custom visual style.
            this._grid.Styles.Normal.Border.Color = 
              this._grid.Styles.Highlight.Border.Color = 
              this._chart.Styles.Normal.Border.Color = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="CellBorderColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="CellBorderColor"/> property should be persisted.</returns>
    private bool ShouldSerializeCellBorderColor()
    {
      return CellBorderColor != System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    /// <summary>
    /// Resets the <see cref="CellBorderColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetCellBorderColor()
    {
      this.CellBorderColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    private Color _fixedBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    /// <summary>
    /// Gets or sets the background color of the fixed area in the grid and chart view.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.FixedBackColor", "Specifies the custom background color of the fixed column/timescale area.")]
    public Color FixedBackColor
    {
      get
      {
        return _fixedBackColor;
      }
      set
      {
        // Applied to the fixed style of both the grid and the chart, so their header areas stay
        // the same color. Has an effect only under Custom.
        if (!value.IsEmpty && (_fixedBackColor.IsEmpty || _fixedBackColor != value))
        {
          _fixedBackColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._grid.Styles.Fixed.BackColor = value;
            this._chart.Styles.Fixed.BackColor = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="FixedBackColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="FixedBackColor"/> property should be persisted.</returns>
    private bool ShouldSerializeFixedBackColor()
    {
      return FixedBackColor != System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    /// <summary>
    /// Resets the <see cref="FixedBackColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetFixedBackColor()
    {
      this.FixedBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Control);
    }

    private Color _fixedForeColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlText);
    /// <summary>
    /// Gets or sets the foreground color of the fixed area in the grid and chart view.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.FixedForeColor", "Specifies the custom foreground color of the fixed column/timescale area.")]
    public Color FixedForeColor
    {
      get
      {
        return _fixedForeColor;
      }
      set
      {
        if (!value.IsEmpty && (_fixedForeColor.IsEmpty || _fixedForeColor != value))
        {
          _fixedForeColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._grid.Styles.Fixed.ForeColor = value;
            this._chart.Styles.Fixed.ForeColor = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="FixedForeColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="FixedForeColor"/> property should be persisted.</returns>
    private bool ShouldSerializeFixedForeColor()
    {
      return FixedForeColor != System.Drawing.Color.FromKnownColor(KnownColor.ControlText);
    }

    /// <summary>
    /// Resets the <see cref="FixedForeColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetFixedForeColor()
    {
      this.FixedForeColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlText);
    }

    private Color _fixedCellBorderColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlDark);
    /// <summary>
    /// Gets or sets the color to paint cell borders in the fixed area of the grid and chart view.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.FixedCellBorderColor", "Specifies the custom color of cell borders in the fixed area.")]
    public Color FixedCellBorderColor
    {
      get
      {
        return _fixedCellBorderColor;
      }
      set
      {
        // Empty values are ignored. The fixed borders of both views are updated only under the
        // Custom visual style.
        if (!value.IsEmpty && (_fixedCellBorderColor.IsEmpty || _fixedCellBorderColor != value))
        {
          _fixedCellBorderColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._grid.Styles.Fixed.Border.Color = 
              this._chart.Styles.Fixed.Border.Color = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="FixedCellBorderColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="FixedCellBorderColor"/> property should be persisted.</returns>
    private bool ShouldSerializeFixedCellBorderColor()
    {
      return FixedCellBorderColor != System.Drawing.Color.FromKnownColor(KnownColor.ControlDark);
    }

    /// <summary>
    /// Resets the <see cref="FixedCellBorderColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetFixedCellBorderColor()
    {
      this.FixedCellBorderColor = System.Drawing.Color.FromKnownColor(KnownColor.ControlDark);
    }

    private Color _highlightBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Highlight);
    /// <summary>
    /// Gets or sets the background color of the grid view when a cell is highlighted.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.HighlightBackColor", "Specifies the custom background color of the highlighted row in the grid view.")]
    public Color HighlightBackColor
    {
      get
      {
        return _highlightBackColor;
      }
      set
      {
        // The highlight background is shared by the grid and the chart. Takes effect only under
        // Custom.
        if (!value.IsEmpty && (_highlightBackColor.IsEmpty || _highlightBackColor != value))
        {
          _highlightBackColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._grid.Styles.Highlight.BackColor = value;
            this._chart.Styles.Highlight.BackColor = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="HighlightBackColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="HighlightBackColor"/> property should be persisted.</returns>
    private bool ShouldSerializeHighlightBackColor()
    {
      return HighlightBackColor != System.Drawing.Color.FromKnownColor(KnownColor.Highlight);
    }

    /// <summary>
    /// Resets the <see cref="HighlightBackColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetHighlightBackColor()
    {
      this.HighlightBackColor = System.Drawing.Color.FromKnownColor(KnownColor.Highlight);
    }

    private Color _highlightForeColor = System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);
    /// <summary>
    /// Gets or sets the foreground color of the grid view when a cell is highlighted.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.HighlightForeColor", "Specifies the custom foreground color of the highlighted row in the grid view.")]
    public Color HighlightForeColor
    {
      get
      {
        return _highlightForeColor;
      }
      set
      {
        // The highlight foreground is shared by the grid and the chart. Takes effect only under
        // Custom.
        if (!value.IsEmpty && (_highlightForeColor.IsEmpty || _highlightForeColor != value))
        {
          _highlightForeColor = value;
          if (VisualStyle == VisualStyle.Custom)
          {
            this._grid.Styles.Highlight.ForeColor = value;
            this._chart.Styles.Highlight.ForeColor = value;
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="HighlightForeColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="HighlightForeColor"/> property should be persisted.</returns>
    private bool ShouldSerializeHighlightForeColor()
    {
      return HighlightForeColor != System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);
    }

    /// <summary>
    /// Resets the <see cref="HighlightForeColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetHighlightForeColor()
    {
      this.HighlightForeColor = System.Drawing.Color.FromKnownColor(KnownColor.HighlightText);
    }

    private Color _emptyAreaBackColor = System.Drawing.Color.FromKnownColor(KnownColor.AppWorkspace);
    /// <summary>
    /// Gets or sets the background color of the grid view and the chart view of empty area.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.EmptyAreaBackColor", "Specifies the background color of the empty area below the tasks.")]
    public Color EmptyAreaBackColor
    {
      get
      {
        return _emptyAreaBackColor;
      }
      set
      {
        // Unlike the other appearance colors, the empty-area color is applied to both views
        // regardless of the visual style.
        if (!value.IsEmpty && (_emptyAreaBackColor.IsEmpty || _emptyAreaBackColor != value))
        {
          _emptyAreaBackColor = value;
          this._grid.Styles.EmptyArea.BackColor = value;
          this._chart.Styles.EmptyArea.BackColor = value;
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="EmptyAreaBackColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="EmptyAreaBackColor"/> property should be persisted.</returns>
    private bool ShouldSerializeEmptyAreaBackColor()
    {
      return EmptyAreaBackColor != System.Drawing.Color.FromKnownColor(KnownColor.AppWorkspace);
    }

    /// <summary>
    /// Resets the <see cref="EmptyAreaBackColor"/> property back to its default value.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public void ResetEmptyAreaBackColor()
    {
      this.EmptyAreaBackColor = System.Drawing.Color.FromKnownColor(KnownColor.AppWorkspace);
    }

    private Color _startFinishLineColor = Preset.DefaultStartFinishColor;
    /// <summary>
    /// Gets or sets the color of the project start/finish date.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.StartFinishLineColor", "Specifies the color of the project start/finish date lines.")]
    public Color StartFinishLineColor
    {
      get
      {
        return _startFinishLineColor;
      }

      set
      {
        // Unlike the appearance colors above, this setter accepts Color.Empty. It redraws only
        // when the start/finish lines are shown; otherwise the new color appears the next time
        // they are drawn.
        if (_startFinishLineColor != value)
        {
          _startFinishLineColor = value;
          if (this.ShowStartFinish)
          {
            this.UpdateView();
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="StartFinishLineColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="StartFinishLineColor"/> property should be persisted.</returns>
    private bool ShouldSerializeStartFinishLineColor()
    {
      return StartFinishLineColor != Preset.DefaultStartFinishColor;
    }

    /// <summary>
    /// Resets the <see cref="StartFinishLineColor"/> property back to its default value.
    /// </summary>
    public void ResetStartFinishLineColor()
    {
      this.StartFinishLineColor = Preset.DefaultStartFinishColor;
    }

    private Color _todayLineColor = Preset.DefaultTodayColor;
    /// <summary>
    /// Gets or sets the color of the "today" line.
    /// </summary>
    [C1Category("Colors")]
    [C1Description("RenvaLin.TodayLineColor", "Specifies the color of the \"today\" line.")]
    public Color TodayLineColor
    {
      get
      {
        return _todayLineColor;
      }
      set
      {
        // Accepts any color, including Empty. The view is refreshed only while the today line is
        // shown.
        if (_todayLineColor != value)
        {
          _todayLineColor = value;
          if (this.ShowToday)
          {
            this.UpdateView();
          }
        }
      }
    }

    /// <summary>
    /// Gets a value indicating whether the <see cref="TodayLineColor"/> property should be persisted.
    /// </summary>
    /// <returns>A value indicating whether the <see cref="TodayLineColor"/> property should be persisted.</returns>
    private bool ShouldSerializeTodayLineColor()
    {
      return TodayLineColor != Preset.DefaultTodayColor;
    }

    /// <summary>
    /// Resets the <see cref="TodayLineColor"/> property back to its default value.
    /// </summary>
    public void ResetTodayLineColor()
    {
      this.TodayLineColor = Preset.DefaultTodayColor;
    }
    #endregion
  }

  #endregion
}
