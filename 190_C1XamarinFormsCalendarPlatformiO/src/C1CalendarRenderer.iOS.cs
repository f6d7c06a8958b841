/*
 * Connects the cross-platform calendar element to a native iOS calendar control, registered
 * through the assembly-level ExportRenderer attribute as the renderer for that element type. The
 * native control from CreateNativeElement is wired in InitializeNativeElement: each Forms property
 * is bound to its native counterpart, with converters for enums, colors, widths and nullable date
 * bounds. Native slot, header and selection events are routed back to the Forms element. The Forms
 * element also gets actions to refresh and navigate the native control. FinalizeNativeElement
 * removes each property binding and each slot, header and selection event subscription that was
 * added.
 */
using System;
using C1.iOS;
using C1.iOS.Calendar;
using C1.Xamarin.Forms.Calendar.Platform.iOS;
using Xamarin.Forms;
using Xamarin.Forms.Platform.iOS;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Calendar.C1Calendar), typeof(C1.Xamarin.Forms.Calendar.Platform.iOS.C1CalendarRenderer))]
namespace C1.Xamarin.Forms.Calendar.Platform.iOS
{
	/// <exclude/>
	public class C1CalendarRenderer : Core.Platform.iOS.C1ViewRenderer<C1Calendar, C1.iOS.Calendar.C1Calendar>
	{
        /// <exclude/>
		public static void Init()
		{
			// Only forwards to the core renderer's Init, so calling it prepares the shared core
			// renderer.
			Core.Platform.iOS.C1CoreRenderer.Init();
		}

		protected override C1.iOS.Calendar.C1Calendar CreateNativeElement()
		{
			// Returns a new native calendar with its own defaults; the Forms values reach it only
			// through the bindings made in InitializeNativeElement.
			return new C1.iOS.Calendar.C1Calendar();
		}

