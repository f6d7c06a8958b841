using System.Reflection;
using System.Resources;
using System.Windows;
namespace C1.WPF.Theming.WhistlerBlue
{
    /// <summary>
    /// Represents C1 theme file for whistlerblue color scheme.
    /// </summary>
    public class C1ThemeWhistlerBlue : C1Theme { 
        	
       /// <summary>
       /// Initializes a new instance of the <see cref="C1ThemeWhistlerBlue"/> class.
       /// </summary>
        public C1ThemeWhistlerBlue() : this(null, string.Empty) { }
        /// <summary>
        /// Initializes a new instance of the <see cref="C1ThemeWhistlerBlue"/> class.
        /// </summary>
         /// <param name="assembly">Theme assembly</param>
        /// <param name="overrides">Override theme file lgocated in current assembly</param>
        public C1ThemeWhistlerBlue(Assembly assembly, string overrides)
            : base(typeof(C1ThemeWhistlerBlue).Assembly, "WhistlerBlue", assembly, overrides)
        { }
    }
}
