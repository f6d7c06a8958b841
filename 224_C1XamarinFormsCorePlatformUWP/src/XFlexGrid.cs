/*
 * Converts a UWP key event into the Forms-side KeyEventArgs. The virtual key is turned into a
 * key-name string, and the Alt, Command, Ctrl and Shift flags are read through KeyboardEx.
 */
using C1.UWP.Core;
using Windows.System;
using Windows.UI.Xaml.Input;
using Xamarin.Forms;

namespace C1.Xamarin.Forms.Core.Platform.UWP
{
  internal static class XFlexGrid
  {
    public static KeyEventArgs FromNative(this KeyRoutedEventArgs keyEventArgs)
    {
      // Modifier flags are filled whether or not the key has a name, so Ctrl+Z gives a null Key
      // with Ctrl set.
      return new KeyEventArgs
      {
        Key = KeyboardEx.GetKey(keyEventArgs).FromNative(),
        Alt = KeyboardEx.IsAltPressed(keyEventArgs),
        Command = KeyboardEx.IsCommandPressed(keyEventArgs),
        Ctrl = KeyboardEx.IsCtrlPressed(keyEventArgs),
        Shift = KeyboardEx.IsShiftPressed(keyEventArgs)
      };
    }

    /// <summary>
    /// Only arrows, F2, Enter, Delete, Escape, Back, Tab, Home, End, PageUp, PageDown and the
    /// letters A, C, V and X get a name. Any other key returns null.
    /// </summary>
    static string FromNative(this VirtualKey key)
    {
      if (key == VirtualKey.Left)
        return "Left";
      if (key == VirtualKey.Right)
        return "Right";
      if (key == VirtualKey.Up)
        return "Up";
      if (key == VirtualKey.Down)
        return "Down";
      if (key == VirtualKey.F2)
        return "F2";
      if (key == VirtualKey.Enter)
        return "Enter";
      if (key == VirtualKey.Delete)
        return "Delete";
      if (key == VirtualKey.Escape)
        return "Escape";
      if (key == VirtualKey.Back)
        return "Back";
      if (key == VirtualKey.A)
        return "A";
      if (key == VirtualKey.C)
        return "C";
      if (key == VirtualKey.V)
        return "V";
      if (key == VirtualKey.X)
        return "X";
      if (key == VirtualKey.Home)
        return "Home";
      if (key == VirtualKey.End)
        return "End";
      if (key == VirtualKey.PageUp)
        return "PageUp";
      if (key == VirtualKey.PageDown)
        return "PageDown";
      if (key == VirtualKey.Tab)
        return "Tab";
      return null;
    }
  }
}
