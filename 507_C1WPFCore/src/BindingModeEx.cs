using System.Runtime.CompilerServices;
using System.Windows.Data;

namespace C1.WPF.Core
{
    /// <summary>
    /// Default makes a binding use the target property's own default mode.
    /// </summary>
    internal class BindingModeEx
    {
        // Summary:
        //     Discover whether the binding mode will match the default mode of a dependency
        //     property when using Overload:System.Windows.Data.BindingExpressionBase.UpdateSource
        //     or a changed target value updates the source. This is the default value for
        //     the static System.Windows.Data.BindingMode.Default member.
        public const BindingMode Default = BindingMode.Default;
    }
}
