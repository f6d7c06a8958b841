/*
 * Names the keys the controls react to as VirtualKey constants and answers which key a key event
 * carries and which modifiers are held. Ctrl, Shift and Alt are tested the same way, each masking
 * the Down flag of its own key, while the Command check reads no key at all.
 */
using Windows.System;
using Windows.UI.Core;
using Windows.UI.Xaml.Input;

namespace C1.UWP.Core
{
    internal static class KeyboardEx
    {
        public const VirtualKey Left = VirtualKey.Left;
        public const VirtualKey Right = VirtualKey.Right;
        public const VirtualKey Up = VirtualKey.Up;
        public const VirtualKey Down = VirtualKey.Down;
        public const VirtualKey F2 = VirtualKey.F2;
        public const VirtualKey Enter = VirtualKey.Enter;
        public const VirtualKey Delete = VirtualKey.Delete;
        public const VirtualKey Escape = VirtualKey.Escape;
        public const VirtualKey Back = VirtualKey.Back;
        public const VirtualKey A = VirtualKey.A;
        public const VirtualKey C = VirtualKey.C;
        public const VirtualKey V = VirtualKey.V;
        public const VirtualKey X = VirtualKey.X;
        public const VirtualKey Home = VirtualKey.Home;
        public const VirtualKey End = VirtualKey.End;
        public const VirtualKey PageUp = VirtualKey.PageUp;
        public const VirtualKey PageDown = VirtualKey.PageDown;
        public const VirtualKey Tab = VirtualKey.Tab;

        public static VirtualKey GetKey(this KeyRoutedEventArgs keyEvent)
        {
            return keyEvent.Key;
        }
        public static bool IsCtrlPressed(this KeyRoutedEventArgs keyEvent)
        {
            // Reads the key state at the time of the call rather than from the event, and needs a
            // CoreWindow on the current thread. Only the Down state counts as pressed, not Locked.
            return (CoreWindow.GetForCurrentThread().GetAsyncKeyState(VirtualKey.Control) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
        }
        public static bool IsShiftPressed(this KeyRoutedEventArgs keyEvent)
        {
            // Polled like Ctrl, so the event argument is not consulted here either.
            return (CoreWindow.GetForCurrentThread().GetAsyncKeyState(VirtualKey.Shift) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
        }
        public static bool IsAltPressed(this KeyRoutedEventArgs keyEvent)
        {
            // The Alt key is read as VirtualKey.Menu.
            return (CoreWindow.GetForCurrentThread().GetAsyncKeyState(VirtualKey.Menu) & CoreVirtualKeyStates.Down) == CoreVirtualKeyStates.Down;
        }
        public static bool IsCommandPressed(this KeyRoutedEventArgs keyEvent)
        {
            // Always false; no key state is read.
            return false;
        }
    }
}
