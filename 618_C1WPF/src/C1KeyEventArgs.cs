/*
 * Wraps a WPF key event with its key and a platform key code. Setting Handled here also sets it on
 * the wrapped event, so WPF routing sees the change.
 */
using System.Windows.Input;
using SmartAssembly.Attributes;

namespace C1.WPF
{
    [DoNotObfuscateType]
    internal class C1KeyEventArgs
    {
        public KeyEventArgs Args { get; set; }

        public Key Key { get; set; }
        public int PlatformKeyCode { get; set; }

        bool _handled;
        public bool Handled
        {
            get { return _handled; }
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

        public C1KeyEventArgs(KeyEventArgs e)
        {
            this.Key = e.Key;
            this.PlatformKeyCode = PlatformIndependent.C1GetPlatformKeyCode(e);
            // Args is still null at this point, so this only copies the flag and writes nothing
            // back to e.
            this.Handled = e.Handled;
            this.Args = e;
        }
    }
}
