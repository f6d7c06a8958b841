using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using System.Xml;
using System.Xml.Serialization;
using C1.GanttView;
using C1.Win.RenvaLin.Localization;
using C1.Win.BrateTra;
using C1.Win.C1Themes.Shared;


namespace C1.Win.RenvaLin
{
	/// <summary>
	/// The RenvaLin control is used to display the project plans as bars on a timeline.
	/// </summary>
	public partial class RenvaLin : UserControl, System.ComponentModel.ISupportInitialize, System.ComponentModel.ISite, IC1ThemeControl
	{
		private void LoadFromXml(XmlNode root)
		{
			// Every attribute falls back to the default shown when it is missing, so partial XML
			// still loads.
			this.Version = XmlAttributeHelper.a(root, "version", 1);
			this.GridWidth = XmlAttributeHelper.a(root, "gridWidth", 300);

			this.ShowNonworkingTime = XmlAttributeHelper.a(root, "showNonworkingTime", true);
			this.ShowStartFinish = XmlAttributeHelper.a(root, "showStartFinish", true);
			this.ShowToday = XmlAttributeHelper.a(root, "showToday", true);
			this.ShowLinks = XmlAttributeHelper.a(root, "showLinks", true);
			this.barHeight = XmlAttributeHelper.a(root, "barHeight", 11);
			this.adaptiveBarHeight = XmlAttributeHelper.a(root, "adaptiveBarHeight", false);

			//
			// update single colors/fonts
			//
			if (!this.ThemeApplied)
			{
				string text = XmlAttributeHelper.a(root, "nonworkingTimeColor", string.Empty);
				if (text.Length > 0)
				{
					this.NonworkingTimeColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetNonworkingTimeColor();
				}
				text = XmlAttributeHelper.a(root, "startFinishLineColor", string.Empty);
				if (text.Length > 0)
				{
					this.StartFinishLineColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetStartFinishLineColor();
				}
				text = XmlAttributeHelper.a(root, "todayLineColor", string.Empty);
				if (text.Length > 0)
				{
					this.TodayLineColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetTodayLineColor();
				}
				text = XmlAttributeHelper.a(root, "marqueeColor", string.Empty);
				if (text.Length > 0)
				{
					this.MarqueeColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetMarqueeColor();
				}
				text = XmlAttributeHelper.a(root, "barTextForeColor", string.Empty);
				if (text.Length > 0)
				{
					this.BarTextForeColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetBarTextForeColor();
				}

				text = XmlAttributeHelper.a(root, "barTextFont", string.Empty);
				if (text.Length > 0)
				{
					this.BarTextFont = GanttHelpers.StringToFont(text);
				}
				else
				{
					this.BarTextFont = null;
				}

				text = XmlAttributeHelper.a(root, "groupFont", string.Empty);
				if (text.Length > 0)
				{
					this.GroupFont = GanttHelpers.StringToFont(text);
				}
				else
				{
					this.GroupFont = null;
				}

				text = XmlAttributeHelper.a(root, "summaryFont", string.Empty);
				if (text.Length > 0)
				{
					this.SummaryFont = GanttHelpers.StringToFont(text);
				}
				else
				{
					this.SummaryFont = null;
				}

				text = XmlAttributeHelper.a(root, "groupBackColor", string.Empty);
				if (text.Length > 0)
				{
					this.GroupBackColor = GanttHelpers.StringToColor(text);
				}
				else
				{
					this.ResetGroupBackColor();
				}
			}

			//
			// update complex types
			//
			this.Timescale.a(XmlAttributeHelper.d(root, "timescale"));
			this.ProgressLine.a(XmlAttributeHelper.d(root, "progressLine"));
			this.Schedule.a(XmlAttributeHelper.d(root, "schedule"));
			this.GroupDefinition.LoadSection(XmlAttributeHelper.d(root, "groupDefinition"));
			this.FilterDefinition.c(XmlAttributeHelper.d(root, "filterDefinition"));
			this.Project.a(XmlAttributeHelper.d(root, "project"));
			this.Columns.a(XmlAttributeHelper.d(root, "columns"));

			// options
			XmlNode optionsNode = XmlAttributeHelper.d(root, "Options");
			// The Options node is compared against the helper's "not found" value. When the node
			// is absent, the existing options object is kept unchanged.
			if (optionsNode != XmlAttributeHelper.a())
			{
				// The whole node, including its own element, is deserialized, so the element name
				// has to match what XmlSerializer expects for Options.
				this.options = (Options)new XmlSerializer(typeof(Options)).Deserialize(new StringReader(optionsNode.OuterXml));
			}
		}

