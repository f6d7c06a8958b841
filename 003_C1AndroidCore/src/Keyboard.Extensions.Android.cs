/*
 * Maps named keys and modifier checks onto Android key and touch events, so shared keyboard
 * handling can compare against these constants. Characters, arrows and function keys map to their
 * Android keycodes. The Command modifier is always reported as not pressed. Touch events expose
 * Shift and Ctrl through their meta state.
 */
using Android.Views;

namespace C1.Android.Core
{
    internal static class KeyboardEx
    {
		public const Keycode Left = Keycode.DpadLeft;
		public const Keycode Right = Keycode.DpadRight;
		public const Keycode Up = Keycode.DpadUp;
		public const Keycode Down = Keycode.DpadDown;
		public const Keycode F2 = Keycode.F2;
		public const Keycode F5 = Keycode.F5;
		public const Keycode Enter = Keycode.Enter;
		/// <summary>
		/// Android's Del key is the backspace key, and forward delete has a separate keycode.
		/// </summary>
		public const Keycode Delete = Keycode.Del;
		public const Keycode Escape = Keycode.Escape;
		public const Keycode Back = Keycode.Back;
		public const Keycode A = Keycode.A;
		public const Keycode C = Keycode.C;
		public const Keycode V = Keycode.V;
		public const Keycode X = Keycode.X;
		public const Keycode Home = Keycode.Home;
		/// <summary>
		/// End uses Android's MoveEnd keycode.
		/// </summary>
		public const Keycode End = Keycode.MoveEnd;
		public const Keycode PageUp = Keycode.PageUp;
		public const Keycode PageDown = Keycode.PageDown;
		public const Keycode Tab = Keycode.Tab;

        public static Keycode GetKey(this View.KeyEventArgs keyEvent)
        {
			return keyEvent.KeyCode;
        }

		public static char GetChar(this View.KeyEventArgs keyEvent)
		{
			// UnicodeChar is 0 for keys that produce no character, such as the arrows, so this
			// returns '\0'.
			return (char)keyEvent.Event.UnicodeChar;
		}

		public static bool IsCtrlPressed(this View.KeyEventArgs keyEvent)
		{
			return keyEvent.Event.IsCtrlPressed;
        }

		public static bool IsShiftPressed(this View.KeyEventArgs keyEvent)
		{
			return keyEvent.Event.IsShiftPressed;
		}

		public static bool IsAltPressed(this View.KeyEventArgs keyEvent)
		{
			return keyEvent.Event.IsAltPressed;
		}

		public static bool IsCommandPressed(this View.KeyEventArgs keyEvent)
		{
			return false;
		}

		public static bool IsMouseShiftPressed(this View.TouchEventArgs mouseEvent)
		{
			// Reads the modifier flags recorded with the touch, such as a Shift key held on an
			// attached keyboard.
			return mouseEvent.Event.MetaState.HasFlag(MetaKeyStates.ShiftOn);
		}

        public static bool IsMouseCtrlPressed(this View.TouchEventArgs mouseEvent)
        {
            return mouseEvent.Event.MetaState.HasFlag(MetaKeyStates.CtrlOn);
        }
    }
}
