/*
 * Builds a VirtualKeyModifiers value from KeyboardUtil's Ctrl and Shift flags; only Control and
 * Shift can appear, alone or combined.
 */
using Windows.System;

namespace C1.Xaml.RichTextBox
{
	internal class Keyboard
	{
		public static VirtualKeyModifiers Modifiers
		{
			get
			{
				if (KeyboardUtil.Ctrl && KeyboardUtil.Shift) return VirtualKeyModifiers.Control | VirtualKeyModifiers.Shift;
				if (KeyboardUtil.Ctrl) return VirtualKeyModifiers.Control;
				if (KeyboardUtil.Shift) return VirtualKeyModifiers.Shift;
				return VirtualKeyModifiers.None;
			}
		}
	}
}
