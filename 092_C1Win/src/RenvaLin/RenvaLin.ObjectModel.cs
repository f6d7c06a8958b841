using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Windows.Forms;
using System.Xml.Serialization;
using C1.Win.RenvaLin.Localization;
using C1.Win.RenvaLin.Printing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.RenvaLin
{
    /// <summary>
    /// Represents the Gantt Chart control. 
    /// </summary>
    public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IC1ThemeControl
    {
        #region ** object model

        /// <summary>
        /// Gets the collection of grid columns.
        /// </summary>
        [C1Description("RenvaLin.Columns", "The collection of grid columns.")]
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
            Editor(typeof(C1.Win.RenvaLin.Design.ColumnCollectionEditor), typeof(UITypeEditor))]
        public ColumnCollection Columns 
        {
            get 
            {
                return columnList; 
            }
        }
        private bool ShouldSerializeColumns()
        {
            // Columns are written by the designer only when at least one exists; an empty
            // collection leaves no trace in the generated code.
            bool result = this.Columns.Count > 0;
            return result;
        }

        /// <summary>
        /// Gets the collection of non-standard bar styles.
        /// </summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
            Editor(typeof(C1.Win.RenvaLin.Design.BarStyleCollectionEditor), typeof(UITypeEditor))]
        [C1Description("RenvaLin.BarStyles", "The collection of non-standard bar styles.")]
        public BarStyleCollection BarStyles
        {
            get 
            {
                return project.BarStyles; 
            }
        }
        private bool ShouldSerializeBarStyles()
        {
            bool result = this.BarStyles.Count > 0;
            return result;
        }

        /// <summary>
        /// Specifies the timescale settings.
        /// </summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(TimescaleConverter))]
        [C1Description("RenvaLin.Timescale", "Specifies the timescale settings.")]
        public Timescale Timescale
        {
            get 
            {
                return timescale; 
            }
        }
        private bool ShouldSerializeTimescale()
        {
            // Written only when the timescale has at least one value worth saving, so unchanged
            // settings stay out of the generated code.
            bool result = GanttHelpers.HasSerializedValues(this.timescale);
            return result;
        }

        /// <summary>
        /// Specifies the progress line settings.
        /// </summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(ProgressLineConverter))]
        [C1Description("RenvaLin.ProgressLine", "Specifies the progress line settings.")]
        public ProgressLine ProgressLine
        {
            get 
            {
                return progressLine; 
            }
        }

        private bool ShouldSerializeProgressLine()
        {
            bool result = GanttHelpers.HasSerializedValues(this.progressLine);
            return result;
        }


        /// <summary>
        /// Indicates whether the Gantt chart highlights project start and finish dates.
        /// </summary>
        [C1Description("RenvaLin.ShowStartFinish", "Indicates whether the Gantt chart highlights project start and finish dates.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowStartFinish
        {
            get 
            {
                return showStartFinishFlag; 
            }
            set 
            {
                // Setting the same value again returns early and does not cause a redraw.
                if (showStartFinishFlag == value) return;
                showStartFinishFlag = value;
                this.InvalidateChart();
            }
        }

        /// <summary>
        /// Indicates whether the Gantt chart highlights today's date.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(true)]
        [C1Description("RenvaLin.ShowToday", "Indicates whether the Gantt chart highlights today's date.")]
        public bool ShowToday
        {
            get 
            {
                // This getter and setter work on the same field as the flag that other code reads;
                // what is drawn for "today" depends on this field.
                return showLinksFlag; 
            }
            set 
            {
                if (showLinksFlag == value) return;
                showLinksFlag = value;
                this.InvalidateChart();
            }
        }

        /// <summary>
        /// Indicates whether the Gantt chart draws non-working time.
        /// </summary>
        [C1Description("RenvaLin.ShowNonworkingTime", "Indicates whether the Gantt chart draws non-working time.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowNonworkingTime
        {
            get 
            {
                return showNonworkingTimeFlag; 
            }
            set 
            {
                if (showNonworkingTimeFlag == value) return;
                showNonworkingTimeFlag = value;
                this.InvalidateChart();
            }
        }

        /// <summary>
        /// Indicates whether the Gantt chart draws link lines.
        /// </summary>
        [C1Description("RenvaLin.ShowLinks", "Indicates whether the Gantt chart draws link lines.")]
        [C1Category("Appearance")]
        [DefaultValue(true)]
        public bool ShowLinks
        {
            get 
            {
                // This is the field that controls whether link lines are drawn.
                return showLinksFlag2; 
            }
            set 
            {
                if (showLinksFlag2 == value) return;
                showLinksFlag2 = value;
                this.InvalidateChart();
            }
        }

        /// <summary>
        /// Indicates whether the project's summary task is shown.
        /// </summary>
        [C1Description("RenvaLin.ShowProjectSummary", "Indicates whether the project's summary task is shown.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public bool ShowProjectSummary
        {
            get
            {
                return showProjectSummaryFlag2;
            }
            set
            {
                if (showProjectSummaryFlag2 == value) return;
                // Refreshes layout and captures the current grid row before the flag changes, so
                // the same row can be reselected after the task list is rebuilt.
                this.RefreshChartLayout();
                int curRow = gridView.Row;
                showProjectSummaryFlag2 = value;
                projectSummaryButton.Checked = value;
                // Raising the collection-changed notification makes the task model rebuild its
                // rows with or without the summary row, so this must come after the flag is
                // stored.
                project.TaskModel.OnCollectionChanged();
                if (value == false)
                {
                    // Once the summary row is hidden it is expanded again, so none of its child
                    // tasks stay hidden under a collapsed row the user can no longer reach.
                    this.ProjectSummary.IsCollapsed = false;
                }
                // Filtering is applied again after the rows change, because the visible set
                // depends on whether the summary row is present.
                this.ApplyFilterVisibility();
                // Restores the row index captured earlier; adding or removing the summary row
                // shifts the rows, so the same index may now point to a different task.
                gridView.Row = curRow;
            }
        }

        /// <summary>
        /// Information for printing.
        /// </summary>
        [C1Category("Printing")]
        [TypeConverter(typeof(PrintInfoConverter))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("RenvaLin.PrintInfo", "Information related to printing the ganttview.")]
        public PrintInfo PrintInfo
        {
            get
            {
                return abs;
            }
        }

        private bool ShouldSerializePrintInfo()
        {
            // Print settings are written only while printing is enabled, so any values set while
            // it is disabled are not saved by the designer.
            bool result = printingEnabled && GanttHelpers.HasSerializedValues(abs);
            return result;
        }

        /// <summary>
        /// Indicates whether printing feature is enabled by user.
        /// </summary>
        [C1Category("Printing")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [C1Description("RenvaLin.EnablePrinting", "Indicates whether printing feature is enabled by user.")]
        public bool EnablePrinting
        {
            get
            {
                return printingEnabled;
            }
            set
            {
                if (printingEnabled != value)
                {
                    printingEnabled = value;
                    // The button's state is read from the print settings after the flag is stored,
                    // so the settings see the new value.
                    printButton.Enabled = this.abs.IsPrintingEnabled;
                }
            }
        }

        /// <summary>
        /// Specifies the font used in row/column headers.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue((string)null)]
        [C1Description("RenvaLin.FixedFont", "Specifies the font used in row/column headers.")]
        public Font FixedFont
        {
            get
            {
                return barTextFont;
            }
            set
            {
                // The check is on the old font, so assigning null when the font is already null
                // goes into the branch again and resets both grids' fixed style fonts.
                if (barTextFont == null || !barTextFont.Equals(value))
                {
                    barTextFont = value;
                    // Headers in both the task grid and the chart grid use the same font, so both
                    // fixed styles are set together.
                    gridView.Styles.Fixed.Font = barTextFont;
                    chartGrid.Styles.Fixed.Font = barTextFont;
                    this.InvalidateChart();
                }
            }
        }

        /// <summary>
        /// Specifies the font used for bar text on the chart view.
        /// </summary>
        [DefaultValue((string)null)]
        [C1Category("Appearance")]
        [C1Description("RenvaLin.BarTextFont", "Specifies the font used for bar text on the chart view.")]
        public Font BarTextFont
        {
            get
            {
                return barTextFontOverride;
            }
            set
            {
                // Fonts are compared by reference here, so assigning an equal but separate Font
                // instance still counts as a change and redraws the chart.
                if (barTextFontOverride != value)
                {
                    barTextFontOverride = value;
                    this.InvalidateChart();
                }
            }
        }

        /// <summary>
        /// Specifies the font use for display group task on the grid view.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RenvaLin.GroupFont", "Specifies the font use for display group task on the grid view.")]
        public Font GroupFont
        {
            get
            {
                return groupFont;
            }
            set
            {
                // Reference comparison; the group style is rebuilt and row styles are reapplied so
                // existing group rows pick up the new font.
                if (groupFont != value)
                {
                    groupFont = value;
                    gridView.CreateGroupStyle();
                    gridView.ApplyRowStyles();
                    // The timescale is refreshed as well, because the group font affects the chart
                    // side too and not only the grid.
                    chartGrid.RefreshTimescale();
                }
            }
        }
        private bool ShouldSerializeGroupFont()
        {
            // A null font means nothing is stored, so the designer writes this property only after
            // it has been assigned.
            bool result = this.groupFont != null;
            return result;
        }

        /// <summary>
        /// Specifies the font use for display summary task on the grid.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("RenvaLin.SummaryFont", "Specifies the font use for display summary task on the grid.")]
        public Font SummaryFont
        {
            get
            {
                return summaryFont;
            }
            set
            {
                // Unlike GroupFont, only the grid is restyled here; the chart timescale is not
                // refreshed.
                if (summaryFont != value)
                {
                    summaryFont = value;
                    gridView.CreateSummaryStyle();
                    gridView.ApplyRowStyles();
                }
            }
        }

        private bool ShouldSerializeSummaryFont()
        {
            bool result = this.summaryFont != null;
            return result;
        }

        /// <summary>
        /// Indicates whether the gantt view is in read only mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("RenvaLin.ReadOnly", "Indicates whether the gantt view is in read only mode.")]
        [DefaultValue(false)]
        public bool ReadOnly
        {
            get
            {
                return readOnlyFlag;
            }
            set
            {
                if (readOnlyFlag != value)
                {
                    readOnlyFlag = value;
                    // Read-only mode turns off editing on both grids at once, then updates the
                    // command states so the toolbar matches.
                    gridView.AllowEditing = !value;
                    chartGrid.AllowEditing = !value;
                    this.UpdateCommandStates();
                }
            }
        }

        /// <summary>
        /// Gets or sets the height of the task bars.
        /// </summary>
        [C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
        [DefaultValue(11)]
        [C1Category("Layout")]
        public int BarHeight
        {
            get
            {
                if (this.AdaptiveBarHeight)
                {
                    // In adaptive mode the stored bar height is ignored and 11 is scaled by the
                    // control font relative to the default font. For example, a font 26 pixels
                    // high over a default of 13 gives Math.Round(2 * 11) = 22.
                    return (int)Math.Round(this.Font.Height / (float)Control.DefaultFont.Height * 11f);
                }
                // Reached only when adaptive mode is off; the stored value is returned as set.
                return barHeight;
            }
            set
            {
                // Compares against the stored field, not the getter, so a new value is stored
                // while adaptive mode is on and takes effect once that mode is turned off.
                if (barHeight != value)
                {
                    barHeight = value;
                    this.RefreshGridState(true);
                }
            }
        }

        private bool ShouldSerializeBarHeight()
        {
            // Compares the stored field with the default of 11, matching the DefaultValue
            // attribute, so a height derived from the font is never written by the designer.
            bool result = !(barHeight == 11);
            return result;
        }

        /// <summary>
        /// Gets or sets whether all bar heights will be adapted according to C1GantView Font.
        /// </summary>
        [C1Description("RenvaLin.BarHeightAdaptive", "Gets or sets whether all bar heights will be adapted according to C1GantView Font.")]
        [DefaultValue(false)]
        [C1Category("Layout")]
        public bool AdaptiveBarHeight
        {
            get 
            {
                return adaptiveBarHeight;
            }
            set
            {
                if (adaptiveBarHeight!=value)
                {
                    adaptiveBarHeight = value;
                    // Turning adaptive mode on or off changes the height the getter returns, so
                    // grid state is refreshed just as when the height itself is set.
                    this.RefreshGridState(true);
                }
            }
        }

        /// <summary>
        /// Specifies the width of the grid portion of the control.
        /// </summary>
        [C1Description("RenvaLin.GridWidth", "Specifies the width of the grid portion of the control.")]
        [DefaultValue(300)]
        [C1Category("Layout")]
        public int GridWidth
        {
            get
            {
                return gridWidthDefault;
            }
            set
            {
                // Widths below 80 are raised to 80, so the grid part can never be set narrower
                // than that.
                if (value < 80)
                    value = 80;
                if (gridWidthDefault != value)
                {
                    gridWidthDefault = value;
                    // Before the width has been applied, only the stored value changes; the grid
                    // control is resized only after that point.
                    if (gridWidthApplied)
                        gridView.Width = value;
                }
            }
        }

        /// <summary>
        /// The collection of tasks.
        /// </summary>
        [C1Category("Project")]
        [C1Description("RenvaLin.Tasks", "The collection of tasks.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(C1.Win.RenvaLin.Design.TaskCollectionEditor), typeof(UITypeEditor))]
        public TaskCollection Tasks
        {
            get
            {
                return project.Tasks; 
            }
        }
        private bool ShouldSerializeTasks()
        {
            bool result = this.Tasks.Count > 0;
            return result;
        }
        
        /// <summary>
        /// The project summary.
        /// </summary>
        [C1Description("RenvaLin.ProjectSummary", "The project summary.")]
        [C1Category("Project")]
        public Task ProjectSummary
        {
            get
            {
                return project.ProjectSummary;
            }
            set
            {
                project.ProjectSummary = value;
            }
        }

        /// <summary>
        /// The collection of resources.
        /// </summary>
        [C1Category("Project")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), 
            Editor(typeof(C1.Win.RenvaLin.Design.ResourceCollectionEditor), typeof(UITypeEditor))]
        [C1Description("RenvaLin.Resources", "The collection of resources.")]
        public ResourceCollection Resources
        {
            get 
            {
                return project.Resources; 
            }
        }
        private bool ShouldSerializeResources()
        {
            bool result = this.Resources.Count > 0;
            return result;
        }

        /// <summary>
        /// Indicates whether the project is scheduled from its start date or from its finish date.
        /// </summary>
        [C1Category("Project")]
        [C1Description("RenvaLin.ScheduleFrom", "Indicates whether the project is scheduled from its start date or from its finish date.")]
        [DefaultValue(ScheduleFrom.ProjectStartDate)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ScheduleFrom ScheduleFrom
        {
            get
            {
                return project.ScheduleFrom;
            }
            set
            {
                project.ScheduleFrom = value;
            }
        }
      
        /// <summary>
        /// Specifies the start date of the project.
        /// </summary>
        [C1Category("Project")]
        [C1Description("RenvaLin.StartDate", "Specifies the start date of the project.")]
        public DateTime StartDate
        {
            get
            {
                return project.StartDate;
            }
            set
            {
                project.StartDate = value;
            }
        }
        private bool ShouldSerializeStartDate()
        {
            // The start date is written only when the project reports that it was set explicitly,
            // since the date it returns otherwise is not written out.
            return project.StartDateIsSet();
        }

        /// <summary>
        /// Specifies the finish date of the project.
        /// </summary>
        [C1Category("Project")]
        [C1Description("RenvaLin.FinishDate", "Specifies the finish date of the project.")]
        public DateTime FinishDate
        {
            get
            {
                return project.FinishDate;
            }
            set
            {
                project.FinishDate = value;
            }
        }
        private bool ShouldSerializeFinishDate()
        {
            // Same rule as the start date: a finish date that was not set explicitly is not
            // serialized.
            return project.FinishDateDateIsSet();
        }

        /// <summary>
        /// Specifies the culture ID used by the component.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.Culture", "Specifies the culture ID used by the component.")]
        [TypeConverter(typeof(CultureConverter)), Localizable(true), DefaultValue(0)]
        public int Culture
        {
            get
            {
                return schedule.CultureCode;
            }
            set
            {
                schedule.CultureCode = value;
            }
        }

        /// <summary>
        /// If true, current user regional settings override the selected culture.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.UserCultureOverride", "If true, current user regional settings override the selected culture.")]
        [Localizable(true)]
        [DefaultValue(true)]
        public bool UserCultureOverride
        {
            get
            {
                return schedule.UserCultureOverride;
            }
            set
            {
                schedule.UserCultureOverride = value;
            }
        }

        /// <summary>
        /// Indicates which <see cref="CultureInfo"/> is in use.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public CultureInfo CultureInfo
        {
            get
            {
                return schedule.CultureInfo;
            }
        }

        /// <summary>
        /// Specifies the format string for date values on the grid view.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.GridDateFormat", "Specifies the format string for date values on the grid view.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string GridDateFormat
        {
            get
            {
                return schedule.GridDateFormat;
            }
            set
            {
                schedule.GridDateFormat = value;              
            }
        }

        /// <summary>
        /// Specifies the format string for date values on the chart view.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.ChartDateFormat", "Specifies the format string for date values on the chart view.")]
        [DefaultValue("")]
        [Localizable(true)]
        public string ChartDateFormat
        {
            get
            {
                return schedule.ChartDateFormat;
            }
            set
            {
                schedule.ChartDateFormat = value;
            }
        }

        /// <summary>
        /// The first month of the fiscal year.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.FirstMonthOfFY", "The first month of the fiscal year.")]
        [DefaultValue(FirstMonthOfFY.January)]
        [Localizable(true)]
        public FirstMonthOfFY FirstMonthOfFY
        {
            get
            {
                return schedule.FirstMonthOfFY;
            }
            set
            {
                schedule.FirstMonthOfFY = value;
            }
        }

        /// <summary>
        /// Indicates if the fiscal year starts in the same calendar year.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.UseStartingYearForFY", "Indicates if the fiscal year starts in the same calendar year.")]
        [DefaultValue(false)]
        [Localizable(true)]
        public bool UseStartingYearForFY
        {
            get
            {
                return schedule.UseStartingYearForFY;
            }
            set
            {
                schedule.UseStartingYearForFY = value;
            }
        }


        /// <summary>
        /// The first working day of the week.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.FirstDayOfWeek", "The first working day of the week.")]
        [DefaultValue(Day.Default)]
        [Localizable(true)]
        public Day FirstDayOfWeek
        {
            get 
            { 
                return schedule.FirstDayOfWeek;
            }
            set
            {
                schedule.FirstDayOfWeek = value;
            }
        }

        /// <summary>
        /// Specifies the number of work hours per day.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.HoursPerDay", "Specifies the number of work hours per day.")]
        [DefaultValue(8d)]
        public double HoursPerDay
        {
            get
            {
                return schedule.HoursPerDay;
            }
            set
            {
                schedule.HoursPerDay = value;
            }
        }

        /// <summary>
        /// Specifies the number of work hours per week.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.HoursPerWeek", "Specifies the number of work hours per week.")]
        [DefaultValue(40d)]
        public double HoursPerWeek
        {
            get
            {
                return schedule.HoursPerWeek;
            }
            set
            {
                schedule.HoursPerWeek = value;
            }
        }

        /// <summary>
        /// Specifies the number of working days in a month.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.DaysPerMonth", "Specifies the number of working days in a month.")]
        [DefaultValue(20)]
        public int DaysPerMonth 
        {
            get
            {
                return schedule.DaysPerMonth;
            }
            set
            {
                schedule.DaysPerMonth = value;
            }
        }

        /// <summary>
        /// The collection of calendars that identify working times.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.CustomCalendars", "The collection of calendars that identify working times.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(C1.Win.RenvaLin.Design.CustomCalendarCollectionEditor), typeof(UITypeEditor))]
        public CustomCalendarCollection CustomCalendars
        {
            get
            {
                return schedule.CustomCalendars;
            }
        }
        private bool ShouldSerializeCustomCalendars()
        {
            bool result = this.CustomCalendars.Count > 0;
            return result;
        }

        /// <summary>
        /// Specifies the default day working times.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.DefaultWorkingTimes", "Specifies the default day working times.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content), TypeConverter(typeof(GenericExpandableConverter))]
        public WorkingTimes DefaultWorkingTimes
        {
            get
            {
                return schedule.DefaultWorkingTimes;
            }
        }
        private bool ShouldSerializeDefaultWorkingTimes()
        {
            bool result = GanttHelpers.HasSerializedValues(this.DefaultWorkingTimes);
            return result;
        }

        /// <summary>
        /// Specifies the default days off work.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.DefaultDaysOff", "Specifies the default days off work.")]
        [DefaultValue(WeekDays.Weekends)]
        public WeekDays DefaultDaysOff
        {
            get
            {
                return schedule.DefaultDaysOff;
            }
            set
            {
                schedule.DefaultDaysOff = value;
            }
        }

        /// <summary>
        /// Specifies the default work week.
        /// </summary>
        [C1Category("Schedule")]
        [C1Description("RenvaLin.DefaultWorkWeek", "Specifies the default work week.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(BaseWorkWeekConverter))]
        public BaseWorkWeek DefaultWorkWeek
        {
            get
            {
                return schedule.DefaultWorkWeek;
            }
        }
        private bool ShouldSerializeDefaultWorkWeek()
        {
            bool result = GanttHelpers.HasSerializedValues(this.DefaultWorkWeek);
            return result;
        }

        /// <summary>
        /// The collection of default calendar exceptions.
        /// </summary>
        [C1Category("Schedule")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [Editor(typeof(C1.Win.RenvaLin.Design.CalendarExceptionCollectionEditor), typeof(UITypeEditor))]
        [C1Description("RenvaLin.CalendarExceptions", "The collection of default calendar exceptions.")]
        public CalendarExceptionCollection CalendarExceptions
        {
            get
            {
                return schedule.CalendarExceptions;
            }
        }
        private bool ShouldSerializeCalendarExceptions()
        {
            bool result = this.CalendarExceptions.Count > 0;
            return result;
        }

        /// <summary>
        /// Gets GroupDefinition object which contains current grouping tags and maintain hierarchy flag.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public GroupDefinition GroupDefinition
        {
            get
            {
                // The group definition is created on first access, and its change handlers are
                // attached only once, here. Replacing the field elsewhere would leave the new
                // object without handlers.
                if (groupDefinition == null)
                {
                    groupDefinition = new GroupDefinition();
                    // Turning hierarchy maintenance on or off, or adding and removing grouping
                    // items, both go to handlers on this control.
                    groupDefinition.MaintainHierarchyChanged += GroupDef_OnMaintainHierarchyChanged;
                    groupDefinition.Items.ListChanged += Project_OnHierarchyChanged;
                }
                return groupDefinition;
            }
        }

        /// <summary>
        /// Creates a filter object that contains filter criteria. Applying a filter restricts
        /// the display of tasks to those that meet the filter criteria.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FilterDefinition FilterDefinition
        {
            get
            {
                // Created on first access and bound to this control. The handler for the
                // related-summary-rows setting is attached only at creation.
                if (filterDefinition == null)
                {
                    filterDefinition = new FilterDefinition(this);
                    filterDefinition.ShowRelatedSummaryRowsChanged += FilterDef_OnShowRelatedSummaryTasksChanged;
                }
                return filterDefinition;
            }
        }

        [C1Category("Appearance")]
        [TypeConverter(typeof(Options.OptionsConverter))]
        [XmlElement(ElementName = "options")]
        [C1Description("RenvaLin.Options", "Gets RenvaLin options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public Options Options { get { return this.options; } }
        #endregion

        #region ** handle

        private bool NeedsStartConflictPrompt()
        {
            // True when the user is not asked about a start on non-working time, or when the
            // chosen way to resolve a start conflict is anything other than moving to the next
            // working time.
            return !this.options.AskAboutNonworkingStart || this.options.HowToResolveStartConflict != ResolveStartConflict.MoveToNextWorking;
        }

        #endregion

        #region  hide unwanted properties

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override System.Boolean AllowDrop
        {
            // Passes through to the base; only hidden from the designer and the code editor.
            get { return base.AllowDrop; }
            set { base.AllowDrop = value; }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override System.Windows.Forms.AutoValidate AutoValidate
        {
            get { return base.AutoValidate; }
            set { base.AutoValidate = value; }
        }

        /// <summary>
        /// As the grid currently doesn't support the right to left
        /// this control doesn't either. Changing the value does nothing.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), EditorBrowsable(EditorBrowsableState.Never)]
        public override System.Windows.Forms.RightToLeft RightToLeft
        {
            get { return base.RightToLeft; }
            // Assignments are dropped, so the value read back is always the base value and never
            // one set through this property.
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override System.Windows.Forms.ContextMenuStrip ContextMenuStrip
        {
            get { return base.ContextMenuStrip; }
            // Assignments are dropped, so the control never gets a context menu strip through this
            // property.
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override bool AutoSize
        {
            get { return base.AutoSize; }
            // Setting is ignored, so the control keeps the base auto-size behavior.
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public AutoSizeMode AutoSizeMode
        {
            get { return base.AutoSizeMode; }
            // Assignments are dropped, so the base auto-size mode is always returned.
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override bool AutoScroll
        {
            // Always false, and assignments are dropped, so the control never scrolls itself; the
            // related scroll properties below depend on this.
            get { return false; }
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override Point AutoScrollOffset
        {
            get
            {
                // Always empty, because auto-scroll is always off.
                return Point.Empty;
            }
            set
            {
                // cannot set AutoScrollOffset if AutoScroll = False;
            }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Size AutoScrollMargin
        {
            get
            {
                return Size.Empty;
            }
            set
            {
                // cannot set AutoScrollMargin if AutoScroll = False;
            }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Size AutoScrollMinSize
        {
            get
            {
                return Size.Empty;
            }
            set
            {
                // cannot set AutoScrollMinSize if AutoScroll = False;
            }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Point AutoScrollPosition
        {
            get { return Point.Empty; }
            set
            {
                // cannot set AutoScrollPosition if AutoScroll = False;
            }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override Image BackgroundImage
        {
            // There is never a background image: reads return null and assignments are dropped.
            get { return null; }
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override ImageLayout BackgroundImageLayout
        {
            // Always None, to match the missing background image.
            get { return ImageLayout.None; }
            set { }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public override string Text
        {
            get { return base.Text; }
            // Text passes through to the base unchanged; it is only hidden from the designer and
            // the code editor.
            set { base.Text = value; }
        }

        /// <summary>
        /// Hides the value from the designer and code editor,
        /// but shows off-line to show value in VB6/VBA combobox
        /// </summary>
        [Localizable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), Browsable(false)]
        public Padding Padding
        {
            get { return base.Padding; }
            // Padding assignments are dropped, so the child layout never picks up padding through
            // this property.
            set { }
        }
        #endregion
    }
}
