using System;
using System.Reflection;
using System.Windows;
using System.Windows.Controls.Primitives;

namespace C1.WPF.Theming.Cosmopolitan
{
    /// <summary>
    /// Provide a custom theme(skin) based on the theme engine. The Custom Theme is specialized in using the "Cosmopolitan" Theme.
    /// </summary>
    public class C1ThemeCosmopolitan : C1Theme
    {
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeCosmopolitan"/> class 
		/// </summary>
		public C1ThemeCosmopolitan()
            : this(null, String.Empty)
        { 
        }

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeCosmopolitan"/> class with the assembly and the overrides.
		/// </summary>
		/// <param name="assembly">The assembly.</param>
		/// <param name="overrides">Overrides specified by the user</param>
		public C1ThemeCosmopolitan(Assembly assembly, string overrides)
            : base(typeof(C1ThemeCosmopolitan).Assembly, "Cosmopolitan", assembly, overrides)
        {
        }
    } 
}
