/*
 * Turns an Android key event into the KeyEventArgs used by the shared code. The key is reduced to
 * a name string, the character is read through KeyboardEx, and the Android event itself is kept as
 * OriginalEvent.
 */
using Android.Views;
using C1.Android.Core;

namespace C1.Xamarin.Forms.Core.Platform.Android
{
	internal static class XFlexGrid
	{
			
		public static KeyEventArgs FromNative(this global::Android.Views.View.KeyEventArgs keyEventArgs)
		{
			return new KeyEventArgs()
			{
				Key = KeyboardEx.GetKey(keyEventArgs).FromNative(),
				OriginalEvent = keyEventArgs,
				Char = KeyboardEx.GetChar(keyEventArgs),
			};
		}


		/// <summary>
		/// Only a fixed set of keys gets a name: the d-pad arrows, F2, F5, Enter, Del as Delete,
		/// Escape, Back, A, C, V, X, Home, MoveEnd as End, PageUp, PageDown and Tab. Any other key
		/// yields null, so consumers of Key must handle null.
		/// </summary>
		private static string FromNative(this Keycode key )
		{
			if(key == Keycode.DpadLeft)
			{
				return "Left";
			}
			else if (key == Keycode.DpadRight)
			{
				return "Right";
			}
			else if (key == Keycode.DpadUp)
			{
				return "Up";
			}
			else if (key == Keycode.DpadDown)
			{
				return "Down";
			}
			else if (key == Keycode.F2)
			{
				return "F2";
			}
			else if (key == Keycode.F5)
			{
				return "F5";
			}
			else if (key == Keycode.Enter)
			{
				return "Enter";
			}
			else if (key == Keycode.Del)
			{
				return "Delete";
			}
			else if (key == Keycode.Escape)
			{
				return "Escape";
			}
			else if (key == Keycode.Back)
			{
				return "Back";
			}
			else if (key == Keycode.A)
			{
				return "A";
			}
			else if (key == Keycode.C)
			{
				return "C";
			}
			else if (key == Keycode.V)
			{
				return "V";
			}
			else if (key == Keycode.X)
			{
				return "X";
			}
			else if (key == Keycode.Home)
			{
				return "Home";
			}
			else if (key == Keycode.MoveEnd)
			{
				return "End";
			}
			else if (key == Keycode.PageUp)
			{
				return "PageUp";
			}
			else if (key == Keycode.PageDown)
			{
				return "PageDown";
			}
			else if (key == Keycode.Tab)
			{
				return "Tab";
			}
			else
			{
				//Unsuported Android key
				return null;
			}

		}
	}
}
