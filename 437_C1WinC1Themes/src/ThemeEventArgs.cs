using System;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Provides information about the theme applied to an object.
	/// </summary>
	public class ThemeEventArgs : EventArgs
	{
		private string _themeName;
		
		/// <summary>
		/// Initializes a new instance of the ThemeEventArgs class.
		/// </summary>
		/// <param name="themeName">A string value containing the name of the applied theme.</param>
		public ThemeEventArgs(string themeName)
		{
			// Stored as given; null is not rejected.
			_themeName = themeName;
		}

		/// <summary>
		/// Gets a string value containing the name of the applied theme.
		/// </summary>
		public string ThemeName
		{
			get
			{
				return _themeName;
			}
		}
	}

	/// <summary>
	/// Provides information about the theme applied to a target object.
	/// </summary>
	public class ObjectThemeEventArgs : ThemeEventArgs
	{
		private object _obj;
		
		/// <summary>
		/// Initializes a new instance of the ObjectThemeEventArgs class.
		/// </summary>
		/// <param name="obj">An object containing the target applied to the theme.</param>
		/// <param name="themeName">A string value containing the name of the applied theme.</param>
		public ObjectThemeEventArgs(object obj, string themeName) : base(themeName)
		{
			// Stored as given; the object is not copied.
			_obj = obj;
		}

		/// <summary>
		/// Gets an object containing the target applied to the theme.
		/// </summary>
		public object Object
		{
			get
			{
				return _obj;
			}
		}
	}
}
