using System.Reflection;

namespace C1.WPF.Theming.Office2007
{
	/// <summary>
	/// Office 2007 black theme for WPF.
	/// </summary>
	public class C1ThemeOffice2007Black : C1ThemeOffice2007Base
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="C1ThemeOffice2007Black"/> class.
		/// </summary>
		public C1ThemeOffice2007Black()
			: base(typeof(C1ThemeOffice2007Black).Assembly, "C1.WPF.Theming.Office2007.Office2007Black.xaml")
		{
		}
	}
}
