/*
 * Bridges the Xamarin.Forms calendar element to the native UWP C1Calendar control.
 * CreateNativeElement builds the native control, and InitializeNativeElement then binds Forms
 * properties onto native dependency properties through converters. It also subscribes to the
 * native slot-loading and selection events and gives the Forms element delegates that call back
 * into the native control for refresh, view-mode changes and paging. Each slot event asks the
 * Forms element for a view and converts it to a native element, while selection events are
 * rewrapped and raised on the Forms element. Animation settings are copied to the native animation
 * objects at setup and again whenever a Forms animation object raises PropertyChanged.
 */
using System;
using Windows.Foundation;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Media;
using C1.Xamarin.Forms.Calendar;
using C1.Xamarin.Forms.Calendar.Platform.UWP;
using C1.Xamarin.Forms.Core;
using C1.Xamarin.Forms.Core.Platform.UWP;
using C1.UWP.Calendar;
using Xamarin.Forms;
using Xamarin.Forms.Platform.UWP;
using XWindows = Xamarin.Forms.Platform.UWP;

namespace C1.Xamarin.Forms.Calendar.Platform.UWP
{
    /// <summary>
    /// Creates native control corresponding to <see cref="C1Calendar"/>.
    /// </summary>
    public class C1CalendarRenderer : C1ViewRenderer<C1Calendar, C1.UWP.Calendar.C1Calendar>
    {
        #region Methods

        /// <summary>
        /// Register renderer in Xamarin.Forms.
        /// </summary>
        public static void Init()
        {
            // Forwards to the shared core renderer initialization; the calendar renderer adds
            // nothing of its own here.
            C1CoreRenderer.Init();
        }

        /// <inheritdoc/>
        protected override C1.UWP.Calendar.C1Calendar CreateNativeElement()
        {
            // Returns a fresh native control on each call; no bindings or handlers are attached
            // here, since that happens in InitializeNativeElement.
            return new C1.UWP.Calendar.C1Calendar();
        }

        /// <inheritdoc/>
        protected override void InitializeNativeElement()
        {
            // Orientation is one-way: the converter maps only from the Forms enum to the native
            // one, so nothing flows back from the native control.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.OrientationProperty, XElement, c => c.Orientation,
                new C1.UWP.Core.DelegateConverter(value => XCalendarOrientation.ToNative((CalendarOrientation)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DayOfWeekFormatProperty, XElement, c => c.DayOfWeekFormat);
            // ViewMode is two-way, so a mode change made by the user in the native control is
            // written back to the Forms property, which is why both a ToNative and a FromNative
            // conversion are supplied.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.ViewModeProperty, XElement, c => c.ViewMode,
                new C1.UWP.Core.DelegateConverter(value => XCalendarViewMode.ToNative((CalendarViewMode)value), value => XCalendarViewMode.FromNative((C1.UWP.Calendar.CalendarViewMode)value)),
                true, Windows.UI.Xaml.Data.BindingMode.TwoWay);
            // DisplayDate is two-way with no converter, so paging in the native control updates
            // the Forms DisplayDate directly.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DisplayDateProperty, XElement, c => c.DisplayDate, null, true, Windows.UI.Xaml.Data.BindingMode.TwoWay);
            // Binds ActualFirstDayOfWeek rather than a raw setting, so the native control receives
            // the value the Forms element has already resolved.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.FirstDayOfWeekProperty, XElement, c => c.ActualFirstDayOfWeek);
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.HeaderMonthFormatProperty, XElement, c => c.HeaderMonthFormat);
            // A null MaxDate on the Forms side is replaced by a fixed far-future bound, so the
            // native property always receives a concrete date; the MinDate binding below does the
            // same with a fixed early bound.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.MaxDateProperty, XElement, c => c.MaxDate, new C1.UWP.Core.DelegateConverter(value => ((DateTime?)value) ?? new DateTime(9998, 12, 31)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.MinDateProperty, XElement, c => c.MinDate, new C1.UWP.Core.DelegateConverter(value => ((DateTime?)value) ?? new DateTime(1753, 1, 1)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.MaxSelectionCountProperty, XElement, c => c.MaxSelectionCount);
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DayBorderWidthProperty, XElement, c => c.DayBorderWidth, new C1.UWP.Core.DelegateConverter(value => ConvertWidth((double)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.ShowHeaderProperty, XElement, c => c.ShowHeader);
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.ShowNavigationButtonsProperty, XElement, c => c.ShowNavigationButtons);
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.IsAnimatedProperty, XElement, c => c.IsAnimated);
            // SelectedDates is two-way, so selections made by tapping in the native control are
            // pushed back into the Forms collection property.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.SelectedDatesProperty, XElement, c => c.SelectedDates, null, true, Windows.UI.Xaml.Data.BindingMode.TwoWay);

