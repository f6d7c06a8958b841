using System;
using System.Linq;
using System.Windows;
using System.Windows.Input;

namespace C1.WPF.Core
{
    /// <summary>
    /// Provides keyboard key definitions that are missing in WPF.
    /// </summary>
    internal static class KeyboardEx
    {
        public const Key Left = Key.Left;
        public const Key Right = Key.Right;
        public const Key Up = Key.Up;
        public const Key Down = Key.Down;
        public const Key F2 = Key.F2;
        public const Key F4 = Key.F4;
        public const Key F5 = Key.F5;
        public const Key Enter = Key.Enter;
        public const Key Delete = Key.Delete;
        public const Key Escape = Key.Escape;
        public const Key Back = Key.Back;
        public const Key A = Key.A;
        public const Key C = Key.C;
        public const Key V = Key.V;
        public const Key X = Key.X;
        public const Key Home = Key.Home;
        public const Key End = Key.End;
        public const Key PageUp = Key.PageUp;
        public const Key PageDown = Key.PageDown;
        public const Key Tab = Key.Tab;
        public const Key Menu = Key.Apps;
        public const Key Space = Key.Space;
        public const Key System = Key.System;

        /// <summary>
        /// Gets the key from given KeyEventArgs.
        /// </summary>
        public static Key GetKey(this KeyEventArgs keyEvent)
        {
            return keyEvent.Key;
        }

        /// <summary>
        /// Returns default (the '\0' char) for any key outside A–Z and NumPad0–NumPad9, so callers
        /// must treat '\0' as "no character".
        /// </summary>
        public static char GetChar(this KeyEventArgs keyEvent)
        {
            var isAlphabet = (keyEvent.Key >= Key.A && keyEvent.Key <= Key.Z) ||
                             (keyEvent.Key >= Key.NumPad0 && keyEvent.Key <= Key.NumPad9);

            if (!isAlphabet)
                return default;

            if (keyEvent.Key >= Key.NumPad0 && keyEvent.Key <= Key.NumPad9)
                return (char)('0' + (keyEvent.Key - Key.NumPad0));

            // The converter's name for the key is used and only its first character is kept; for
            // letters this is the upper-case letter.
            var character = new KeyConverter().ConvertToString(keyEvent.Key).FirstOrDefault();

            // Shift alone picks the case; Caps Lock state is not consulted, so with Caps Lock on
            // an unshifted letter still comes back lower-case.
            return keyEvent.IsShiftPressed()
                ? character
                : char.ToLower(character);
        }

        /// <summary>
        /// Returns whether Ctrl key is pressed in the KeyEventArgs.
        /// </summary>
        public static bool IsCtrlPressed(this KeyEventArgs keyEvent)
        {
            // Reads the live keyboard state rather than the event's own modifiers, so the result
            // reflects the moment of the call, not the moment the key event was raised.
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        /// <summary>
        /// Returns whether Shift key is pressed in the KeyEventArgs.
        /// </summary>
        public static bool IsShiftPressed(this KeyEventArgs keyEvent)
        {
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        }

        /// <summary>
        /// Returns whether Alt key is pressed in the KeyEventArgs.
        /// </summary>
        public static bool IsAltPressed(this KeyEventArgs keyEvent)
        {
            return Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt);
        }

        /// <summary>
        /// Returns whether Command-Meta key is pressed in the KeyEventArgs.
        /// </summary>
        public static bool IsCommandPressed(this KeyEventArgs keyEvent)
        {
            // There is no Command key on this platform, so this always reports false.
            return false;
        }

        public static int GetKeyCode(this KeyEventArgs keyEvent)
        {
            // Converts the WPF key to its Win32 virtual-key code.
            return KeyInterop.VirtualKeyFromKey(keyEvent.Key == Key.System ? keyEvent.SystemKey : keyEvent.Key);
        }

        /// <summary>
        /// Returns whether Shift key is pressed in the RoutedEventArgs.
        /// </summary>
        public static bool IsMouseShiftPressed(this RoutedEventArgs mouseEvent)
        {
            // The event argument is unused; modifier state comes from the global keyboard.
            return Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        }

        /// <summary>
        /// Returns whether Ctrl key is pressed in the RoutedEventArgs.
        /// </summary>
        public static bool IsMouseCtrlPressed(this RoutedEventArgs mouseEvent)
        {
            return Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl);
        }

        /// <summary>
        /// Returns whether Command-Meta key is pressed in the RoutedEventArgs.
        /// </summary>
        public static bool IsMouseCommandPressed(this RoutedEventArgs mouseEvent)
        {
            // Always false here, for the same reason as IsCommandPressed.
            return false;
        }
    }
}
