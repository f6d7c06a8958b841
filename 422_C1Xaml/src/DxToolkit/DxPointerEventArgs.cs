/*
 * Converts WinRT pointer input into one toolkit event record. The record holds the device type,
 * Shift/Control/Alt modifiers, coordinates relative to both the image element and the host
 * control, pressed buttons, the button that changed, and wheel direction. A routed pointer event
 * fills everything and stores the control position as the host's LastPosition. Tap and right-tap
 * gestures take their position from the gesture and the rest from the previous pointer record, and
 * become click or double-click events. Handlers then read the state and set Handled and the Allow
 * flags, which default to allowing only single clicks.
 */
using System;

using Windows.Devices.Input;
using Windows.Foundation;
using Windows.System;
using Windows.UI.Input;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.DxToolkit
{
    internal class DxPointerEventArgs : EventArgs
    {
        private DxPointerDeviceType _deviceType;
        /// <summary>
        /// Position relative to the provider's ImageElement; gesture events copy it from the
        /// previous pointer record.
        /// </summary>
        private float _imageClientX;
        private float _imageClientY;
        /// <summary>
        /// Pointer point relative to Control; null for gesture events built without a previous
        /// record.
        /// </summary>
        private PointerPoint _controlPoint;
        private float _controlClientX;
        private float _controlClientY;
        private DxKeys _keyModifiers;
        /// <summary>
        /// Wheel direction only: -1, 0 or +1, with 0 when the event had no wheel delta.
        /// </summary>
        private int _deltaSign;
        private bool _horizontalMouseWheel;
        private bool _isPrimary;
        private DxPointerEventType _eventType;
        private DxMouseButtons _eventButton;
        private DxMouseButtons _pressedButtons;
        private float _pixelX;
        private float _pixelY;
        private bool _handled;
        /// <summary>
        /// Only single clicks are allowed until a handler changes these flags.
        /// </summary>
        private bool _allowClick = true;
        private bool _allowRightClick;
        private bool _allowDoubleClick;
        private bool _allowHold;

        /// <summary>
        /// Built for routed pointer events. ip supplies the image element, and ip.Host supplies the
        /// control and the LastPosition that this constructor updates.
        /// </summary>
        internal DxPointerEventArgs(DxProvider ip, PointerRoutedEventArgs e)
        {
            switch (e.Pointer.PointerDeviceType)
            {
                case PointerDeviceType.Mouse:
                    _deviceType = DxPointerDeviceType.Mouse;
                    break;
                case PointerDeviceType.Pen:
                    _deviceType = DxPointerDeviceType.Pen;
                    break;
                case PointerDeviceType.Touch:
                    _deviceType = DxPointerDeviceType.Touch;
                    break;
                default:
                    _deviceType = DxPointerDeviceType.None;
                    break;
            }
            // Only Shift, Control and Menu (Alt) are carried over; other modifiers are dropped.
            var mods = e.KeyModifiers;
            _keyModifiers = DxKeys.None;
            if ((mods & VirtualKeyModifiers.Shift) != 0)
                _keyModifiers |= DxKeys.Shift;
            if ((mods & VirtualKeyModifiers.Control) != 0)
                _keyModifiers |= DxKeys.Control;
            if ((mods & VirtualKeyModifiers.Menu) != 0)
                _keyModifiers |= DxKeys.Alt;

            var pt = e.GetCurrentPoint(ip.ImageElement).Position;
            _imageClientX = (float)pt.X;
            _imageClientY = (float)pt.Y;
            var host = ip.Host;
            _controlPoint = e.GetCurrentPoint(host.Control);
            pt = _controlPoint.Position;
            _controlClientX = (float)pt.X;
            _controlClientY = (float)pt.Y;
            // Side effect: the host's LastPosition follows every pointer event built here.
            host.LastPosition = pt;

            // Buttons held right now, as flags; several can be set at once.
            var props = _controlPoint.Properties;
            DxMouseButtons buttons = DxMouseButtons.None;
            if (props.IsLeftButtonPressed)
                buttons |= DxMouseButtons.Left;
            if (props.IsRightButtonPressed)
                buttons |= DxMouseButtons.Right;
            if (props.IsMiddleButtonPressed)
                buttons |= DxMouseButtons.Middle;
            if (props.IsXButton1Pressed)
                buttons |= DxMouseButtons.XButton1;
            if (props.IsXButton2Pressed)
                buttons |= DxMouseButtons.XButton2;
            _pressedButtons = buttons;
            // The single button whose press or release caused this event; moves and other updates
            // give None.
            switch (props.PointerUpdateKind)
            {
                case PointerUpdateKind.LeftButtonPressed:
                case PointerUpdateKind.LeftButtonReleased:
                    _eventButton = DxMouseButtons.Left;
                    break;
                case PointerUpdateKind.RightButtonPressed:
                case PointerUpdateKind.RightButtonReleased:
                    _eventButton = DxMouseButtons.Right;
                    break;
                case PointerUpdateKind.MiddleButtonPressed:
                case PointerUpdateKind.MiddleButtonReleased:
                    _eventButton = DxMouseButtons.Middle;
                    break;
                case PointerUpdateKind.XButton1Pressed:
                case PointerUpdateKind.XButton1Released:
                    _eventButton = DxMouseButtons.XButton1;
                    break;
                case PointerUpdateKind.XButton2Pressed:
                case PointerUpdateKind.XButton2Released:
                    _eventButton = DxMouseButtons.XButton2;
                    break;
                default:
                    _eventButton = DxMouseButtons.None;
                    break;
            }

            // Only the sign and orientation of the wheel delta are kept. A magnitude below 120,
            // e.g. 40, reclassifies the device as Pen even if it reported Mouse, while 120 or more
            // keeps the reported type.
            var deltaWheel = props.MouseWheelDelta;
            if (deltaWheel != 0)
            {
                _deltaSign = Math.Sign(deltaWheel);
                _horizontalMouseWheel = props.IsHorizontalMouseWheel;
                if (Math.Abs(deltaWheel) < 120)
                    _deviceType = DxPointerDeviceType.Pen;
            }
            _isPrimary = props.IsPrimary;
        }

        /// <summary>
        /// Turns a recognizer tap into a click. Position comes from the gesture; image coordinates,
        /// buttons and modifiers are borrowed from lastPEA, or left at defaults when it is null.
        /// </summary>
        internal DxPointerEventArgs(DxPointerEventArgs lastPEA, TappedEventArgs e)
        {
            switch (e.PointerDeviceType)
            {
                case PointerDeviceType.Mouse:
                    _deviceType = DxPointerDeviceType.Mouse;
                    break;
                case PointerDeviceType.Pen:
                    _deviceType = DxPointerDeviceType.Pen;
                    break;
                case PointerDeviceType.Touch:
                    _deviceType = DxPointerDeviceType.Touch;
                    break;
                default:
                    _deviceType = DxPointerDeviceType.None;
                    break;
            }
            this._controlClientX = (float)e.Position.X;
            this._controlClientY = (float)e.Position.Y;
            if (lastPEA != null)
            {
                this._controlPoint = lastPEA.ControlPoint;
                this._imageClientX = lastPEA.ImageClientX;
                this._imageClientY = lastPEA.ImageClientY;
                this._eventButton = lastPEA.EventButton;
                this._pressedButtons = lastPEA.PressedButtons;
                this._keyModifiers = lastPEA.KeyModifiers;
            }
            // A double tap becomes DoubleClicked only when the borrowed event button is Left. With
            // no previous record the button is None, so it stays Clicked, and a TapCount of 1
            // always gives Clicked.
            _eventType = (e.TapCount == 2 && _eventButton == DxMouseButtons.Left) ?
                DxPointerEventType.DoubleClicked : DxPointerEventType.Clicked;
        }

        /// <summary>
        /// Right taps are always a right-button click. Unlike the tap constructor, the event button
        /// is fixed rather than borrowed, and a double right tap is not distinguished.
        /// </summary>
        internal DxPointerEventArgs(DxPointerEventArgs lastPEA, RightTappedEventArgs e)
        {
            _eventButton = DxMouseButtons.Right;
            _eventType = DxPointerEventType.Clicked;
            switch (e.PointerDeviceType)
            {
                case PointerDeviceType.Mouse:
                    _deviceType = DxPointerDeviceType.Mouse;
                    break;
                case PointerDeviceType.Pen:
                    _deviceType = DxPointerDeviceType.Pen;
                    break;
                case PointerDeviceType.Touch:
                    _deviceType = DxPointerDeviceType.Touch;
                    break;
                default:
                    _deviceType = DxPointerDeviceType.None;
                    break;
            }
            this._controlClientX = (float)e.Position.X;
            this._controlClientY = (float)e.Position.Y;
            if (lastPEA != null)
            {
                this._controlPoint = lastPEA.ControlPoint;
                this._imageClientX = lastPEA.ImageClientX;
                this._imageClientY = lastPEA.ImageClientY;
                this._pressedButtons = lastPEA.PressedButtons;
                this._keyModifiers = lastPEA.KeyModifiers;
            }
        }

        public DxPointerEventType EventType
        {
            get { return _eventType; }
            set { _eventType = value; }
        }

        public DxMouseButtons EventButton
        {
            get { return _eventButton; }
            set { _eventButton = value; }
        }

        public float PixelX
        {
            // No constructor sets it; it stays 0 until assigned.
            get { return _pixelX; }
            set { _pixelX = value; }
        }

        public float PixelY
        {
            get { return _pixelY; }
            set { _pixelY = value; }
        }

        public bool Handled
        {
            get { return _handled; }
            set { _handled = value; }
        }

        public bool AllowClick
        {
            get { return _allowClick; }
            set { _allowClick = value; }
        }

        public bool AllowDoubleClick
        {
            get { return _allowDoubleClick; }
            set { _allowDoubleClick = value; }
        }

        public bool AllowRightClick
        {
            get { return _allowRightClick; }
            set { _allowRightClick = value; }
        }

        public bool ShowPressAndHoldFeedback
        {
            // Backed by _allowHold, which is false unless a handler enables it.
            get { return _allowHold; }
            set { _allowHold = value; }
        }

        public DxPointerDeviceType DeviceType
        {
            get { return _deviceType; }
        }

        public bool FromTouch
        {
            // Derived from the device type, so a mouse wheel with a small delta reports FromPen.
            get { return _deviceType == DxPointerDeviceType.Touch; }
        }

        public bool FromPen
        {
            get { return _deviceType == DxPointerDeviceType.Pen; }
        }

        public bool FromMouse
        {
            get { return _deviceType == DxPointerDeviceType.Mouse; }
        }

        public DxKeys KeyModifiers
        {
            get { return _keyModifiers; }
        }

        public bool NoKeyModifiers
        {
            // True only when none of Shift, Control or Alt was held.
            get { return _keyModifiers == DxKeys.None; }
        }

        public bool ShiftKeyModifier
        {
            get { return (_keyModifiers & DxKeys.Shift) != 0; }
        }

        public bool ControlKeyModifier
        {
            get { return (_keyModifiers & DxKeys.Control) != 0; }
        }

        public bool AltKeyModifier
        {
            get { return (_keyModifiers & DxKeys.Alt) != 0; }
        }

        public PointerPoint ControlPoint
        {
            get { return _controlPoint; }
        }

        public float ControlClientX
        {
            get { return _controlClientX; }
        }

        public float ControlClientY
        {
            get { return _controlClientY; }
        }

        public float ImageClientX
        {
            get { return _imageClientX; }
        }

        public float ImageClientY
        {
            get { return _imageClientY; }
        }

        public DxMouseButtons PressedButtons
        {
            get { return _pressedButtons; }
        }

        public bool AnyButtonPressed
        {
            // Also counts XButton1 and XButton2, which have no property of their own here.
            get { return _pressedButtons != DxMouseButtons.None; }
        }

        public bool LeftButtonPressed
        {
            get { return (_pressedButtons & DxMouseButtons.Left) != 0; }
        }

        public bool RightButtonPressed
        {
            get { return  (_pressedButtons & DxMouseButtons.Right) != 0; }
        }

        public bool MiddleButtonPressed
        {
            get { return (_pressedButtons & DxMouseButtons.Middle) != 0; }
        }

        public int DeltaSign
        {
            // Sign only; the magnitude of the wheel delta is not kept.
            get { return _deltaSign; }
        }

        public bool HorizontalMouseWheel
        {
            get { return _horizontalMouseWheel; }
        }

        public bool IsPrimary
        {
            // Only the routed-pointer constructor sets it; gesture events report false.
            get { return _isPrimary; }
        }
    }
}
