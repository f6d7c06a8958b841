// The core's context, view, object and formatted-text helpers, written from their callers: they stand in no part in
// their Android form.
using System;
using System.Collections.Generic;
using System.Reflection;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Android.Text.Style;
using Android.Util;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace C1.Android.Core
{
    internal static class ContextEx
    {
        /// <summary>Device-independent units to pixels at the context's density (the system's without a context).</summary>
        public static float ConvertDipsToPixels(this Context context, float dips)
        {
            var metrics = context?.Resources.DisplayMetrics ?? global::Android.Content.Res.Resources.System.DisplayMetrics;
            return TypedValue.ApplyDimension(ComplexUnitType.Dip, dips, metrics);
        }

        public static double ConvertDipsToPixels(this Context context, double dips) => context.ConvertDipsToPixels((float)dips);

        public static float ConvertPixelsToDips(this Context context, float pixels)
        {
            var metrics = context?.Resources.DisplayMetrics ?? global::Android.Content.Res.Resources.System.DisplayMetrics;
            return pixels / metrics.Density;
        }

        public static double ConvertPixelsToDips(this Context context, double pixels) => context.ConvertPixelsToDips((float)pixels);
    }

    internal static partial class ViewEx
    {
        /// <summary>The laid out size of the view, in pixels.</summary>
        public static int GetActualWidth(this AView view) => view.Width;

        /// <summary>Whether the view lays out right to left.</summary>
        public static bool IsRTL(this AView view) => view.LayoutDirection == global::Android.Views.LayoutDirection.Rtl;

        /// <summary>Gives the view the focus.</summary>
        public static bool Focus(this AView view) => view.RequestFocus();

        /// <summary>The group's children, with their own children when recursive; the group itself first when asked.</summary>
        public static List<AView> GetChildren(this AViewGroup group, bool includeSelf, bool recursive)
        {
            var list = new List<AView>();
            if (includeSelf)
                list.Add(group);
            foreach (var child in Children(group))
            {
                if (recursive && child is AViewGroup inner)
                    list.AddRange(inner.GetChildren(true, true));
                else
                    list.Add(child);
            }
            return list;
        }

        public static void SetRenderScaleX(this AView view, double scaleX) => view.ScaleX = (float)scaleX;

        /// <summary>The padding in pixels, relative to the layout direction.</summary>
        public static void SetPadding(this AView view, C1Thickness padding) => view.SetPaddingRelative((int)padding.Left, (int)padding.Top, (int)padding.Right, (int)padding.Bottom);

        /// <summary>Dips to whole pixels on the context's display.</summary>
        public static int DpToPixel(this double dips, global::Android.Content.Context context) => (int)System.Math.Round(context.ConvertDipsToPixels(dips));

        /// <summary>The toggle button's glyph takes the colour.</summary>
        public static void SetForeground(this C1ToggleButton button, Color color) => button.Color = color;

        public static int GetActualHeight(this AView view) => view.Height;

        public static bool IsDesignTime(this AView view) => view.IsInEditMode;

        public static void SetVisible(this AView view, bool visible) => view.Visibility = visible ? global::Android.Views.ViewStates.Visible : global::Android.Views.ViewStates.Gone;

        public static void SetAlpha(this AView view, double alpha) => view.Alpha = (float)alpha;

        public static void SetUserInteractionEnabled(this AView view, bool enabled) => view.Enabled = enabled;

        public static void SetBackground(this AView view, Color color) => view.SetBackgroundColor(color);

        /// <summary>A null colour leaves the background untouched.</summary>
        public static void SetBackground(this AView view, Color? color)
        {
            if (color.HasValue)
                view.SetBackgroundColor(color.Value);
        }

        public static void SetRenderRotation(this AView view, double angle) => view.Rotation = (float)angle;

        public static void SetRenderScale(this AView view, double scaleX, double scaleY)
        {
            view.ScaleX = (float)scaleX;
            view.ScaleY = (float)scaleY;
        }

        public static double GetRenderTranslateX(this AView view) => view.TranslationX;

        public static double GetRenderTranslateY(this AView view) => view.TranslationY;

        public static void SetRenderTranslateX(this AView view, double x) => view.TranslationX = (float)x;

        public static void SetRenderTranslateY(this AView view, double y) => view.TranslationY = (float)y;

        /// <summary>Lays the view out again at once, in the frame it has.</summary>
        public static void UpdateLayout(this AView view)
        {
            view.Measure(global::Android.Views.MeasureSpec.MakeMeasureSpec(view.Width, global::Android.Views.MeasureSpecMode.Exactly), global::Android.Views.MeasureSpec.MakeMeasureSpec(view.Height, global::Android.Views.MeasureSpecMode.Exactly));
            view.Layout(view.Left, view.Top, view.Right, view.Bottom);
        }

        public static IEnumerable<AView> Children(this AViewGroup group)
        {
            for (int i = 0; i < group.ChildCount; i++)
                yield return group.GetChildAt(i);
        }

        public static void AddChild(this AViewGroup group, AView child) => group.AddView(child);

        public static void ClearChildren(this AViewGroup group) => group.RemoveAllViews();

        public static void RemoveChild(this AViewGroup group, AView child) => group.RemoveView(child);

        public static global::Android.Views.IViewParent GetParent(this AView view) => view.Parent;

        /// <summary>Asks for a new measure (and so a new arrange) of the view.</summary>
        public static void InvalidateMeasure(this AView view) => view.RequestLayout();

        public static void InvalidateArrange(this AView view) => view.RequestLayout();

        public static void InvalidateDrawing(this AView view) => view.Invalidate();

        public static void SetRenderTranslate(this AView view, double x, double y)
        {
            view.TranslationX = (float)x;
            view.TranslationY = (float)y;
        }

        /// <summary>Clips the view's drawing to the rectangle (in its own coordinates).</summary>
        public static void SetClipToRect(this AView view, C1Rect? clip)
        {
            // null removes the clip
            if (clip is C1Rect rect)
                view.ClipBounds = new Rect((int)rect.Left, (int)rect.Top, (int)Math.Ceiling(rect.Left + rect.Width), (int)Math.Ceiling(rect.Top + rect.Height));
            else
                view.ClipBounds = null;
        }

        /// <summary>The size a measure spec allows: infinite when it leaves the size open.</summary>
        public static double DoubleFromMeasureSpec(this int measureSpec)
        {
            return global::Android.Views.MeasureSpec.GetMode(measureSpec) == global::Android.Views.MeasureSpecMode.Unspecified
                ? double.PositiveInfinity : global::Android.Views.MeasureSpec.GetSize(measureSpec);
        }

        /// <summary>Measures a view within a size (at most; an infinite side is left open) and gives its measured size.</summary>
        public static C1Size GetMeasureSize(this AView view, C1Size size)
        {
            view.Measure(MeasureSpecFromDouble(size.Width), MeasureSpecFromDouble(size.Height));
            return new C1Size(view.MeasuredWidth, view.MeasuredHeight);
        }

        private static int MeasureSpecFromDouble(double size)
        {
            return double.IsInfinity(size) || double.IsNaN(size)
                ? global::Android.Views.MeasureSpec.MakeMeasureSpec(0, global::Android.Views.MeasureSpecMode.Unspecified)
                : global::Android.Views.MeasureSpec.MakeMeasureSpec((int)size, global::Android.Views.MeasureSpecMode.AtMost);
        }

        public static void Arrange(this AView view, C1Rect rect)
        {
            view.Layout((int)Math.Round(rect.Left), (int)Math.Round(rect.Top), (int)Math.Round(rect.Right), (int)Math.Round(rect.Bottom));
        }

        /// <summary>The view's top left corner on the screen.</summary>
        public static C1Point GetPosition(this AView view)
        {
            var location = new int[2];
            view.GetLocationOnScreen(location);
            return new C1Point(location[0], location[1]);
        }

        /// <summary>The innermost visible view under a point given on the screen, at a zoom scale.</summary>
        public static AView HitTest(this AView view, C1Point point, double zoomScale = 1)
        {
            var origin = view.GetPosition();
            double x = (point.X - origin.X) / zoomScale, y = (point.Y - origin.Y) / zoomScale;
            if (view.Visibility != global::Android.Views.ViewStates.Visible || x < 0 || y < 0 || x >= view.Width || y >= view.Height)
                return null;
            if (view is AViewGroup group)
            {
                for (int i = group.ChildCount - 1; i >= 0; i--)
                {
                    var hit = group.GetChildAt(i).HitTest(point, zoomScale);
                    if (hit != null)
                        return hit;
                }
            }
            return view;
        }

        /// <summary>The view's parents from the nearest, with the view itself first when includeSelf is set.</summary>
        public static List<AView> GetParents(this AView view, bool includeSelf)
        {
            var parents = new List<AView>();
            if (includeSelf)
                parents.Add(view);
            for (var p = view.Parent as AView; p != null; p = p.Parent as AView)
                parents.Add(p);
            return parents;
        }
    }

    internal static class SpannableStringBuilderEx
    {
        /// <summary>Appends text, coloured and sized by the font when they are given.</summary>
        public static void AddSpan(this SpannableStringBuilder builder, string text, Color? color = null, C1Font font = null)
        {
            int start = builder.Length();
            builder.Append(text);
            int end = builder.Length();
            if (color.HasValue)
                builder.SetSpan(new ForegroundColorSpan(color.Value), start, end, SpanTypes.ExclusiveExclusive);
            if (font != null)
            {
                if (font.FontSize.IsFinite())
                    builder.SetSpan(new AbsoluteSizeSpan((int)font.FontSize, true), start, end, SpanTypes.ExclusiveExclusive);
                if (font.Typeface != null)
                    builder.SetSpan(new StyleSpan(font.Typeface.Style), start, end, SpanTypes.ExclusiveExclusive);
            }
        }
    }

    internal static partial class ObjectSetEx
    {
        /// <summary>Writes a dotted property path of an object (the last property of the path).</summary>
        internal static void SetPropertyValue(this object target, string path, object value)
        {
            var names = (path ?? string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
            object owner = target;
            for (int i = 0; i < names.Length - 1 && owner != null; i++)
                owner = owner.GetType().GetRuntimeProperty(names[i])?.GetValue(owner);
            if (owner != null && names.Length > 0)
                owner.GetType().GetRuntimeProperty(names[names.Length - 1])?.SetValue(owner, value);
        }
    }
}