            NElement.Loaded += OnLoaded;

            // A negative size request (Forms uses -1 for unset) becomes NaN, which lets UWP size
            // the control automatically; for example, -1 gives NaN, while 0 and 200 pass through
            // unchanged. HeightRequest below follows the same rule.
            NElement.SetBinding(FrameworkElement.WidthProperty, XElement, c => c.WidthRequest, new C1.UWP.Core.DelegateConverter(value => (double)value >= 0 ? value : Double.NaN));
            NElement.SetBinding(FrameworkElement.HeightProperty, XElement, c => c.HeightRequest, new C1.UWP.Core.DelegateConverter(value => (double)value >= 0 ? value : Double.NaN));
            // Forms LayoutOptions are mapped to UWP alignments in both directions through
            // XAlignment, so HorizontalOptions and VerticalOptions control placement in the native
            // parent.
            NElement.SetBinding(FrameworkElement.HorizontalAlignmentProperty, XElement, c => c.HorizontalOptions, new C1.UWP.Core.DelegateConverter(value => XAlignment.ToNativeHorizontal((LayoutOptions)value)));
            NElement.SetBinding(FrameworkElement.VerticalAlignmentProperty, XElement, c => c.VerticalOptions, new C1.UWP.Core.DelegateConverter(value => XAlignment.ToNativeVertical((LayoutOptions)value)));

            // Background goes through GetBackgroundColor, so an unset BackgroundColor ends at the
            // theme background brush. TextColor likewise ends at the theme foreground brush.
            NElement.SetBinding(Windows.UI.Xaml.Controls.Control.BackgroundProperty, XElement, c => c.BackgroundColor, new C1.UWP.Core.DelegateConverter(value => GetBackgroundColor((Color)value)));
            NElement.SetBinding(Windows.UI.Xaml.Controls.Control.ForegroundProperty, XElement, c => c.TextColor, new C1.UWP.Core.DelegateConverter(value => GetForegroundColor((Color)value)));
            NElement.SetBinding(Windows.UI.Xaml.Controls.Control.IsEnabledProperty, XElement, c => c.IsEnabled);
            // Adjacent-day, day-of-week, selection, today and disabled colours are converted
            // directly with XColor.ToNative, with no Default-to-theme fallback in this renderer.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.AdjacentDayForegroundProperty, XElement, c => c.AdjacentDayTextColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(Windows.UI.Xaml.Controls.Control.BorderBrushProperty, XElement, c => c.BorderColor, new C1.UWP.Core.DelegateConverter(value => GetBorderColor((Color)value)));
            // BorderWidth goes through GetBorderThickness, so NaN becomes a zero thickness instead
            // of an invalid value.
            NElement.SetBinding(Windows.UI.Xaml.Controls.Control.BorderThicknessProperty, XElement, c => c.BorderWidth, new C1.UWP.Core.DelegateConverter(value => GetBorderThickness((double)value)));

            // Day borders share GetBorderColor with the outer border, so an unset DayBorderColor
            // also falls back to the theme border brush.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DayBorderBrushProperty, XElement, c => c.DayBorderColor, new C1.UWP.Core.DelegateConverter(value => GetBorderColor((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DayOfWeekBackgroundProperty, XElement, c => c.DayOfWeekBackgroundColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DayOfWeekForegroundProperty, XElement, c => c.DayOfWeekTextColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));

            // Header colours use the same fallback helpers. An unset HeaderBackgroundColor
            // therefore inherits the element's BackgroundColor before falling back to the theme,
            // and the header text inherits TextColor in the same way.
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.HeaderBackgroundProperty, XElement, c => c.HeaderBackgroundColor, new C1.UWP.Core.DelegateConverter(value => GetBackgroundColor((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.HeaderForegroundProperty, XElement, c => c.HeaderTextColor, new C1.UWP.Core.DelegateConverter(value => GetForegroundColor((Color)value)));

            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.SelectionBackgroundProperty, XElement, c => c.SelectionBackgroundColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.SelectionForegroundProperty, XElement, c => c.SelectionTextColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.TodayBackgroundProperty, XElement, c => c.TodayBackgroundColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.TodayForegroundProperty, XElement, c => c.TodayTextColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));
            NElement.SetBinding(C1.UWP.Calendar.C1Calendar.DisabledBrushProperty, XElement, c => c.DisabledTextColor, new C1.UWP.Core.DelegateConverter(value => XColor.ToNative((Color)value)));

