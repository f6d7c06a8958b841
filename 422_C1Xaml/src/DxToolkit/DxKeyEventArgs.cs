/*
 * Wraps a XAML KeyRoutedEventArgs as a toolkit key event. The constructor reads the window's
 * Shift, Control and Alt (Menu) states into a modifier set, keeps the raw VirtualKey number, and
 * translates that number once through ConvertKey into a DxKeys value plus a DxKeyExInfo tag. After
 * construction these values never change; the properties only read or combine them, and Handled is
 * the one writable member. The static lock queries read the window's key state at the moment they
 * are called, not when the event was built. Both the constructor and those queries depend on
 * Window.Current.CoreWindow.
 */
using System;
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Input;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.Xaml.DxToolkit
{
    internal class DxKeyEventArgs : EventArgs
    {
        /// <summary>
        /// Raw integer value of the VirtualKey from the routed event, kept unchanged even when
        /// ConvertKey finds no mapping for it.
        /// </summary>
        int _keyValue;
        /// <summary>
        /// Category tag from ConvertKey that tells apart keys sharing one DxKeys value, such as
        /// main-row versus NumPad digits; None when no category applies or the code is unmapped.
        /// </summary>
        DxKeyExInfo _keyExInfo;
        /// <summary>
        /// Translated key without modifiers; stays DxKeys.None for codes that ConvertKey does not
        /// list.
        /// </summary>
        DxKeys _key;
        /// <summary>
        /// Modifier bits collected in the constructor from the window's key states at the time the
        /// event was wrapped.
        /// </summary>
        DxKeys _keyModifiers;
        /// <summary>
        /// Plain flag set by handlers; this class neither reads it nor passes it back to the
        /// KeyRoutedEventArgs.
        /// </summary>
        bool _handled;
        internal DxKeyEventArgs(KeyRoutedEventArgs kea)
        {
            _keyModifiers = DxKeys.None;
            // The window is fetched once and reused for all three modifier checks.
            CoreWindow window = Window.Current.CoreWindow;
            VirtualKey key = kea.Key;
            // A modifier counts only if it is held down and is not the key being reported.
            // Pressing Shift alone, reported as VirtualKey.Shift, therefore yields Key Shift with
            // no Shift modifier. The comparison is with the generic Shift value only, so a key
            // reported as the left or right Shift code (0xa0 or 0xa1 in ConvertKey) still gets the
            // Shift modifier while it is down.
            if (((window.GetKeyState(VirtualKey.Shift) & CoreVirtualKeyStates.Down) != 0) &&
                (key != VirtualKey.Shift))
                _keyModifiers |= DxKeys.Shift;
            if (((window.GetKeyState(VirtualKey.Control) & CoreVirtualKeyStates.Down) != 0) &&
                (key != VirtualKey.Control))
                _keyModifiers |= DxKeys.Control;
            // Alt is read through VirtualKey.Menu and recorded as DxKeys.Alt.
            if (((window.GetKeyState(VirtualKey.Menu) & CoreVirtualKeyStates.Down) != 0) &&
                (key != VirtualKey.Menu))
                _keyModifiers |= DxKeys.Alt;

            // The enum is stored as its integer so ConvertKey can switch on plain numbers. For
            // example, the A key gives 0x41, which ConvertKey maps to DxKeys.A.
            _keyValue = (int)key;
            ConvertKey(_keyValue);
        }
        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
        /// <summary>
        /// Each lock query tests the Locked bit of the key's state rather than Down, so it reports
        /// the toggle state, for instance Caps Lock being on, whether or not the key is held.
        /// </summary>
        public static bool IsInsertLocked()
        {
            return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Insert) & CoreVirtualKeyStates.Locked) != 0;
        }
        public static bool IsNumLocked()
        {
            return (Window.Current.CoreWindow.GetKeyState(VirtualKey.NumberKeyLock) & CoreVirtualKeyStates.Locked) != 0;
        }
        public static bool IsCapsLocked()
        {
            return (Window.Current.CoreWindow.GetKeyState(VirtualKey.CapitalLock) & CoreVirtualKeyStates.Locked) != 0;
        }
        /// <summary>
        /// Like the other lock queries, this is static and reads the live window state, so the
        /// answer can differ from the state when a given event was raised.
        /// </summary>
        public static bool IsScrollLocked()
        {
            return (Window.Current.CoreWindow.GetKeyState(VirtualKey.Scroll) & CoreVirtualKeyStates.Locked) != 0;
        }
        /// <summary>
        /// The translated key alone. Keys such as the two Windows keys, or main-row and NumPad
        /// digits, share one value here and differ only in KeyExInfo.
        /// </summary>
        public DxKeys Key
        {
            get
            {
                return _key;
            }
        }
        /// <summary>
        /// Category set by ConvertKey: Mouse, IME, NumPad, Left, Right, Navigation, Browser, Media,
        /// Oem or Gamepad for the codes listed there, otherwise None.
        /// </summary>
        public DxKeyExInfo KeyExInfo
        {
            get
            {
                return _keyExInfo;
            }
        }
        /// <summary>
        /// Returns the untranslated code, the only way to tell apart codes that ConvertKey leaves
        /// as None.
        /// </summary>
        public int KeyValue
        {
            get
            {
                return _keyValue;
            }
        }
        /// <summary>
        /// ORs the key and modifier bits into one value so it can be compared against a single
        /// shortcut value. For Ctrl+C, the constructor sets Control and ConvertKey sets C, so this
        /// returns C | Control.
        /// </summary>
        public DxKeys CombinedKey
        {
            get
            {
                return _key | _keyModifiers;
            }
        }
        /// <summary>
        /// The modifier set alone, without the key; Shift, Control and Alt below each test one bit
        /// of it.
        /// </summary>
        public DxKeys KeyModifiers
        {
            get
            {
                return _keyModifiers;
            }
        }
        /// <summary>
        /// True only when none of Shift, Control or Alt was recorded; lock states do not count
        /// here.
        /// </summary>
        public bool NoKeyModifiers
        {
            get
            {
                return _keyModifiers == DxKeys.None;
            }
        }
        public bool Shift
        {
            get
            {
                return (_keyModifiers & DxKeys.Shift) != 0;
            }
        }
        public bool Control
        {
            get
            {
                return (_keyModifiers & DxKeys.Control) != 0;
            }
        }
        public bool Alt
        {
            get
            {
                return (_keyModifiers & DxKeys.Alt) != 0;
            }
        }
        /// <summary>
        /// Maps the raw key code to a DxKeys value and a DxKeyExInfo category through one switch,
        /// then stores both in the fields at the end. Codes with no case leave both at None; for
        /// example, 0x3a, 0x5e or 0xff give Key None and KeyExInfo None, while KeyValue still holds
        /// the number. Several codes land on the same DxKeys value with different categories, so
        /// callers that care where a key came from must check KeyExInfo too.
        /// </summary>
        private void ConvertKey(int keyValue)
        {
            // Defaults kept when the switch finds no case.
            DxKeys keys = DxKeys.None;
            DxKeyExInfo info = DxKeyExInfo.None;
            switch (keyValue)
            {
                // Codes 1, 2, 4, 5 and 6 are pointer buttons tagged Mouse. Code 3 sits among them
                // but is plain Cancel with no category.
                case 1:
                    keys = DxKeys.LeftButton;
                    info = DxKeyExInfo.Mouse;
                    break;
                case 2:
                    keys = DxKeys.RightButton;
                    info = DxKeyExInfo.Mouse;
                    break;
                case 3:
                    keys = DxKeys.Cancel;
                    break;
                case 4:
                    keys = DxKeys.MiddleButton;
                    info = DxKeyExInfo.Mouse;
                    break;
                case 5:
                    keys = DxKeys.XButton1;
                    info = DxKeyExInfo.Mouse;
                    break;
                case 6:
                    keys = DxKeys.XButton2;
                    info = DxKeyExInfo.Mouse;
                    break;
                // Control keys 8 to 13 map with no category; 11 has no case and stays None.
                case 8:
                    keys = DxKeys.Back;
                    break;
                case 9:
                    keys = DxKeys.Tab;
                    break;
                case 10:
                    keys = DxKeys.LineFeed;
                    break;
                case 12:
                    keys = DxKeys.Clear;
                    break;
                case 13:
                    keys = DxKeys.Enter;
                    break;
                // The generic Shift, Control and Menu codes carry no side. The left and right
                // variants further down map to the same keys tagged Left or Right.
                case 0x10:
                    keys = DxKeys.Shift;
                    break;
                case 0x11:
                    keys = DxKeys.Control;
                    break;
                case 0x12:
                    keys = DxKeys.Menu;
                    break;
                case 0x13:
                    keys = DxKeys.Pause;
                    break;
                // CapsLock maps here like any other key; whether it is on comes from IsCapsLocked,
                // not from this event.
                case 20:
                    keys = DxKeys.CapsLock;
                    break;
                // IME keys get the IME tag; 0x16 and 0x1a have no case.
                case 0x15:
                    keys = DxKeys.Kana;
                    info = DxKeyExInfo.IME;
                    break;
                case 0x17:
                    keys = DxKeys.Junja;
                    info = DxKeyExInfo.IME;
                    break;
                case 0x18:
                    keys = DxKeys.Final;
                    info = DxKeyExInfo.IME;
                    break;
                case 0x19:
                    keys = DxKeys.Hanja;
                    info = DxKeyExInfo.IME;
                    break;
                // Escape sits between the IME codes and, unlike its neighbours, gets no category.
                case 0x1b:
                    keys = DxKeys.Escape;
                    break;
                case 0x1c:
                    keys = DxKeys.Convert;
                    info = DxKeyExInfo.IME;
                    break;
                case 0x1d:
                    keys = DxKeys.NonConvert;
                    info = DxKeyExInfo.IME;
                    break;
                case 30:
                    keys = DxKeys.Accept;
                    info = DxKeyExInfo.IME;
                    break;
                case 0x1f:
                    keys = DxKeys.ModeChange;
                    info = DxKeyExInfo.IME;
                    break;
                // Navigation and editing keys from Space through Help map one to one with no
                // category. This separates the arrow keys here from the Navigation-tagged arrows
                // further down.
                case 0x20:
                    keys = DxKeys.Space;
                    break;
                case 0x21:
                    keys = DxKeys.PageUp;
                    break;
                case 0x22:
                    keys = DxKeys.PageDown;
                    break;
                case 0x23:
                    keys = DxKeys.End;
                    break;
                case 0x24:
                    keys = DxKeys.Home;
                    break;
                case 0x25:
                    keys = DxKeys.Left;
                    break;
                case 0x26:
                    keys = DxKeys.Up;
                    break;
                case 0x27:
                    keys = DxKeys.Right;
                    break;
                case 40:
                    keys = DxKeys.Down;
                    break;
                case 0x29:
                    keys = DxKeys.Select;
                    break;
                case 0x2a:
                    keys = DxKeys.Print;
                    break;
                case 0x2b:
                    keys = DxKeys.Execute;
                    break;
                case 0x2c:
                    keys = DxKeys.PrintScreen;
                    break;
                case 0x2d:
                    keys = DxKeys.Insert;
                    break;
                case 0x2e:
                    keys = DxKeys.Delete;
                    break;
                case 0x2f:
                    keys = DxKeys.Help;
                    break;
                // Main-row digits. The NumPad digits at 0x60 to 0x69 map to the same Number values
                // but are tagged NumPad.
                case 0x30:
                    keys = DxKeys.Number0;
                    break;
                case 0x31:
                    keys = DxKeys.Number1;
                    break;
                case 50:
                    keys = DxKeys.Number2;
                    break;
                case 0x33:
                    keys = DxKeys.Number3;
                    break;
                case 0x34:
                    keys = DxKeys.Number4;
                    break;
                case 0x35:
                    keys = DxKeys.Number5;
                    break;
                case 0x36:
                    keys = DxKeys.Number6;
                    break;
                case 0x37:
                    keys = DxKeys.Number7;
                    break;
                case 0x38:
                    keys = DxKeys.Number8;
                    break;
                case 0x39:
                    keys = DxKeys.Number9;
                    break;
                // Letters map one to one; codes 0x3a to 0x40, between the digits and letters, have
                // no case.
                case 0x41:
                    keys = DxKeys.A;
                    break;
                case 0x42:
                    keys = DxKeys.B;
                    break;
                case 0x43:
                    keys = DxKeys.C;
                    break;
                case 0x44:
                    keys = DxKeys.D;
                    break;
                case 0x45:
                    keys = DxKeys.E;
                    break;
                case 70:
                    keys = DxKeys.F;
                    break;
                case 0x47:
                    keys = DxKeys.G;
                    break;
                case 0x48:
                    keys = DxKeys.H;
                    break;
                case 0x49:
                    keys = DxKeys.I;
                    break;
                case 0x4a:
                    keys = DxKeys.J;
                    break;
                case 0x4b:
                    keys = DxKeys.K;
                    break;
                case 0x4c:
                    keys = DxKeys.L;
                    break;
                case 0x4d:
                    keys = DxKeys.M;
                    break;
                case 0x4e:
                    keys = DxKeys.N;
                    break;
                case 0x4f:
                    keys = DxKeys.O;
                    break;
                case 80:
                    keys = DxKeys.P;
                    break;
                case 0x51:
                    keys = DxKeys.Q;
                    break;
                case 0x52:
                    keys = DxKeys.R;
                    break;
                case 0x53:
                    keys = DxKeys.S;
                    break;
                case 0x54:
                    keys = DxKeys.T;
                    break;
                case 0x55:
                    keys = DxKeys.U;
                    break;
                case 0x56:
                    keys = DxKeys.V;
                    break;
                case 0x57:
                    keys = DxKeys.W;
                    break;
                case 0x58:
                    keys = DxKeys.X;
                    break;
                case 0x59:
                    keys = DxKeys.Y;
                    break;
                case 90:
                    keys = DxKeys.Z;
                    break;
                // Both Windows keys become DxKeys.Windows; only the Left or Right tag tells them
                // apart.
                case 0x5b:
                    keys = DxKeys.Windows;
                    info = DxKeyExInfo.Left;
                    break;
                case 0x5c:
                    keys = DxKeys.Windows;
                    info = DxKeyExInfo.Right;
                    break;
                case 0x5d:
                    keys = DxKeys.Apps;
                    break;
                // 0x5e has no case, so Sleep follows Apps directly.
                case 0x5f:
                    keys = DxKeys.Sleep;
                    break;
                // NumPad digits. For example, 0x63 gives Number3 with NumPad, the same Key as 0x33
                // from the main row, so Key alone cannot tell them apart.
                case 0x60:
                    keys = DxKeys.Number0;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x61:
                    keys = DxKeys.Number1;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x62:
                    keys = DxKeys.Number2;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x63:
                    keys = DxKeys.Number3;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 100:
                    keys = DxKeys.Number4;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x65:
                    keys = DxKeys.Number5;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x66:
                    keys = DxKeys.Number6;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x67:
                    keys = DxKeys.Number7;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x68:
                    keys = DxKeys.Number8;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x69:
                    keys = DxKeys.Number9;
                    info = DxKeyExInfo.NumPad;
                    break;
                // NumPad operator keys are also tagged NumPad.
                case 0x6a:
                    keys = DxKeys.Multiply;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x6b:
                    keys = DxKeys.Add;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x6c:
                    keys = DxKeys.Separator;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x6d:
                    keys = DxKeys.Subtract;
                    info = DxKeyExInfo.NumPad;
                    break;
                // Decimal is the NumPad decimal key; the main-row period arrives as 0xbe and
                // becomes OemPeriod with the Oem tag.
                case 110:
                    keys = DxKeys.Decimal;
                    info = DxKeyExInfo.NumPad;
                    break;
                case 0x6f:
                    keys = DxKeys.Divide;
                    info = DxKeyExInfo.NumPad;
                    break;
                // Function keys F1 through F24 occupy 0x70 to 0x87 in order, with no category.
                case 0x70:
                    keys = DxKeys.F1;
                    break;
                case 0x71:
                    keys = DxKeys.F2;
                    break;
                case 0x72:
                    keys = DxKeys.F3;
                    break;
                case 0x73:
                    keys = DxKeys.F4;
                    break;
                case 0x74:
                    keys = DxKeys.F5;
                    break;
                case 0x75:
                    keys = DxKeys.F6;
                    break;
                case 0x76:
                    keys = DxKeys.F7;
                    break;
                case 0x77:
                    keys = DxKeys.F8;
                    break;
                case 120:
                    keys = DxKeys.F9;
                    break;
                case 0x79:
                    keys = DxKeys.F10;
                    break;
                case 0x7a:
                    keys = DxKeys.F11;
                    break;
                case 0x7b:
                    keys = DxKeys.F12;
                    break;
                case 0x7c:
                    keys = DxKeys.F13;
                    break;
                case 0x7d:
                    keys = DxKeys.F14;
                    break;
                case 0x7e:
                    keys = DxKeys.F15;
                    break;
                case 0x7f:
                    keys = DxKeys.F16;
                    break;
                case 0x80:
                    keys = DxKeys.F17;
                    break;
                case 0x81:
                    keys = DxKeys.F18;
                    break;
                case 130:
                    keys = DxKeys.F19;
                    break;
                case 0x83:
                    keys = DxKeys.F20;
                    break;
                case 0x84:
                    keys = DxKeys.F21;
                    break;
                case 0x85:
                    keys = DxKeys.F22;
                    break;
                case 0x86:
                    keys = DxKeys.F23;
                    break;
                case 0x87:
                    keys = DxKeys.F24;
                    break;
                // Navigation codes reuse the arrow, Accept and Cancel values with a Navigation
                // tag. For example, 0x8a and 0x26 both give Up and differ only in KeyExInfo.
                // Accept and Cancel already come from IME code 30 and plain code 3.
                case 0x88:
                    keys = DxKeys.NavigationView;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x89:
                    keys = DxKeys.NavigationMenu;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x8a:
                    keys = DxKeys.Up;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x8b:
                    keys = DxKeys.Down;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 140:
                    keys = DxKeys.Left;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x8d:
                    keys = DxKeys.Right;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x8e:
                    keys = DxKeys.Accept;
                    info = DxKeyExInfo.Navigation;
                    break;
                case 0x8f:
                    keys = DxKeys.Cancel;
                    info = DxKeyExInfo.Navigation;
                    break;
                // Lock keys have no category; whether they are toggled on is read with the static
                // lock queries instead.
                case 0x90:
                    keys = DxKeys.NumLock;
                    break;
                case 0x91:
                    keys = DxKeys.Scroll;
                    break;
                // Side-specific modifier codes; for example, 0xa2 gives Control tagged Left. The
                // constructor's modifier checks compare only with the generic codes and do not
                // exclude these.
                case 0xa0:
                    keys = DxKeys.Shift;
                    info = DxKeyExInfo.Left;
                    break;
                case 0xa1:
                    keys = DxKeys.Shift;
                    info = DxKeyExInfo.Right;
                    break;
                case 0xa2:
                    keys = DxKeys.Control;
                    info = DxKeyExInfo.Left;
                    break;
                case 0xa3:
                    keys = DxKeys.Control;
                    info = DxKeyExInfo.Right;
                    break;
                case 0xa4:
                    keys = DxKeys.Menu;
                    info = DxKeyExInfo.Left;
                    break;
                case 0xa5:
                    keys = DxKeys.Menu;
                    info = DxKeyExInfo.Right;
                    break;
                // Browser keys, each tagged Browser.
                case 0xa6:
                    keys = DxKeys.GoBack;
                    info = DxKeyExInfo.Browser;
                    break;
                case 0xa7:
                    keys = DxKeys.GoForward;
                    info = DxKeyExInfo.Browser;
                    break;
                case 0xa8:
                    keys = DxKeys.Refresh;
                    info = DxKeyExInfo.Browser;
                    break;
                case 0xa9:
                    keys = DxKeys.Stop;
                    info = DxKeyExInfo.Browser;
                    break;
                case 170:
                    keys = DxKeys.Search;
                    info = DxKeyExInfo.Browser;
                    break;
                case 0xab:
                    keys = DxKeys.Favorites;
                    info = DxKeyExInfo.Browser;
                    break;
                case 0xac:
                    keys = DxKeys.GoHome;
                    info = DxKeyExInfo.Browser;
                    break;
                // Volume, media and launch keys all carry the Media tag, including LaunchMail and
                // the two LaunchApplication keys.
                case 0xad:
                    keys = DxKeys.VolumeMute;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xae:
                    keys = DxKeys.VolumeDown;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xaf:
                    keys = DxKeys.VolumeUp;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb0:
                    keys = DxKeys.MediaNextTrack;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb1:
                    keys = DxKeys.MediaPreviousTrack;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb2:
                    keys = DxKeys.MediaStop;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb3:
                    keys = DxKeys.MediaPlayPause;
                    info = DxKeyExInfo.Media;
                    break;
                case 180:
                    keys = DxKeys.LaunchMail;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb5:
                    keys = DxKeys.SelectMedia;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb6:
                    keys = DxKeys.LaunchApplication1;
                    info = DxKeyExInfo.Media;
                    break;
                case 0xb7:
                    keys = DxKeys.LaunchApplication2;
                    info = DxKeyExInfo.Media;
                    break;
                // OEM punctuation keys tagged Oem; 0xb8 and 0xb9 have no case.
                case 0xba:
                    keys = DxKeys.OemSemicolon;
                    info = DxKeyExInfo.Oem;
                    break;
                // OemPlus and OemMinus are the main-row keys; the NumPad Add and Subtract come
                // from 0x6b and 0x6d with the NumPad tag.
                case 0xbb:
                    keys = DxKeys.OemPlus;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xbc:
                    keys = DxKeys.OemComma;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xbd:
                    keys = DxKeys.OemMinus;
                    info = DxKeyExInfo.Oem;
                    break;
                case 190:
                    keys = DxKeys.OemPeriod;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xbf:
                    keys = DxKeys.OemQuestion;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xc0:
                    keys = DxKeys.OemTilde;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xc1:
                    keys = DxKeys.AbntC1;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xc2:
                    keys = DxKeys.AbntC2;
                    info = DxKeyExInfo.Oem;
                    break;
                // Gamepad codes 0xc3 to 0xda each map to their own Gamepad value tagged Gamepad,
                // splitting the OEM range in two.
                case 0xc3:
                    keys = DxKeys.GamepadA;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xc4:
                    keys = DxKeys.GamepadB;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xc5:
                    keys = DxKeys.GamepadX;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xc6:
                    keys = DxKeys.GamepadY;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xc7:
                    keys = DxKeys.GamepadRightShoulder;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 200:
                    keys = DxKeys.GamepadLeftShoulder;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xc9:
                    keys = DxKeys.GamepadLeftTrigger;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xca:
                    keys = DxKeys.GamepadRightTrigger;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xcb:
                    keys = DxKeys.GamepadDPadUp;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xcc:
                    keys = DxKeys.GamepadDPadDown;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xcd:
                    keys = DxKeys.GamepadDPadLeft;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xce:
                    keys = DxKeys.GamepadDPadRight;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xcf:
                    keys = DxKeys.GamepadMenu;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd0:
                    keys = DxKeys.GamepadView;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd1:
                    keys = DxKeys.GamepadLeftThumbstickButton;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 210:
                    keys = DxKeys.GamepadRightThumbstickButton;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd3:
                    keys = DxKeys.GamepadLeftThumbstickUp;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd4:
                    keys = DxKeys.GamepadLeftThumbstickDown;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd5:
                    keys = DxKeys.GamepadLeftThumbstickRight;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd6:
                    keys = DxKeys.GamepadLeftThumbstickLeft;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd7:
                    keys = DxKeys.GamepadRightThumbstickUp;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd8:
                    keys = DxKeys.GamepadRightThumbstickDown;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xd9:
                    keys = DxKeys.GamepadRightThumbstickRight;
                    info = DxKeyExInfo.Gamepad;
                    break;
                case 0xda:
                    keys = DxKeys.GamepadRightThumbstickLeft;
                    info = DxKeyExInfo.Gamepad;
                    break;
                // OEM keys resume after the gamepad block; 0xe0, 0xe1, 0xe3 and 0xe4 have no case.
                case 0xdb:
                    keys = DxKeys.OemOpenBrackets;
                    info = DxKeyExInfo.Oem;
                    break;
                case 220:
                    keys = DxKeys.OemPipe;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xdd:
                    keys = DxKeys.OemCloseBrackets;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xde:
                    keys = DxKeys.OemQuotes;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xdf:
                    keys = DxKeys.Oem8;
                    info = DxKeyExInfo.Oem;
                    break;
                case 0xe2:
                    keys = DxKeys.OemBackslash;
                    info = DxKeyExInfo.Oem;
                    break;
                // ImeProcessed and the Dbe codes from 0xf0 to 0xfd are tagged IME; 0xe6 to 0xef
                // have no case.
                case 0xe5:
                    keys = DxKeys.ImeProcessed;
                    info = DxKeyExInfo.IME;
                    break;
                case 240:
                    keys = DxKeys.DbeAlphanumeric;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf1:
                    keys = DxKeys.DbeKatakana;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf2:
                    keys = DxKeys.DbeHiragana;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf3:
                    keys = DxKeys.DbeSbcsChar;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf4:
                    keys = DxKeys.DbeDbcsChar;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf5:
                    keys = DxKeys.DbeRoman;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf6:
                    keys = DxKeys.DbeNoRoman;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf7:
                    keys = DxKeys.DbeEnterWordRegisterMode;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf8:
                    keys = DxKeys.DbeEnterImeConfigureMode;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xf9:
                    keys = DxKeys.DbeFlushString;
                    info = DxKeyExInfo.IME;
                    break;
                case 250:
                    keys = DxKeys.DbeCodeInput;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xfb:
                    keys = DxKeys.DbeNoCodeInput;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xfc:
                    keys = DxKeys.DbeDetermineString;
                    info = DxKeyExInfo.IME;
                    break;
                case 0xfd:
                    keys = DxKeys.DbeEnterDialogConversionMode;
                    info = DxKeyExInfo.IME;
                    break;
                // OemClear is the highest code handled; anything above it falls through to None.
                case 0xfe:
                    keys = DxKeys.OemClear;
                    info = DxKeyExInfo.Oem;
                    break;
            }
            // Both fields are written only here, once per event, from the constructor.
            _keyExInfo = info;
            _key = keys;
        }
    }
}
