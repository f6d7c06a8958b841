using C1.Win.BrateTra;
using C1.Win.RenvaLin.Design;
using C1.Win.RenvaLin.Localization;
using C1.Win.RenvaLin.Printing;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes.Shared;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Provides a RenvaLin control that represents a component with columnar data combined with a timescale and task bar that enables gantt chart creation.
    /// </summary>
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, IC1ThemeControl
    {
        #region Colors

        /// <summary>
        /// Gets or sets the base color of brush used for drawing nonworking time on chart view.
        /// </summary>
        [C1Category("Colors"), C1Description("RenvaLin.NonworkingTimeColor", "Specifies the color of the brush for drawing non-working time.")]
        public Color NonworkingTimeColor
        {
            get
            {
                return _nonworkingTimeColor;
            }
            set
            {
                if (_nonworkingTimeColor != value)
                {
                    _nonworkingTimeColor = value;
                    // A redraw is only needed while non-working time is drawn; otherwise the new
                    // color is just stored for later use.
                    if (ShowNonworkingTime)
                    {
                        UpdateView();
                    }
                }
            }
        }


        /// <summary>
        /// Discovers whether the non-working time color property has changed from the default setting.
        /// </summary>
        private bool ShouldSerializeNonworkingTimeColor()
        {
            return (NonworkingTimeColor != Preset.DefaultNWTColor);
        }

        /// <summary>
        /// Restores the defaults for the non-working time color.
        /// </summary>
        public void ResetNonworkingTimeColor()
        {
            NonworkingTimeColor = Preset.DefaultNWTColor;
        }

        /// <summary>
        /// Gets or sets the color of marque displayed on the chart when resizing or moving task bar.
        /// </summary>
        [C1Category("Colors"), C1Description("RenvaLin.MarqueeColor", "Specifies the color of marquee displayed on the chart view when resizing or moving task rectangles.")]
        public Color MarqueeColor
        {
            get
            {
                return _marqueeColor;
            }
            set
            {
                // No redraw here; the color is only read the next time a marquee is drawn during a
                // bar drag.
                _marqueeColor = value;
            }
        }

        /// <summary>
        /// Discovers whether the marquee color property has changed from the default setting.
        /// </summary>
        private bool ShouldSerializeMarqueeColor()
        {
            return (MarqueeColor != Preset.DefaultMarqueeColor);
        }

        /// <summary>
        /// Restores the defaults for the marquee color.
        /// </summary>
        public void ResetMarqueeColor()
        {
            MarqueeColor = Preset.DefaultMarqueeColor;
        }

        /// <summary>
        /// Gets or sets the foreground color of GridView control.
        /// </summary>
        [C1Category("Colors"), C1Description("RenvaLin.GridForeColor", "Specifies the foreground color of the grid view.")]
        public System.Drawing.Color GridForeColor
        {
            get
            {
                return _gridForeColor;
            }
            set
            {
                if (_gridForeColor != value)
                {
                    _gridForeColor = value;
                    // Color.Empty means "not set": the grid then follows the control's own
                    // ForeColor. ShouldSerializeGridForeColor relies on Empty being the default.
                    if (!value.IsEmpty)
                    {
                        _grid.ForeColor = value;
                    }
                    else
                    {
                        _grid.ForeColor = this.ForeColor;
                    }
                }
            }
        }
        /// <summary>
        /// Discovers whether the grid fore color property has changed from the default setting.
        /// </summary>
        private bool ShouldSerializeGridForeColor()
        {
            // Any non-Empty color counts as a change, since Empty is the default.
            return (!_gridForeColor.IsEmpty);
        }

        /// <summary>
        /// Restores the defaults for the grid fore color.
        /// </summary>
        public void ResetGridForeColor()
        {
            GridForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the foreground color of bar text on the chart view.
        /// </summary>
        [C1Category("Colors"), C1Description("RenvaLin.BarTextForeColor", "Specifies the foreground color of bar text on the chart view.")]
        public Color BarTextForeColor
        {
            get
            {
                return _barTextForeColor;
            }
            set
            {
                if (_barTextForeColor != value)
                {
                    _barTextForeColor = value;
                    // Color.Empty makes bar text follow the control's ForeColor instead of a fixed
                    // color.
                    if (!value.IsEmpty)
                    {
                        _chart.ForeColor = value;
                    }
                    else
                    {
                        _chart.ForeColor = this.ForeColor;
                    }
                }
            }
        }
        /// <summary>
        /// Discovers whether the bar text fore color property has changed from the default setting.
        /// </summary>
        private bool ShouldSerializeBarTextForeColor()
        {
            return (!_barTextForeColor.IsEmpty);
        }

        /// <summary>
        /// Restores the defaults for the bar text fore color.
        /// </summary>
        public void ResetBarTextForeColor()
        {
            BarTextForeColor = Color.Empty;
        }

        /// <summary>
        /// Gets or sets the background color to use for display group task on the grid view.
        /// </summary>
        [C1Category("Colors"), C1Description("RenvaLin.GroupBackColor", "Specifies the background color use for display group task on the grid view.")]
        public Color GroupBackColor
        {
            get
            {
                return _groupBackColor;
            }
            set
            {
                if (_groupBackColor != value)
                {
                    _groupBackColor = value;
                    // Only the grid's group style uses this color, so no full view update is
                    // needed.
                    _grid.UpdateGroupStyle();
                }
            }
        }
        /// <summary>
        /// Discovers whether the GroupBackColor property has changed from the default setting.
        /// </summary>
        private bool ShouldSerializeGroupBackColor()
        {
            // Persists only when the color differs from the preset default, keeping designer code
            // minimal.
            return ((_groupBackColor != Preset.DefaultGroupBackColor));
        }

        /// <summary>
        /// Restores the default GroupBackColor.
        /// </summary>
        public void ResetGroupBackColor()
        {
            GroupBackColor = Preset.DefaultGroupBackColor;
        }
        #endregion

        #region Appearance

        /// <summary>
        /// Gets or sets the visual style for this control. 
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RenvaLin.VisualStyle", "The visual style of the RenvaLin control.")]
        public VisualStyle VisualStyle
        {
            get
            {
                return _ambVisualStyle.GetValue();
            }
            set
            {
                // The ambient value is stored before refreshing, so RefreshVisualStyle reads the
                // new style.
                _ambVisualStyle.SetValue(value);
                RefreshVisualStyle();

                // Themed scrollbar styles are reset for every non-Standard style so the grid and
                // chart scrollbars pick up the new theme.
                if (value != VisualStyle.Standard)
                {
                    // for grid scrollbar
                    if (_grid.ThemeScrollBars != null)
                    {
                        _grid.ThemeScrollBars.ResetScrollBarsStyle();
                    }

                    // for chart scrollbar
                    if (_chart.ThemeScrollBars != null)
                    {
                        _chart.ThemeScrollBars.ResetScrollBarsStyle();
                    }
                }


            }
        }
        protected bool ShouldSerializeVisualStyle()
        {
            return _ambVisualStyle.ShouldSerializeValue();
        }

        /// <summary>
        /// Restores the defaults for the visual style.
        /// </summary>
        public void ResetVisualStyle()
        {
            // Clearing the ambient value lets the style follow the ambient or default again; a
            // refresh is still needed to apply it.
            _ambVisualStyle.ResetValue();
            RefreshVisualStyle();
        }
        protected void OnAmbientChangedVisualStyle()
        {
            // Ambient changes can arrive after disposal, and refreshing then would touch disposed
            // child controls.
            if (!this.IsDisposed)
            {
                RefreshVisualStyle();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the toolbar is visible.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowToolbar", "Specifies whether the toolbar with the command buttons is visible."), DefaultValue(true)]
        public bool ShowToolbar
        {
            get
            {
                // Visibility is read back from the tool strip itself, so this reports false while
                // the tool strip or its parent chain is hidden.
                return _toolStrip.Visible;
            }
            set
            {
                _toolStrip.Visible = value;
                // The border label is shown and hidden together with the toolbar, so it never
                // appears without it.
                _borderLabel.Visible = value;
            }
        }


        /// <summary>
        /// Gets a collection of columns.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.Columns", "The collection of grid columns.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(ColumnCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ColumnCollection Columns
        {
            get
            {
                return _columns;
            }
        }
        /// <summary>
        /// Determines whether the Columns property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeColumns()
        {
            return (Columns.Count > 0);
        }

        /// <summary>
        /// Gets the collection of non-standard bar styles.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.BarStyles", "The collection of non-standard bar styles."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(BarStyleCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public BarStyleCollection BarStyles
        {
            get
            {
                return _project.BarStyles;
            }
        }
        /// <summary>
        /// Determines whether the bar styles property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeBarStyles()
        {
            return (BarStyles.Count > 0);
        }

        /// <summary>
        /// Gets the settings related to the timescale.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.Timescale", "Specifies the timescale settings."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(TimescaleConverter))]
        public Timescale Timescale
        {
            get
            {
                return _timescale;
            }
        }
        /// <summary>
        /// Determines whether the Timescale property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeTimescale()
        {
            return Util.ShouldSerializeObject(_timescale);
        }

        /// <summary>
        /// Gets the settings related to the progress line.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ProgressLine", "Specifies the progress line settings."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ProgressLineConverter))]
        public ProgressLine ProgressLine
        {
            get
            {
                return _progressLine;
            }
        }
        /// <summary>
        /// Determines whether the ProgressLine property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeProgressLine()
        {
            return Util.ShouldSerializeObject(_progressLine);
        }

        /// <summary>
        /// Gets or sets a value indicating whether it will draw start and finish lines for project duration.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowStartFinish", "Indicates whether the Gantt chart highlights project start and finish dates."), DefaultValue(true)]
        public bool ShowStartFinish
        {
            get
            {
                return _showStartFinish;
            }
            set
            {
                if (_showStartFinish != value)
                {
                    _showStartFinish = value;
                    UpdateView();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value indicating whether it will highlight today's date.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowToday", "Indicates whether the Gantt chart highlights today's date."), DefaultValue(true)]
        public bool ShowToday
        {
            get
            {
                return _showToday;
            }
            set
            {
                if (_showToday != value)
                {
                    _showToday = value;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DorviRoView will draw non-working time.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowNonworkingTime", "Indicates whether the Gantt chart highlights non-working time."), DefaultValue(true)]
        public bool ShowNonworkingTime
        {
            get
            {
                return _showNonworkingTime;
            }
            set
            {
                if (_showNonworkingTime != value)
                {
                    _showNonworkingTime = value;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether DorviRoView will draw link lines.
        /// </summary>
        /// <value>
        /// <see langword="true" /> if chart view draws link lines; otherwise, <see langword="false" />. The default is <see langword="true" />.
        /// </value>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowLinks", "Indicates whether the Gantt chart draws link lines."), DefaultValue(true)]
        public bool ShowLinks
        {
            get
            {
                return _showLinks;
            }
            set
            {
                if (_showLinks != value)
                {
                    _showLinks = value;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether project summary task is shown or hidden.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.ShowProjectSummary", "Indicates whether the project's summary task is shown."), DefaultValue(false)]
        public bool ShowProjectSummary
        {
            get
            {
                return _showProjectSummary;
            }
            set
            {
                if (_showProjectSummary != value)
                {
                    // Prevents the chart from auto-scrolling while rows are rebuilt below.
                    IgnoreChartScrollingAdjust();

                    // The current grid row is captured before the hierarchy changes, because
                    // adding or removing the summary row shifts row indexes.
                    int index = _grid.Row;
                    _showProjectSummary = value;
                    tsbShowProjectSummary.Checked = value;
                    // The task hierarchy is rebuilt first so that UpdateCollapsStatus below sees
                    // the summary task's new visibility.
                    _project.TaskModel.UpdateHierarchy();

                    if (!value)
                    {
                        // A hidden summary task must not stay collapsed, or its child tasks would
                        // remain hidden with no visible row to expand them.
                        ProjectSummary.IsCollapsed = false;
                    }

                    UpdateCollapsStatus();
                    // Restores the old row index only if it still exists; hiding the summary
                    // leaves one row fewer, so the last index may be out of range.
                    if (index < _grid.Rows.Count)
                    {
                        _grid.Row = index;
                    }
                }
            }
        }
        #endregion

        #region Printing

        /// <summary>
        /// Gets a <see cref="PrintInfo"/> object that contains information related to 
        /// printing the ganttview.
        /// </summary>
        [C1Category("Printing"), C1Description("RenvaLin.PrintInfo", "Information related to printing the ganttview."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(PrintInfoConverter))]
        public PrintInfo PrintInfo
        {
            get
            {
                return _printInfo;
            }
        }
        /// <summary>
        /// Determines whether the PrintInfo property should
        /// be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializePrintInfo()
        {
            // PrintInfo is persisted only while printing is enabled, even if its settings differ
            // from the defaults.
            return (_enablePrinting && Util.ShouldSerializeObject(_printInfo));
        }

        /// <summary>
        /// Gets or sets a value indicating whether printing feature 
        /// is enabled by user or not.
        /// </summary>
        [RefreshProperties(RefreshProperties.All)]
        [C1Category("Printing"), C1Description("RenvaLin.EnablePrinting", "Indicates whether printing feature is enabled by user."), DefaultValue(false)]
        public bool EnablePrinting
        {
            get
            {
                return _enablePrinting;
            }
            set
            {
                if (_enablePrinting != value)
                {
                    _enablePrinting = value;
                    // The print button follows PrintInfo.IsPrintingEnabled, not this flag
                    // directly.
                    tsbPrint.Enabled = _printInfo.IsPrintingEnabled;
                }
            }
        }

        #endregion Printing

        #region Behavior

        /// <summary>
        /// Gets or sets the font being used for row/column headers.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.FixedFont", "Specifies the font used in row/column headers."), DefaultValue(null)]
        public Font FixedFont
        {
            get
            {
                return _fixedFont;
            }
            set
            {
                // Always assigns when the stored font is null, so even setting null again while
                // null re-applies to both views. The Equals check avoids a redraw when an equal
                // font is set.
                if (_fixedFont == null || !_fixedFont.Equals(value))
                {
                    _fixedFont = value;
                    // The grid and the chart share one header font, so their fixed rows and
                    // columns stay visually matched.
                    _grid.Styles.Fixed.Font = _fixedFont;
                    _chart.Styles.Fixed.Font = _fixedFont;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font being used on bar text.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.BarTextFont", "Specifies the font used for bar text on the chart view."), DefaultValue(null)]
        public Font BarTextFont
        {
            get
            {
                return _barTextFont;
            }
            set
            {
                if (_barTextFont != value)
                {
                    _barTextFont = value;
                    UpdateView();
                }
            }
        }

        /// <summary>
        /// Gets or sets the font to use for display group task on the grid view.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.GroupFont", "Specifies the font use for display group task on the grid view.")]
        public Font GroupFont
        {
            get
            {
                return _groupFont;
            }
            set
            {
                if (_groupFont != value)
                {
                    _groupFont = value;
                    // Group style is updated before the general grid styles, which may build on
                    // it. Chart header info is rebuilt because group font affects header layout
                    // there.
                    _grid.UpdateGroupStyle();
                    _grid.UpdateGridStyles();
                    _chart.InitHeaderInfo();
                }
            }
        }
        /// <summary>
        /// A plain auto-property: changing it triggers no redraw by itself.
        /// </summary>
        [C1Category("Appearance"),
        C1Description("RenvaLin.GroupColumn", "Specifies the group column name where the group caption is drawn besides TaskName column.")]
        public string GroupColumn
        {
            get;set;
        }

        private bool ShouldSerializeGroupFont()
        {
            return _groupFont != null;
        }

        /// <summary>
        /// Gets or sets the font to use for display summary task on the grid view.
        /// </summary>
        [C1Category("Appearance"), C1Description("RenvaLin.SummaryFont", "Specifies the font use for display summary task on the grid.")]
        public Font SummaryFont
        {
            get
            {
                return _summaryFont;
            }
            set
            {
                if (_summaryFont != value)
                {
                    _summaryFont = value;
                    // Summary style is refreshed before the general grid styles, following the
                    // same order as GroupFont.
                    _grid.UpdateSummaryStyle();
                    _grid.UpdateGridStyles();
                }
            }
        }

        private bool ShouldSerializeSummaryFont()
        {
            return _summaryFont != null;
        }
        /// <summary>
        /// Gets or sets a value indicatng whether the RenvaLin control is in read only mode.
        /// If ReadOnly property is set to true, editing is prohibited for user but you can
        /// edit data in the code.
        /// </summary>
        [C1Category("Behavior"), C1Description("RenvaLin.ReadOnly", "Indicates whether the gantt view is in read only mode."), DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (_readOnly != value)
                {
                    _readOnly = value;
                    // Only user editing in the grid and chart is blocked; tasks can still be
                    // changed from code.
                    _grid.AllowEditing = !value;
                    _chart.AllowEditing = !value;
                    // Toolbar buttons are re-evaluated so edit commands reflect the read-only
                    // state.
                    UpdateToolStripItemState();
                }
            }
        }
        #endregion Behavior

        #region Layout

        /// <summary>
        /// Gets or sets the height of task bar.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RenvaLin.BarHeight", "Gets or sets the height of task bar.")]
        [DefaultValue(11)]
        public int BarHeight
        {
            get
            {
                if (AdaptiveBarHeight)
                {
                    // Font.Height is the starting minimum; BarTextFont only raises it, never
                    // lowers it.
                    int nHeight = Font.Height;
                    if (BarTextFont != null && BarTextFont.Height > nHeight)
                    {
                        nHeight = BarTextFont.Height;
                    }
                    // Scales the default bar height of 11 by how much the taller of Font and
                    // BarTextFont exceeds DefaultFont. For example, a 26-pixel font over a
                    // 13-pixel DefaultFont gives round(2 * 11) = 22. While AdaptiveBarHeight is
                    // on, the stored _barHeight is ignored but kept.
                    return (int)System.Math.Round(((float)nHeight / (float)DefaultFont.Height) * 11f);
                }

                return _barHeight;
            }
            set
            {
                if (_barHeight != value)
                {
                    IgnoreChartScrollingAdjust();
                    // Clamps the stored height to the range 6..50, so 3 becomes 6 and 80 becomes
                    // 50. The equality test above compares the raw value, so setting 3 twice still
                    // rebinds each time.
                    _barHeight = value < 6 ? 6 : value > 50 ? 50 : value;
                    // Rows are re-created so their heights follow the new bar height. Chart scroll
                    // adjustment is suppressed just before this so the rebind does not move the
                    // chart's scroll position.
                    RebindGrid(true);
                }
            }
        }

        /// <summary>
        /// Determines whether the BarHeight property should be serialized.
        /// </summary>
        private bool ShouldSerializeBarHeight()
        {
            // Compares the stored value, not the getter, so adaptive sizing never makes the
            // property look changed.
            return _barHeight != 11;
        }

        /// <summary>
        /// Gets or sets whether all bar heights to be adapted according to C1GantView Font.
        /// </summary>
        [C1Category("Layout")]
        [C1Description("RenvaLin.BarHeightAdaptive", 
            "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
        [DefaultValue(false)]
        public bool AdaptiveBarHeight
        {
            get
            {
                return _adaptiveBarHeight;
            }
            set
            {
                if (_adaptiveBarHeight != value)
                {
                    IgnoreChartScrollingAdjust();
                    // Rows are rebound because the effective BarHeight switches between the stored
                    // and the font-derived value.
                    _adaptiveBarHeight = value;
                    RebindGrid(true);
                }
            }
        }

        /// <summary>
        /// Gets or sets the width of the grid portion of the control.
        /// </summary>
        [C1Category("Layout"), C1Description("RenvaLin.GridWidth", "Specifies the width of the grid portion of the control."), DefaultValue(300)]
        public int GridWidth
        {
            get
            {
                return _gridWidth;
            }
            set
            {
                // Values below 80 are raised to 80, so the grid panel never collapses to nothing.
                if (value < 80)
                {
                    value = 80;
                }

                if (_gridWidth != value)
                {
                    _gridWidth = value;
                    // While the chart is hidden the width is only stored; the grid's actual width
                    // is left alone until the chart is visible again.
                    if (_chartVisible)
                    {
                        _grid.Width = value;
                    }
                }
            }
        }

        #endregion Layout

        #region Project

        /// <summary>
        /// Gets the collection of tasks.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.Tasks", "The collection of tasks."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(TaskCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public TaskCollection Tasks
        {
            get
            {
                return _project.Tasks;
            }
        }
        /// <summary>
        /// Determines whether the Tasks property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeTasks()
        {
            return (Tasks.Count > 0);
        }

        /// <summary>
        /// Gets or sets the project summary task.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.ProjectSummary", "The project summary.")]
        public Task ProjectSummary
        {
            get
            {
                return _project.ProjectSummary;
            }
            // Replaces the project's summary task directly, with no view refresh here.
            set
            {
                _project.ProjectSummary = value;
            }
        }

        /// <summary>
        /// Gets a collection of resources.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.Resources", "The collection of resources."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(ResourceCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public ResourceCollection Resources
        {
            get
            {
                return _project.Resources;
            }
        }
        /// <summary>
        /// Determines whether the Resources property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeResources()
        {
            return (Resources.Count > 0);
        }

        /// <summary>
        /// Gets or sets whether the project is scheduled from its start date or scheduled from its finish date.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.ScheduleFrom", "Indicates whether the project is scheduled from its start date or from its finish date."), DefaultValue(ScheduleFrom.ProjectStartDate), RefreshProperties(RefreshProperties.Repaint)]
        public ScheduleFrom ScheduleFrom
        {
            get
            {
                return _project.ScheduleFrom;
            }
            set
            {
                _project.ScheduleFrom = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicates whether the project will be rescheduled with Duration or Start/Finish priority.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.SchedulePriority", "Defines whether the project will be rescheduled with Duration or Start/Finish priority."), DefaultValue(SchedulePriority.StartOrFinish), RefreshProperties(RefreshProperties.Repaint)]
        public SchedulePriority SchedulePriority
        {
            get
            {
                return _project.SchedulePriority;
            }
            set
            {
                _project.SchedulePriority = value;
            }
        }

        /// <summary>
        /// Gets or sets the start date of the project.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.StartDate", "Specifies the start date of the project.")]
        public DateTime StartDate
        {
            get
            {
                return _project.StartDate;
            }
            set
            {
                _project.StartDate = value;
            }
        }
        /// <summary>
        /// Determines whether the StartDate property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeStartDate()
        {
            return _project.ShouldSerializeStartDate();
        }

        /// <summary>
        /// Gets or sets the finish date of the project.
        /// </summary>
        [C1Category("Project"), C1Description("RenvaLin.FinishDate", "Specifies the finish date of the project.")]
        public DateTime FinishDate
        {
            get
            {
                return _project.FinishDate;
            }
            set
            {
                _project.FinishDate = value;
            }
        }
        /// <summary>
        /// Determines whether the FinishDate property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeFinishDate()
        {
            return _project.ShouldSerializeFinishDate();
        }

        #endregion Project

        #region Schedule
        /// <summary>
        /// Gets or sets a culture ID used by the <see cref="RenvaLin"/>.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.Culture", "Specifies the culture ID used by the component."), DefaultValue(0), TypeConverter(typeof(CultureConverter)), Localizable(true)]
        public int Culture
        {
            get
            {
                return _schedule.CultureCode;
            }
            set
            {
                _schedule.CultureCode = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the culture ID used by the control overrides 
        /// the current user culture ID.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.UserCultureOverride", "If true, current user regional settings override the selected culture."), DefaultValue(true), Localizable(true)]
        public bool UserCultureOverride
        {
            get
            {
                return _schedule.UserCultureOverride;
            }
            set
            {
                _schedule.UserCultureOverride = value;
            }
        }

        /// <summary>
        /// Gets a <see cref="System.Globalization.CultureInfo"/> object that represents the 
        /// culture used by the <see cref="RenvaLin"/> component.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public System.Globalization.CultureInfo CultureInfo
        {
            get
            {
                return _schedule.CultureInfo;
            }
        }

        /// <summary>
        /// Gets or sets the format string for date values on the grid view.
        /// If not set, use the culture date format.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.GridDateFormat", "Specifies the format string for date values on the grid view."), DefaultValue(""), Localizable(true)]
        public string GridDateFormat
        {
            get
            {
                return _schedule.GridDateFormat;
            }
            set
            {
                _schedule.GridDateFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the format string for date values on the chart view.
        /// If not set, use the culture date format.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.ChartDateFormat", "Specifies the format string for date values on the chart view."), DefaultValue(""), Localizable(true)]
        public string ChartDateFormat
        {
            get
            {
                return _schedule.ChartDateFormat;
            }
            set
            {
                _schedule.ChartDateFormat = value;
            }
        }

        /// <summary>
        /// Gets or sets the first month of the fiscal year.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.FirstMonthOfFY", "The first month of the fiscal year."), DefaultValue(FirstMonthOfFY.January), Localizable(true)]
        public FirstMonthOfFY FirstMonthOfFY
        {
            get
            {
                return _schedule.FirstMonthOfFY;
            }
            set
            {
                _schedule.FirstMonthOfFY = value;
            }
        }
        /// <summary>
        /// Indicates if the fiscal year is named after the calendar 
        /// year in which it starts or after the calendar year in 
        /// which it ends.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.UseStartingYearForFY", "Indicates if the fiscal year starts in the same calendar year."), DefaultValue(false), Localizable(true)]
        public bool UseStartingYearForFY
        {
            get
            {
                return _schedule.UseStartingYearForFY;
            }
            set
            {
                _schedule.UseStartingYearForFY = value;
            }
        }

        /// <summary>
        /// Gets or sets the first working day of the week.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.FirstDayOfWeek", "The first working day of the week."), DefaultValue(Day.Default), Localizable(true)]
        public Day FirstDayOfWeek
        {
            get
            {
                return _schedule.FirstDayOfWeek;
            }
            set
            {
                _schedule.FirstDayOfWeek = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of working hours per day.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.HoursPerDay", "Specifies the number of work hours per day."), DefaultValue(8d)]
        public double HoursPerDay
        {
            get
            {
                return _schedule.HoursPerDay;
            }
            set
            {
                _schedule.HoursPerDay = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of working hours per week.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.HoursPerWeek", "Specifies the number of work hours per week."), DefaultValue(40d)]
        public double HoursPerWeek
        {
            get
            {
                return _schedule.HoursPerWeek;
            }
            set
            {
                _schedule.HoursPerWeek = value;
            }
        }

        /// <summary>
        /// Gets or sets the number of working days in a month.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.DaysPerMonth", "Specifies the number of working days in a month."), DefaultValue(20)]
        public int DaysPerMonth
        {
            get
            {
                return _schedule.DaysPerMonth;
            }
            set
            {
                _schedule.DaysPerMonth = value;
            }
        }

        /// <summary>
        /// Gets a collection of calendars that identify working times.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.CustomCalendars", "The collection of calendars that identify working times."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), Editor(typeof(CustomCalendarCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public CustomCalendarCollection CustomCalendars
        {
            get
            {
                return _schedule.CustomCalendars;
            }
        }
        /// <summary>
        /// Determines whether the CustomCalendars property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeCustomCalendars()
        {
            return (CustomCalendars.Count > 0);
        }

        /// <summary>
        /// Gets the default working hours during the day.
        /// </summary>
        [C1Category("Schedule"), C1Description("RenvaLin.DefaultWorkingTimes", "Specifies the default day working times."), DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(GenericExpandableConverter))]
        public WorkingTimes DefaultWorkingTimes
        {
            get
            {
                return _schedule.DefaultWorkingTimes;
            }
        }
        /// <summary>
        /// Determines whether the DefaultWorkingTimes property should be persisted.
        /// </summary>
        /// <returns>True if the property should be persisted; otherwise false.</returns>
        private bool ShouldSerializeDefaultWorkingTimes()
        {
            // DefaultWorkingTimes persists only when some of its content differs from defaults;
            // the collection itself is never replaced.
            return Util.ShouldSerializeObject(DefaultWorkingTimes);
        }
        #endregion
    }
}
