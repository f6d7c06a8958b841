/*
 * Produces spelling suggestions by generating variants of a word and keeping those the checker
 * accepts. The variants come from recasing the first letter, swapping neighbours, inserting or
 * replacing characters from a resource character set, deleting one character, fixing a doubled
 * possessive, and splitting the word in two. GetSuggestions sets per-call state, runs the steps in
 * a fixed order, and each step stops once the limit is reached. If too few suggestions were found,
 * insertion and replacement run again with a second character set. Because the state is kept in
 * instance fields, calls on one instance must not overlap.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.LandeRoChecker
{
	/// <summary>
	/// Helper class that suggests alternatives to misspelled words.
	/// </summary>
	internal class SuggestionGenerator
	{
		/// <summary>
		/// A candidate is added only while under the limit, when it differs from the working word,
		/// is not already listed and passes CheckWord. When check_it is true the candidate is not
		/// recased.
		/// </summary>
		void add_string_to_maybes(char[] copied_buffer, int buffer_length, bool check_it)
		{
			if (m_maxProposals > m_proposals.Count)
			{
				string newWord = new string(copied_buffer, 0, buffer_length);
				if (newWord != m_word)
				{
					if (!check_it)
						newWord = AppendCase(newWord);
					if (!m_proposals.Contains(newWord) && m_spell.CheckWord(newWord))
						m_proposals.Add(newWord);
				}
			}
		}

		void apostrophe_problem()
		{
			// Example: "James's" becomes "james's". Dropping the last two characters gives
			// "james"; if that is a word, "James'" is proposed after recasing.
			if (m_word.EndsWith("s's"))
			{
				string testItem = m_word.Substring(0, m_word.Length - 2);

				if (!m_proposals.Contains(testItem) && m_spell.CheckWord(testItem))
				{
					testItem = AppendCase(testItem);
					m_proposals.Add(testItem + "'");
				}
			}
		}

		void capitalize_check()
		{
			// Only for all-lowercase words: tries the same word with its first letter upper-cased,
			// so "paris" yields "Paris".
			if (m_wordCase == WordCase.Lower)
			{
				m_word.CopyTo(0, m_copiedBuffer, 0, m_wordLength);
				m_copiedBuffer[0] = char.ToUpper(m_copiedBuffer[0]);
				add_string_to_maybes(m_copiedBuffer, m_wordLength, true);
			}
		}

		void do_consonant_swap()
		{
			for (int i = 0; i < m_wordLength - 1; i++)
			{
				m_word.CopyTo(0, m_copiedBuffer, 0, m_wordLength);
				// Swaps two neighbours only when both have the same lowercase test; "teh" yields
				// "the" by swapping positions 1 and 2.
				if (char.IsLower(m_copiedBuffer[i]) == char.IsLower(m_copiedBuffer[i + 1]))
				{
					char h = m_copiedBuffer[i];
					m_copiedBuffer[i] = m_copiedBuffer[i + 1];
					m_copiedBuffer[i + 1] = h;
					add_string_to_maybes(m_copiedBuffer, m_wordLength, false);
					if (m_proposals.Count >= m_maxProposals)
						return;
				}
			}
		}

		void double_swap()
		{
			// Each pass leaves out the character at position i, going from the last character back
			// to the first; "bookk" yields "book".
			if (m_wordLength > 2)
			{
				for (int i = m_wordLength - 1; i >= 0; i--)
				{
					m_word.CopyTo(0, m_copiedBuffer, 0, i);
					m_word.CopyTo(i + 1, m_copiedBuffer, i, m_wordLength - i - 1);
					add_string_to_maybes(m_copiedBuffer, m_wordLength - 1, false);
					if (m_proposals.Count >= m_maxProposals)
						return;
				}
			}
		}

		void insertion_missing(string s, bool extensive)
		{
			// Inserts each character of the current set at every position, from the end back to
			// the start, giving a word one character longer.
			for (int i = m_wordLength; i >= 0; i--)
			{
				foreach (char c in m_vowels)
				{
					m_word.CopyTo(0, m_copiedBuffer, 0, i);
					m_copiedBuffer[i] = c;
					m_word.CopyTo(i, m_copiedBuffer, i + 1, m_wordLength - i);
					add_string_to_maybes(m_copiedBuffer, m_wordLength + 1, false);
					if (m_proposals.Count >= m_maxProposals)
						return;
				}
			}
		}

		void letter_replacement(string s, bool extensive)
		{
			// Replaces each position, starting from the last, with every set character that
			// differs from the one already there.
			for (int i = m_wordLength - 1; i >= 0; i--)
			{
				foreach (char c in m_vowels)
				{
					if (c != m_word[i])
					{
						m_word.CopyTo(0, m_copiedBuffer, 0, m_wordLength);
						m_copiedBuffer[i] = c;
						add_string_to_maybes(m_copiedBuffer, m_wordLength, false);
						if (m_proposals.Count >= m_maxProposals)
							return;
					}
				}
			}
		}

		void pair_problem()
		{
			// Splits a word of four or more characters into two parts of at least two characters
			// each; "goodday" yields "good day" when both halves are words.
			if (m_wordLength >= 4 && m_proposals.Count < m_maxProposals )
			{
				for (int i = 2; i < m_wordLength - 1; i++)
				{
					string testItem1 = m_word.Substring(0, i);
					if (m_spell.CheckWord(testItem1))
					{
						string testItem2 = m_word.Substring(i);
						if (m_spell.CheckWord(testItem2))
						{
							string newWord = string.Format("{0} {1}", AppendCase(testItem1), AppendCase(testItem2));
							m_proposals.Add(newWord);
							if (m_maxProposals == m_proposals.Count)
								return;
						}
					}
				}
			}
		}

		/// <summary>
		/// Character sets are read once from resources and shared by all instances; the first
		/// drives the main pass and the second the fallback pass.
		/// </summary>
		private static char[] m_commonChars
				= global::C1.Win.LandeRoChecker.Properties.Resources.commonChars.ToCharArray();
		private static char[] m_specialChars
				= global::C1.Win.LandeRoChecker.Properties.Resources.specialChars.ToCharArray();

		LandeRoChecker	m_spell;
		string			m_word;
		int				m_wordLength;
		int				m_maxProposals;
		char[]			m_copiedBuffer;
		WordCase		m_wordCase;
		char[]			m_vowels;
		List<string>	m_proposals;


		internal SuggestionGenerator(LandeRoChecker spell)
		{
			m_spell = spell;
			m_proposals = new List<string>();
		}

		public string[] GetSuggestions(string word, int maxProposals, List<string> proposals)
		{
			// Case is detected on the caller's word before lowercasing, so AppendCase can restore
			// that case to candidates.
			m_wordCase = DetectWordCase(word);
			m_wordLength = word.Length;
			m_maxProposals = maxProposals;
			// One extra slot leaves room for insertion_missing's longer candidates.
			m_copiedBuffer = new char[word.Length + 1];
			m_proposals.Clear();
			m_word = m_wordCase == WordCase.Lower ? word : word.ToLower();

			m_vowels = getCommonChars();

			apostrophe_problem();

			capitalize_check();

			do_consonant_swap();//reversing

			insertion_missing(word, false);

			double_swap();

			letter_replacement(word, false);

			pair_problem();

			//if not enough found, try the special characters

			if (m_proposals.Count < m_maxProposals)
			{
				m_vowels = getSpecialChars();
				insertion_missing(word, false);
				letter_replacement(word, false);
			}

			// Results are copied out and optionally appended to the caller's list, then the shared
			// list is cleared for the next call.
			string[] ret = m_proposals.ToArray();
			if (proposals != null)
				proposals.AddRange(m_proposals);
			m_proposals.Clear();
			return ret;
		}

		private WordCase DetectWordCase(string word)
		{
			int charCount = 0;
			int upperCount = 0;
			bool firstWordCharUpper = false;

			foreach (char c in word)
			{
				if (char.IsLetter(c))
				{
					++charCount;
					if (char.IsUpper(c))
					{
						++upperCount;
						if (charCount == 1)
							firstWordCharUpper = true;
					}
				}
			}

			// Words with no letters, or with several capitals that are not all upper, count as
			// Mixed, and Mixed candidates stay lowercase. Examples: "NASA" is Upper, "Paris" is
			// Capitalized, "eBook" is Mixed.
			WordCase ret = WordCase.Mixed;
			if (charCount > 0)
			{
				if (upperCount == charCount)
					ret = WordCase.Upper;
				else if (upperCount == 0)
					ret = WordCase.Lower;
				else if (upperCount == 1)
					if (firstWordCharUpper)
						ret = WordCase.Capitalized;
			}
			return ret;
		}

		private string AppendCase(string aWord)
		{
			switch (m_wordCase)
			{
				case WordCase.Upper:
					aWord = aWord.ToUpper();
					break;
				case WordCase.Capitalized:
					aWord = char.ToUpper(aWord[0]) + aWord.Substring(1);
					break;
				default:
					break;
			}
			return aWord;
		}

		private char[] getCommonChars()
		{
			return m_commonChars;
		}

		private char[] getSpecialChars()
		{
			return m_specialChars;
		}

		private enum WordCase
		{
			Upper,
			Lower,
			Capitalized,
			Mixed
		}
	}
}
