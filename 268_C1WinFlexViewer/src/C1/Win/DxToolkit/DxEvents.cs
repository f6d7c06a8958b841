// Written from their callers (PageGridPanel, PressedPointInfo, the pane's elements; no Windows Forms part holds them;
// 422's UWP toolkit wraps WinRT's PointerPoint and KeyRoutedEventArgs instead): the element toolkit's pointer and key
// events, made by DxControl from Windows Forms' mouse and key events, and the host control as its elements see it
// (its DirectX side is in DxHost.cs).
using System.Windows.Forms;

namespace C1.Win.DxToolkit
{
    /// <summary>The control hosting an element tree, as its elements see it.</summary>
    internal partial interface IDxHostControl
    {
        /// <summary>Whether the host lays its elements out right to left.</summary>
        bool RightToLeft { get; }
    }

    public partial class DxControl : IDxHostControl
    {
        bool IDxHostControl.RightToLeft
        {
            get { return RightToLeft == System.Windows.Forms.RightToLeft.Yes; }
        }
    }

    /// <summary>A pointer event on an element: where (X, Y in the element's own pixels, passed up to its parents in
    /// theirs; ClientX, ClientY in the host's client area), what (EventType), with which buttons, clicks and keys.
    /// </summary>
    internal class DxPointerEventArgs
    {
        private readonly MouseButtons _buttons;
        private readonly Keys _modifiers;

        internal DxPointerEventArgs(MouseEventArgs e, DxPointerEventType eventType, Keys modifiers)
        {
            _buttons = e.Button;
            _modifiers = modifiers & Keys.Modifiers;
            EventType = eventType;
            Clicks = e.Clicks;
            ClientX = e.X;
            ClientY = e.Y;
            X = e.X;
            Y = e.Y;
        }

        /// <summary>Set by the element that acted on the event: it goes no further.</summary>
        public bool Handled { get; set; }

        public DxPointerEventType EventType { get; private set; }

        /// <summary>The point in the pixels of the element the event is at.</summary>
        public float X { get; set; }

        public float Y { get; set; }

        /// <summary>The point in the host control's client area.</summary>
        public int ClientX { get; private set; }

        public int ClientY { get; private set; }

        /// <summary>The number of clicks (2 for a double click).</summary>
        public int Clicks { get; private set; }

        public bool LeftButton
        {
            get { return (_buttons & MouseButtons.Left) != 0; }
        }

        public bool RightButton
        {
            get { return (_buttons & MouseButtons.Right) != 0; }
        }

        public bool AnyButton
        {
            get { return _buttons != MouseButtons.None; }
        }

        /// <summary>Whether neither Shift, Control nor Alt is down.</summary>
        public bool NoKeyModifiers
        {
            get { return _modifiers == Keys.None; }
        }

        public Keys Modifiers
        {
            get { return _modifiers; }
        }

        /// <summary>Windows Forms' mouse events come from the mouse: never from touch or a pen.</summary>
        public bool FromTouch
        {
            get { return false; }
        }

        public bool FromPen
        {
            get { return false; }
        }

        /// <summary>Set on a QueryStatus event to let a press and hold open the context menu.</summary>
        public bool AllowPressAndHold { get; set; }
    }

    /// <summary>A key event for the focused element: the key with its modifiers as one DxKeys value.</summary>
    internal class DxKeyEventArgs
    {
        internal DxKeyEventArgs(Keys keyData)
        {
            CombinedKey = (DxKeys)keyData;
        }

        internal DxKeyEventArgs(KeyEventArgs e)
            : this(e.KeyData)
        {
        }

        /// <summary>The key and modifiers (Windows Forms' KeyData).</summary>
        public DxKeys CombinedKey { get; private set; }

        public bool Handled { get; set; }
    }
}
