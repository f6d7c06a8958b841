// A plain stand-in for Android.Views, Android.Views.Animations, Android.Views.InputMethods and Android.Animation of
// the device platform (Mono.Android). A view keeps its frame, its measured size, its children and how often it was
// invalidated; Draw(canvas) runs its OnDraw onto a recording canvas, and DispatchTouch hands a touch to its handlers.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Util;

namespace Android.Views
{
    [Flags]
    public enum GravityFlags
    {
        NoGravity = 0, Left = 3, Right = 5, Top = 48, Bottom = 80, CenterHorizontal = 1, CenterVertical = 16, Center = 17,
        FillHorizontal = 7, FillVertical = 112, Fill = 119, Start = 8388611, End = 8388613, HorizontalGravityMask = 8388615,
    }

    public static class Gravity
    {
        /// <summary>Places a box of w by h in container by gravity (horizontal and vertical parts).</summary>
        public static void Apply(GravityFlags gravity, int w, int h, Rect container, Rect outRect)
        {
            int x, y;
            var hz = gravity & GravityFlags.FillHorizontal;
            var vt = gravity & GravityFlags.FillVertical;
            if (hz == GravityFlags.CenterHorizontal) x = container.Left + (container.Width() - w) / 2;
            else if (hz == GravityFlags.Right) x = container.Right - w;
            else x = container.Left;
            if (vt == GravityFlags.CenterVertical) y = container.Top + (container.Height() - h) / 2;
            else if (vt == GravityFlags.Bottom) y = container.Bottom - h;
            else y = container.Top;
            outRect.Set(x, y, x + w, y + h);
        }
    }

