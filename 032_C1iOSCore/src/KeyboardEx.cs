/*
 * Key constants as NSString inputs meant to be compared with UIKeyCommand.Input, plus modifier
 * tests on a key command. Keys that have no input string here, such as F2, Back, Home, End, PageUp
 * and PageDown, are null.
 */
using System;
using System.Runtime.CompilerServices;
using Foundation;
using UIKit;

namespace C1.iOS.Core
{
	// Crossplatform Key constants
	internal static class KeyboardEx
    {
		// Arrows
		public static NSString Left = UIKeyCommand.LeftArrow;
		/// <summary>
		/// Arrow keys reuse UIKit's own key command input constants.
		/// </summary>
		public static NSString Right = UIKeyCommand.RightArrow;
		public static NSString Up = UIKeyCommand.UpArrow;
		public static NSString Down = UIKeyCommand.DownArrow;


		// Function keys
		public static NSString F2 = null;

		// Action keys
		public static NSString Enter = (NSString)"\r";
		/// <summary>
		/// Delete is the backspace control character.
		/// </summary>
		public static NSString Delete = (NSString)"\u0008";
		public static NSString Tab = (NSString)"\t";
		/// <summary>
		/// Escape uses UIKit's input constant rather than a literal character.
		/// </summary>
		public static NSString Escape = UIKeyCommand.Escape;
		public static NSString Back = null;

		// Letters
		public static NSString A = (NSString)"A";
		public static NSString C = (NSString)"C";
		public static NSString V = (NSString)"V";
		public static NSString X = (NSString)"X";

		/// <summary>
		/// Null: these navigation keys have no input string defined here.
		/// </summary>
		public static NSString Home = null;
		public static NSString End = null;
		public static NSString PageUp = null;
		public static NSString PageDown = null;

		/// <summary>
		/// Returns the command's Input string for comparison with the fields above.
		/// </summary>
		public static NSString GetKey(this UIKeyCommand keyEvent) => keyEvent.Input;
		/// <summary>
		/// Each test masks the flags, so it holds whenever that key is down regardless of other
		/// modifiers. For example, Control+Shift makes both IsCtrlPressed and IsShiftPressed true.
		/// </summary>
		public static bool IsCtrlPressed(this UIKeyCommand keyEvent) => (keyEvent.ModifierFlags & UIKeyModifierFlags.Control) == UIKeyModifierFlags.Control;
		public static bool IsShiftPressed(this UIKeyCommand keyEvent) => (keyEvent.ModifierFlags & UIKeyModifierFlags.Shift) == UIKeyModifierFlags.Shift;
		public static bool IsAltPressed(this UIKeyCommand keyEvent) => (keyEvent.ModifierFlags & UIKeyModifierFlags.Alternate) == UIKeyModifierFlags.Alternate;
		public static bool IsCommandPressed(this UIKeyCommand keyEvent) => (keyEvent.ModifierFlags & UIKeyModifierFlags.Command) == UIKeyModifierFlags.Command;
	}
}
