/*
 * Wraps a platform KeyEventArgs, copying its key, its platform key code and its handled flag, and
 * keeps the handled flag in step with the wrapped args.
 */
using System.Windows.Input;

namespace C1.Silverlight
{
    internal class C1KeyEventArgs
    {
        private bool _handled;

        public KeyEventArgs Args { get; set; }

        public Key Key { get; set; }

        public int PlatformKeyCode { get; set; }

        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
                // When the wrapper is built with the parameterless constructor, there are no Args
                // and only the field changes.
                if (Args != null)
                {
                    Args.Handled = value;
                }
            }
        }

        public C1KeyEventArgs()
        {
        }

        public C1KeyEventArgs(KeyEventArgs e)
        {
            Key = e.Key;
            PlatformKeyCode = PlatformIndependent.C1GetPlatformKeyCode(e);
            // Handled is set before Args is assigned, so this copy does not write back to e.
            Handled = e.Handled;
            Args = e;
        }
    }
}
