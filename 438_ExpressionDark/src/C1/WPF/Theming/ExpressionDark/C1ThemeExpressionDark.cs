namespace C1.WPF.Theming.ExpressionDark
{
    /// <summary>
    /// Theme styles for controls.
    /// </summary>
    public class C1ThemeExpressionDark : C1Theme
    {
        /// <summary>Create new instance.</summary>
        public C1ThemeExpressionDark() : this(null, string.Empty)
        {
        }
        /// <summary>Create new instance.</summary>
        /// <param name="assembly">Optional assembly to overwrite embeded resources.</param>
        /// <param name="overrides">Optional uri path to overwrite embeded resources.</param>
        public C1ThemeExpressionDark(System.Reflection.Assembly assembly, string overrides) : 
                base( typeof(C1ThemeExpressionDark).Assembly, "ExpressionDark", assembly, overrides)            {
        }
    }
}