            // Each native loading event is answered by a handler that asks the Forms element for a
            // view. The selection events are forwarded to the Forms element.
            NElement.DaySlotLoading += OnDaySlotLoading;
            NElement.DayOfWeekSlotLoading += OnDayOfWeekSlotLoading;
            NElement.MonthSlotLoading += OnMonthSlotLoading;
            NElement.YearSlotLoading += OnYearSlotLoading;
            NElement.SelectionChanging += OnSelectionChanging;
            NElement.SelectionChanged += OnSelectionChanged;
            NElement.HeaderLoading += OnHeaderLoading;
            // Pushes the current animation settings once now, because the PropertyChanged handlers
            // subscribed below only run on later changes.
            UpdateNativeViewModeAnimation();
            UpdateNativeNavigateAnimation();

            // These delegates let the Forms element drive the native control. ChangeViewModeAction
            // converts the mode to the native enum and passes displayDate and animate through, and
            // the paging actions pass only the animate flag.
            XElement.RefreshAction = () => NElement.Refresh();
            XElement.ChangeViewModeAction = async (mode, displayDate, animate) =>
            {
                await NElement.ChangeViewModeAsync(XCalendarViewMode.ToNative(mode), displayDate, animate);
            };
            XElement.GoBackAction = async animate =>
            {
                await NElement.GoBackAsync(animate);
            };
            XElement.GoForwardAction = async animate =>
            {
                await NElement.GoForwardAsync(animate);
            };

