using System.Reflection;

namespace C1.Silverlight.Theming.ExpressionLight
{
    public class C1ThemeExpressionLight : C1Theme
    {
        /// <summary>
        /// Passes a null assembly and empty overrides, so only the built-in ExpressionLight styles
        /// apply.
        /// </summary>
        public C1ThemeExpressionLight()
           : this((Assembly)null, string.Empty)
        {
        }

        /// <summary>
        /// Styles load from this class's assembly under the "ExpressionLight" key; assembly and
        /// overrides supply application-side replacements.
        /// </summary>
        public C1ThemeExpressionLight(Assembly assembly, string overrides)
           : base(typeof(C1ThemeExpressionLight).Assembly, "ExpressionLight", assembly, overrides)
        {
        }
    }
}
