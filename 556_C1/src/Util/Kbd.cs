/*
 * Gives short names to the VirtualKey values for editing, navigation, numeric keypad, some letter
 * and digit keys, and reads the live Shift and Control state from the current thread's CoreWindow.
 */
using Windows.System;

namespace C1.Util
{
    internal static class Kbd
    {
        /// <summary>
        /// Declared const, so each name is replaced by its VirtualKey value at compile time and can
        /// be used in switch case labels.
        /// </summary>
        public const VirtualKey F2 = VirtualKey.F2;
        public const VirtualKey Escape = VirtualKey.Escape;
        public const VirtualKey Space = VirtualKey.Space;
        public const VirtualKey Enter = VirtualKey.Enter;
        public const VirtualKey Tab = VirtualKey.Tab;

        public const VirtualKey Up = VirtualKey.Up;
        public const VirtualKey Down = VirtualKey.Down;
        public const VirtualKey Left = VirtualKey.Left;
        public const VirtualKey Right = VirtualKey.Right;
        public const VirtualKey Home = VirtualKey.Home;
        public const VirtualKey End = VirtualKey.End;
        public const VirtualKey PageUp = VirtualKey.PageUp;
        public const VirtualKey PageDown = VirtualKey.PageDown;
        public const VirtualKey Insert = VirtualKey.Insert;
        public const VirtualKey Delete = VirtualKey.Delete;
        public const VirtualKey Back = VirtualKey.Back;

        public const VirtualKey Add = VirtualKey.Add;
        public const VirtualKey Subtract = VirtualKey.Subtract;
        public const VirtualKey Multiply = VirtualKey.Multiply;
        public const VirtualKey Divide = VirtualKey.Divide;
        public const VirtualKey Decimal = VirtualKey.Decimal;

        public const VirtualKey A = VirtualKey.A;
        public const VirtualKey C = VirtualKey.C;
        public const VirtualKey X = VirtualKey.X;
        public const VirtualKey V = VirtualKey.V;
        public const VirtualKey Z = VirtualKey.Z;

        /// <summary>
        /// Only the ends of each digit run are named; Number0 to Number9 and NumberPad0 to
        /// NumberPad9 are consecutive VirtualKey values, so a digit key can be tested against these
        /// bounds.
        /// </summary>
        public const VirtualKey Number0 = VirtualKey.Number0;
        public const VirtualKey Number9 = VirtualKey.Number9;
        public const VirtualKey NumPad0 = VirtualKey.NumberPad0;
        public const VirtualKey NumPad9 = VirtualKey.NumberPad9;

        /// <summary>
        /// Only the Down state counts as pressed, so a locked state alone returns false.
        /// </summary>
        public static bool IsShiftPressed()
        {
            // GetAsyncKeyState returns flags, so the Down bit is masked out before comparing; this
            // must run on a thread that has a CoreWindow, such as the UI thread.
            return (Windows.UI.Core.CoreWindow.GetForCurrentThread().GetAsyncKeyState(VirtualKey.Shift) & Windows.UI.Core.CoreVirtualKeyStates.Down) == Windows.UI.Core.CoreVirtualKeyStates.Down;
        }

        public static bool IsControlPressed()
        {
            // Same masked test for Control, with the same thread requirement.
            return (Windows.UI.Core.CoreWindow.GetForCurrentThread().GetAsyncKeyState(VirtualKey.Control) & Windows.UI.Core.CoreVirtualKeyStates.Down) == Windows.UI.Core.CoreVirtualKeyStates.Down;
        }

    }
}
