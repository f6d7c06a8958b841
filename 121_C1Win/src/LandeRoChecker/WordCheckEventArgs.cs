/*
 * Carries one word to the spelling callback; the word counts as accepted until a handler calls
 * SetAccepted(false), as EditorSpellMonitor does for rejected words.
 */
using System;

#pragma warning disable 1591


namespace C1.Win.LandeRoChecker
{
	internal class WordCheckEventArgs : EventArgs
	{
		#region Fields

		string _Word;

		bool _Update;

		#endregion Fields

		#region Interfaces

		public WordCheckEventArgs(string word)
			: base()
		{
			_Word = word;
			_Update = true;
		}

		#region Public Methods (3) 

		public string GetWord()
		{
			return _Word;
		}

		public bool IsAccepted()
		{
			return _Update;
		}

		public void SetAccepted(bool value)
		{
			_Update = value;
		}

		#endregion Public Methods

		#endregion Interfaces
	}
}
