// A plain stand-in for the members of the device platform (Mono.Android) that the Android grid (005) calls beside
// those the other Android parts call: focus and key hooks, layout-change listeners, floating action modes (the
// grid's selection menu) and the namespaces its files import. Called members only; they keep what is set on them.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Opengl { public sealed class GLES20 { } }
namespace Android.Support.V4.View
{
    public static class ViewCompat
    {
        public static float GetElevation(Android.Views.View view) => view.Elevation;
        public static void SetElevation(Android.Views.View view, float elevation) => view.Elevation = elevation;
    }
}
namespace Android.Support.V4.Widget { public static class TextViewCompat { } }

namespace Android.Graphics
{
    public class Point
    {
        public Point() { }
        public Point(int x, int y) { X = x; Y = y; }
        public int X;
        public int Y;
    }
}

namespace Android.Views
{
    public partial class View
    {
        public interface IOnLayoutChangeListener
        {
            void OnLayoutChange(View v, int left, int top, int right, int bottom, int oldLeft, int oldTop, int oldRight, int oldBottom);
        }

        public class FocusChangeEventArgs : EventArgs
        {
            public FocusChangeEventArgs(bool handled, bool hasFocus) { Handled = handled; HasFocus = hasFocus; }
            public bool Handled { get; set; }
            public bool HasFocus { get; }
        }

        /// <summary>Raised when the view takes or loses the focus (RequestFocus, ClearFocus).</summary>
        public event EventHandler<FocusChangeEventArgs> FocusChange;

        internal void RaiseFocusChange(bool hasFocus) => FocusChange?.Invoke(this, new FocusChangeEventArgs(true, hasFocus));

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e) => false;
        public virtual bool OnKeyUp(Keycode keyCode, KeyEvent e) => false;
    }
}

namespace Android.Views
{
    public enum ActionModeType { Primary = 0, Floating = 1 }

    public interface IMenuItem
    {
        Java.Lang.ICharSequence TitleFormatted { get; }
    }

    public interface IMenu
    {
        IMenuItem Add(string title);
        int Size();
        IMenuItem GetItem(int index);
    }

    /// <summary>A contextual action mode (the floating menu over a selection): it keeps its menu and its callback.</summary>
    public class ActionMode : Java.Lang.Object
    {
        public interface ICallback
        {
            bool OnCreateActionMode(ActionMode mode, IMenu menu);
            bool OnPrepareActionMode(ActionMode mode, IMenu menu);
            void OnDestroyActionMode(ActionMode mode);
            bool OnActionItemClicked(ActionMode mode, IMenuItem item);
        }

        internal ActionMode(ICallback callback, ActionModeType type) { Callback = callback; Type = type; }
        public ICallback Callback { get; }
        public ActionModeType Type { get; }
        public IMenu Menu { get; } = new SimpleMenu();
        public bool IsFinished { get; private set; }

        public void Finish()
        {
            if (IsFinished) return;
            IsFinished = true;
            Callback.OnDestroyActionMode(this);
        }

        /// <summary>Taps the menu item at the index, as the user does.</summary>
        public bool Click(int index) => Callback.OnActionItemClicked(this, Menu.GetItem(index));

        class SimpleMenu : IMenu
        {
            readonly List<IMenuItem> _items = new List<IMenuItem>();
            public IMenuItem Add(string title) { var item = new SimpleMenuItem(title); _items.Add(item); return item; }
            public int Size() => _items.Count;
            public IMenuItem GetItem(int index) => _items[index];
        }

        class SimpleMenuItem : Java.Lang.Object, IMenuItem
        {
            public SimpleMenuItem(string title) { TitleFormatted = new Java.Lang.String(title); }
            public Java.Lang.ICharSequence TitleFormatted { get; }
        }
    }

    public partial class View
    {
        /// <summary>The last action mode the view started.</summary>
        public ActionMode ActionMode { get; private set; }

        public ActionMode StartActionMode(ActionMode.ICallback callback) => StartActionMode(callback, ActionModeType.Primary);

        public ActionMode StartActionMode(ActionMode.ICallback callback, ActionModeType type)
        {
            var mode = new ActionMode(callback, type);
            if (!callback.OnCreateActionMode(mode, mode.Menu))
                return null;
            callback.OnPrepareActionMode(mode, mode.Menu);
            return ActionMode = mode;
        }
    }
}

namespace Java.Lang
{
    public partial class Object
    {
        /// <summary>An int as a Java object (as the platform boxes it into java.lang.Integer).</summary>
        public static implicit operator Object(int value) => new Integer(value);

        public static explicit operator int(Object value) => (int)((Integer)value).LongValue();
    }

    public sealed class Integer : Number
    {
        readonly int _value;
        public Integer(int value) { _value = value; }
        public override long LongValue() => _value;
        public override double DoubleValue() => _value;
        public override string ToString() => _value.ToString();
        public override bool Equals(object obj) => obj is Integer other && other._value == _value;
        public override int GetHashCode() => _value;
    }
}

namespace Android
{
    public static partial class Resource
    {
        public static class Layout
        {
            public const int SimpleListItem1 = 17367043;
            public const int SimpleSpinnerItem = 17367048;
        }
    }
}

namespace Android.Graphics
{
    public partial class Typeface
    {
        public static Typeface DefaultFromStyle(TypefaceStyle style) => style == TypefaceStyle.Normal ? Default : Create(Default, style);
    }
}

