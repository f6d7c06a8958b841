/*
 * Exposes BindingMode.Default as a constant usable for optional parameter defaults.
 */
using System.Windows.Data;

namespace C1.WPF.Core
{
    class BindingModeEx
    {
        public const BindingMode Default = BindingMode.Default;
    }
}
