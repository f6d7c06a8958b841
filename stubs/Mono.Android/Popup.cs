// A plain stand-in for the device platform's (Mono.Android) linear layout, image view and pop-up window, called
// members only. The pop-up keeps its content and whether and where it is shown; there is no window to draw it in.
using System;
using Android.Content;
using Android.Util;
using Android.Views;

namespace Android.Widget
{
    public enum Orientation { Horizontal = 0, Vertical = 1 }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context) { }
        public LinearLayout(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public Orientation Orientation { get; set; }
        public GravityFlags Gravity { get; private set; }
        public void SetGravity(GravityFlags gravity) => Gravity = gravity;

        public new class LayoutParams : ViewGroup.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height) { }
            public LayoutParams(int width, int height, float weight) : base(width, height) { Weight = weight; }
            public float Weight { get; set; }
        }
    }

    public class ImageView : View
    {
        public ImageView(Context context) : base(context) { }
    }

    public enum InputMethod { FromFocusable = 0, Needed = 1, NotNeeded = 2 }

    public class PopupWindow : Java.Lang.Object
    {
        public PopupWindow(View contentView) { ContentView = contentView; }
        public View ContentView { get; set; }
        public InputMethod InputMethodMode { get; set; }
        public bool IsShowing { get; private set; }
        public View Anchor { get; private set; }
        public int OffsetX { get; private set; }
        public int OffsetY { get; private set; }
        public event EventHandler DismissEvent;
        public int WidthMode { get; private set; }
        public int HeightMode { get; private set; }
        public bool OutsideTouchable { get; set; }
        public bool Focusable { get; set; }
        public int AnimationStyle { get; set; }
        public SoftInput SoftInputMode { get; set; }
        public Android.Graphics.Drawables.Drawable Background { get; private set; }
        public GravityFlags Gravity { get; private set; }
        public void SetWindowLayoutMode(int widthSpec, int heightSpec) { WidthMode = widthSpec; HeightMode = heightSpec; }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable background) => Background = background;
        public void ShowAtLocation(View parent, GravityFlags gravity, int x, int y) { Anchor = parent; Gravity = gravity; OffsetX = x; OffsetY = y; IsShowing = true; }
        public void ShowAsDropDown(View anchor, int xoff, int yoff, GravityFlags gravity) { ShowAsDropDown(anchor, xoff, yoff); Gravity = gravity; }
        public void Update(int x, int y) { OffsetX = x; OffsetY = y; }

        public void ShowAsDropDown(View anchor, int xoff, int yoff) { Anchor = anchor; OffsetX = xoff; OffsetY = yoff; IsShowing = true; }
        public void Dismiss()
        {
            if (!IsShowing) return;
            IsShowing = false;
            DismissEvent?.Invoke(this, EventArgs.Empty);
        }
    }
}
