using System;
using C1.Framework;
using C1.CalendarView;
using C1.Win.Calendar.UI;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using static C1.Win.Calendar.Localization.Strings;
using System.Drawing.Design;
using System.Globalization;

namespace C1.Win.Calendar
{
    public partial class C1CalendarView
    {
        /// <summary>
        ///     Creates a new CalendarView instance.
        /// </summary>
        public C1CalendarView() : this(true)
        {
        }

        private bool _initialized = false;
        /// <summary>
        /// Passing false skips licence validation; the public parameterless constructor always
        /// passes true.
        /// </summary>
        internal C1CalendarView(bool validating)
        {
            InitializeComponent();
            // Validation runs after the models exist, so the control is fully built when the
            // licence check receives it.
            if (validating)
                C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CalendarView), this);

        }

        /// <summary>
        ///     Creates a new C1CalendarView instance.
        /// </summary>
        /// <param name="runtimeKey">The runtime licensing key.</param>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public C1CalendarView(string runtimeKey)
        {
            // This overload validates against the calling assembly and runtime key before any
            // component is created, which is the reverse of the order in the bool constructor.
            C1.Util.Licensing.ProviderInfo.Validate(typeof(C1CalendarView), this, System.Reflection.Assembly.GetCallingAssembly(), runtimeKey);
            InitializeComponent();
        }

        /// <summary>
        /// Fallback size used by DefaultSize until the calendar element has measured a positive
        /// MaxWidth.
        /// </summary>
        private static readonly Size DEFAULT_SIZE = new Size(200, 180);

        private void InitializeComponent()
        {
            _calendarModel = new CalendarModel()
            {
                MaxDate = CultureInfo.CurrentCulture.Calendar.MaxSupportedDateTime,
                MinDate = CultureInfo.CurrentCulture.Calendar.MinSupportedDateTime,
                FirstDayOfWeek = CultureInfo.CurrentCulture.DateTimeFormat.FirstDayOfWeek,
                CalendarWeekRule = CultureInfo.CurrentCulture.DateTimeFormat.CalendarWeekRule,
                CurrentCulture = CultureInfo.CurrentCulture,
                SelectedDates = new DateTime[] { DateTime.Now }
            };

            _themeProvider = new CalendarThemeProvider() { ControlFont = this.Font };
            _calendarViewModel = new CalendarViewModel(_calendarModel) { CurrentMonth = DateTime.Now };
            _dayViewModel = new DayViewModel(_calendarViewModel, _calendarModel, _themeProvider);
            _calendarElement = new CalendarElement(_calendarViewModel, _dayViewModel, _themeProvider);
            _calendarController = new CalendarController(_calendarElement);

            _xView = new XView()
            {
                Dock = DockStyle.Fill,
                BorderStyle = BorderStyle.None,
                AutoSizeElement = AutoSizeElement.Both,
                ScrollBars = ScrollBars.None
            };
            Controls.Add(_xView);
            _xView.Element = _calendarElement;

            _calendarModel.PropertyChanged += new PropertyChangedEventHandler(_calendarModel_PropertyChanged);
            _calendarViewModel.PropertyChanged += new PropertyChangedEventHandler(_calendarViewModel_PropertyChanged);
            _calendarViewModel.BeforeDayTooltipShow += new EventHandler<BeforeDayTooltipShowEventArgs>(_calendarViewModel_BeforeDayTooltipShow);
            _calendarViewModel.DayFormatting += new EventHandler<DayFormattingEventArgs>(_calendarViewModel_DayFormatting);
            _themeProvider.PropertyChanged += new PropertyChangedEventHandler(_themeProvider_PropertyChanged);
            _calendarController.DayElementSelected += new EventHandler(_calendarController_DayElementSelected);
            _calendarController.TodayElementClick += new EventHandler(_calendarController_TodayElementClick);

            _xView.MouseDown += new MouseEventHandler(_xView_OnMouseDown);
            _xView.MouseUp += new MouseEventHandler(_xView_MouseUp);
            _xView.MouseMove += new MouseEventHandler(_xView_MouseMove);
            _xView.MouseLeave += new EventHandler(_xView_MouseLeave);
            _xView.MouseWheel += new MouseEventHandler(_xView_MouseWheel);
            _xView.MouseClick += new MouseEventHandler(_xView_MouseClick);
            _xView.KeyDown += new KeyEventHandler(_xView_KeyDown);
            _xView.KeyUp += new KeyEventHandler(_xView_KeyUp);

            _initialized = true;
        }

        private void _calendarViewModel_DayFormatting(object sender, DayFormattingEventArgs e)
        {
            OnDayFormatting(e);
        }
        private void _calendarViewModel_BeforeDayTooltipShow(object sender, BeforeDayTooltipShowEventArgs e)
        {
            OnBeforeDayTooltipShow(e);
        }
        private void _calendarModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                // Each change to the model's selected dates is surfaced as the public
                // SelectionChanged event.
                case "SelectedDates":
                    RiseSelectionChanged();
                    break;
                // A change to either limit or to the calendar system invalidates the view model's
                // computed months, so it recalculates.
                case "MinDate":
                case "MaxDate":
                case "Calendar":
                    _calendarViewModel.Recalc();
                    break;
            }
        }
        private void _calendarViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "RightToLeftLayout":
                    RiseRightToLeftLayoutChanged();
                    break;
                
                // Forwarded through the internal RealDimensionsChanged event when the number of
                // months actually shown changes.
                case "RealCalendarDimensions":
                    RiseRealDimensionsChanged();
                    break;
            }
        }
        private void _themeProvider_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch(e.PropertyName)
            {
                // Only a change to "Styles" is raised as StylesChanged; other theme provider
                // properties are ignored here.
                case "Styles":
                    RaiseThemeChanged();
                    break;
            }
        }

        private void _calendarController_DayElementSelected(object sender, EventArgs e)
        {
            OnDayElementSelected();
        }

        private void _calendarController_TodayElementClick(object sender, EventArgs e)
        {
            OnTodayElementClick();
        }

        private void _xView_MouseWheel(object sender, MouseEventArgs e)
        {
            _calendarController.OnMouseWheel(e);
        }

        private void _xView_OnMouseDown(object sender, MouseEventArgs e)
        {
            // The control's own MouseDown is raised before the controller acts, so handlers of
            // this control see the press on the inner view.
            base.OnMouseDown(e);
            _calendarController.OnMouseDown(e);
        }

        private void _xView_MouseUp(object sender, MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _calendarController.OnMouseUp(sender, e);
        }

        private void _xView_MouseMove(object sender, MouseEventArgs e)
        {
            _calendarController.OnMouseMove(sender, e);
        }

        private void _xView_MouseLeave(object sender, EventArgs e)
        {
            _calendarController.OnMouseLeave(sender, e);
        }

        private void _xView_MouseClick(object sender, MouseEventArgs e)
        {
            // Clicks on the inner view are re-raised as clicks on this control, since the docked
            // view covers its whole client area.
            this.OnMouseClick(e);
        }

        private void _xView_KeyUp(object sender, KeyEventArgs e)
        {
            // The control's key events are raised before the controller handles the key.
            base.OnKeyUp(e);
            _calendarController.OnKeyUp(e);
        }

        private void _xView_KeyDown(object sender, KeyEventArgs e)
        {
            base.OnKeyDown(e);
            _calendarController.OnKeyDown(e);
        }

        protected override bool ProcessMnemonic(char charCode)
        {
            // The controller gets the mnemonic first; the base handling runs only if it returns
            // false.
            return _calendarController.ProcessMnemonic(charCode) || base.ProcessMnemonic(charCode);
        }

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // The null check is needed because the base constructor can raise FontChanged before
            // InitializeComponent has created the theme provider.
            if (_themeProvider != null) _themeProvider.ControlFont = Font;
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            // The view model is updated before the base raises RightToLeftChanged, so handlers see
            // the new layout direction.
            _calendarViewModel.RightToLeft = (RightToLeft == RightToLeft.Yes);
            base.OnRightToLeftChanged(e);
        }

        /// <summary>
        /// Return the size, in pixels, of an area with a specific client area.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            if (AutoSize)
            {
                // An undocked control lets the element measure without bounds; the layout then
                // resizes the control, and the resulting Size is returned in place of
                // proposedSize.
                if (this.Dock == DockStyle.None)
                    _calendarElement.Size = new Size(int.MaxValue, int.MaxValue);
                _calendarElement.Layout();
                return Size;
            } else
                return base.GetPreferredSize(proposedSize);
        }

        /// <summary>
        /// Releases the resources used by the control.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _calendarModel.PropertyChanged -= new PropertyChangedEventHandler(_calendarModel_PropertyChanged);
                _calendarViewModel.PropertyChanged -= new PropertyChangedEventHandler(_calendarViewModel_PropertyChanged);
                _calendarViewModel.BeforeDayTooltipShow -= new EventHandler<BeforeDayTooltipShowEventArgs>(_calendarViewModel_BeforeDayTooltipShow);
                _calendarViewModel.DayFormatting -= new EventHandler<DayFormattingEventArgs>(_calendarViewModel_DayFormatting);
                _themeProvider.PropertyChanged -= new PropertyChangedEventHandler(_themeProvider_PropertyChanged);
                _calendarController.DayElementSelected -= new EventHandler(_calendarController_DayElementSelected);
                _calendarController.TodayElementClick -= new EventHandler(_calendarController_TodayElementClick);

                _xView.MouseDown -= new MouseEventHandler(_xView_OnMouseDown);
                _xView.MouseUp -= new MouseEventHandler(_xView_MouseUp);
                _xView.MouseMove -= new MouseEventHandler(_xView_MouseMove);
                _xView.MouseLeave -= new EventHandler(_xView_MouseLeave);
                _xView.MouseWheel -= new MouseEventHandler(_xView_MouseWheel);
                _xView.MouseClick -= new MouseEventHandler(_xView_MouseClick);
                _xView.KeyUp -= new KeyEventHandler(_xView_KeyUp);
                _xView.KeyDown -= new KeyEventHandler(_xView_KeyDown);

                // The theme provider is owned by this control and disposed with it; the
                // unsubscriptions above stop its events reaching a disposed control.
                _themeProvider.Dispose();
            }
            base.Dispose(disposing);
        }

        // for Size property
        protected override Size DefaultSize
        {
            get
            {
                // The element is null while the base constructor queries DefaultSize, so
                // DEFAULT_SIZE is used until it exists.
                if(_calendarElement != null)
                {
                    _calendarElement.Invalidate();
                    // MaxWidth is zero until the element has laid out, and then the fixed default
                    // is used.
                    if(_calendarElement.MaxWidth > 0)
                    {
                        var style = Theme.Common;
                        // The content size plus the common style's border, margins and padding;
                        // for example content 180x150 with TodayHeight 20 and a total of 4 on each
                        // axis gives 184x174.
                        var ms = style.Border.Width + style.Margins.Width + style.Padding.Width;
                        var th = style.Border.Height + style.Margins.Height + style.Padding.Height;
                        return new Size(_calendarElement.MaxWidth + ms, _calendarElement.MaxHeight + _calendarElement.TodayHeight + th);
                    }
                }
                return DEFAULT_SIZE;
            }
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            Rectangle bounds = this.Bounds;
            Size maxWindowTrackSize = SystemInformation.MaxWindowTrackSize;
            // Only a dimension that actually changes is clamped to the screen tracking limit and
            // to the preferred size, so moves alone keep the current size.
            if (width != bounds.Width)
            {
                if (width > maxWindowTrackSize.Width)
                {
                    width = maxWindowTrackSize.Width;
                }
                width = GetPreferredWidth(width);
            }
            if (height != bounds.Height)
            {
                if (height > maxWindowTrackSize.Height)
                {
                    height = maxWindowTrackSize.Height;
                }
                height = GetPreferredHeight(height);
            }
            base.SetBoundsCore(x, y, width, height, specified);
        }
        /// <summary>
        /// Margin and Padding are fixed for this control: assignments are ignored and the
        /// properties are hidden from the designer.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Margin
        {
            get
            {
                return base.Margin;
            }
            set
            {
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public new Padding Padding
        {
            get
            {
                return base.Padding;
            }
            set
            {
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color BackColor
        {
            get
            {
                return Theme.Common.BackColor;
            }
            // BackColor lives in the theme; the change event fires only when the theme value
            // actually changes.
            set
            {
                if(Theme.Common.BackColor != value)
                {
                    Theme.Common.BackColor = value;
                    OnBackColorChanged(EventArgs.Empty);
                }
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override System.Drawing.Color ForeColor
        {
            get
            {
                // ForeColor always reports Color.Empty and ignores assignments; text colors come
                // from the theme.
                return Color.Empty;
            }
            set
            {
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override Image BackgroundImage
        {
            get
            {
                return Theme.Common.BackImage;
            }
            set
            {
                Theme.Common.BackImage = value;
            }
        }
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public override ImageLayout BackgroundImageLayout
        {
            get
            {
                return ImageLayout.None;
            }
            set
            {
            }
        }

        private int GetPreferredHeight(int height)
        {
            if (MinimumSize.Height > 0)
            {
                height = Math.Max(height, MinimumSize.Height);
            }
            // The default size acts as a minimum once initialization is done, or when a height of
            // zero is requested during construction. The maximum is applied after the minimums, so
            // MaximumSize wins when they conflict.
            if (_initialized || height == 0)
            {
                height = Math.Max(height, DefaultSize.Height);
            }
            if (MaximumSize.Height > 0 && height > MaximumSize.Height)
            {
                height = MaximumSize.Height;
            }
            return height;
        }

        private int GetPreferredWidth(int width)
        {
            if (MinimumSize.Width > 0)
            {
                width = Math.Max(width, MinimumSize.Width);
            }
            // The same rule as GetPreferredHeight, applied to width: minimum first, then the
            // default once initialized or when zero, then MaximumSize has the final word.
            if (_initialized || width == 0)
            {
                width = Math.Max(width, DefaultSize.Width);
            }
            if (MaximumSize.Width > 0 && width > MaximumSize.Width)
            {
                width = MaximumSize.Width;
            }
            return width;
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void ThemeChanged(object newTheme)
        {
            // The theme object is passed on without checks; the provider decides how to apply it.
            _themeProvider.ApplyTheme(newTheme);
        }

    }
}
