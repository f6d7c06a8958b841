/*
 * Exposes the current theme's colors through one lazily created shared instance. Each property
 * reads ThemeEx on every access, so no value is cached here.
 */
using Android.Graphics;
using System.Runtime.CompilerServices;

namespace C1.Android.Core
{
	public class C1ThemeInfo
	{
		static C1ThemeInfo _applicationTheme;

		/// <summary>
		/// The constructor is private, so ApplicationTheme is the only way to get an instance.
		/// </summary>
		C1ThemeInfo() { }

		public static C1ThemeInfo ApplicationTheme
		{
			get { return _applicationTheme ?? (_applicationTheme = new C1ThemeInfo()); }
		}

		public bool IsDark { get { return ThemeEx.IsDark; } }
		public Color BackgroundColor { get { return ThemeEx.BackgroundColor; } }
		public Color TextColor { get { return ThemeEx.ForegroundColor; } }
		public Color SecondBackgroundColor { get { return ThemeEx.SecondBackgroundColor; } }
	}
}
