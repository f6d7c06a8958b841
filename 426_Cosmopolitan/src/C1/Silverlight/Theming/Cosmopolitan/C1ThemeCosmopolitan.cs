/*
 * Passes this class's own assembly and the theme name Cosmopolitan to the C1Theme base, along with
 * an optional extra assembly and overrides string.
 */
using System.Reflection;

namespace C1.Silverlight.Theming.Cosmopolitan
{
	public class C1ThemeCosmopolitan : C1Theme
	{
		/// <summary>
		/// Uses no extra assembly and an empty overrides string.
		/// </summary>
		public C1ThemeCosmopolitan()
			: this(null, string.Empty)
		{

		}

		public C1ThemeCosmopolitan(Assembly assembly, string overrides)
			: base(typeof(C1ThemeCosmopolitan).Assembly, "Cosmopolitan", assembly, overrides)
		{

		}
	}
}
