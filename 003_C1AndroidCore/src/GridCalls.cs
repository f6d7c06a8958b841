// Members of the core that the Android grid (005) calls and that the core's written helpers lacked, written from
// the grid's calls: view helpers (z order, desired size, clip to bounds, arranging in a canvas), the border's
// alignment and background, the toggle button's visibility, padding and border, the debug trace and colour
// cascades over arrays.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using Android.Content;
using Android.Graphics;
using Android.Views;
using AView = global::Android.Views.View;
using AViewGroup = global::Android.Views.ViewGroup;

namespace C1.Android.Core
{
    /// <summary>Where a border is drawn relative to the view's bounds.</summary>
    public enum BorderAlignment { Center, Inside, Outside }

    internal static partial class ViewEx
    {
        /// <summary>Orders the view above its siblings with a lower index (its z translation).</summary>
        public static void SetZIndex(this AView view, double zIndex) => view.TranslationZ = (float)zIndex;

        public static bool IsUserInteractionEnabled(this AView view) => view.Enabled;

        public static bool IsVisible(this AView view) => view.Visibility == ViewStates.Visible;

        /// <summary>The size the last measure gave.</summary>
        public static C1Size GetDesiredSize(this AView view) => new C1Size(view.MeasuredWidth, view.MeasuredHeight);

        public static void SetRenderScaleY(this AView view, double scaleY) => view.ScaleY = (float)scaleY;

        /// <summary>The same scale on both axes.</summary>
        public static void SetRenderScale(this AView view, double scale) => view.SetRenderScale(scale, scale);

        public static int GetChildIndex(this AViewGroup group, AView child) => group.IndexOfChild(child);

        /// <summary>Whether the group clips its children to its bounds.</summary>
        public static void SetClipToBounds(this AViewGroup group, bool clip) => group.SetClipChildren(clip);

        /// <summary>Measures the view to the rectangle's size and lays it out there (a child of a canvas-like layer).</summary>
        public static void ArrangeInCanvas(this AView view, C1Rect rect)
        {
            view.Measure(global::Android.Views.MeasureSpec.MakeMeasureSpec((int)Math.Round(rect.Width), MeasureSpecMode.Exactly),
                global::Android.Views.MeasureSpec.MakeMeasureSpec((int)Math.Round(rect.Height), MeasureSpecMode.Exactly));
            view.Arrange(rect);
        }

        /// <summary>The view and, for a group, its descendants (GetChildren of a group).</summary>
        public static List<AView> GetChildren(this AView view, bool includeSelf, bool recursive)
        {
            if (view is AViewGroup group)
                return group.GetChildren(includeSelf, recursive);
            return includeSelf ? new List<AView> { view } : new List<AView>();
        }

        public static TextAlignment ToTextAlignment(this GravityFlags alignment)
        {
            switch (alignment & GravityFlags.HorizontalGravityMask)
            {
                case GravityFlags.CenterHorizontal: return TextAlignment.Center;
                case GravityFlags.Right:
                case GravityFlags.End: return TextAlignment.ViewEnd;
                default: return TextAlignment.ViewStart;
            }
        }

        public static void SetForeground(this C1ToggleButton button, Color? color)
        {
            if (color.HasValue)
                button.Color = color.Value;
        }
    }

    internal static class ColorArrayEx
    {
        /// <summary>The first colour of the list that is set (ColorEx.Cascade over an array).</summary>
        internal static Color? Cascade(this Func<Color?>[] colors) => ColorEx.Cascade(colors);
    }

    internal static class ThicknessPixelsEx
    {
        /// <summary>A thickness given in dips, in pixels.</summary>
        public static C1Thickness ConvertDipsToPixels(this Context context, C1Thickness dips)
            => new C1Thickness(context.ConvertDipsToPixels(dips.Left), context.ConvertDipsToPixels(dips.Top), context.ConvertDipsToPixels(dips.Right), context.ConvertDipsToPixels(dips.Bottom));
    }

    /// <summary>A key listener made of a delegate (the grid's cell editors).</summary>
    internal class KeyListener : Java.Lang.Object, AView.IOnKeyListener
    {
        private readonly Func<AView, Keycode, KeyEvent, bool> _onKey;
        public KeyListener(Func<AView, Keycode, KeyEvent, bool> onKey) { _onKey = onKey; }
        public bool OnKey(AView v, Keycode keyCode, KeyEvent e) => _onKey(v, keyCode, e);
    }

    /// <summary>An array adapter whose rows are made by a delegate (the grid's data-map picker).</summary>
    internal class C1ArrayAdapter<T> : global::Android.Widget.ArrayAdapter<T>
    {
        private readonly Func<int, AView, AViewGroup, AView> _getView;
        public C1ArrayAdapter(Context context, int textViewResourceId, T[] objects, Func<int, AView, AViewGroup, AView> getView)
            : base(context, textViewResourceId, objects)
        {
            _getView = getView;
        }
        public override AView GetView(int position, AView convertView, AViewGroup parent) => _getView(position, convertView, parent);
    }

    /// <summary>Trace output of the grid's layout, in debug builds.</summary>
    internal static class DebugEx
    {
        [Conditional("DEBUG")]
        public static void WriteLine(string message) => Debug.WriteLine(message);
    }

    public partial class C1Border : IDependencyObject
    {
        private Color? _backgroundColor;
        private C1Thickness _padding;

        /// <summary>The space between the border and the content.</summary>
        public C1Thickness Padding
        {
            get { return _padding; }
            set { _padding = value; RequestLayout(); }
        }

        /// <summary>Where the border is drawn relative to the bounds.</summary>
        public BorderAlignment BorderAlignment { get; set; }

        /// <summary>The fill behind the content; null for none.</summary>
        public new Color? BackgroundColor
        {
            get { return _backgroundColor; }
            set
            {
                _backgroundColor = value;
                if (value.HasValue)
                    SetBackgroundColor(value.Value);
                else
                    Background = null;
            }
        }
    }

    public partial class C1ToggleButton
    {
        private C1Thickness _padding;
        private double _borderWidth;

        /// <summary>The space around the button's content.</summary>
        public C1Thickness Padding
        {
            get { return _padding; }
            set { _padding = value; SetPadding((int)value.Left, (int)value.Top, (int)value.Right, (int)value.Bottom); }
        }

        public double BorderWidth
        {
            get { return _borderWidth; }
            set { _borderWidth = value; Invalidate(); }
        }
    }
}
