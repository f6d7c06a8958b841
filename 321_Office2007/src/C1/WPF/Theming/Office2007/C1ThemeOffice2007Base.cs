using System.Reflection;


namespace C1.WPF.Theming.Office2007
{
	/// <summary>
	/// Base class for office 2007 themes in c1.
	/// </summary>
	public abstract class C1ThemeOffice2007Base : C1Theme
	{
		/// <summary>
		/// Initializes the new instance of the theme.
		/// </summary>
		public C1ThemeOffice2007Base()
			: this((Assembly)null, string.Empty)
		{
		}

		/// <summary>
		/// Initializes the new instance of the theme.
		/// </summary>
		/// <param name="assembly">Assembly that contains the theme.</param>
		/// <param name="overrides">Additional xaml files, separated by comma.</param>
		public C1ThemeOffice2007Base(Assembly assembly, string overrides)
			: base(typeof(C1ThemeOffice2007Base).Assembly, "Office2007Base", "Office2007", assembly, overrides)
		{
		}
	}
}
