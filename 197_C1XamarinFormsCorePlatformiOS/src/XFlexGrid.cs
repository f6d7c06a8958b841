/*
 * Translates a UIKit key command into the shared KeyEventArgs. The pressed key becomes a name
 * string, and the Alt, Command, Ctrl and Shift flags are each read through C1.iOS.Core.KeyboardEx.
 */
using XForms = global::Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.iOS
{
	/// <summary>
	/// Extended methods for the FlexGrid.
	/// </summary>
	static class XFlexGrid
	{
		public static KeyEventArgs FromNative(this UIKit.UIKeyCommand keyEventArgs)
		{
			// The key name comes from the private NSString overload below. For a key it does not
			// recognise, Key stays null while the modifier flags are still filled in.
			return new KeyEventArgs
			{
				Key = C1.iOS.Core.KeyboardEx.GetKey(keyEventArgs).FromNative(),
				Alt = C1.iOS.Core.KeyboardEx.IsAltPressed(keyEventArgs),
				Command = C1.iOS.Core.KeyboardEx.IsCommandPressed(keyEventArgs),
				Ctrl = C1.iOS.Core.KeyboardEx.IsCtrlPressed(keyEventArgs),
				Shift = C1.iOS.Core.KeyboardEx.IsShiftPressed(keyEventArgs)
			};
		}

		static string FromNative(this Foundation.NSString key)
		{
			// Compares the key against each KeyboardEx constant in turn and returns the first
			// matching fixed name. The names cover the arrows, editing and navigation keys, and
			// the letters A, C, V and X.
			if (key == C1.iOS.Core.KeyboardEx.Left)
				return "Left";
			if (key == C1.iOS.Core.KeyboardEx.Right)
				return "Right";
			if (key == C1.iOS.Core.KeyboardEx.Up)
				return "Up";
			if (key == C1.iOS.Core.KeyboardEx.Down)
				return "Down";
			if (key == C1.iOS.Core.KeyboardEx.F2)
				return "F2";
			if (key == C1.iOS.Core.KeyboardEx.Enter)
				return "Enter";
			if (key == C1.iOS.Core.KeyboardEx.Delete)
				return "Delete";
			if (key == C1.iOS.Core.KeyboardEx.Escape)
				return "Escape";
			if (key == C1.iOS.Core.KeyboardEx.Back)
				return "Back";
			if (key == C1.iOS.Core.KeyboardEx.A)
				return "A";
			if (key == C1.iOS.Core.KeyboardEx.C)
				return "C";
			if (key == C1.iOS.Core.KeyboardEx.V)
				return "V";
			if (key == C1.iOS.Core.KeyboardEx.X)
				return "X";
			if (key == C1.iOS.Core.KeyboardEx.Home)
				return "Home";
			if (key == C1.iOS.Core.KeyboardEx.End)
				return "End";
			if (key == C1.iOS.Core.KeyboardEx.PageUp)
				return "PageUp";
			if (key == C1.iOS.Core.KeyboardEx.PageDown)
				return "PageDown";
			if (key == C1.iOS.Core.KeyboardEx.Tab)
				return "Tab";
			return null;
		}
	}
}
