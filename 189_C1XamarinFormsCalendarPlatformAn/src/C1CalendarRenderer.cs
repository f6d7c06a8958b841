/*
 * Renders a Xamarin.Forms calendar on Android by creating a native calendar control and keeping it
 * in step with the Forms element. InitializeNativeElement binds Forms properties to native
 * properties, converting enums, colors, nullable dates and widths on the way. ViewMode,
 * DisplayDate and SelectedDates are bound two-way, so changes made in the native control reach the
 * Forms element. The native control's slot, header and selection events are routed back to the
 * Forms element, which builds the views or raises the events. FinalizeNativeElement detaches the
 * event handlers and removes the bindings that InitializeNativeElement set up.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using C1.Android.Calendar;
using AndroidType = C1.Android.Calendar.C1Calendar;
using XamarinType = C1.Xamarin.Forms.Calendar.C1Calendar;
using BindingMode = C1.Android.Core.BindingMode;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using C1.Xamarin.Forms.Core.Platform.Android;
using C1.Android.Core;
using Android.Graphics;

[assembly: global::Xamarin.Forms.ExportRenderer(typeof(C1.Xamarin.Forms.Calendar.C1Calendar), typeof(C1.Xamarin.Forms.Calendar.Platform.Android.C1CalendarRenderer))]
namespace C1.Xamarin.Forms.Calendar.Platform.Android
{
  /// <summary>
  /// Renderer pairing the Forms calendar (XElement) with the Android calendar (NElement); the base
  /// class supplies both elements and calls the create, initialize and finalize overrides.
  /// </summary>
  public class C1CalendarRenderer : C1ViewRenderer<XamarinType, AndroidType>
  {
    /// <summary>
    /// Only forwards to the core renderer's Init, so that one call here also runs the shared core
    /// setup.
    /// </summary>
    public static void Init()
    {
      C1CoreRenderer.Init();
    }
    public C1CalendarRenderer(Context context)
        : base(context)
    {
    }

    /// <summary>
    /// The native control is built with the renderer's Android Context, which ConvertWidth and the
    /// FlowDirection conversion later read back through NElement.Context.
    /// </summary>
    protected override AndroidType CreateNativeElement()
    {
      return new AndroidType(Context);
    }

    protected override void InitializeNativeElement()
    {
      // The Forms and Android orientation enums are separate types, so each value is mapped
      // through XCalendarOrientation.ToNative.
      NElement.SetBinding(AndroidType.OrientationProperty, XElement, x => x.Orientation,
          convert: value => XCalendarOrientation.ToNative((CalendarOrientation)value));
      NElement.SetBinding(AndroidType.DayOfWeekFormatProperty, XElement, x => x.DayOfWeekFormat);

      // Two-way binding needs converters in both directions, because the Forms and Android
      // CalendarViewMode enums are different types.
      NElement.SetBinding(AndroidType.ViewModeProperty, XElement, x => x.ViewMode,
          convert: value => XCalendarViewMode.ToNative((CalendarViewMode)value),
          convertBack: value => XCalendarViewMode.FromNative((C1.Android.Calendar.CalendarViewMode)value),
          mode: BindingMode.TwoWay);
      // Two-way, so when the native control moves to another date, the new DisplayDate is written
      // back to the Forms property.
      NElement.SetBinding(AndroidType.DisplayDateProperty, XElement, x => x.DisplayDate, mode: BindingMode.TwoWay);
      // Binds the Forms ActualFirstDayOfWeek value, not a property named FirstDayOfWeek.
      NElement.SetBinding(AndroidType.FirstDayOfWeekProperty, XElement, x => x.ActualFirstDayOfWeek);
      NElement.SetBinding(AndroidType.HeaderMonthFormatProperty, XElement, x => x.HeaderMonthFormat);
      // A null MaxDate is passed on as 9998-12-31, so the native property always receives a
      // concrete date; a set value such as 2030-06-30 passes through unchanged.
      NElement.SetBinding(AndroidType.MaxDateProperty, XElement, x => x.MaxDate,
          convert: value => ((DateTime?)value).GetValueOrDefault(new DateTime(9998, 12, 31)));
      // A null MinDate likewise becomes 1753-01-01.
      NElement.SetBinding(AndroidType.MinDateProperty, XElement, x => x.MinDate,
          convert: value => ((DateTime?)value).GetValueOrDefault(new DateTime(1753, 1, 1)));
      NElement.SetBinding(AndroidType.MaxSelectionCountProperty, XElement, x => x.MaxSelectionCount);
      // Widths are given in Forms units and go through ConvertWidth, which converts them with the
      // native control's Context before the native control gets them.
      NElement.SetBinding(AndroidType.DayBorderWidthProperty, XElement, x => x.DayBorderWidth,
          convert: value => ConvertWidth((double)value));
      NElement.SetBinding(AndroidType.ShowHeaderProperty, XElement, x => x.ShowHeader);
      NElement.SetBinding(AndroidType.ShowNavigationButtonsProperty, XElement, x => x.ShowNavigationButtons);
      NElement.SetBinding(AndroidType.IsAnimatedProperty, XElement, x => x.IsAnimated);
      // Two-way, so a selection the user makes in the native control updates the Forms
      // SelectedDates.
      NElement.SetBinding(AndroidType.SelectedDatesProperty, XElement, x => x.SelectedDates, mode: BindingMode.TwoWay);
      // Converting a flow direction needs the native Context, unlike the color conversions below.
      NElement.SetBinding(AndroidType.FlowDirectionProperty, XElement, x => x.FlowDirection,
          convert: value => ((global::Xamarin.Forms.FlowDirection)value).ToNative(NElement.Context));
      // Every color binding from here on uses the same Color.ToNative conversion.
      NElement.SetBinding(AndroidType.BackgroundColorProperty, XElement, x => x.BackgroundColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.TextColorProperty, XElement, x => x.TextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.AdjacentDayTextColorProperty, XElement, x => x.AdjacentDayTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.BorderColorProperty, XElement, x => x.BorderColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.BorderWidthProperty, XElement, x => x.BorderWidth,
          convert: width => ConvertWidth((double)width));
      NElement.SetBinding(AndroidType.DayBorderColorProperty, XElement, x => x.DayBorderColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.DayOfWeekBackgroundColorProperty, XElement, x => x.DayOfWeekBackgroundColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.DayOfWeekTextColorProperty, XElement, x => x.DayOfWeekTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.HeaderTextColorProperty, XElement, x => x.HeaderTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.SelectionBackgroundColorProperty, XElement, x => x.SelectionBackgroundColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.SelectionTextColorProperty, XElement, x => x.SelectionTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.TodayBackgroundColorProperty, XElement, x => x.TodayBackgroundColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.TodayTextColorProperty, XElement, x => x.TodayTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());
      NElement.SetBinding(AndroidType.DisabledTextColorProperty, XElement, x => x.DisabledTextColor,
          convert: value => ((global::Xamarin.Forms.Color)value).ToNative());

      // These handlers are named methods rather than lambdas, so FinalizeNativeElement can detach
      // exactly the same delegates.
      NElement.DaySlotLoading += OnDaySlotLoading;
      NElement.DayOfWeekSlotLoading += OnDayOfWeekSlotLoading;
      NElement.MonthSlotLoading += OnMonthSlotLoading;
      NElement.YearSlotLoading += OnYearSlotLoading;
      NElement.SelectionChanging += OnSelectionChanging;
      NElement.SelectionChanged += OnSelectionChanged;
      NElement.HeaderLoading += OnHeaderLoading;
      // Copies the current animation settings once; the PropertyChanged hooks below only react to
      // later changes.
      UpdateNativeViewModeAnimation();
      UpdateNativeNavigateAnimation();
      // These actions let code on the Forms element drive the native control, so refresh, view
      // mode changes and back and forward navigation run on the Android calendar.
      XElement.RefreshAction = () => NElement.Refresh();
      // The Forms view mode is converted to the native enum, and the native async call is awaited
      // inside the action.
      XElement.ChangeViewModeAction = async (mode, displayDate, animate) => await NElement.ChangeViewModeAsync(XCalendarViewMode.ToNative(mode), displayDate, animate);
      XElement.GoBackAction = async animate => await NElement.GoBackAsync(animate);
      XElement.GoForwardAction = async animate => await NElement.GoForwardAsync(animate);
      // Any change to a single animation property copies the whole animation again.
      XElement.ViewModeAnimation.PropertyChanged += (s, e) => UpdateNativeViewModeAnimation();
      XElement.NavigateAnimation.PropertyChanged += (s, e) => UpdateNativeNavigateAnimation();
    }

    /// <summary>
    /// Undoes InitializeNativeElement by detaching the native event handlers first and then
    /// removing the property bindings.
    /// </summary>
    protected override void FinalizeNativeElement()
    {
      NElement.DaySlotLoading -= OnDaySlotLoading;
      NElement.DayOfWeekSlotLoading -= OnDayOfWeekSlotLoading;
      NElement.MonthSlotLoading -= OnMonthSlotLoading;
      NElement.YearSlotLoading -= OnYearSlotLoading;
      NElement.SelectionChanging -= OnSelectionChanging;
      NElement.SelectionChanged -= OnSelectionChanged;
      NElement.HeaderLoading -= OnHeaderLoading;

      // RemoveBinding takes the same property pair as SetBinding; the two-way pairs also pass
      // BindingMode.TwoWay, but no converters are passed.
      NElement.RemoveBinding(AndroidType.OrientationProperty, XElement, x => x.Orientation);
      NElement.RemoveBinding(AndroidType.DayOfWeekFormatProperty, XElement, x => x.DayOfWeekFormat);
      NElement.RemoveBinding(AndroidType.ViewModeProperty, XElement, x => x.ViewMode, mode: BindingMode.TwoWay);
      NElement.RemoveBinding(AndroidType.DisplayDateProperty, XElement, x => x.DisplayDate, mode: BindingMode.TwoWay);
      NElement.RemoveBinding(AndroidType.FirstDayOfWeekProperty, XElement, x => x.ActualFirstDayOfWeek);
      NElement.RemoveBinding(AndroidType.HeaderMonthFormatProperty, XElement, x => x.HeaderMonthFormat);
      NElement.RemoveBinding(AndroidType.MaxDateProperty, XElement, x => x.MaxDate);
      NElement.RemoveBinding(AndroidType.MinDateProperty, XElement, x => x.MinDate);
      NElement.RemoveBinding(AndroidType.MaxSelectionCountProperty, XElement, x => x.MaxSelectionCount);
      NElement.RemoveBinding(AndroidType.DayBorderWidthProperty, XElement, x => x.DayBorderWidth);
      NElement.RemoveBinding(AndroidType.ShowHeaderProperty, XElement, x => x.ShowHeader);
      NElement.RemoveBinding(AndroidType.ShowNavigationButtonsProperty, XElement, x => x.ShowNavigationButtons);
      NElement.RemoveBinding(AndroidType.IsAnimatedProperty, XElement, x => x.IsAnimated);
      NElement.RemoveBinding(AndroidType.SelectedDatesProperty, XElement, x => x.SelectedDates, mode: BindingMode.TwoWay);
      NElement.RemoveBinding(AndroidType.BackgroundColorProperty, XElement, x => x.BackgroundColor);
      NElement.RemoveBinding(AndroidType.TextColorProperty, XElement, x => x.TextColor);
      NElement.RemoveBinding(AndroidType.AdjacentDayTextColorProperty, XElement, x => x.AdjacentDayTextColor);
      NElement.RemoveBinding(AndroidType.BorderColorProperty, XElement, x => x.BorderColor);
      NElement.RemoveBinding(AndroidType.BorderWidthProperty, XElement, x => x.BorderWidth);
      NElement.RemoveBinding(AndroidType.DayBorderColorProperty, XElement, x => x.DayBorderColor);
      NElement.RemoveBinding(AndroidType.DayOfWeekBackgroundColorProperty, XElement, x => x.DayOfWeekBackgroundColor);
      NElement.RemoveBinding(AndroidType.DayOfWeekTextColorProperty, XElement, x => x.DayOfWeekTextColor);
      NElement.RemoveBinding(AndroidType.HeaderBackgroundColorProperty, XElement, x => x.HeaderBackgroundColor);
      NElement.RemoveBinding(AndroidType.HeaderTextColorProperty, XElement, x => x.HeaderTextColor);
      NElement.RemoveBinding(AndroidType.SelectionBackgroundColorProperty, XElement, x => x.SelectionBackgroundColor);
      NElement.RemoveBinding(AndroidType.SelectionTextColorProperty, XElement, x => x.SelectionTextColor);
      NElement.RemoveBinding(AndroidType.TodayBackgroundColorProperty, XElement, x => x.TodayBackgroundColor);
      NElement.RemoveBinding(AndroidType.TodayTextColorProperty, XElement, x => x.TodayTextColor);
      NElement.RemoveBinding(AndroidType.DisabledTextColorProperty, XElement, x => x.DisabledTextColor);
    }

    /// <summary>
    /// Returns the given alignment, or Center when it is null.
    /// </summary>
    private static LayoutAlignment GetHorizontalAlignement(LayoutAlignment? options)
    {
      return options ?? LayoutAlignment.Center;
    }

    /// <summary>
    /// Same rule as GetHorizontalAlignement: a null value becomes Center.
    /// </summary>
    private static LayoutAlignment GetVerticalOptions(LayoutAlignment? options)
    {
      return options ?? LayoutAlignment.Center;
    }

    /// <summary>
    /// The native control asks for the view of one day; the Forms element builds it from the date
    /// and the adjacent-day flag, and it is converted with this renderer before going back through
    /// the event args.
    /// </summary>
    private void OnDaySlotLoading(object sender, C1.Android.Calendar.CalendarDaySlotLoadingEventArgs e)
    {
      var view = XElement.GetDaySlot(e.Date, e.IsAdjacentDay);
      e.DaySlot = view.ToNative(this);
    }

    /// <summary>
    /// The Forms element builds the day-of-week cell from the weekday and the weekend flag; the
    /// native view is returned through e.DayOfWeekSlot.
    /// </summary>
    private void OnDayOfWeekSlotLoading(object sender, C1.Android.Calendar.CalendarDayOfWeekSlotLoadingEventArgs e)
    {
      var view = XElement.GetDayOfWeekSlot(e.DayOfWeek, e.IsWeekend);
      e.DayOfWeekSlot = view.ToNative(this);
    }

    /// <summary>
    /// Month cells are built by the Forms element from the year and month numbers.
    /// </summary>
    private void OnMonthSlotLoading(object sender, C1.Android.Calendar.CalendarMonthSlotLoadingEventArgs e)
    {
      var view = XElement.GetMonthSlot(e.Year, e.Month);
      e.MonthSlot = view.ToNative(this);
    }

    /// <summary>
    /// Year cells carry a flag for years next to the displayed range, which the Forms element
    /// receives as IsAdjacentYear.
    /// </summary>
    private void OnYearSlotLoading(object sender, C1.Android.Calendar.CalendarYearSlotLoadingEventArgs e)
    {
      var view = XElement.GetYearSlot(e.Year, e.IsAdjacentYear);
      e.YearSlot = view.ToNative(this);
    }

    /// <summary>
    /// The header view depends on the current view mode, which is converted from the native enum
    /// before the Forms element gets it.
    /// </summary>
    private void OnHeaderLoading(object sender, C1.Android.Calendar.CalendarHeaderLoadingEventArgs e)
    {
      var view = XElement.GetHeaderSlot(e.Date, XCalendarViewMode.FromNative(e.ViewMode));
      e.HeaderSlot = view.ToNative(this);
    }

    /// <summary>
    /// Wraps the native selected dates in the Forms event args and raises the event through the
    /// Forms element's OnSelectionChanging.
    /// </summary>
    private void OnSelectionChanging(object sender, C1.Android.Calendar.CalendarSelectionChangingEventArgs e)
    {
      var args = new C1.Xamarin.Forms.Calendar.CalendarSelectionChangingEventArgs(e.SelectedDates);
      XElement.OnSelectionChanging(args);
    }

    /// <summary>
    /// Same pattern as OnSelectionChanging, for the selection after it has changed.
    /// </summary>
    private void OnSelectionChanged(object sender, C1.Android.Calendar.CalendarSelectionChangedEventArgs e)
    {
      var args = new C1.Xamarin.Forms.Calendar.CalendarSelectionChangedEventArgs(e.SelectedDates);
      XElement.OnSelectionChanged(args);
    }

    /// <summary>
    /// Copies the Forms view-mode animation into the native one; an easing left null in Forms keeps
    /// whatever easing the native animation already has.
    /// </summary>
    private void UpdateNativeViewModeAnimation()
    {
      var src = XElement.ViewModeAnimation;
      var dst = NElement.ViewModeAnimation;
      dst.StartDelay = src.StartDelay;
      dst.Duration = src.Duration;
      if (src.EasingIn != null)
      {
        dst.EasingIn = src.EasingIn.ToNative();
      }
      if (src.EasingOut != null)
      {
        dst.EasingOut = src.EasingOut.ToNative();
      }
      // The animation mode enum differs between the two libraries and is mapped through
      // XCalendarViewModeAnimationMode.
      dst.AnimationMode = XCalendarViewModeAnimationMode.ToNative(src.AnimationMode);
      dst.ScaleFactor = src.ScaleFactor;
    }

    /// <summary>
    /// Copies the delay, duration and, when set, the easing of the navigation animation to the
    /// native one.
    /// </summary>
    private void UpdateNativeNavigateAnimation()
    {
      var src = XElement.NavigateAnimation;
      var dst = NElement.NavigateAnimation;
      dst.StartDelay = src.StartDelay;
      // XElement.NavigateAnimation is the same object as src, so this copies the source duration
      // like the line above it does for the delay.
      dst.Duration = XElement.NavigateAnimation.Duration;
      if (src.Easing != null)
      {
        dst.Easing = src.Easing.ToNative();
      }
    }

    /// <summary>
    /// The double width is cast to float before the conversion with the native control's Context,
    /// so any precision beyond float is lost.
    /// </summary>
    private double ConvertWidth(double width)
    {
      return ContextEx.ConvertDipsToPixels(NElement.Context, (float)width);
    }
  }
}