		internal bool Initializing
		{
			get { return this.initializing; }
		}

		internal bool UpdatingSuppressed
		{
			// Updates are suppressed during initialization and while any nested suppression is
			// open. Any depth other than zero counts.
			get { return this.initializing || this.updateSuppressDepth != 0; }
		}
		
		internal int Version
		{
			get { return this.gridLineWidth; }
			set { this.gridLineWidth = value; }
		}

		internal bool IsDesignMode
		{
			get { return base.DesignMode; }
		}

		internal bool Grouping
		{
			get { return this.grouping; }
			set
			{
				if (this.grouping != value)
				{
					this.grouping = value;
				}
			}
		}

		/// <summary>
		/// Specifies the underlying Data Source for the control.
		/// </summary>
		/// <example> 
		/// The following code shows how to get the DataStorage and
		/// load the gantt view data from a file.
		/// <code language="cs">
		/// private void Data()
		/// {
		///     C1.GanttView.RenvaLinStorage cgvs = renvaLin1.DataStorage;
		///     C1.GanttView.TaskCollection tasks = cgvs.Tasks;
		///     string name = Path.Combine(Directory.GetCurrentDirectory(), "..\\..\\Data\\data.cgvs");
		///     cgvs.ReadXml(name);
		/// }
		/// </code>
		/// </example>
		[C1Category("Data")]
		[C1Description("RenvaLin.DataStorage", "The RenvaLinStorage object.")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public RenvaLinStorage DataStorage
		{
			get { return this.dataStorage; }
		}

		/// <summary>
		/// Specifies the project associated with the control.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Project Project
		{
			get { return this.project; }
		}
		
		/// <summary>
		/// Specifies the schedule associated
		/// with the GanttView control.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		[EditorBrowsable(EditorBrowsableState.Always)]
		public Schedule Schedule
		{
			get { return this.schedule; }
		}

		/// <summary>
		/// Returns a ToolStrip control on the GanttView control.
		/// </summary>
		/// <example> 
		/// The following code shows how to get the ToolStrip:
		/// <code language="cs">
		/// ToolStrip ts = renvaLin1.ToolStrip;
		/// </code>
		/// </example> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ToolStrip ToolStrip
		{
			get { return this.toolStrip; }
		}
		
		/// <summary>
		/// Returns the context menu strip for the grid view.
		/// </summary>
		/// <example> 
		/// The following code shows how to get the GridContextMenu:
		/// <code language="cs">
		/// ContextMenuStrip gridContextMenu = renvaLin1.GridContextMenu;
		/// </code>
		/// </example> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ContextMenuStrip GridContextMenu
		{
			get { return this.gridContextMenu; }
		}
		
		/// <summary>
		/// Returns the context menu strip for the chart view.
		/// </summary>
		/// <example> 
		/// The following code shows how to get the ChartContextMenu:
		/// <code language="cs">
		/// ContextMenuStrip chartContextMenu = renvaLin1.ChartContextMenu;
		/// </code>
		/// </example> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public ContextMenuStrip ChartContextMenu
		{
			get { return this.chartContextMenu; }
		}
		
		/// <summary>
		/// Returns the index of the row where the currency marker is placed
		/// in the grid view.
		/// </summary>
		/// <example>
		/// The following example gets the index of the selected Task:
		/// <code language="cs">
		/// int index = renvaLin1.SelectedTaskIndex;
		/// </code>
		/// </example> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public int SelectedTaskIndex
		{
			get
			{
				// Grid row 0 is the fixed header row, so task index n is grid row n+1. Row 0 or an
				// out-of-range row returns -1.
				int row = this.gridView.Row;
				if (row > 0 && row < this.gridView.Rows.Count)
				{
					return row - 1;
				}
				return -1;
			}
			set
			{
				// This setter converts from a task index to a grid row. Values outside the data
				// rows are ignored silently, so -1 does not clear the selection.
				value += 1;
				if (value > 0 && value < this.gridView.Rows.Count)
				{
					this.gridView.Row = value;
				}
			}
		}

		/// <summary>
		/// Returns the selected task or null if no task is selected.
		/// </summary>
		/// <example>
		/// The following example indicates the selected task:
		/// <code language="cs">
		/// Task t = renvaLin1.SelectedTask;
		/// </code>
		/// </example> 
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Task SelectedTask
		{
			get
			{
				int row = this.gridView.Row;
				RowCollection rows = this.gridView.Rows;
				if (row > 0 && row < rows.Count)
				{
					object ds = rows[row].DataSource;
					Task t = ds as Task;
					// A grouped or wrapped row holds a TaskRowSource rather than a Task, so the
					// task is unwrapped from it.
					if (t == null && ds is TaskRowSource)
					{
						t = (ds as TaskRowSource).aq();
					}
					return t;
				}
				return null;
			}
			set
			{
				// Setting null moves the current row to the fixed header row, which the getter
				// reports as no selection.
				if (null == value)
				{
					this.gridView.Row = 0;
					return;
				}
				int id = value.ID;
				RowCollection rc = this.gridView.Rows;
				// The match is by ID against every row, including rows whose data is any BaseTask.
				// If no row matches, the selection is left unchanged.
				for (int c = 0; c < rc.Count; ++c)
				{
					object ds = rc[c].DataSource;
					if (ds != null && ds is BaseTask && (ds as BaseTask).ID == id)
					{
						this.gridView.Row = c;
						break;
					}
				}
			}
		}
		
		[C1Description("RenvaLin.ChartViewZoomFactor", "Gets or Sets zoom factor of the chart view. The value must be between 0 and 11.")]
		[C1Category("Appearance")]
		[RefreshProperties(RefreshProperties.All)]
		public float ChartViewZoomFactor
		{
			get
			{
				// A negative stored factor means it has not been computed yet. The recalculation
				// runs lazily on first read.
				if (this.barOpacity < 0)
				{
					this.RecalculateTimescaleZoom();
				}
				return this.barOpacity;
			}
			set
			{
				// The chart layout is refreshed before validating, even when the value turns out
				// to be unchanged.
				this.RefreshChartLayout();

				// At design time, an out-of-range value throws so the property grid can report it.
				// At run time, the value is clamped to the range 0 to 11.
				if (value < 0 || value > 11)
				{
					if (this.IsDesignMode)
					{
						GanttHelpers.ThrowArgumentOutOfRange("ChartViewZoomFactor", Strings.Design.ZoomFactorOutOfRange);
					}
					else if (value > 11)
					{
						value = 11;
					}
					else if (value < 0)
					{
						value = 0;
					}
				}

				// Nothing is done when the value is unchanged, or when the timescale has no base
				// tier. In the second case, the Before event is never raised and the stored factor
				// stays as it was.
				if (this.barOpacity == value)
					return;

				ScaleTier st = this.Timescale.b();
				if (st == null)
					return;

				if (!this.UpdatingSuppressed)
					this.RaiseBeforeZoomFactorChange();

				// while zooming, it's too early to fire ZoomChanged event when ZoomChanged event is fired by Timescale.
				this.chartZoomUpdating = true;

				// The integer part of the zoom factor picks a tier spec and the fraction blends
				// toward the next one. For example, 3.25 uses specs[3] and moves a quarter of the
				// way toward specs[4]'s label density. The range check above keeps the index
				// between 0 and 11, so specs must hold at least 12 entries.
				int iCurrent = (int)(Math.Floor(value));
				
				TimescaleSpec[] specs = GanttHelpers.BuildTierSpecs(this.Timescale.b(st), this.CultureInfo);
				TimescaleSpec fCurrent = specs[iCurrent];

				int columnWidth = GanttHelpers.MeasureLongestLabel(fCurrent.Label, this.Font, this.CultureInfo);
				double fNow = GanttHelpers.GetLabelDensity(fCurrent.Units, fCurrent.Amount, fCurrent.Label, this.Font, this.CultureInfo);

				TimescaleSpec fNext = iCurrent < specs.Length - 1 ? specs[iCurrent + 1] : fCurrent;
				double fNext2 = GanttHelpers.GetLabelDensity(fNext.Units, fNext.Amount, fNext.Label, this.Font, this.CultureInfo);
				// This is a linear interpolation of the label density between the current spec and
				// the next. At the last spec, fNext equals fCurrent, so the fraction has no
				// effect.
				double fNewShouldBe = fNow + (value - Math.Floor(value)) * (fNext2 - fNow);

				// The pixel width of one tick is the density multiplied by the tick's length in
				// days. If the density is 20 per day and the unit is 7 days, the width is 140.
				int newSize = (int)(fNewShouldBe * GanttHelpers.ToTimeSpan(fCurrent.Units, fCurrent.Amount).TotalDays);
				// A tick wider than twice its longest label is too coarse. In that case the code
				// steps to the next finer spec and keeps the interpolated density.
				if (newSize > 2 * columnWidth)
				{
					fCurrent = fNext;

					iCurrent++;
					columnWidth = GanttHelpers.MeasureLongestLabel(fCurrent.Label, this.Font, this.CultureInfo);

					newSize = (int)(fNewShouldBe * GanttHelpers.ToTimeSpan(fCurrent.Units, fCurrent.Amount).TotalDays);

					// The Amount is widened until the label fits, and it is capped at 50 so the
					// loop ends even when no count makes the width reach the label width.
					while (newSize < columnWidth && fCurrent.Amount < 50)
					{
						fCurrent.Amount++;
						newSize = (int)(fNewShouldBe * GanttHelpers.ToTimeSpan(fCurrent.Units, fCurrent.Amount).TotalDays);
					}
				}
				
				st.Units = fCurrent.Units;
				st.Count = fCurrent.Amount;
				st.Format = fCurrent.Label;
				st.MinWidth = newSize;

				double visibleTickMarksWidth = Chart.GetTierSpacing(st);

				// set text tiers
				ScaleTier st2;
				// The other tiers reuse the same spec index as the bottom tier so that all tiers
				// stay aligned. Each count is then raised, up to 50, until that tier's spacing is
				// no larger than the bottom tier's tick spacing.
				for (st2 = this.Timescale.a(st); st2 != null; st2 = this.Timescale.a(st2))
				{
					specs = GanttHelpers.BuildTierSpecs(this.Timescale.b(st2), this.CultureInfo);
					fCurrent = specs[iCurrent];

					st2.Units = fCurrent.Units;
					st2.Count = fCurrent.Amount;
					st2.Format = fCurrent.Label;
					st2.MinWidth = GanttHelpers.MeasureLongestLabel(fCurrent.Label, this.Font, this.CultureInfo);

					while (Chart.GetTierSpacing(st2) > visibleTickMarksWidth && st2.Count < 50)
					{
						st2.Count++;
					}
				}

				this.chartZoomUpdating = false;
				this.barOpacity = value;
				this.zoomFactorSet = true;

				this.showProjectSummaryFlag = false;
				if (!this.UpdatingSuppressed)
					this.RaiseZoomFactorChanged();
			}
		}

		private bool ShouldSerializeZoomFactor()
		{
			// The factor is serialized only after an explicit set has produced a valid,
			// non-negative value.
			return this.zoomFactorSet && this.barOpacity >= 0;
		}
		
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public IComparer<Task> CurrentComparer
		{
			get
			{
				return this.Tasks.CurrentComparer;
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? ChartStartDate
		{
			get
			{
				if (!this.chartGrid.GetStartOverride().HasValue)
					return new DateTime?(this.chartGrid.GetTimelineStart());
				else
					return this.chartGrid.GetStartOverride();
			}
			set
			{
				DateTime? start = this.chartGrid.GetStartOverride();
				DateTime? finish = value;

				// The override is compared with the new value, not with the computed start, so
				// assigning the currently displayed date still fixes an override. A null value
				// clears the override and returns to the timeline's own start.
				if (start != finish)
				{
					this.chartGrid.SetStartOverride(value);
					this.chartGrid.InvalidateLayout(true);
				}
			}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public DateTime? ChartFinishDate
		{
			get
			{
				if (!this.chartGrid.GetEndOverride().HasValue)
					return new DateTime?(this.chartGrid.GetTimelineEnd());
				else
					return this.chartGrid.GetEndOverride();
			}
			set
			{
				DateTime? start = this.chartGrid.GetEndOverride();
				DateTime? finish = value;

				// This mirrors ChartStartDate: a null value returns to the computed timeline end,
				// and the layout is rebuilt only when the override actually changes.
				if (start != finish)
				{
					this.chartGrid.SetEndOverride(value);
					this.chartGrid.InvalidateLayout(true);
				}
			}
		}

		/// <summary>
		/// Specifies the custom background color of the toolbar.
		/// </summary>
		/// <example> 
		/// The following example sets the ToolbarBackColor to Color.Blue:
		/// <code language="cs">
		/// renvaLin1.ToolbarBackColor = Color.Blue;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.ToolbarBackColor", "Specifies the custom background color of the toolbar.")]
		public Color ToolbarBackColor
		{
			get
			{
				return this.toolbarBackColorValue;
			}
			set
			{
				// Color.Empty is ignored, so this property cannot be cleared. The stored value
				// reaches the toolbar only under the Custom visual style. Under other styles it is
				// kept for a later switch to Custom.
				if (!value.IsEmpty)
				{
					if (this.toolbarBackColorValue.IsEmpty || this.toolbarBackColorValue != value)
					{
						this.toolbarBackColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.toolStrip.BackColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeToolbarBackColor()
		{
			return ToolbarBackColor !=
				Color.FromKnownColor(KnownColor.Control);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetToolbarBackColor()
		{
			ToolbarBackColor =
				Color.FromKnownColor(KnownColor.Control);
		}

		/// <summary>
		/// Specifies the custom color of the splitter between
		/// the grid and chart views.
		/// </summary>
		/// <example> 
		/// The following example sets the splitter color to StandardColors.Splitter:
		/// <code language="cs">
		/// renvaLin1.SplitterColor = C1.Win.RenvaLin.StandardColors.Splitter;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.SplitterColor", "Specifies the custom color of the splitter between the grid and chart views.")]
		public Color SplitterColor
		{
			get
			{
				return this.splitterColorValue;
			}
			set
			{
				// As with the toolbar colour, an empty value is ignored, and the splitter is
				// repainted only under the Custom style.
				if (!value.IsEmpty)
				{
					if (this.splitterColorValue.IsEmpty || this.splitterColorValue != value)
					{
						this.splitterColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.splitter.BackColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeSplitterColor()
		{
			return SplitterColor !=
				GanttResources.SlateColor;
		}
		public void ResetSplitterColor()
		{
			SplitterColor =
				GanttResources.SlateColor;
		}

		/// <summary>
		/// Specifies the custom color of cell borders in the grid
		/// and chart views.
		/// </summary>
		/// <example> 
		/// The following example sets the CellBorderColor to StandardColors.CellBorder:
		/// <code language="cs">
		/// renvaLin1.CellBorderColor = C1.Win.RenvaLin.StandardColors.CellBorder;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.CellBorderColor", "Specifies the custom color of cell borders in the grid and chart views.")]
		public Color CellBorderColor
		{
			get
			{
				return this.cellBorderColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.cellBorderColorValue.IsEmpty || this.cellBorderColorValue != value)
					{
						this.cellBorderColorValue = value;
						// The border colour is applied to both grid styles but only to the chart's
						// Normal style, and only under the Custom visual style.
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Normal.Border.Color = value;
							this.gridView.Styles.Highlight.Border.Color = value;
							this.chartGrid.Styles.Normal.Border.Color = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeCellBorderColor()
		{
			return CellBorderColor !=
				Color.FromKnownColor(KnownColor.Control);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetCellBorderColor()
		{
			CellBorderColor =
				Color.FromKnownColor(KnownColor.Control);
		}

		/// <summary>
		/// Specifies the custom background color of the fixed column/timescale area.
		/// </summary>
		/// <example> 
		/// The following example sets the FixedBackColor to StandardColors.FixedBackgroundHl:
		/// <code language="cs">
		/// renvaLin1.FixedBackColor = C1.Win.RenvaLin.StandardColors.FixedBackgroundHl;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.FixedBackColor", "Specifies the custom background color of the fixed column/timescale area.")]
		[C1Category("Colors")]
		public Color FixedBackColor
		{
			get
			{
				return this.fixedBackColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.fixedBackColorValue.IsEmpty || this.fixedBackColorValue != value)
					{
						this.fixedBackColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Fixed.BackColor = value;
							this.chartGrid.Styles.Fixed.BackColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeFixedBackColor()
		{
			return FixedBackColor !=
				Color.FromKnownColor(KnownColor.Control);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedBackColor()
		{
			FixedBackColor =
				Color.FromKnownColor(KnownColor.Control);
		}

		/// <summary>
		/// Specifies the custom foreground color of the fixed column/timescale area.
		/// </summary>
		/// <example> 
		/// The following example sets the FixedForeColor to StandardColors.FixedForegroundHl:
		/// <code language="cs">
		/// renvaLin1.FixedForeColor = C1.Win.RenvaLin.StandardColors.FixedForegroundHl;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.FixedForeColor", "Specifies the custom foreground color of the fixed column/timescale area.")]
		public Color FixedForeColor
		{
			get
			{
				return this.fixedForeColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.fixedForeColorValue.IsEmpty || this.fixedForeColorValue != value)
					{
						this.fixedForeColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Fixed.ForeColor = value;
							this.chartGrid.Styles.Fixed.ForeColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeFixedForeColor()
		{
			return FixedForeColor !=
				Color.FromKnownColor(KnownColor.ControlText);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedForeColor()
		{
			FixedForeColor =
				Color.FromKnownColor(KnownColor.ControlText);
		}
		
		/// <summary>
		/// Specifies the custom color of cell borders in the fixed area.
		/// </summary>
		/// <example> 
		/// The following example sets the FixedCellBorderColor to StandardColors.FixedCellBorder:
		/// <code language="cs">
		/// renvaLin1.FixedCellBorderColor = C1.Win.RenvaLin.StandardColors.FixedCellBorder;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.FixedCellBorderColor", "Specifies the custom color of cell borders in the fixed area.")]
		public Color FixedCellBorderColor
		{
			get
			{
				return this.fixedCellBorderColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.fixedCellBorderColorValue.IsEmpty || this.fixedCellBorderColorValue != value)
					{
						this.fixedCellBorderColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Fixed.Border.Color = value;
							this.chartGrid.Styles.Fixed.Border.Color = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeFixedCellBorderColor()
		{
			return FixedCellBorderColor !=
				Color.FromKnownColor(KnownColor.ControlDark);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetFixedCellBorderColor()
		{
			FixedCellBorderColor =
				Color.FromKnownColor(KnownColor.ControlDark);
		}

		/// <summary>
		/// Specifies the custom background color of the highlighted row in the grid view.
		/// </summary>
		/// <example> 
		/// The following example sets the HighlightBackColor to StandardColors.HighlightBackground:
		/// <code language="cs">
		/// renvaLin1.HighlightBackColor = StandardColors.HighlightBackground;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.HighlightBackColor", "Specifies the custom background color of the highlighted row in the grid view.")]
		public Color HighlightBackColor
		{
			get
			{
				return this.highlightBackColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.highlightBackColorValue.IsEmpty || this.highlightBackColorValue != value)
					{
						this.highlightBackColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Highlight.BackColor = value;
							this.chartGrid.Styles.Highlight.BackColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeHighlightBackColor()
		{
			return HighlightBackColor !=
				Color.FromKnownColor(KnownColor.Highlight);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightBackColor()
		{
			HighlightBackColor =
				Color.FromKnownColor(KnownColor.Highlight);
		}

		/// <summary>
		/// Specifies the custom foreground color of the highlighted row in the grid view.
		/// </summary>
		/// <example> 
		/// The following example sets the HighlightForeColor to StandardColors.HighlightingColor:
		/// <code language="cs">
		/// renvaLin1.HighlightForeColor = C1.Win.RenvaLin.StandardColors.HighlightingColor;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.HighlightForeColor", "Specifies the custom foreground color of the highlighted row in the grid view.")]
		public Color HighlightForeColor
		{
			get
			{
				return this.highlightForeColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.highlightForeColorValue.IsEmpty || this.highlightForeColorValue != value)
					{
						this.highlightForeColorValue = value;
						if (this.VisualStyle == VisualStyle.Custom)
						{
							this.gridView.Styles.Highlight.ForeColor = value;
							this.chartGrid.Styles.Highlight.ForeColor = value;
						}
					}
				}
			}
		}
		private bool ShouldSerializeHighlightForeColor()
		{
			return HighlightForeColor !=
				Color.FromKnownColor(KnownColor.HighlightText);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetHighlightForeColor()
		{
			HighlightForeColor =
				Color.FromKnownColor(KnownColor.HighlightText);
		}

		/// <summary>
		/// Specifies the background color of the empty area below the tasks.
		/// </summary>
		/// <example> 
		/// The following example sets the EmptyAreaBackColor to StandardColors.EmptyArea:
		/// <code language="cs">
		/// renvaLin1.EmptyAreaBackColor = C1.Win.RenvaLin.StandardColors.EmptyArea;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.EmptyAreaBackColor", "Specifies the background color of the empty area below the tasks.")]
		[C1Category("Colors")]
		public Color EmptyAreaBackColor
		{
			get
			{
				return this.emptyAreaBackColorValue;
			}
			set
			{
				if (!value.IsEmpty)
				{
					if (this.emptyAreaBackColorValue.IsEmpty || this.emptyAreaBackColorValue != value)
					{
						this.emptyAreaBackColorValue = value;
						// Unlike the other custom colours, the empty-area colour is applied
						// regardless of the visual style.
						this.gridView.Styles.EmptyArea.BackColor = value;
						this.chartGrid.Styles.EmptyArea.BackColor = value;
					}
				}
			}
		}
		private bool ShouldSerializeEmptyAreaBackColor()
		{
			return EmptyAreaBackColor !=
				Color.FromKnownColor(KnownColor.AppWorkspace);
		}
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void ResetEmptyAreaBackColor()
		{
			EmptyAreaBackColor =
				Color.FromKnownColor(KnownColor.AppWorkspace);
		}

		/// <summary>
		/// Specifies the color of the project start/finish date lines.
		/// </summary>
		/// <example> 
		/// The following example sets the StartFinishLineColor to StandardColors.StartFinishLine:
		/// <code language="cs">
		/// renvaLin1.StartFinishLineColor = C1.Win.RenvaLin.StandardColors.StartFinishLine;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.StartFinishLineColor", "Specifies the color of the project start/finish date lines.")]
		[C1Category("Colors")]
		public Color StartFinishLineColor
		{
			get
			{
				return this.milestoneColor;
			}
			set
			{
				if (this.milestoneColor != value)
				{
					this.milestoneColor = value;
					// The chart is repainted only when the start and finish lines are shown.
					// Otherwise the new colour appears the next time they are drawn.
					if (this.ShowStartFinish)
					{
						this.InvalidateChart();
					}
				}
			}
		}
		private bool ShouldSerializeStartFinishLineColor()
		{
			return StartFinishLineColor !=
				GanttResources.SilverColor;
		}
		public void ResetStartFinishLineColor()
		{
			StartFinishLineColor =
				GanttResources.SilverColor;
		}

		/// <summary>
		/// Specifies the color of the "today" line.
		/// </summary>
		/// <example> 
		/// The following example sets the TodayLineColor to StandardColors.TodayLine:
		/// <code language="cs">
		/// renvaLin1.TodayLineColor = C1.Win.RenvaLin.StandardColors.TodayLine;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.TodayLineColor", "Specifies the color of the \"today\" line.")]
		[C1Category("Colors")]
		public Color TodayLineColor
		{
			get
			{
				return this.summaryBarColor;
			}
			set
			{
				if (this.summaryBarColor != value)
				{
					this.summaryBarColor = value;
					if (this.ShowToday)
					{
						this.InvalidateChart();
					}
				}
			}
		}
		private bool ShouldSerializeTodayLineColor()
		{
			return TodayLineColor !=
				GanttResources.OrangeColor;
		}
		public void ResetTodayLineColor()
		{
			TodayLineColor =
				GanttResources.OrangeColor;
		}
		
		/// <summary>
		/// Specifies the color of the brush for drawing non-working time.
		/// </summary>
		/// <example> 
		/// The following example sets the NonworkingTimeColor to StandardColors.NonWorkingBackground:
		/// <code language="cs">
		/// renvaLin1.NonworkingTimeColor = C1.Win.RenvaLin.StandardColors.NonWorkingBackground;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.NonworkingTimeColor", "Specifies the color of the brush for drawing non-working time.")]
		[C1Category("Colors")]
		public Color NonworkingTimeColor
		{
			get
			{
				return this.nonworkingTimeColorValue;
			}
			set
			{
				if (this.nonworkingTimeColorValue != value)
				{
					this.nonworkingTimeColorValue = value;
					if (this.ShowNonworkingTime)
					{
						this.InvalidateChart();
					}
				}
			}
		}
		private bool ShouldSerializeNonworkingTimeColor()
		{
			return NonworkingTimeColor !=
				GanttResources.SmokeColor;
		}
		public void ResetNonworkingTimeColor()
		{
			NonworkingTimeColor =
				GanttResources.SmokeColor;
		}

		/// <summary>
		/// Specifies the color of marquee displayed on the chart view
		/// when resizing or moving task rectangles.
		/// </summary>
		/// <example> 
		/// The following example sets the MarqueeColor to StandardColors.Marquee:
		/// <code language="cs">
		/// renvaLin1.MarqueeColor = C1.Win.RenvaLin.StandardColors.Marquee;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.MarqueeColor", "Specifies the color of marquee displayed on the chart view when resizing or moving task rectangles.")]
		public Color MarqueeColor
		{
			get
			{
				return this.barBackColor;
			}
			set
			{
				// No invalidation is done here, because the marquee takes the colour the next time
				// it is drawn.
				this.barBackColor = value;
			}
		}
		private bool ShouldSerializeMarqueeColor()
		{
			return MarqueeColor !=
				GanttResources.RedColor;
		}
		public void ResetMarqueeColor()
		{
			MarqueeColor =
				GanttResources.RedColor;
		}

		/// <summary>
		/// Specifies the foreground color of the grid view.
		/// </summary>
		/// <example> 
		/// The following example sets the GridForeColor to StandardColors.GridForground:
		/// <code language="cs">
		/// renvaLin1.GridForeColor = C1.Win.RenvaLin.StandardColors.GridForground;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.GridForeColor", "Specifies the foreground color of the grid view.")]
		[C1Category("Colors")]
		public Color GridForeColor
		{
			get
			{
				return this.gridForeColorValue;
			}
			set
			{
				if (this.gridForeColorValue != value)
				{
					this.gridForeColorValue = value;
					// An empty colour means no override, and the grid then follows the control's
					// own ForeColor. This is why the serializer checks only for Empty.
					if (!value.IsEmpty)
					{
						this.gridView.ForeColor = value;
					}
					else
					{
						this.gridView.ForeColor = this.ForeColor;
					}
				}
			}
		}
		private bool ShouldSerializeGridForeColor()
		{
			return !this.gridForeColorValue.IsEmpty;
		}
		public void ResetGridForeColor()
		{
			this.GridForeColor = Color.Empty;
		}

		/// <summary>
		/// Specifies the foreground color of bar text on the chart view.
		/// </summary>
		/// <example> 
		/// The following example sets the BarTextForeColor to 
		/// C1.Win.RenvaLin.StandardColors.BarText:
		/// <code language="cs">
		/// renvaLin1.BarTextForeColor = C1.Win.RenvaLin.StandardColors.BarText;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.BarTextForeColor", "Specifies the foreground color of bar text on the chart view.")]
		public Color BarTextForeColor
		{
			get
			{
				return this.barTextForeColorValue;
			}
			set
			{
				if (this.barTextForeColorValue != value)
				{
					this.barTextForeColorValue = value;
					// An empty value makes the chart follow the control's ForeColor.
					if (!value.IsEmpty)
					{
						this.chartGrid.ForeColor = value;
					}
					else
					{
						this.chartGrid.ForeColor = this.ForeColor;
					}
				}
			}
		}
		private bool ShouldSerializeBarTextForeColor()
		{
			return !this.barTextForeColorValue.IsEmpty;
		}
		public void ResetBarTextForeColor()
		{
			this.BarTextForeColor = Color.Empty;
		}
		
		/// <summary>
		/// Specifies the background color use for display group task
		/// on the grid view.
		/// </summary>
		/// <example> 
		/// The following example sets the GroupBackColor to StandardColors.GroupBackground:
		/// <code language="cs">
		/// renvaLin1.GroupBackColor = C1.Win.RenvaLin.StandardColors.GroupBackground;
		/// </code>
		/// </example> 
		[C1Category("Colors")]
		[C1Description("RenvaLin.GroupBackColor", "Specifies the background color use for display group task on the grid view.")]
		public Color GroupBackColor
		{
			get
			{
				return this.groupBackColor;
			}
			set
			{
				if (this.groupBackColor != value)
				{
					this.groupBackColor = value;
					// The group style is rebuilt so that existing group rows pick up the new
					// colour.
					this.gridView.CreateGroupStyle();
				}
			}
		}
		private bool ShouldSerializeGroupBackColor()
		{
			return this.groupBackColor != GanttResources.ChiffonColor;
		}
		public void ResetGroupBackColor()
		{
			this.GroupBackColor = GanttResources.ChiffonColor;
		}

		#region ** visual style
		/// <summary>
		/// Specifies the visual style of the RenvaLin.
		/// </summary>
		[C1Category("Appearance")]
		[C1Description("RenvaLin.VisualStyle", "The visual style of the RenvaLin control.")]
		public VisualStyle VisualStyle
		{
			get
			{
				return this.styleRegistry.c();
			}
			set
			{
				// The style is stored first and then reapplied, so the custom colours above take
				// effect whenever Custom is selected.
				this.styleRegistry.a(value);
				this.ApplyVisualStyle();
			}
		}
		protected bool ShouldSerializeVisualStyle()
		{
			return styleRegistry.b();
		}
		public void ResetVisualStyle()
		{
			styleRegistry.a();
			this.ApplyVisualStyle();
		}
		protected void OnAmbientChangedVisualStyle()
		{
			// Ambient changes can arrive after disposal, and applying a style then would touch
			// released child controls.
			if (!this.IsDisposed)
				this.ApplyVisualStyle();
		}
		#endregion

		/// <summary>
		/// Specifies whether the toolbar with the command buttons
		/// is visible.
		/// </summary>
		/// <example> 
		/// The following example sets the ShowToolbar to false, which hides the toolbar:
		/// <code language="cs">
		/// renvaLin1.ShowToolbar = false;
		/// </code>
		/// </example> 
		[C1Description("RenvaLin.ShowToolbar", "Specifies whether the toolbar with the command buttons is visible.")]
		[C1Category("Appearance")]
		[DefaultValue(true)]
		public bool ShowToolbar
		{
			get
			{
				return this.toolStrip.Visible;
			}
			set
			{
				this.toolStrip.Visible = value;
				// The toolbar label is shown and hidden together with the strip, while the getter
				// reads only the strip.
				this.toolbarLabel.Visible = value;
			}
		}
	}
}
