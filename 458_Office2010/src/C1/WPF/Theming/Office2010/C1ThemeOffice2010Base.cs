using System;
using System.Reflection;

namespace C1.WPF.Theming.Office2010
{
	/// <summary>
	/// Base for themes: Office2010 Black, Office2010 Blue, Office2010 Silver.
	/// </summary>
	/// <remarks>
	/// Instances of this class are not intended to be used directly.
	/// </remarks>
	public abstract class C1ThemeOffice2010Base : C1Theme
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2010Base" />.
		/// </summary>
		public C1ThemeOffice2010Base() :
			this(null, string.Empty)
		{
		}
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2010Base" />.
		/// </summary>
		/// <param name="assembly">
		/// Assembly which contains the theme resources.
		/// </param>
		/// <param name="overrides">
		/// String containing relative path to overrides XAML within an assembly.
		/// </param>
		public C1ThemeOffice2010Base(Assembly assembly, string overrides)
			: base(
			typeof(C1ThemeOffice2010Base).Assembly,
			"Office2010Base", // themeBaseKey
			"Office2010", // themeFamily
			assembly, overrides)
		{
		}
	}
	/// <summary>
	/// Theme for Office2010 Black.
	/// </summary>
	public class C1ThemeOffice2010Black : C1ThemeOffice2010Base
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2010Black" />.
		/// </summary>
		public C1ThemeOffice2010Black()
			: base(typeof(C1ThemeOffice2010Black).Assembly,
				"C1.WPF.Theming.Office2010.Office2010Black.xaml")
		{
		}
	}
	/// <summary>
	/// Theme for Office2010 Blue.
	/// </summary>
	public class C1ThemeOffice2010Blue : C1ThemeOffice2010Base
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2010Blue" />.
		/// </summary>
		public C1ThemeOffice2010Blue()
			: base(typeof(C1ThemeOffice2010Blue).Assembly,
				"C1.WPF.Theming.Office2010.Office2010Blue.xaml")
		{
		}
	}
	/// <summary>
	/// Theme for Office2010 Silver.
	/// </summary>
	public class C1ThemeOffice2010Silver : C1ThemeOffice2010Base
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2010Silver" />.
		/// </summary>
		public C1ThemeOffice2010Silver()
			: base(typeof(C1ThemeOffice2010Silver).Assembly,
				"C1.WPF.Theming.Office2010.Office2010Silver.xaml")
		{
		}
	}
}
