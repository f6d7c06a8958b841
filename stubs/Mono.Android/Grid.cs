// A plain stand-in for the members of the device platform (Mono.Android) that the Android grid (005) calls beside
// those the other Android parts call: focus and key hooks, layout-change listeners, floating action modes (the
// grid's selection menu) and the namespaces its files import. Called members only; they keep what is set on them.
using System;
using System.Collections.Generic;
using Android.Content;

namespace Android.Opengl { public sealed class GLES20 { } }
namespace Android.Support.V4.View { public static class ViewCompat { } }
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
