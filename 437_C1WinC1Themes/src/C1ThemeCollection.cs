using System.Collections.ObjectModel;

namespace C1.Win.C1Themes
{
	/// <summary>
	/// Represents a collection of C1Theme objects.
	/// </summary>
	public class C1ThemeCollection : KeyedCollection<string, C1Theme>
	{
		/// <summary>
		/// Returns the key for the specified theme.
		/// </summary>
		/// <param name="item">The theme to retrieve the key for.</param>
		/// <returns>A string containing the theme's name.</returns>
		protected override string GetKeyForItem(C1Theme item)
		{
			// The name is the key; renaming a theme once it is in the collection does not update
			// its key.
			return item.Name;
		}


		/// <summary>
		/// Attempts to get a value from the dictionary.
		/// Returns true if found, false otherwise.
		/// </summary>
		/// <param name="key">Name of the theme.</param>
		/// <param name="theme">The theme found, or <b>null</b>.</param>
		/// <returns><b>True</b> if the theme was found, <b>false</b> otherwise.</returns>
		public bool TryGetValue(string key, out C1Theme theme)
		{
			// KeyedCollection creates its lookup dictionary only after items are added, so it can
			// still be null here.
			if (Dictionary == null)
			{
				theme = null;
				return false;
			}

			// Keys are compared with the collection's comparer, case-sensitive unless one is
			// supplied.
			return Dictionary.TryGetValue(key, out theme);
		}
	}
}
