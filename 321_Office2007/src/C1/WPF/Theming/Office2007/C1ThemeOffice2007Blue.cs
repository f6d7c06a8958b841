using System.Reflection;

namespace C1.WPF.Theming.Office2007
{
	/// <summary>
	/// Office 2007 blue theme for WPF.
	/// </summary>
	public class C1ThemeOffice2007Blue : C1ThemeOffice2007Base
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2007Blue"/> class.
		/// </summary>
		public C1ThemeOffice2007Blue()
			: base(typeof(C1ThemeOffice2007Blue).Assembly, "C1.WPF.Theming.Office2007.Office2007Blue.xaml")
		{
		}
	}
}
