// Written from their callers: the Xamarin.Forms forms of the other platforms' LabelEx, HorizontalAlignmentEx,
// VerticalAlignmentEx, LineBreakModeEx, DateTimeEx and MathEx (003_C1AndroidCore, 032_C1iOSCore): the platform
// names under which the shared code sets a label's text and layout.
using System;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core
{
    internal static class HorizontalAlignmentEx
    {
        public static TextAlignment Left => TextAlignment.Start;
        public static TextAlignment Center => TextAlignment.Center;
        public static TextAlignment Right => TextAlignment.End;
    }

    internal static class VerticalAlignmentEx
    {
        public static TextAlignment Top => TextAlignment.Start;
        public static TextAlignment Center => TextAlignment.Center;
        public static TextAlignment Bottom => TextAlignment.End;
    }

    internal static class LineBreakModeEx
    {
        public static LineBreakMode NoWrap => LineBreakMode.NoWrap;
        public static LineBreakMode WordWrap => LineBreakMode.WordWrap;
    }

    internal static partial class ViewEx
    {
        public static void SetText(this Label label, string text) => label.Text = text;

        public static void SetAlignments(this Label label, TextAlignment horizontal, TextAlignment vertical)
        {
            label.HorizontalTextAlignment = horizontal;
            label.VerticalTextAlignment = vertical;
        }

        public static void SetMargin(this View view, Thickness margin) => view.Margin = margin;

        public static void SetLineBreakMode(this Label label, LineBreakMode mode) => label.LineBreakMode = mode;

        public static void SetVisible(this VisualElement view, bool visible) => view.IsVisible = visible;

        public static void SetDataContext(this BindableObject view, object dataContext) => view.BindingContext = dataContext;
    }

    internal static class DeviceEx
    {
        /// <summary>
        /// The device's orientation as the platform reports it (Device.Info).
        /// </summary>
        public static DeviceOrientation DeviceOrientation
        {
            get
            {
                var o = Device.Info?.CurrentOrientation ?? global::Xamarin.Forms.Internals.DeviceOrientation.Other;
                if (global::Xamarin.Forms.Internals.DeviceOrientationExtensions.IsPortrait(o))
                    return DeviceOrientation.Portrait;
                if (global::Xamarin.Forms.Internals.DeviceOrientationExtensions.IsLandscape(o))
                    return DeviceOrientation.Landscape;
                return DeviceOrientation.Undefined;
            }
        }
    }

    internal static class DateTimeEx
    {
        public static DateTime GetFirstDayOfMonth(this DateTime date) => new DateTime(date.Year, date.Month, 1);

        public static DateTime GetFirstDayOfYear(this DateTime date) => new DateTime(date.Year, 1, 1);

        /// <summary>
        /// Rounds the year down to a multiple of ten (years 1 to 9 stay at 1: DateTime has no year 0).
        /// </summary>
        public static DateTime GetFirstDayOfDecade(this DateTime date) => new DateTime(Math.Max(1, date.Year / 10 * 10), 1, 1);
    }

    internal static class MathEx
    {
        public static DateTime Min(DateTime a, DateTime b) => a <= b ? a : b;

        public static DateTime Max(DateTime a, DateTime b) => a >= b ? a : b;
    }
}
