using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Reflection;

namespace C1.WPF.Theming.ExpressionLight
{
    /// <summary>
    /// Defines the Expression Light theme for the C1.WPF styles.
    /// </summary>
    public class C1ThemeExpressionLight : C1Theme
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeExpressionLight"/> class.
        /// </summary>
        public C1ThemeExpressionLight()
            : this(null, string.Empty)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeExpressionLight"/> class.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="overrides">The overrides.</param>
        public C1ThemeExpressionLight(Assembly assembly, string overrides)
            : base(typeof(C1ThemeExpressionLight).Assembly, "ExpressionLight", assembly, overrides)
        {
        }
    }
}
