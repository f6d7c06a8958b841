/*
 * Wraps a CalendarElement as the control's single view element to make a Windows Forms month
 * calendar, and forwards most appearance and behavior properties to that element. When a MisaVia
 * schedule is attached through Schedule, the two stay in step: schedule events push selection and
 * bolded dates into the calendar, and calendar selection changes go back through
 * UpdateScheduleSelection, held back during a left-button drag until mouse up. Visual style lives
 * in an ambient property and is applied by swapping CalendarTheme objects, with ThemeChanged
 * re-hooked on each swap; a theme-controller theme can also build a Custom theme. Sizing snaps to
 * the element's measured size, dropping an appointment on a day reschedules it, and Refresh does
 * nothing until initialization completes.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;

using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.MisaVia.UI;
using C1.Win.MisaVia.Design;
using C1.Framework;
using C1.Win.MisaVia.Localization;
using C1.Win.C1SuperTooltip;
using C1.Win.C1Themes;
using C1.MisaVia;
using System.Security;
using System.Reflection;
using System.Security.Permissions;
using C1.Util.Licensing;
using C1.Win.C1Themes.Shared;

namespace C1.Win.MisaVia
{
    /// <summary>Represents a fully-functional Outlook-style calendar.</summary>
    [LicenseProvider(typeof(System.ComponentModel.LicenseProvider))]
    [ToolboxBitmap(typeof(C1Calendar), "C1Calendar.png")]
    [ToolboxItem(true)]
    [C1Description("C1Calendar", "Represents a fully-functional Outlook-style calendar.")]
    [Designer("C1.Win.MisaVia.Design.C1CalendarDesigner, C1.Win.MisaVia.4.Design")]
    public class C1Calendar : C1.Framework.XView, ISupportInitialize, IC1ThemeControl
    {
        /// <summary>
        /// Font seen at the last font change; OnFontChanged scales the theme's base font from this
        /// size to the new one.
        /// </summary>
        private System.Drawing.Font _curFont;
        private MisaVia _schedule;
        /// <summary>
        /// Starts at the schedule cap; the getter lowers it to that cap again whenever a schedule
        /// is attached.
        /// </summary>
        private int _maxSelectionCount = MaxScheduleSelectionCount;
        /// <summary>
        /// Kept within 1 to 12 by the DropDownMonthCount setter.
        /// </summary>
        private int _DropDownMonthCount = 9;
        private CalendarElement _calendar;
        /// <summary>
        /// Holds the chosen VisualStyle with System as its default; serialization and reset of
        /// VisualStyle are delegated to it.
        /// </summary>
        private AmbientProperty<VisualStyle> _themeStyle;
        /// <summary>
        /// Static, so license validation runs at most once per process in the normal case; later
        /// instances skip the lock.
        /// </summary>
        private static object _licInfo;

        #region ** initialize

        /// <summary>Initializes a new instance of the C1.Win.MisaVia.C1Calendar class.</summary>
        public C1Calendar()
        {
            // Checked again inside the lock is not done, so two threads racing here may both
            // validate; the result is simply overwritten.
            if (_licInfo == null)
            {
                lock (typeof(C1Calendar))
                {
                    _licInfo = C1.Util.Licensing.ProviderInfo.Validate(typeof(C1Calendar), this);
                }
            }

            // Must run after licensing because it builds the element and theme the control depends
            // on.
            Initialize();
        }

        /// <summary>
        /// False during construction and between BeginInit and EndInit; Refresh is a no-op and the
        /// DefaultSize floor is not enforced while it is false.
        /// </summary>
        internal bool _initialized = false;
        /// <summary>
        /// Set when a selection change arrives mid-drag, so OnMouseUp raises SelectionChanged once
        /// when the button is released.
        /// </summary>
        private bool _needSelectionChangedEvent = false;

        private void Initialize()
        {
            // Runs through this class's BorderStyle override, whose setter ignores the value.
            BorderStyle = BorderStyle.None;
            AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            ShowToolTips = true;

            // Created before the theme is applied so that RefreshVisualStyle below can read the
            // resolved style.
            _themeStyle = new AmbientProperty<VisualStyle>(this, "VisualStyle", VisualStyle.System);
            // The element must exist before RefreshVisualStyle, which reads and replaces
            // _calendar.Theme.
            _calendar = new CalendarElement(CalendarTheme.System, this);
            // Replaces the System theme passed to the element with the resolved one and hooks its
            // ThemeChanged event.
            RefreshVisualStyle(_themeStyle.GetValue());
            _calendar.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(_calendar_SelectionChanged);
            Element = _calendar;
            Element.SetDirty(true);
            ScrollBars = ScrollBars.None;
            // A static event, so Dispose must detach it or the control would stay referenced after
            // disposal.
            Microsoft.Win32.SystemEvents.TimeChanged += SystemEvents_TimeChanged;

            // No schedule is attached yet, so this only hooks the element's
            // CalendarInfo.PropertyChanged.
            Subscribe();
            // Captured so the first OnFontChanged has a starting size to scale from.
            _curFont = Font;
            // Set last so that Refresh calls triggered during setup are ignored.
            _initialized = true;
        }
        /// <summary>
        /// Raised by the current theme when it changes; keeps the stored style equal to the theme's
        /// own VisualStyle, then restyles the tooltip and redraws.
        /// </summary>
        void Theme_ThemeChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            if (VisualStyle != _calendar.Theme.VisualStyle)
            {
                _themeStyle.SetValue(_calendar.Theme.VisualStyle);
            }
            UpdateToolTipStyle();

            Refresh();
        }

        /// <summary>
        /// Copies the theme's tooltip gradient and corner setting onto the inherited tooltip.
        /// </summary>
        void UpdateToolTipStyle()
        {
            InnerTooltip.BackgroundGradient = _calendar.Theme.ToolTipBackgroundGradient;
            InnerTooltip.RoundedCorners = _calendar.Theme.ToolTipRoundedCorners;
        }
        #endregion

        #region ** properties
        /// <summary>
        /// Gets or sets the <see cref="MisaVia"/> object associated with the <see cref="C1Calendar"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Calendar.Schedule", "The reference to the MisaVia control associated with the C1Calendar control.")]
        [DefaultValue(null)]
        public MisaVia Schedule
        {
            get
            {
                return _schedule;
            }
            set
            {
                // Assigning the same schedule again does nothing, so handlers are never attached
                // twice.
                if (_schedule == value)
                {
                    return;
                }

                // Must precede the swap: the CalendarInfo property reads the element's current
                // info, so unhooking after the swap would miss the old object.
                Unsubscribe();
                if (_schedule != null)
                {
                    _calendar.CalendarInfo = null;
                }
                // Bolded dates from the previous schedule are cleared even when the new value is
                // null.
                _calendar._boldedDates.Clear();

                _schedule = value;

                if (_schedule != null)
                {
                    // The calendar shares the schedule's CalendarInfo, so week start, culture and
                    // date limits follow the schedule.
                    _calendar.CalendarInfo = _schedule.CalendarInfo;
                    _calendar.BoldedDates = _schedule.BoldedDates.Items;
                    // Takes over the schedule's current selection immediately rather than waiting
                    // for its next SelectionChanged.
                    SelectedDates = _schedule.SelectedDates;
                    Refresh();
                }

                // Hooks the new CalendarInfo and, if a schedule is attached, its events; with null
                // only CalendarInfo is hooked.
                Subscribe();
            }
        }
        /// <summary>
        /// The CalendarInfo object.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("CalendarInfo", "The CalendarInfo object.")]
        public CalendarInfo CalendarInfo
        {
            get { return _calendar.CalendarInfo; }
        }

        // For property grid to determine if property value was changed and it needs to be serialized:
        // Prevents serialization of directly assigned CalendarInfo
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected internal bool ShouldSerializeCalendarInfo()
        {
            // CalendarInfo is only serialized when no schedule supplies it.
            return Schedule == null;
        }

        /// <summary>
        /// Gets or sets whether the control displays navigation buttons in the month header.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Calendar.ShowNavigationButtons", "Indicates whether control displays navigation buttons in the month header.")]
        [DefaultValue(true)]
        public bool ShowNavigationButtons
        {
            get { return _calendar.ShowButtons; }
            set { _calendar.ShowButtons = value; }
        }

        /// <summary>
        /// Gets or sets whether the control displays week numbers to the left of each row of dates.
        /// </summary>
        [C1Category("Behavior")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Calendar.ShowWeekNumbers", "Indicates whether control displays week numbers to the left of each row of days.")]
        [DefaultValue(true)]
        public bool ShowWeekNumbers
        {
            get { return _calendar.ShowWeekNumbers; }
            set { _calendar.ShowWeekNumbers = value; }
        }

        /// <summary>Gets or sets the maximum number of days that can be selected in the control.</summary>
        [C1Category("Behavior")]
        [C1Description("Calendar.MaxSelectionCount", "Gets or sets the maximum number of days that can be selected in the control.")]
        [DefaultValue(42)]
        public int MaxSelectionCount
        {
            // With a schedule attached the value is capped at MaxScheduleSelectionCount; for
            // example a stored 100 reads as 70 with a schedule and 100 without one.
            get { return (_schedule != null ? Math.Min(_maxSelectionCount, MaxScheduleSelectionCount) : _maxSelectionCount); }
            set
            {
                // Zero or negative counts throw; equal values skip the redraw.
                if (value < 1)
                    throw new ArgumentException(Strings.MisaVia.Exceptions.ValueLessThan1);
                if (_maxSelectionCount != value)
                {
                    _maxSelectionCount = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the number of items in dropdown month/year selectors
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("Calendar.DropDownMonthCount", "Gets or sets the number of items in dropdown month/year selectors.")]
        [DefaultValue(9)]
        public int DropDownMonthCount
        {
            get
            {
                return _DropDownMonthCount;
            }
            set
            {
                // Out-of-range values are clamped rather than rejected: 0 becomes 1 and 20 becomes
                // 12.
                if (value < 1)
                    value = 1;
                if (value > 12)
                    value = 12;
                if (_DropDownMonthCount != value)
                {
                    _DropDownMonthCount = value;
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of months to display in control.
        /// </summary>
        [C1Category("Appearance")]
        [DefaultValue(1)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [C1Description("Calendar.CalendarDimensions", "Gets or sets the maximum number of months to display in control.")]
        public int CalendarDimensions
        {
            get { return _calendar.Dimensions; }
            set { _calendar.Dimensions = value; }
        }

        /// <summary>
        /// Gets or sets the current month display offset.
        /// </summary>
        [C1Category("Appearance")]
        [C1Description("Calendar.CurrentMonthDisplayOffset", "Gets or sets the current month display offset.")]
        [DefaultValue(0)]
        public int CurrentMonthDisplayOffset
        {
            get { return _calendar.CurrentMonthDisplayOffset; }
            set { _calendar.CurrentMonthDisplayOffset = value; }
        }

        /// <summary>
        /// The Theme object determining the control appearance.
        /// </summary>
        [C1Category("Appearance")]
        [ParenthesizePropertyName(true)]
        [RefreshProperties(RefreshProperties.All)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [C1Description("Theme", "The Theme object determining the control appearance.")]
        [Editor("C1.Win.MisaVia.Design.BaseThemeEditor, C1.Win.MisaVia.4.Design", typeof(UITypeEditor))]
        public CalendarTheme Theme
        {
            get { return _calendar.Theme; }
            set
            {
                if (_calendar.Theme != value)
                {
                    // Detached from the outgoing theme first so its later changes no longer reach
                    // this control.
                    _calendar.Theme.ThemeChanged -= this.Theme_ThemeChanged;

                    if (value != null)
                    {
                        _calendar.Theme = value;
                        // Tooltip refresh happens after the new theme is in place so it reads the
                        // new settings.
                        UpdateToolTip();
                        // The stored style is taken from the assigned theme, so a custom theme
                        // object can set VisualStyle indirectly.
                        _themeStyle.SetValue(Theme.VisualStyle);
                        _calendar.Theme.ThemeChanged += this.Theme_ThemeChanged;
                    }
                    else
                    {
                        // Null restores the default style; RefreshVisualStyle then creates and
                        // hooks a fresh theme.
                        ResetVisualStyle();
                    }
                }
            }
        }

        /// <summary>
        /// The list of selected dates.
        /// </summary>
        [C1Category("Misc")]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [C1Description("Calendar.SelectedDates", "An array of selected dates.")]
        public DateTime[] SelectedDates
        {
            get
            {
                // Returns a new array each call, so changing it does not change the selection;
                // assign the property to do that.
                return _calendar.SelectedDates.ToArray();
            }
            set
            {
                // A null array throws ArgumentNullException from the List constructor.
                _calendar.SelectedDates = new List<DateTime>(value);
            }
        }

        /// <summary>
        /// The list of bolded dates.
        /// </summary>
        [C1Category("Misc")]
        [Browsable(false)]
        [C1Description("Calendar.BoldedDates", "An array of bolded dates.")]
        public DateTime[] BoldedDates
        {
            get
            {
                return _calendar.BoldedDates.ToArray();
            }
            set
            {
                // Same copy-in rule as SelectedDates: a null array throws and later changes to the
                // array are not seen.
                _calendar.BoldedDates = new List<DateTime>(value);
            }
        }

        // For property grid to determine if property value was changed and it needs to be serialized:
        // Prevents serialization of directly assigned Theme (by design) - not default or custom.
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected internal bool ShouldSerializeTheme()
        {
            // Only a Custom theme set directly is serialized; one built by ThemeChanged from a
            // theme controller is not.
            return VisualStyle == VisualStyle.Custom && !_themeControllerTheme;
        }

        /// <summary>Determines the visual style of control.</summary>
        [C1Category("Appearance")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [RefreshProperties(RefreshProperties.All)]
        [C1Description("VisualStyle", "Determines the visual style of control.")]
        public VisualStyle VisualStyle
        {
            get { return _themeStyle.GetValue(); }
            set
            {
                // Equal values are ignored, which is why ThemeChanged first switches to another
                // style before choosing Custom.
                if (_themeStyle.GetValue() != value)
                {
                    RefreshVisualStyle(value);
                    // Stores the style the new theme reports rather than the requested value.
                    _themeStyle.SetValue(_calendar.Theme.VisualStyle);
                }
            }
        }

        /// <summary>
        /// The property is used to get or set a value indicates that the control shoud be drawn from right to left.
        /// </summary>
        [C1Description("Calendar.RightToLeftLayout", "Gets or sets a value indicating whether the control can be laid out from right to left.")]
        [C1Category("Appearance")]
        [DefaultValue(false)]
        public virtual bool RightToLeftLayout
        {
            get { return _calendar.RightToLeftLayout; }
            set
            {
                _calendar.RightToLeftLayout = value;
            }
        }

        // For property grid to determine if property value was changed and it needs to be serialized:
        [System.Reflection.Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        protected bool ShouldSerializeVisualStyle()
        {
            return _themeStyle.ShouldSerializeValue();
        }

        /// <summary>Resets VisualStyle to its default value.</summary>
        public void ResetVisualStyle()
        {
            // Resets the ambient value, then rebuilds the theme from whatever style that resolves
            // to.
            _themeStyle.ResetValue();
            RefreshVisualStyle(_themeStyle.GetValue());
        }

        // Occurs when an Ambient property has changed.
        protected void OnAmbientChangedVisualStyle()
        {
            VisualStyle ambientValue = _themeStyle.GetValue();

            // Don't refresh if resolved ambient property doesn't differ from eventually current theme
            // style. That can occur in cases, when control's visual style has been set at design time
            // to certain value, and then, at application startup time, theme is changed to the value
            // that was set in code.
            if (_calendar.Theme == null || ambientValue != _calendar.Theme.VisualStyle)
            {
                // Re-reads the ambient value and rebuilds the theme only when it differs from the
                // style already shown.
                RefreshVisualStyle(_themeStyle.GetValue());
            }
        }

        private void RefreshVisualStyle(VisualStyle value)
        {
            CalendarTheme oldTheme = _calendar.Theme;
            // The old theme can be null after Dispose or before the element's first theme is set.
            if (oldTheme != null)
            {
                oldTheme.ThemeChanged -= this.Theme_ThemeChanged;
            }

            // Custom clones the current theme, so a custom look starts as a copy of whatever is
            // displayed and edits to it do not touch the shared predefined theme.
            if (value == VisualStyle.Custom)
            {
                _calendar.Theme = _calendar.Theme.Clone();
            }
            else
            {
                // Any other style is fetched from CalendarTheme's predefined set.
                _calendar.Theme = CalendarTheme.GetTheme(value);
            }

            // Every theme installed here is hooked, so Theme_ThemeChanged follows the current
            // theme.
            _calendar.Theme.ThemeChanged += this.Theme_ThemeChanged;
        }

        #endregion

        /// <summary>
        /// Gets range of days visible in the control.
        /// </summary>
        /// <param name="visible">If true, only days that are fully visible are returned.</param>
        /// <returns>Range of visible days.</returns>
        public SelectionRange GetDisplayRange(bool visible)
        {
            // The flag is passed to the element unchanged; true limits the range to fully visible
            // days.
            return _calendar.GetDisplayRange(visible);
        }

        #region ** overrides
        #region ' browsable stuff '

        /// <inheritdoc/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color BackColor
        {
            get
            {
                return base.BackColor;
            }
            set
            {
                base.BackColor = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return base.BackgroundImage;
            }
            set
            {
                base.BackgroundImage = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return base.BackgroundImageLayout;
            }
            set
            {
                base.BackgroundImageLayout = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Font Font
        {
            get
            {
                return base.Font;
            }
            set
            {
                base.Font = value;
            }
        }

        /// <inheritdoc/>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Color ForeColor
        {
            get
            {
                return base.ForeColor;
            }
            set
            {
                base.ForeColor = value;
            }
        }
        #endregion


        #region not supported scroll bars

        /// <summary>Gets or sets which scroll bars should appear on the control.
        /// C1Calendar does not support scrolling, so this property has no effect on control appearance.</summary>
        [C1Description("ScrollBars", "Gets or sets which scroll bars should appear on the control.")]
        [C1Category("Layout")]
        [DefaultValue(ScrollBars.None)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ScrollBars ScrollBars
        {
            // Always None; assignments are accepted and dropped.
            get { return ScrollBars.None; }
            set { }
        }
        #endregion

        /// <inheritdoc/>
        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // Only a dimension that differs from the current bounds is adjusted, so a pure move
            // passes its size through untouched.
            Rectangle curBounds = Bounds;

            // The requested size is first capped at the largest window size the system allows,
            // then passed through the min, default and max rules.
            Size max = SystemInformation.MaxWindowTrackSize;
            if (width != curBounds.Width)
            {
                if (width > max.Width)
                    width = max.Width;
                width = GetPreferredWidth(width);
            }

            if (height != curBounds.Height)
            {
                if (height > max.Height)
                    height = max.Height;
                height = GetPreferredHeight(height);
            }

            base.SetBoundsCore(x, y, width, height, specified);
        }

        private int GetPreferredHeight(int height)
        {
            // Order matters: MinimumSize first, then the measured DefaultSize floor, and
            // MaximumSize last so it wins; for example 100 with default 180 and maximum 150 ends
            // at 150.
            if (MinimumSize.Height > 0)
            {
                height = Math.Max(height, MinimumSize.Height);
            }
            // Before initialization completes a nonzero height smaller than the default is kept; a
            // zero height is always raised to the default.
            if (_initialized || height == 0)
            {
                height = Math.Max(height, DefaultSize.Height);
            }
            if (MaximumSize.Height > 0)
            {
                if (height > MaximumSize.Height)
                {
                    height = MaximumSize.Height;
                }
            }
            return height;
        }

        private int GetPreferredWidth(int width)
        {
            // Same order as GetPreferredHeight: a width of 120 with default 200 and no maximum
            // becomes 200 once initialized.
            if (MinimumSize.Width > 0)
            {
                width = Math.Max(width, MinimumSize.Width);
            }
            if (_initialized || width == 0)
            {
                width = Math.Max(width, DefaultSize.Width);
            }
            if (MaximumSize.Width > 0)
            {
                if (width > MaximumSize.Width)
                {
                    width = MaximumSize.Width;
                }
            }
            return width;
        }

        /// <inheritdoc/>
        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // Passes the control's new RightToLeft value to the element so its layout follows.
            _calendar.UpdateRightToLeft(RightToLeft);
        }

        /// <inheritdoc/>
        protected override void OnFontChanged(EventArgs e)
        {
            // Skipped on the first change, when no earlier font is known; for example going from 9
            // to 12 points asks the theme to scale its base font by that step.
            if (_curFont != null && Font != null)
            {
                Theme.ScaleBaseFont(_curFont.Size, Font.Size);
            }
            _curFont = Font;
            base.OnFontChanged(e);
            // Redraws with the rescaled theme; Refresh does nothing until initialization
            // completes.
            Refresh();
        }

        /// <inheritdoc/>
        protected override System.Drawing.Size DefaultSize
        {
            get
            {
                // Null while the base constructor runs, since WinForms reads DefaultSize before
                // this class's Initialize has created the element.
                if (_calendar != null)
                {
                    // Asks the element to update before its measured size is read.
                    _calendar.Invalidate();

                    // A zero width means the element has not been measured yet, so the 200 by 180
                    // fallback is used.
                    if (_calendar._maxWidth > 0)
                    {
                        var border = Theme.Common.Border;
                        // Measured content size plus the theme's border thickness, so the border
                        // never clips the months.
                        return new Size(_calendar._maxWidth + border.Width, _calendar._maxHeight + border.Height);
                    }
                }

                return DEFAULT_SIZE;
            }
        }

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override BorderStyle BorderStyle 
        {
            get
            {
                return base.BorderStyle;
            }
            // Assignments are ignored, so the border stays at whatever base.BorderStyle holds.
            set
            {
                // supressed
            }
        }

        /// <inheritdoc/>
        protected override void Dispose(bool disposing)
        {
            if (_calendar != null)
            {
                // The theme is unhooked and released so it no longer holds a reference back to
                // this control.
                if (_calendar.Theme != null)
                {
                    _calendar.Theme.ThemeChanged -= this.Theme_ThemeChanged;
                    _calendar.Theme = null;
                }
                // Detaches CalendarInfo and schedule handlers while _calendar still exists, since
                // CalendarInfo is read through it.
                Unsubscribe();
            }
            Microsoft.Win32.SystemEvents.TimeChanged -= this.SystemEvents_TimeChanged;
            base.Dispose(disposing);
        }

        /// <inheritdoc/>
        public override void Refresh()
        {
            // Both the element and the control are refreshed only once initialization is complete.
            if (_initialized)
            {
                _calendar.Refresh();
                base.Refresh();
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // Relies on WinForms supplying HandledMouseEventArgs for wheel messages; a handler
            // that already set Handled stops the element from scrolling months.
            if (!((HandledMouseEventArgs)e).Handled)
            {
                // Wheel events with the pointer outside the client area are ignored.
                if (ClientRectangle.Contains(e.Location))
                {
                    _calendar.HandleMouseWheel(e);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnParentChanged(EventArgs e)
        {
            // In the designer a calendar that has never been measured refreshes when placed on a
            // parent so it gets a real size.
            if (DesignMode && _calendar != null && _calendar._maxHeight == 0)
            {
                Refresh();
            }
            base.OnParentChanged(e);
        }

        #region ** D&D

        /// <inheritdoc/>
        protected override void OnDragDrop(DragEventArgs drgevent)
        {
            // Only appointment data that the attached schedule accepts is handled; other drops
            // never reach the base handler.
            if (Schedule != null && Schedule.IsValidAppointment(drgevent.Data))
            {
                if (drgevent.Effect == DragDropEffects.Copy || drgevent.Effect == DragDropEffects.Move)
                {
                    Appointment app = (Appointment)drgevent.Data.GetData(typeof(Appointment));
                    // Screen coordinates from the drag event are converted to element coordinates
                    // before the hit test.
                    Element elem = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
                    if (elem != null)
                    {
                        // The hit element may be a child of a day cell, so the nearest ancestor
                        // day is used.
                        CalendarDayElement day = elem as CalendarDayElement ?? elem.GetParentOfType(typeof(CalendarDayElement)) as CalendarDayElement;
                        // Days outside the CalendarInfo date limits are ignored, though the base
                        // handler still runs.
                        if (day != null && day.Day >= CalendarInfo.FirstDate && day.Day <= CalendarInfo.LastDate)
                        {
                            AppointmentCollection apps = Schedule.DataStorage.AppointmentStorage.Appointments;

                            // True when the appointment comes from a collection other than this
                            // schedule's, for example another schedule or no collection.
                            bool addAppointment = app.ParentCollection != apps;
                            // Kept so a cancelled drop can return the appointment to where it came
                            // from.
                            var sourceCollection = app.ParentCollection;
                            if (addAppointment && app.ParentCollection != null)
                                app.ParentCollection.Remove(app);

                            // Keeps the time of day and changes only the date: an appointment at
                            // 14:30 dropped on another day still starts at 14:30.
                            app.Start = day.Day.Add(app.Start.TimeOfDay);

                            CancelAppointmentEventArgs args = new CancelAppointmentEventArgs(app);

                            // Handlers may cancel through args before anything is committed.
                            Schedule.OnBeforeAppointmentDrop(this, args, null, true, false);

                            // On cancel the edit is rolled back, listeners are told the
                            // appointment changed back, and the drag source sees no effect. An
                            // appointment taken from another collection in the step above is
                            // put back into that collection.
                            if (args.Cancel)
                            {
                                app.CancelEdit();
                                if (addAppointment && sourceCollection != null)
                                    sourceCollection.Add(app);
                                Schedule.InternalOnAppointmentChanged(this, new AppointmentEventArgs(app));
                                drgevent.Effect = DragDropEffects.None;
                                return;
                            }

                            if (addAppointment)
                            {
                                // Cleared before adding to the schedule's collection.
                                app.ResetTransientState();
                                apps.Add(app);
                            }
                            // Commits the new start after the appointment is in its target
                            // collection.
                            app.EndEdit();

                            // Moves the schedule to the drop day so the moved appointment is
                            // shown.
                            this.Schedule.GoToDate(day.Day);
                            drgevent.Effect = DragDropEffects.Move;
                        }
                    }
                    base.OnDragDrop(drgevent);
                }
            }
        }

        /// <inheritdoc/>
        protected override void OnDragOver(DragEventArgs drgevent)
        {
            // Base drag-over handlers run only when the data is an appointment the schedule
            // accepts.
            if (GetDrgEvent(drgevent)) 
            {
                base.OnDragOver(drgevent);
            }
        }

        /// <inheritdoc/>
        protected override void OnDragEnter(DragEventArgs drgevent)
        {
            // Same gating as OnDragOver.
            if (GetDrgEvent(drgevent))
            {
                base.OnDragEnter(drgevent);
            }
        }

        private bool GetDrgEvent(DragEventArgs drgevent)
        {
            // Starts at None so any exit without a valid target day shows the no-drop cursor.
            drgevent.Effect = DragDropEffects.None;
            if (Schedule != null && Schedule.IsValidAppointment(drgevent.Data))
            {
                Element elem = _calendar.HitTest(_calendar.PointToClient(new Point(drgevent.X, drgevent.Y)));
                if (elem != null)
                {
                    CalendarDayElement day = elem as CalendarDayElement ?? elem.GetParentOfType(typeof(CalendarDayElement)) as CalendarDayElement;
                    if (day != null && day.Day >= CalendarInfo.FirstDate && day.Day <= CalendarInfo.LastDate)
                    {
                        // Copy is preferred when the source allows both Copy and Move.
                        if ((drgevent.AllowedEffect & DragDropEffects.Copy) == DragDropEffects.Copy)
                        {
                            drgevent.Effect = DragDropEffects.Copy;
                        }
                        else if ((drgevent.AllowedEffect & DragDropEffects.Move) == DragDropEffects.Move)
                        {
                            drgevent.Effect = DragDropEffects.Move;
                        }
                    }
                }
                // Returns true for any acceptable appointment data even when not over a valid day;
                // Effect then stays None.
                return true;
            }
            return false;
        }
        #endregion
        #endregion

        #region ** schedule mim

        /// <summary>Fired when the range of selected days changes.</summary>
        [C1Description("SelectionChanged", "Fired when the range of selected days is changed.")]
        [C1Category("Selection")]
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;

        /// <summary>Fired before the day tooltip is shown.</summary>
        [C1Description("BeforeDayTooltipShow", "Fired before the day tooltip is shown.")]
        [C1Category("UI")]
        public event EventHandler<BeforeDayTooltipShowEventArgs> BeforeDayTooltipShow;

        internal void OnBeforeDayTooltipShow(BeforeDayTooltipShowEventArgs args)
        {
            // Raised by the element before a day tooltip appears, so handlers can change args
            // first.
            if (BeforeDayTooltipShow != null)
                BeforeDayTooltipShow(this, args);
        }

        /// <summary>Fired before the day is formatted.</summary>
        [C1Description("BeforeDayFormat", "Fired before the day is formatted.")]
        [C1Category("UI")]
        public event EventHandler<BeforeDayFormatEventArgs> BeforeDayFormat;

        internal void OnBeforeDayFormat(BeforeDayFormatEventArgs args)
        {
            if (BeforeDayFormat != null)
                BeforeDayFormat(this, args);
        }

        /// <summary>Occurs when display range changed.</summary>
        [C1Description("DisplayRangeChanged", "Occurs when display range changed.")]
        [C1Category("UI")]
        public event DateRangeEventHandler DisplayRangeChanged;

        internal void OnDisplayRangeChanged(DateRangeEventArgs e)
        {
            // Raised with the element's new range; nothing happens if no handler is attached.
            DisplayRangeChanged?.Invoke(this, e);
        }

        void _calendar_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // While the control is focused and the left button is held, a drag selection is still
            // in progress, so syncing and the event wait for OnMouseUp.
            if (!Focused || (Control.MouseButtons & MouseButtons.Left) == 0)
            {
                UpdateScheduleSelection();
                if (SelectionChanged != null)
                    SelectionChanged(this, e);
            }
            else
            {
                _needSelectionChangedEvent = true;
            }
        }

        /// <inheritdoc/>
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);

            // Runs on every mouse up, even when no change was deferred.
            UpdateScheduleSelection();

            if (_needSelectionChangedEvent && SelectionChanged != null)
            {
                // Built from the final selection, not from the intermediate events seen during the
                // drag.
                var e1 = new SelectionChangedEventArgs(SelectedDates);
                SelectionChanged(this, e1);
            }
            // Cleared unconditionally so a deferred event is raised at most once.
            _needSelectionChangedEvent = false;
        }

        void UpdateScheduleSelection()
        {
            DateTime[] newSel = SelectedDates;
            // An empty selection is never pushed to the schedule.
            if (_schedule != null && newSel.Length > 0)
            {
                bool needUpdate = false;
                if (newSel.Length != _schedule.SelectedDates.Length)
                {
                    needUpdate = true;
                }
                else
                {
                    // Element-by-element comparison; equal arrays leave the schedule alone and
                    // avoid a feedback loop with its SelectionChanged.
                    for (int i = newSel.Length - 1; i >= 0; i--)
                    {
                        if (newSel[i] != _schedule.SelectedDates[i])
                        {
                            needUpdate = true;
                            break;
                        }
                    }
                }
                if (needUpdate)
                {
                    // The && binds tighter than ||: a single date goes through GoToDate in work
                    // week view, or in week view with the Office2007 style; every other case uses
                    // ShowDates.
                    if (newSel.Length == 1 && (_schedule.ViewType == ScheduleViewEnum.WorkWeekView || _schedule.ViewType == ScheduleViewEnum.WeekView && _schedule.WeekViewStyle == WeekViewStyleEnum.Office2007))
                        _schedule.GoToDate(newSel[0]);
                    else
                        _schedule.ShowDates(newSel);
                    // Reads back the schedule's selection, so the calendar shows the dates the
                    // schedule settled on.
                    SelectedDates = _schedule.SelectedDates;
                }
            }
        }
        #endregion

        #region ** schedule

        private void Subscribe()
        {
            if (_schedule != null)
            {
                // Outside the designer the calendar follows schedule selection and bolded dates;
                // in the designer it only watches for the schedule's disposal.
                if (!DesignMode)
                {
                    _schedule.SelectionChanged += new EventHandler<SelectionChangedEventArgs>(_schedule_SelectionChanged);
                    _schedule.BoldedDatesChanged += new EventHandler(_schedule_BoldedDatesChanged);
                }
                else
                {
                    _schedule.Disposed += new EventHandler(_schedule_Disposed);
                }
            }
            // Hooked whether or not a schedule is attached, on whichever CalendarInfo the element
            // holds at this moment.
            CalendarInfo.PropertyChanged += new System.ComponentModel.PropertyChangedEventHandler(CalendarInfo_PropertyChanged);
        }

        private void _schedule_Disposed(object sender, EventArgs e)
        {
            // Goes through the Schedule setter, which unhooks everything and clears bolded dates.
            Schedule = null;
        }

        void CalendarInfo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only these properties change which dates are shown or selectable; other property
            // changes are ignored.
            if (e.PropertyName == "WeekStart" || e.PropertyName == "WorkDays" || e.PropertyName == "CultureInfo" || e.PropertyName == "FirstDate" || e.PropertyName == "LastDate")
            {
                if (_schedule != null)
                {
                    // The schedule may have adjusted its selection for the new rules, so it is
                    // copied again.
                    SelectedDates = _schedule.SelectedDates;
                }
                Refresh();
            }
        }

        void _schedule_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Replaces the calendar's selection without pushing back to the schedule, since the
            // element's own SelectionChanged path does that.
            SelectedDates = e.Selection;
        }

        void _schedule_BoldedDatesChanged(object sender, EventArgs e)
        {
            // Replaces the element's bolded list with the schedule's current items.
            _calendar.BoldedDates = _schedule.BoldedDates.Items;
        }

        /// <summary>
        /// Upper bound on selectable days while a schedule is attached; also the starting value of
        /// _maxSelectionCount.
        /// </summary>
        internal static int MaxScheduleSelectionCount = 70;

        private bool _isInChange = false;
        void SystemEvents_TimeChanged(object sender, EventArgs e)
        {
            // Guards against re-entry if refreshing raises another time-change notification before
            // this one finishes.
            if (_isInChange)
                return;
            _isInChange = true;
            // Clears cached culture data, including time-zone information, for both the shared
            // culture and this calendar's culture, so "today" and date formatting follow the new
            // clock.
            C1.MisaVia.CalendarInfo.Culture.ClearCachedData();
            CalendarInfo.CultureInfo.ClearCachedData();
            Refresh();
            _isInChange = false;
        }

        private void Unsubscribe()
        {
            // Removing a delegate that was never added does nothing, so this is harmless when
            // Subscribe hooked only part of the set.
            CalendarInfo.PropertyChanged -= new System.ComponentModel.PropertyChangedEventHandler(CalendarInfo_PropertyChanged);
            if (_schedule != null)
            {
                // The Disposed handler is only attached in design mode, so it is only removed
                // there.
                if (DesignMode)
                {
                    _schedule.Disposed -= new EventHandler(_schedule_Disposed);
                }
                _schedule.SelectionChanged -= new EventHandler<SelectionChangedEventArgs>(_schedule_SelectionChanged);
                _schedule.BoldedDatesChanged -= new EventHandler(_schedule_BoldedDatesChanged);
            }
        }
        #endregion

        #region ISupportInitialize Members

        /// <summary>
        /// Prepares the control to be initialized.
        /// </summary>
        public void BeginInit()
        {
            // Suspends refreshing and the DefaultSize floor until EndInit, so designer-set
            // properties are applied without redrawing after each one.
            _initialized = false;
        }

        /// <summary>
        /// Completes the control initialization process.
        /// </summary>
        public void EndInit()
        {
            // Re-enables refreshing and draws once with all properties applied.
            _initialized = true;
            Refresh();
        }
        #endregion ISupportInitialize

        /// <summary>
        /// Fallback size used before the element has been measured.
        /// </summary>
        private static Size DEFAULT_SIZE = new System.Drawing.Size(200, 180);

        #region IC1ThemeControl
        /// <summary>
        /// True only while the theme shown was built from a theme controller's settings;
        /// ShouldSerializeTheme checks it.
        /// </summary>
        bool _themeControllerTheme = false;

        /// <inheritdoc/>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // Cleared first so that choosing a predefined style leaves the theme serializable as
            // usual.
            _themeControllerTheme = false;

            if (newTheme == null)
            {
                // A null theme falls back to the Office2010Blue style.
                VisualStyle = VisualStyle.Office2010Blue;
                return;
            }

            C1ThemeProxy themeProxy = new C1ThemeProxy(newTheme);

            // A theme that names a predefined style other than Custom is applied as that style and
            // nothing more is read.
            if (themeProxy.HasValue("MisaVia\\C1Calendar\\VisualStyle"))
            {
                VisualStyle vs = themeProxy.GetEnum("MisaVia\\C1Calendar\\VisualStyle", VisualStyle.Custom);
                if (vs != VisualStyle.Custom)
                {
                    VisualStyle = vs;
                    return;
                }
            }

            _themeControllerTheme = true;

            // Groups the many theme edits below so they are applied together at EndUpdate.
            BeginUpdate();
            // Setting Office2010Blue first makes the next line a real change even if the style was
            // already Custom, and gives the Custom clone that look as its base.
            VisualStyle = VisualStyle.Office2010Blue;
            VisualStyle = VisualStyle.Custom;

            // The clone created by switching to Custom; edits below change only this instance.
            CalendarTheme t = Theme;

            if (themeProxy.HasValue("MisaVia\\C1Calendar\\Common\\BaseFont"))
            {
                t.BaseFont = themeProxy.GetFont("MisaVia\\C1Calendar\\Common\\BaseFont");
            }
            else
            {
                // With no font in the theme the control's font is reset, and that font becomes the
                // theme's base font.
                ResetFont();
                t.BaseFont = Font;
            }

            t.ToolTipBackgroundGradient = themeProxy.GetEnum("MisaVia\\C1Calendar\\Common\\ToolTipBackgroundGradient", BackgroundGradient.Automatic);
            t.ToolTipRoundedCorners = themeProxy.GetBool("MisaVia\\C1Calendar\\Common\\ToolTipRoundedCorners", false);
            C1FrameworkHelper.ApplyStyle(themeProxy, t.Common, "MisaVia\\C1Calendar\\Common\\Common\\");

            // Missing image keys yield null, clearing any image inherited from the base theme.
            t.ImagePrevious = themeProxy.GetImage("MisaVia\\C1Calendar\\NavButtons\\ImagePrevious", null);
            t.ImageNext = themeProxy.GetImage("MisaVia\\C1Calendar\\NavButtons\\ImageNext", null);
            // Symbols are applied only when the theme string gives a character; otherwise the base
            // theme's symbols remain.
            char? ch = Utils.GetCharFromString(themeProxy.GetString("MisaVia\\C1Calendar\\NavButtons\\SymbolPrevious", ""));
            if (ch != null)
            {
                t.SymbolPrevious = (char)ch;
            }
            ch = Utils.GetCharFromString(themeProxy.GetString("MisaVia\\C1Calendar\\NavButtons\\SymbolNext", ""));
            if (ch != null)
            {
                t.SymbolNext = (char)ch;
            }
            // Each ApplyStyle call reads the settings under its key prefix into the matching style
            // object of the theme.
            C1FrameworkHelper.ApplyStyle(themeProxy, t.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\");
            // Hover settings for the navigation buttons come from their own Hot sub-key.
            C1FrameworkHelper.ApplyHotStyle(themeProxy, t.Button, "MisaVia\\C1Calendar\\NavButtons\\Button\\Hot\\");

            C1FrameworkHelper.ApplyStyle(themeProxy, t.Header, "MisaVia\\C1Calendar\\MonthHeader\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DayHeader, "MisaVia\\C1Calendar\\DayHeader\\");

            // Each day state has its own style, read from its own key under DayStyles.
            C1FrameworkHelper.ApplyStyle(themeProxy, t.Day, "MisaVia\\C1Calendar\\DayStyles\\Day\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DaySelected, "MisaVia\\C1Calendar\\DayStyles\\DaySelected\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DaySelectedBold, "MisaVia\\C1Calendar\\DayStyles\\DaySelectedBold\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DayWeekend, "MisaVia\\C1Calendar\\DayStyles\\DayWeekend\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DayToday, "MisaVia\\C1Calendar\\DayStyles\\DayToday\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DayBold, "MisaVia\\C1Calendar\\DayStyles\\DayBold\\");
            C1FrameworkHelper.ApplyStyle(themeProxy, t.DayTrail, "MisaVia\\C1Calendar\\DayStyles\\DayTrail\\");

            EndUpdate();
            // Redraws with the finished theme.
            Refresh();
        }
        #endregion
    }
}