    public enum TextAlignment { Inherit, Gravity, TextStart, TextEnd, Center, ViewStart, ViewEnd }
    public enum LayerType { None, Software, Hardware }
    public enum SoundEffects { Click = 0, NavigationLeft = 1, NavigationUp = 2, NavigationRight = 3, NavigationDown = 4 }
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }
    public enum LayoutDirection { Ltr = 0, Rtl = 1 }
    public enum MeasureSpecMode { Unspecified = 0, AtMost = int.MinValue, Exactly = 1 << 30 }
    [Flags]
    public enum MetaKeyStates { None = 0, ShiftOn = 1, AltOn = 2, CtrlOn = 4096 }
    public enum SurfaceOrientation { Rotation0, Rotation90, Rotation180, Rotation270 }
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, Cancel = 3, PointerDown = 5, PointerUp = 6 }
    public enum KeyEventActions { Down, Up }

    public enum Keycode
    {
        Unknown = 0, Back = 4, DpadUp = 19, DpadDown = 20, DpadLeft = 21, DpadRight = 22, A = 29, C = 31, V = 50, X = 52,
        Tab = 61, Space = 62, Enter = 66, Del = 67, PageUp = 92, PageDown = 93, Escape = 111, ForwardDel = 112,
        MoveHome = 122, MoveEnd = 123, Home = 3, F2 = 132, F5 = 135,
    }

    public static class MeasureSpec
    {
        public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => (size & 0x3FFFFFFF) | (int)mode;
        public static MeasureSpecMode GetMode(int spec) => (MeasureSpecMode)(spec & unchecked((int)0xC0000000));
        public static int GetSize(int spec) => spec & 0x3FFFFFFF;
    }

    /// <summary>A touch: its action and the pointers' positions (relative and on the screen, the same here).</summary>
    public class MotionEvent : Java.Lang.Object
    {
        readonly float[] _xs, _ys;
        float _rawDx, _rawDy;
        public MotionEvent(MotionEventActions action, float x, float y) : this(action, new[] { x }, new[] { y }) { }
        public MotionEvent(MotionEventActions action, float[] xs, float[] ys) { Action = action; _xs = xs; _ys = ys; }
        /// <summary>The event in a child's coordinates (as a group hands it on): X and Y move, the raw (screen) point stays.</summary>
        internal MotionEvent OffsetBy(float dx, float dy) => new MotionEvent(Action, Array.ConvertAll(_xs, x => x + dx), Array.ConvertAll(_ys, y => y + dy))
        {
            _rawDx = _rawDx - dx, _rawDy = _rawDy - dy, ActionIndex = ActionIndex, MetaState = MetaState, EventTime = EventTime
        };
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState) => new MotionEvent(action, x, y) { MetaState = (MetaKeyStates)metaState };
        public MotionEventActions Action { get; set; }
        public MotionEventActions ActionMasked => Action;
        public int ActionIndex { get; set; }
        public int PointerCount => _xs.Length;
        public MetaKeyStates MetaState { get; set; }
        public float GetX() => _xs[0];
        public float GetY() => _ys[0];
        public float GetX(int i) => _xs[i];
        public float GetY(int i) => _ys[i];
        public float RawX => _xs[0] + _rawDx;
        public float RawY => _ys[0] + _rawDy;
        public float X => _xs[0];
        public float Y => _ys[0];
        public long EventTime { get; set; }
    }

    public class KeyEvent : Java.Lang.Object
    {
        public KeyEvent(KeyEventActions action, Keycode code) { Action = action; KeyCode = code; }
        public KeyEventActions Action { get; }
        public Keycode KeyCode { get; }
        public int UnicodeChar { get; set; }
        public bool IsCtrlPressed { get; set; }
        public bool IsShiftPressed { get; set; }
        public bool IsAltPressed { get; set; }
    }

    public interface IViewParent { IViewParent Parent { get; } void RequestDisallowInterceptTouchEvent(bool disallowIntercept); }

    public partial class View : Java.Lang.Object, IViewParent
    {
        public Java.Lang.Object Tag { get; set; }
        public View(Context context) { Context = context; }
        public View(Context context, IAttributeSet attrs) : this(context) { }
        public View(Context context, IAttributeSet attrs, int defStyleAttr) : this(context) { }

        public Context Context { get; }
        public IViewParent Parent { get; internal set; }
        public int Left { get; private set; }
        public int Top { get; private set; }
        public int Right { get; private set; }
        public int Bottom { get; private set; }
        public int Width => Right - Left;
        public int Height => Bottom - Top;
        public int MeasuredWidth { get; private set; }
        public int MeasuredHeight { get; private set; }
        public int PaddingLeft { get; private set; }
        public int PaddingTop { get; private set; }
        public int PaddingRight { get; private set; }
        public int PaddingBottom { get; private set; }
        public ViewStates Visibility { get; set; }
        public float Alpha { get; set; } = 1;
        public float TranslationX { get; set; }
        public float TranslationY { get; set; }
        public float ScaleX { get; set; } = 1;
        public float ScaleY { get; set; } = 1;
        public float Rotation { get; set; }
        public bool IsHardwareAccelerated => false;
        public ViewGroup.LayoutParams LayoutParameters { get; set; }
        public Android.Graphics.Drawables.Drawable Background { get; set; }
        public readonly List<SoundEffects> PlayedSoundEffects = new List<SoundEffects>();
        public void PlaySoundEffect(SoundEffects effect) => PlayedSoundEffects.Add(effect);
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        /// <summary>Ends the state animations of the view's drawables; the stand-in animates none.</summary>
        public void JumpDrawablesToCurrentState() { }
        public bool Focusable { get; set; }
        public bool FocusableInTouchMode { get; set; }
        public virtual bool IsInEditMode => false;
        public Android.OS.IBinder WindowToken => null;
        public LayoutDirection LayoutDirection { get; set; }
        public LayerType LayerType { get; private set; }
        public Color? BackgroundColor { get; private set; }
        public int InvalidateCount { get; private set; }
        public bool IsLayoutRequested { get; private set; }

        public event EventHandler<TouchEventArgs> Touch;
        /// <summary>A click (a tap) on the view.</summary>
        public event EventHandler Click;
        public bool PerformClick() { Click?.Invoke(this, EventArgs.Empty); return Click != null; }
        public event EventHandler<KeyEventArgs> KeyPress;

        public virtual void Invalidate() => InvalidateCount++;
        public void PostInvalidate() => Invalidate();
        public virtual void RequestLayout() => IsLayoutRequested = true;
        public void SetLayerType(LayerType type, Paint paint) => LayerType = type;
        public virtual void SetBackgroundColor(Color color) { BackgroundColor = color; Background = new Android.Graphics.Drawables.ColorDrawable(color); }
        public virtual void SetPadding(int left, int top, int right, int bottom) { PaddingLeft = left; PaddingTop = top; PaddingRight = right; PaddingBottom = bottom; }
        public virtual void SetPaddingRelative(int start, int top, int end, int bottom) => SetPadding(start, top, end, bottom);
        public void GetLocationOnScreen(int[] location)
        {
            float x = Left + TranslationX, y = Top + TranslationY;
            for (var p = Parent as View; p != null; p = p.Parent as View) { x += p.Left + p.TranslationX; y += p.Top + p.TranslationY; }
            location[0] = (int)Math.Round(x); location[1] = (int)Math.Round(y);
        }
        public void GetLocationInWindow(int[] location) => GetLocationOnScreen(location);
        public bool WillNotDraw { get; private set; }
        public void SetWillNotDraw(bool willNotDraw) => WillNotDraw = willNotDraw;
        /// <summary>Places the view at x (or y) in its parent: the translation from its laid-out position.</summary>
        public void SetX(float x) => TranslationX = x - Left;
        public void SetY(float y) => TranslationY = y - Top;
        /// <summary>Moves the view to the end of its parent's children, so it is drawn last (on top).</summary>
        public void BringToFront() { if (Parent is ViewGroup group) group.MoveToEnd(this); }

        public static class MeasureSpec
        {
            public static int MakeMeasureSpec(int size, MeasureSpecMode mode) => global::Android.Views.MeasureSpec.MakeMeasureSpec(size, mode);
            public static MeasureSpecMode GetMode(int spec) => global::Android.Views.MeasureSpec.GetMode(spec);
            public static int GetSize(int spec) => global::Android.Views.MeasureSpec.GetSize(spec);
        }

        public void Measure(int widthMeasureSpec, int heightMeasureSpec) => OnMeasure(widthMeasureSpec, heightMeasureSpec);
        protected virtual void OnMeasure(int widthMeasureSpec, int heightMeasureSpec)
            => SetMeasuredDimension(MeasureSpec.GetSize(widthMeasureSpec), MeasureSpec.GetSize(heightMeasureSpec));
        protected void SetMeasuredDimension(int measuredWidth, int measuredHeight) { MeasuredWidth = measuredWidth; MeasuredHeight = measuredHeight; }

        /// <summary>Whether the view has been laid out once.</summary>
        public bool IsLaidOut { get; private set; }

        public void Layout(int l, int t, int r, int b)
        {
            IsLaidOut = true;
            int ow = Width, oh = Height, ol = Left, ot = Top, or = Right, ob = Bottom;
            bool changed = l != Left || t != Top || r != Right || b != Bottom;
            Left = l; Top = t; Right = r; Bottom = b;
            IsLayoutRequested = false;
            if (ow != Width || oh != Height)
                OnSizeChanged(Width, Height, ow, oh);
            OnLayout(changed, l, t, r, b);
            NotifyLayoutChange(l, t, r, b, ol, ot, or, ob);
        }
        protected virtual void OnLayout(bool changed, int left, int top, int right, int bottom) { }
        protected virtual void OnSizeChanged(int w, int h, int oldw, int oldh) { }

        public Rect ClipBounds { get; set; }

        public virtual void Draw(Canvas canvas)
        {
            if (ClipBounds != null)
                canvas.ClipRect(ClipBounds);
            if (Background is Android.Graphics.Drawables.Drawable background)
                background.Draw(canvas, Width, Height);
            OnDraw(canvas);
            DispatchDraw(canvas);
        }
        protected virtual void OnDraw(Canvas canvas) { }
        protected virtual void DispatchDraw(Canvas canvas) { }

        public bool IsAttachedToWindow { get; private set; }
        public bool HasWindowFocus { get; private set; }
        public Android.Content.Res.Resources Resources => Context?.Resources ?? Android.Content.Res.Resources.System;
        /// <summary>The topmost view above this one.</summary>
        public View RootView { get { View v = this; while (v.Parent is View p) v = p; return v; } }
        /// <summary>The window is the screen of the display metrics.</summary>
        public void GetWindowVisibleDisplayFrame(Rect outRect) { var m = Resources.DisplayMetrics; outRect.Set(0, 0, m.WidthPixels, m.HeightPixels); }
        public void SetBackgroundDrawable(Android.Graphics.Drawables.Drawable d) => Background = d;
        public bool IsFocused { get; private set; }
        public bool RequestFocus() { IsFocused = true; return true; }
        public virtual void ClearFocus() => IsFocused = false;
        public virtual void OnWindowFocusChanged(bool hasWindowFocus) => HasWindowFocus = hasWindowFocus;
        protected virtual void OnAttachedToWindow() { }
        protected virtual void OnDetachedFromWindow() { }

        /// <summary>Attaches the view (and, for a group, its children) to the window, as an activity's content is.</summary>
        internal virtual void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow) return;
            IsAttachedToWindow = true;
            OnAttachedToWindow();
        }

        internal virtual void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow) return;
            IsAttachedToWindow = false;
            OnDetachedFromWindow();
            ViewDetachedFromWindow?.Invoke(this, new ViewDetachedFromWindowEventArgs(this));
        }

        public event EventHandler<ViewDetachedFromWindowEventArgs> ViewDetachedFromWindow;
        public class ViewDetachedFromWindowEventArgs : EventArgs
        {
            public ViewDetachedFromWindowEventArgs(View detachedView) { DetachedView = detachedView; }
            public View DetachedView { get; }
        }

        /// <summary>Hands a touch to the Touch handlers, then to OnTouchEvent when none handled it.</summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            var handler = Touch;
            if (handler != null)
            {
                var args = new TouchEventArgs(true, e);
                handler(this, args);
                if (args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        public bool DispatchKeyEvent(KeyEvent e)
        {
            var args = new KeyEventArgs(true, e.KeyCode, e);
            KeyPress?.Invoke(this, args);
            return args.Handled;
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e) { Handled = handled; Event = e; }
            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public class KeyEventArgs : EventArgs
        {
            public KeyEventArgs(bool handled, Keycode keyCode, KeyEvent e) { Handled = handled; KeyCode = keyCode; Event = e; }
            public bool Handled { get; set; }
            public Keycode KeyCode { get; }
            public KeyEvent Event { get; }
        }
    }

    public partial class ViewGroup : View
    {
        readonly List<View> _children = new List<View>();
        public ViewGroup(Context context) : base(context) { }
        public ViewGroup(Context context, IAttributeSet attrs) : base(context, attrs) { }
        public int ChildCount => _children.Count;
        public View GetChildAt(int index) => _children[index];
        public virtual void AddView(View child) => AddView(child, _children.Count);
        public virtual void AddView(View child, int index)
        {
            _children.Insert(index, child);
            child.Parent = this;
            if (IsAttachedToWindow) child.DispatchAttachedToWindow();
        }
        public virtual void AddView(View child, LayoutParams layoutParams) { child.LayoutParameters = layoutParams; AddView(child); }
        public virtual void RemoveView(View child)
        {
            if (_children.Remove(child)) { child.Parent = null; child.DispatchDetachedFromWindow(); }
        }
        public virtual void RemoveAllViews()
        {
            foreach (var c in _children.ToArray()) RemoveView(c);
        }
        internal override void DispatchAttachedToWindow()
        {
            if (IsAttachedToWindow) return;
            base.DispatchAttachedToWindow();
            foreach (var c in _children.ToArray()) c.DispatchAttachedToWindow();
        }
        internal override void DispatchDetachedFromWindow()
        {
            if (!IsAttachedToWindow) return;
            foreach (var c in _children.ToArray()) c.DispatchDetachedFromWindow();
            base.DispatchDetachedFromWindow();
        }
        public int IndexOfChild(View child) => _children.IndexOf(child);
        internal void MoveToEnd(View child) { if (_children.Remove(child)) _children.Add(child); }
        public bool ClipChildren { get; private set; } = true;
        public void SetClipChildren(bool clipChildren) => ClipChildren = clipChildren;
        protected override void DispatchDraw(Canvas canvas)
        {
            foreach (var child in _children)
            {
                if (child.Visibility != ViewStates.Visible) continue;
                // a fully transparent child draws nothing (the grid's recycled cells)
                if (child.Alpha <= 0) continue;
                // a child clipped to its own bounds draws nothing when they are empty (a collapsed grid row's cells)
                if (ClipChildren && (child.Width <= 0 || child.Height <= 0) && child.IsLaidOut) continue;
                canvas.Save();
                canvas.Translate(child.Left + child.TranslationX, child.Top + child.TranslationY);
                child.Draw(canvas);
                canvas.Restore();
            }
        }
        public class LayoutParams : Java.Lang.Object
        {
            public const int MatchParent = -1;
            public const int FillParent = -1;
            public const int WrapContent = -2;
            public LayoutParams(int width, int height) { Width = width; Height = height; }
            public int Width;
            public int Height;
        }
    }

    public class Display : Java.Lang.Object
    {
        public SurfaceOrientation Rotation { get; set; }
    }
    public interface IWindowManager { Display DefaultDisplay { get; } }
    public class WindowManager : Java.Lang.Object, IWindowManager
    {
        public WindowManager(Context context) { }
        public Display DefaultDisplay { get; } = new Display();
    }

    /// <summary>The frame clock: PostFrameCallback keeps the callbacks until DoFrame runs them once.</summary>
    public class Choreographer
    {
        public static Choreographer Instance { get; } = new Choreographer();
        readonly List<IFrameCallback> _callbacks = new List<IFrameCallback>();
        public void PostFrameCallback(IFrameCallback callback) => _callbacks.Add(callback);
        public void RemoveFrameCallback(IFrameCallback callback) => _callbacks.Remove(callback);
        public void DoFrame(long frameTimeNanos)
        {
            var callbacks = _callbacks.ToArray();
            _callbacks.Clear();
            foreach (var c in callbacks) c.DoFrame(frameTimeNanos);
        }
        public interface IFrameCallback { void DoFrame(long frameTimeNanos); }
    }
}