		protected override void InitializeNativeElement()
		{
            // OneWay bindings push Forms values to the native control. The lambda boxes the enum
            // to object because DelegateConverter works on object and casts back inside. Here the
            // Forms orientation enum is mapped to the native enum by
            // XCalendarOrientation.ToNative.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.OrientationProperty, XElement, x => (object)x.Orientation,
                converter: new C1.iOS.Core.DelegateConverter(value => XCalendarOrientation.ToNative((CalendarOrientation)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekFormatProperty, XElement, x => x.DayOfWeekFormat, updateMode: C1.iOS.Core.BindingMode.OneWay);
            // ViewMode is TwoWay, so its converter needs both directions: ToNative for values
            // going to the native control and FromNative for native changes carried back to the
            // Forms element.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.ViewModeProperty, XElement, x => (object)x.ViewMode,
                converter: new C1.iOS.Core.DelegateConverter(value => XCalendarViewMode.ToNative((CalendarViewMode)value), value => XCalendarViewMode.FromNative((C1.iOS.Calendar.CalendarViewMode)value)), updateMode: C1.iOS.Core.BindingMode.TwoWay);
            // TwoWay with no converter: the DateTime moves unchanged in both directions.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DisplayDateProperty, XElement, x => (object)x.DisplayDate, updateMode: C1.iOS.Core.BindingMode.TwoWay);
            // The binding reads ActualFirstDayOfWeek, not a FirstDayOfWeek property, so the native
            // side gets that resolved value.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.FirstDayOfWeekProperty, XElement, x => (object)x.ActualFirstDayOfWeek, updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.HeaderMonthFormatProperty, XElement, x => x.HeaderMonthFormat, updateMode: C1.iOS.Core.BindingMode.OneWay);
            // A null MaxDate becomes 31 Dec 9998 on the native side, and a set value such as 1 Jun
            // 2030 passes unchanged. MinDate below works the same way, with 1 Jan 1753 as its
            // fallback.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.MaxDateProperty, XElement, x => (object)x.MaxDate,
                converter: new C1.iOS.Core.DelegateConverter(value => (DateTime)((DateTime?)value ?? new DateTime(9998, 12, 31))), updateMode: C1.iOS.Core.BindingMode.OneWay); 
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.MinDateProperty, XElement, x => (object)x.MinDate,
                converter: new C1.iOS.Core.DelegateConverter(value => (DateTime)((DateTime?)value ?? new DateTime(1753, 1, 1))), updateMode: C1.iOS.Core.BindingMode.OneWay); 
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.MaxSelectionCountProperty, XElement, x => (object)x.MaxSelectionCount, updateMode: C1.iOS.Core.BindingMode.OneWay);
            // The width goes through ConvertWidth, which returns it as is, so a DayBorderWidth of
            // 1.5 reaches the native control as 1.5.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DayBorderWidthProperty, XElement, x => (object)x.DayBorderWidth,
                converter: new C1.iOS.Core.DelegateConverter(value => ConvertWidth((double)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.ShowHeaderProperty, XElement, x => x.ShowHeader, updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.ShowNavigationButtonsProperty, XElement, x => x.ShowNavigationButtons, updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.IsAnimatedProperty, XElement, x => x.IsAnimated, updateMode: C1.iOS.Core.BindingMode.OneWay);
            // SelectedDates is TwoWay, so a selection made on the native control is written back
            // to the Forms element.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.SelectedDatesProperty, XElement, x => x.SelectedDates, updateMode: C1.iOS.Core.BindingMode.TwoWay);
            // Assigned once here instead of bound, so this method does not follow later changes to
            // the Forms BackgroundColor.
            NElement.BackgroundColor = Core.Platform.iOS.XColor.ToNative(XElement.BackgroundColor);            
            // Each color binding casts the boxed value back to a Forms Color and converts it with
            // XColor.ToNative. The remaining color bindings repeat this pattern.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.TextColorProperty, XElement, x => (object)x.TextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.AdjacentDayTextColorProperty, XElement, x => (object)x.AdjacentDayTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.BorderColorProperty, XElement, x => (object)x.BorderColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            // Same identity conversion as DayBorderWidth; both width bindings share ConvertWidth.
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.BorderWidthProperty, XElement, x => (object)x.BorderWidth,
                converter: new C1.iOS.Core.DelegateConverter(width => ConvertWidth((double)width)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DayBorderColorProperty, XElement, x => (object)x.DayBorderColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekBackgroundColorProperty, XElement, x => (object)x.DayOfWeekBackgroundColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekTextColorProperty, XElement, x => (object)x.DayOfWeekTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.HeaderBackgroundColorProperty, XElement, x => (object)x.HeaderBackgroundColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.HeaderTextColorProperty, XElement, x => (object)x.HeaderTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.SelectionBackgroundColorProperty, XElement, x => (object)x.SelectionBackgroundColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.SelectionTextColorProperty, XElement, x => (object)x.SelectionTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.TodayBackgroundColorProperty, XElement, x => (object)x.TodayBackgroundColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.TodayTextColorProperty, XElement, x => (object)x.TodayTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            NElement.BindToProperty(C1.iOS.Calendar.C1Calendar.DisabledTextColorProperty, XElement, x => (object)x.DisabledTextColor,
                converter: new C1.iOS.Core.DelegateConverter(value => Core.Platform.iOS.XColor.ToNative((global::Xamarin.Forms.Color)value)), updateMode: C1.iOS.Core.BindingMode.OneWay);
            // Named methods rather than lambdas are used so FinalizeNativeElement can detach the
            // same delegates with -=.
            NElement.DaySlotLoading += OnDaySlotLoading;
            NElement.DayOfWeekSlotLoading += OnDayOfWeekSlotLoading;
            NElement.MonthSlotLoading += OnMonthSlotLoading;
            NElement.YearSlotLoading += OnYearSlotLoading;
            NElement.SelectionChanging += OnSelectionChanging;
            NElement.SelectionChanged += OnSelectionChanged;
            NElement.HeaderLoading += OnHeaderLoading;
            // Copies the current animation settings before the PropertyChanged hooks below, so the
            // native control starts in step with the Forms values.
            UpdateNativeViewModeAnimation();
            UpdateNativeNavigateAnimation();
            // These actions let code on the Forms element drive the native control. The async
            // lambdas await the native tasks, and ChangeViewModeAction converts the mode to the
            // native enum first.
            XElement.RefreshAction = () => NElement.Refresh();
            XElement.ChangeViewModeAction = async (mode, displayDate, animate) => await NElement.ChangeViewModeAsync(XCalendarViewMode.ToNative(mode), displayDate, animate);
            XElement.GoBackAction = async (animate) => await NElement.GoBackAsync(animate);
            XElement.GoForwardAction = async (animate) => await NElement.GoForwardAsync(animate);
            // Any property change on either Forms animation object re-copies that animation's
            // whole set of settings. The handlers attach to the animation instances present at
            // this moment.
            XElement.ViewModeAnimation.PropertyChanged += (s, e) => UpdateNativeViewModeAnimation();
            XElement.NavigateAnimation.PropertyChanged += (s, e) => UpdateNativeNavigateAnimation();
        }

		/// <summary>
		/// Reverses InitializeNativeElement, unbinding the same native properties against the same
		/// XElement and detaching the same handlers.
		/// </summary>
		protected override void FinalizeNativeElement()
		{
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.OrientationProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekFormatProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.ViewModeProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DisplayDateProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.FirstDayOfWeekProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.HeaderMonthFormatProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.MaxDateProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.MinDateProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.MaxSelectionCountProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DayBorderWidthProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.ShowHeaderProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.ShowNavigationButtonsProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.IsAnimatedProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.SelectedDatesProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.TextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.AdjacentDayTextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.BorderColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.BorderWidthProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DayBorderColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekBackgroundColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DayOfWeekTextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.HeaderBackgroundColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.HeaderTextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.SelectionBackgroundColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.SelectionTextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.TodayBackgroundColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.TodayTextColorProperty, XElement);
            NElement.UnbindProperty(C1.iOS.Calendar.C1Calendar.DisabledTextColorProperty, XElement);
            // Detaching relies on the same method groups that were attached, which is why the
            // handlers are named methods.
            NElement.DaySlotLoading -= OnDaySlotLoading;
            NElement.DayOfWeekSlotLoading -= OnDayOfWeekSlotLoading;
            NElement.MonthSlotLoading -= OnMonthSlotLoading;
            NElement.YearSlotLoading -= OnYearSlotLoading;
            NElement.SelectionChanging -= OnSelectionChanging;
            NElement.SelectionChanged -= OnSelectionChanged;
            NElement.HeaderLoading -= OnHeaderLoading;
        }

        /// <summary>
        /// Returns the given alignment, or Center when none is given.
        /// </summary>
        private static global::Xamarin.Forms.LayoutAlignment GetHorizontalAlignement(LayoutAlignment? options)
        {
            return options ?? global::Xamarin.Forms.LayoutAlignment.Center;
        }

        /// <summary>
        /// Same rule as GetHorizontalAlignement: a null option yields Center.
        /// </summary>
        private static global::Xamarin.Forms.LayoutAlignment GetVerticalOptions(LayoutAlignment? options)
        {
            return options ?? global::Xamarin.Forms.LayoutAlignment.Center;
        }

        /// <summary>
        /// Asks the Forms element for the view for this date and adjacent-day flag. It converts
        /// that view with XElement as context and hands the result to the native control through
        /// e.DaySlot.
        /// </summary>
        private void OnDaySlotLoading(object sender, C1.iOS.Calendar.CalendarDaySlotLoadingEventArgs e)
        {
            var view = XElement.GetDaySlot(e.Date, e.IsAdjacentDay);
            e.DaySlot = view.ToNative(XElement);
        }

        /// <summary>
        /// Same pattern for the weekday header cells, keyed by day of week and weekend flag.
        /// </summary>
        private void OnDayOfWeekSlotLoading(Object sender, C1.iOS.Calendar.CalendarDayOfWeekSlotLoadingEventArgs e)
        {
            var view = XElement.GetDayOfWeekSlot(e.DayOfWeek, e.IsWeekend);
            e.DayOfWeekSlot = view.ToNative(XElement);
        }

        /// <summary>
        /// Same pattern for month cells in the year view, keyed by year and month.
        /// </summary>
        private void OnMonthSlotLoading(Object sender, C1.iOS.Calendar.CalendarMonthSlotLoadingEventArgs e)
        {
            var view = XElement.GetMonthSlot(e.Year, e.Month);
            e.MonthSlot = view.ToNative(XElement);
        }

        /// <summary>
        /// Same pattern for year cells, with the flag telling whether the year is adjacent to the
        /// shown range.
        /// </summary>
        private void OnYearSlotLoading(Object sender, C1.iOS.Calendar.CalendarYearSlotLoadingEventArgs e)
        {
            var view = XElement.GetYearSlot(e.Year, e.IsAdjacentYear);
            e.YearSlot = view.ToNative(XElement);
        }
        
        /// <summary>
        /// The native view mode is converted back to the Forms enum before the Forms element builds
        /// the header view.
        /// </summary>
        private void OnHeaderLoading(Object sender, C1.iOS.Calendar.CalendarHeaderLoadingEventArgs e)
        {
            var view = XElement.GetHeaderSlot(e.Date, XCalendarViewMode.FromNative(e.ViewMode));
            e.HeaderSlot = view.ToNative(XElement);
        }

        /// <summary>
        /// Wraps the native selected dates in the Forms event args and raises the event on the
        /// Forms element.
        /// </summary>
        private void OnSelectionChanging(Object sender, C1.iOS.Calendar.CalendarSelectionChangingEventArgs e)
        {
            var xe = new CalendarSelectionChangingEventArgs(e.SelectedDates);
            XElement.OnSelectionChanging(xe);
        }

        /// <summary>
        /// Same forwarding as OnSelectionChanging, for the completed change.
        /// </summary>
        private void OnSelectionChanged(Object sender, C1.iOS.Calendar.CalendarSelectionChangedEventArgs e)
        {
            var xe = new CalendarSelectionChangedEventArgs(e.SelectedDates);
            XElement.OnSelectionChanged(xe);
        }

        /// <summary>
        /// Delay, duration, mode and scale are always copied. Easings are copied only when set, so
        /// a null EasingIn on the Forms side leaves the native EasingIn at whatever it held before.
        /// </summary>
        private void UpdateNativeViewModeAnimation()
        {
            var xanim = XElement.ViewModeAnimation;
            var nanim = NElement.ViewModeAnimation;
            nanim.StartDelay = xanim.StartDelay;
            nanim.Duration = xanim.Duration;
            if (xanim.EasingIn != null)
            {
                nanim.EasingIn = xanim.EasingIn.ToNative();
            }
            if (xanim.EasingOut != null)
            {
                nanim.EasingOut = xanim.EasingOut.ToNative();
            }
            // The animation mode enum is mapped through XCalendarViewModeAnimationMode.ToNative.
            nanim.AnimationMode = XCalendarViewModeAnimationMode.ToNative(xanim.AnimationMode);
            nanim.ScaleFactor = xanim.ScaleFactor;
        }

        /// <summary>
        /// Copies the navigate animation settings the same way, with a single Easing that is
        /// likewise copied only when non-null.
        /// </summary>
        private void UpdateNativeNavigateAnimation()
        {
            var xanim = XElement.NavigateAnimation;
            var nanim = NElement.NavigateAnimation;
            nanim.StartDelay = xanim.StartDelay;
            // XElement.NavigateAnimation is the same object held in xanim, so this reads the same
            // Duration.
            nanim.Duration = XElement.NavigateAnimation.Duration;
            if (xanim.Easing != null)
            {
                nanim.Easing = xanim.Easing.ToNative();
            }
        }

        /// <summary>
        /// Identity mapping used by both border width bindings, so a width of 2.0 stays 2.0.
        /// </summary>
        private double ConvertWidth(double width)
        {
            return width;
        }
    }
} 
