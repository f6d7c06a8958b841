/*
 * Gives short names for the WPF keys the code handles and reports whether Shift or Control is
 * currently held.
 */
using System.Windows.Input;

namespace C1.Util
{
    internal static class Kbd
    {
        // keys supported (names taken from WPF System.Windows.Input.Key enum)
        public const Key F2 = Key.F2;
        public const Key Escape = Key.Escape;
        public const Key Space = Key.Space;
        /// <summary>
        /// Key.Return and Key.Enter share one value in the WPF Key enum, so this also matches the
        /// Enter key.
        /// </summary>
        public const Key Enter = Key.Return;
        public const Key Tab = Key.Tab;
        public const Key Up = Key.Up;
        public const Key Down = Key.Down;
        public const Key Left = Key.Left;
        public const Key Right = Key.Right;
        public const Key Home = Key.Home;
        public const Key End = Key.End;
        /// <summary>
        /// Key.Prior and Key.Next are the same values as Key.PageUp and Key.PageDown.
        /// </summary>
        public const Key PageUp = Key.Prior;
        public const Key PageDown = Key.Next;
        public const Key Insert = Key.Insert;
        public const Key Delete = Key.Delete;
        public const Key Back = Key.Back;
        public const Key Add = Key.Add;
        public const Key Subtract = Key.Subtract;
        public const Key Multiply = Key.Multiply;
        public const Key Divide = Key.Divide;
        public const Key Decimal = Key.Decimal;
        public const Key A = Key.A;
        public const Key C = Key.C;
        public const Key X = Key.X;
        public const Key V = Key.V;
        public const Key Z = Key.Z;
        /// <summary>
        /// Only the ends of the digit keys are named here; D1 to D8 lie between these two values in
        /// the Key enum.
        /// </summary>
        public const Key Number0 = Key.D0;
        public const Key Number9 = Key.D9;
        public const Key NumPad0 = Key.NumPad0;
        public const Key NumPad9 = Key.NumPad9;

        public static bool IsShiftPressed()
        {
            // The mask test is true even when other modifiers, such as Control or Alt, are held
            // together with Shift.
            return ((Keyboard.Modifiers & ModifierKeys.Shift) != 0);
        }
        public static bool IsControlPressed()
        {
            return ((Keyboard.Modifiers & ModifierKeys.Control) != 0);
        }
    }
}
