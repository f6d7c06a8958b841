// Joined from the WPF and Silverlight copies (618_C1WPF, 428_C1Silverlight): a key event that handlers can also get
// without a platform event; on UWP it wraps KeyRoutedEventArgs, whose platform key is its OriginalKey.
using Windows.System;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    internal class C1KeyEventArgs
    {
        private bool _handled;

        public KeyRoutedEventArgs Args { get; set; }

        public VirtualKey Key { get; set; }

        public int PlatformKeyCode { get; set; }

        public bool Handled
        {
            get { return _handled; }
            // Pushes the flag through to the wrapped event so the platform sees it handled too.
            set
            {
                _handled = value;
                if (Args != null)
                    Args.Handled = value;
            }
        }

        public C1KeyEventArgs()
        {
        }

        public C1KeyEventArgs(Windows.UI.Core.KeyEventArgs e)
        {
            Key = e.VirtualKey;
            Handled = e.Handled;
        }

        public C1KeyEventArgs(KeyRoutedEventArgs e)
        {
            Key = e.Key;
            PlatformKeyCode = (int)e.OriginalKey;
            // Runs before Args is set, so copying the incoming flag does not write back into the same event.
            Handled = e.Handled;
            Args = e;
        }
    }
}
