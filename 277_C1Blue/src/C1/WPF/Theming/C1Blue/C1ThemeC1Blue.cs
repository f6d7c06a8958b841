/*
 * A WPF theme that gives C1Theme its own assembly and the name C1Blue, plus optional caller
 * overrides.
 */
using System.Reflection;
using C1.WPF.Theming;

namespace C1.WPF.Theming.C1Blue
{
	public class C1ThemeC1Blue : C1Theme
	{
		/// <summary>
		/// With no arguments it passes a null assembly and empty overrides.
		/// </summary>
		public C1ThemeC1Blue() : this(null, string.Empty)
		{
		}

		public C1ThemeC1Blue(Assembly assembly, string overrides) : base(typeof(C1ThemeC1Blue).Assembly, "C1Blue", assembly, overrides) { }
	}
}