            // The handlers are attached to the animation instances held at this moment, and any
            // property change re-copies every setting of that animation, not just the one that
            // changed.
            XElement.ViewModeAnimation.PropertyChanged += (s, e) =>
            {
                UpdateNativeViewModeAnimation();
            };
            XElement.NavigateAnimation.PropertyChanged += (s, e) =>
            {
                UpdateNativeNavigateAnimation();
            };
        }

        void OnLoaded(object sender, RoutedEventArgs e)
        {
        }

        /// <summary>
        /// NaN becomes 0, and any other value becomes a uniform thickness on all four sides; for
        /// example, 2 gives Thickness(2).
        /// </summary>
        static Windows.UI.Xaml.Thickness GetBorderThickness(double value)
        {
            return new Windows.UI.Xaml.Thickness(Double.IsNaN(value) ? 0 : value);
        }

        /// <summary>
        /// Color.Default means "not set", so the theme border brush is used. Any explicit colour is
        /// converted as is.
        /// </summary>
        static Brush GetBorderColor(Color color)
        {
            if(color != Color.Default)
            {
                return XColor.ToNative(color);
            }
            return C1.UWP.Core.ColorEx.ThemeBorderColor;
        }

        /// <summary>
        /// Uses a three-step fallback: the given colour, then the element's BackgroundColor, then
        /// the theme. For example, with the header colour at Default and BackgroundColor red, the
        /// header is red; if both are Default, the theme background is used. For the main
        /// Background binding, both checks test the same value.
        /// </summary>
        Brush GetBackgroundColor(Color color)
        {
            if (color != Color.Default)
            {
                return XColor.ToNative(color);
            }

            if (XElement.BackgroundColor != Color.Default)
            {
                return XColor.ToNative(XElement.BackgroundColor);
            }

            return C1.UWP.Core.ColorEx.ThemeBackgroundColor;
        }

        /// <summary>
        /// Mirrors GetBackgroundColor, with TextColor as the second step and the theme foreground
        /// brush as the last.
        /// </summary>
        Brush GetForegroundColor(Color color)
        {
            if (color != Color.Default)
            {
                return XColor.ToNative(color);
            }

            if (XElement.TextColor != Color.Default)
            {
                return XColor.ToNative(XElement.TextColor);
            }

            return C1.UWP.Core.ColorEx.ThemeForegroundColor;
        }

        static Brush GetSelectionColor(Color color)
        {
            if (color != Color.Default)
            {
                return XColor.ToNative(color);
            }

            return C1.UWP.Core.ColorEx.AccentBackground;
        }

        static LayoutAlignment GetHorizontalAlignement(LayoutAlignment? options)
        {
            return options ?? LayoutAlignment.Center;
        }

        static LayoutAlignment GetVerticalOptions(LayoutAlignment? options)
        {
            return options ?? LayoutAlignment.Center;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The native control requests each day cell. The Forms element builds a view for that
        /// date, noting whether it belongs to an adjacent month. The view is converted with
        /// XElement as its context, and the result is handed back through the event args for the
        /// native control to use.
        /// </summary>
        void OnDaySlotLoading(object sender, CalendarDaySlotLoadingEventArgs e)
        {
            var view = XElement.GetDaySlot(e.Date, e.IsAdjacentDay);
            e.DaySlot = XView.ToNative(view, XElement);
        }

        /// <summary>
        /// Same pattern as day slots, keyed by day of week and whether that day is a weekend.
        /// </summary>
        void OnDayOfWeekSlotLoading(object sender, CalendarDayOfWeekSlotLoadingEventArgs e)
        {
            var view = XElement.GetDayOfWeekSlot(e.DayOfWeek, e.IsWeekend);
            e.DayOfWeekSlot = XView.ToNative(view, XElement);
        }

        /// <summary>
        /// Same pattern for month cells, keyed by year and month.
        /// </summary>
        void OnMonthSlotLoading(object sender, CalendarMonthSlotLoadingEventArgs e)
        {
            var view = XElement.GetMonthSlot(e.Year, e.Month);
            e.MonthSlot = XView.ToNative(view, XElement);
        }

        /// <summary>
        /// Same pattern for year cells, keyed by year and whether it is an adjacent year.
        /// </summary>
        void OnYearSlotLoading(object sender, CalendarYearSlotLoadingEventArgs e)
        {
            var view = XElement.GetYearSlot(e.Year, e.IsAdjacentYear);
            e.YearSlot = XView.ToNative(view, XElement);
        }

        /// <summary>
        /// The native view mode is converted back to the Forms enum before the Forms element is
        /// asked for the header view.
        /// </summary>
        void OnHeaderLoading(object sender, CalendarHeaderLoadingEventArgs e)
        {
            var view = XElement.GetHeaderSlot(e.Date, XCalendarViewMode.FromNative(e.ViewMode));
            e.HeaderSlot = XView.ToNative(view, XElement);
        }

        /// <summary>
        /// Only SelectedDates is copied from the native args into new Forms args, which are then
        /// raised through XElement.OnSelectionChanging.
        /// </summary>
        void OnSelectionChanging(object sender, C1.UWP.Calendar.CalendarSelectionChangingEventArgs args)
        {
            var e = new CalendarSelectionChangingEventArgs(args.SelectedDates);
            XElement.OnSelectionChanging(e);
        }

        /// <summary>
        /// Same rewrapping for the completed change, raised through XElement.OnSelectionChanged.
        /// </summary>
        void OnSelectionChanged(object sender, C1.UWP.Calendar.CalendarSelectionChangedEventArgs args)
        {
            var e = new CalendarSelectionChangedEventArgs(args.SelectedDates);
            XElement.OnSelectionChanged(e);
        }

        /// <summary>
        /// Copies the view-mode animation settings field by field. An easing is copied only when
        /// the Forms value is non-null, so setting it back to null leaves the earlier native easing
        /// in place.
        /// </summary>
        void UpdateNativeViewModeAnimation()
        {
            var xAnimation = XElement.ViewModeAnimation;
            var nAnimation = NElement.ViewModeAnimation;

            nAnimation.StartDelay = xAnimation.StartDelay;
            nAnimation.Duration = xAnimation.Duration;
            if (xAnimation.EasingIn != null)
            {
                nAnimation.EasingIn = XEasing.ToNative(xAnimation.EasingIn);
            }
            if (xAnimation.EasingOut != null)
            {
                nAnimation.EasingOut = XEasing.ToNative(xAnimation.EasingOut);
            }
            nAnimation.AnimationMode = XCalendarViewModeAnimationMode.ToNative(xAnimation.AnimationMode);
            nAnimation.ScaleFactor = xAnimation.ScaleFactor;
        }

        /// <summary>
        /// Only StartDelay, Duration and Easing are copied for navigation. As above, a null Forms
        /// easing leaves the native easing unchanged.
        /// </summary>
        void UpdateNativeNavigateAnimation()
        {
            var xAnimation = XElement.NavigateAnimation;
            var nAnimation = NElement.NavigateAnimation;

            nAnimation.StartDelay = xAnimation.StartDelay;
            nAnimation.Duration = XElement.NavigateAnimation.Duration;
            if (xAnimation.Easing != null)
            {
                nAnimation.Easing = XEasing.ToNative(xAnimation.Easing);
            }
        }

        #endregion

        double ConvertWidth(double width)
        {
            return width;
        }
    }
}
