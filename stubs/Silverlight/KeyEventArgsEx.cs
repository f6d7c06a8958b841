// Stand-in for Silverlight's KeyEventArgs.PlatformKeyCode, which WPF's KeyEventArgs lacks: the key's code on
// the platform, the Windows virtual-key code that WPF's KeyInterop gives for the key.
using System.Windows.Input;

namespace System.Windows.Input
{
    /// <summary>The Silverlight members of a key event.</summary>
    public static class KeyEventArgsEx
    {
        extension(KeyEventArgs e)
        {
            /// <summary>The platform (Windows virtual-key) code of the key.</summary>
            public int PlatformKeyCode => KeyInterop.VirtualKeyFromKey(e.Key == Key.System ? e.SystemKey : e.Key);
        }
    }
}
