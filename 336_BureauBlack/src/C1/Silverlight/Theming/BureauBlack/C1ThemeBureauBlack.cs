namespace C1.Silverlight.Theming.BureauBlack
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;
	using System.Windows.Ink;
	using System.Windows.Media.Animation;
	using System.Reflection;

	/// <summary>
	/// Defines the theme C1ThemeBureauBlack.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers=false)]
	public class C1ThemeBureauBlack : C1.Silverlight.Theming.C1Theme
	{
		/// <summary>
		/// Creates a new instance of the C1ThemeBureauBlack class.
		/// </summary>
		public C1ThemeBureauBlack(): this(null, string.Empty)
		{
		}

		/// <summary>
		/// Creates a new instance of the C1ThemeBureauBlack class.
		/// </summary>
		/// <param name="assembly">Assembly containing the theme.</param>
		/// <param name="overrides">ResourceDictionary to the theme overrides.</param>
		public C1ThemeBureauBlack(System.Reflection.Assembly assembly, string overrides): base(typeof(C1ThemeBureauBlack).Assembly, "BureauBlack", assembly, overrides)
		{

		}
	}
}
