using System;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Provides methods and properties for classes that are able to parse
	/// text and find words to be spell checked.
	/// </summary>
	public interface ISpellParser
	{
		/// <summary>
		/// Finds the next word in a given string.
		/// </summary>
		/// <param name="text">string to parse.</param>
		/// <param name="start">Position to start search at.</param>
		/// <param name="ignore"><see cref="IgnoreOptions"/> that specify portions of text to be ignored.</param>
		/// <param name="previousWord">String that contains the previous word.</param>
		/// <returns><see cref="CharRange"/> that represents start and end of the next word.</returns>
		CharRange GetNextWord(string text, int start, IgnoreOptions ignore, string previousWord);
		
		/// <summary>
		/// Removes unsupported characters from a word before it is spell checked.
		/// </summary>
		/// <param name="word">String that contains word to be filtered.</param>
		/// <returns>A string with unsupported characters removed from <paramref name="word"/>.</returns>
		string FilterWord(string word);
	}
}