namespace Android.Views
{
    public partial class View
    {
        public float TranslationZ { get; set; }
        public float Elevation { get; set; }
        public float PivotX { get; set; }
        public float PivotY { get; set; }
        public ViewOutlineProvider OutlineProvider { get; set; }

        /// <summary>Whether a child asked this view not to take its touches (a drag inside a scroll view).</summary>
        public bool DisallowInterceptTouchEvent { get; private set; }
        public virtual void RequestDisallowInterceptTouchEvent(bool disallowIntercept)
        {
            DisallowInterceptTouchEvent = disallowIntercept;
            Parent?.RequestDisallowInterceptTouchEvent(disallowIntercept);
        }

        readonly List<IOnLayoutChangeListener> _layoutChangeListeners = new List<IOnLayoutChangeListener>();
        public void AddOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutChangeListeners.Add(listener);
        public void RemoveOnLayoutChangeListener(IOnLayoutChangeListener listener) => _layoutChangeListeners.Remove(listener);
        /// <summary>Tells the layout-change listeners after a layout pass (Layout calls it).</summary>
        internal void NotifyLayoutChange(int l, int t, int r, int b, int ol, int ot, int or, int ob)
        {
            foreach (var listener in _layoutChangeListeners.ToArray())
                listener.OnLayoutChange(this, l, t, r, b, ol, ot, or, ob);
        }

        public interface IOnKeyListener
        {
            bool OnKey(View v, Keycode keyCode, KeyEvent e);
        }

        /// <summary>The key listener, asked first for each key the view gets.</summary>
        public IOnKeyListener KeyListener { get; private set; }
        public void SetOnKeyListener(IOnKeyListener listener) => KeyListener = listener;
    }

    public class ViewOutlineProvider : Java.Lang.Object
    {
        public static readonly ViewOutlineProvider Background = new ViewOutlineProvider();
        public static readonly ViewOutlineProvider Bounds = new ViewOutlineProvider();
    }
}

namespace Android.Views.InputMethods
{
    public partial class InputMethodManager
    {
        public bool ShowSoftInput(Android.Views.View view, ShowFlags flags) { Shown = true; return true; }
    }
}

namespace Android.Widget
{
    public partial class TextView
    {
        public int MinWidth { get; private set; }
        public void SetMinWidth(int minPixels) => MinWidth = minPixels;
    }

    public partial class EditText
    {
        public bool HasSelection => SelectionStart != SelectionEnd;
    }

    public class ProgressBar : Android.Views.View
    {
        public ProgressBar(Context context) : base(context) { }
        public bool Indeterminate { get; set; }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context) { }
    }

    public class HorizontalScrollView : FrameLayout
    {
        public HorizontalScrollView(Context context) : base(context) { }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent);
    }

    public class ArrayAdapter<T> : BaseAdapter
    {
        readonly IList<T> _items;
        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { Context = context; _items = objects; }
        public Context Context { get; }
        public override int Count => _items.Count;
        public T GetItem(int position) => _items[position];
        public override Android.Views.View GetView(int position, Android.Views.View convertView, Android.Views.ViewGroup parent)
            => new TextView(Context) { Text = _items[position]?.ToString() };
    }

    /// <summary>A drop-down list of choices: it keeps its adapter and selection and raises ItemSelected when it changes.</summary>
    public class Spinner : FrameLayout
    {
        public Spinner(Context context) : base(context) { }
        public BaseAdapter Adapter { get; set; }
        public int SelectedItemPosition { get; private set; } = -1;
        public event EventHandler<AdapterView.ItemSelectedEventArgs> ItemSelected;
        public void SetSelection(int position)
        {
            if (position == SelectedItemPosition) return;
            SelectedItemPosition = position;
            ItemSelected?.Invoke(this, new AdapterView.ItemSelectedEventArgs(position));
        }
    }

    public static class AdapterView
    {
        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(int position) { Position = position; }
            public int Position { get; }
        }
    }
}

namespace Android.Views
{
    public partial class ViewGroup
    {
        /// <summary>
        /// Hands a touch to the topmost visible child under it (in the child's coordinates), as the device does, and
        /// takes it itself (its Touch handlers, then OnTouchEvent) when no child handles it.
        /// </summary>
        public override bool DispatchTouchEvent(MotionEvent e)
        {
            // the child that took the touch's Down gets the rest of the gesture
            if (e.Action != MotionEventActions.Down && _touchTarget != null)
            {
                var target = _touchTarget;
                if (e.Action == MotionEventActions.Up || e.Action == MotionEventActions.Cancel)
                    _touchTarget = null;
                return target.DispatchTouchEvent(e.OffsetBy(-(target.Left + target.TranslationX), -(target.Top + target.TranslationY)));
            }
            _touchTarget = null;
            for (int i = ChildCount - 1; i >= 0; i--)
            {
                var child = GetChildAt(i);
                if (child.Visibility != ViewStates.Visible)
                    continue;
                float left = child.Left + child.TranslationX, top = child.Top + child.TranslationY;
                float x = e.GetX() - left, y = e.GetY() - top;
                if (x < 0 || y < 0 || x >= child.Width || y >= child.Height)
                    continue;
                if (child.DispatchTouchEvent(e.OffsetBy(-left, -top)))
                {
                    if (e.Action == MotionEventActions.Down)
                        _touchTarget = child;
                    return true;
                }
            }
            return base.DispatchTouchEvent(e);
        }

        View _touchTarget;
    }
}
