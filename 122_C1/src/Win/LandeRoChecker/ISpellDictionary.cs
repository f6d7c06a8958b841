using System;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Provides methods and properties for dictionaries that
	/// support spell checking.
	/// </summary>
	public interface ISpellDictionary
	{
		/// <summary>
		/// Determines if a word exists in the dictionary.
		/// </summary>
		/// <param name="word">String to test.</param>
		/// <returns>True if <paramref name="word"/> exists, False otherwise.</returns>
		bool Contains(string word);
	}
}
