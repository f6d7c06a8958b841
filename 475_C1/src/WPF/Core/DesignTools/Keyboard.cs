// Written from its caller (the suggested-action panel's "View All Properties" link, which presses F4, the
// designer's key for the Properties window): the key press simulation of the WPF design tools' core
// (C1.WPF.Core.DesignTools), which stands in no part. It sends the key's press and release to the window that has
// the keyboard, as Windows' input does (user32's keybd_event).
using System.Runtime.InteropServices;
using System.Windows.Input;

namespace C1.WPF.Core.DesignTools.Simulation
{
    internal static class Keyboard
    {
        private const uint KEYEVENTF_KEYUP = 0x0002;

        [DllImport("user32.dll")]
        private static extern void keybd_event(byte bVk, byte bScan, uint dwFlags, System.UIntPtr dwExtraInfo);

        /// <summary>Presses and releases the key.</summary>
        public static void Press(Key key)
        {
            var virtualKey = (byte)KeyInterop.VirtualKeyFromKey(key);
            keybd_event(virtualKey, 0, 0, System.UIntPtr.Zero);
            keybd_event(virtualKey, 0, KEYEVENTF_KEYUP, System.UIntPtr.Zero);
        }
    }
}