namespace Android.Views.Animations
{
    public abstract class BaseInterpolator : Java.Lang.Object, Android.Animation.ITimeInterpolator
    {
        public abstract float GetInterpolation(float input);
    }
    public class LinearInterpolator : BaseInterpolator
    {
        public override float GetInterpolation(float input) => input;
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Unspecified = 0, None = 1, Go = 2, Search = 3, Send = 4, Next = 5, Done = 6 }
    [System.Flags] public enum ShowFlags { Implicit = 1, Forced = 2 }
    [System.Flags] public enum HideSoftInputFlags { None = 0, ImplicitOnly = 1, NotAlways = 2 }
    /// <summary>The soft keyboard: whether it is shown.</summary>
    public partial class InputMethodManager : Java.Lang.Object
    {
        public bool Shown { get; private set; }
        public void ToggleSoftInput(ShowFlags showFlags, HideSoftInputFlags hideFlags) => Shown = !Shown;
        public bool HideSoftInputFromWindow(Android.OS.IBinder windowToken, HideSoftInputFlags flags) { Shown = false; return true; }
    }
}

namespace Android.Animation
{
    public interface ITimeInterpolator
    {
        float GetInterpolation(float input);
    }
}

namespace Android.Views
{
    public enum SoftInput { AdjustResize = 16 }
    public class ViewConfiguration
    {
        readonly float _density;
        ViewConfiguration(float density) { _density = density; }
        public static ViewConfiguration Get(Android.Content.Context context) => new ViewConfiguration(context.Resources.DisplayMetrics.Density);
        /// <summary>8 dp, the platform's touch slop.</summary>
        public int ScaledTouchSlop => (int)(8 * _density);
    }
}
