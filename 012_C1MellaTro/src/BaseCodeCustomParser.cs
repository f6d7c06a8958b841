using System;
using System.Linq;
using C1.Win.LandeRoChecker;

namespace C1.MellaTro
{
	/// <summary>
	/// Base class for programming language parsers.
	/// </summary>
	internal abstract class BaseCodeCustomParser : BaseCustomParser
	{
		#region ** private and protected fields
		/// <summary>
		/// Strings and comments are both checked unless turned off.
		/// </summary>
		private bool _checkStrings = true;
		private bool _checkComments = true;
		private bool _checkXmlOnly;
		protected bool _honorEscapes = true;
		private ParseState _state;
		private ParseState _xmlCommentState;
		protected bool _inXmlSampleCode;
		#endregion

		/// <summary>
		/// Tracks one outer state plus a sub state used only inside XML comment sample code.
		/// </summary>
		public BaseCodeCustomParser(Aborter aborter)
			: base(aborter)
		{
		}

		#region ** public interface
		/// <summary>
		/// Indicates whether strings in code are to be spell checked.
		/// </summary>
		public bool CheckStrings
		{
			get { return _checkStrings; }
			set { _checkStrings = value; }
		}

		/// <summary>
		/// Indicates whether comments in code are to be spell checked.
		/// </summary>
		public bool CheckComments
		{
			get { return _checkComments; }
			set { _checkComments = value; }
		}

		/// <summary>
		/// Indicates whether parser should look only at embedded XML comment tags.
		/// </summary>
		public bool CheckXmlOnly
		{
			get
			{
				return _checkXmlOnly;
			}
			set
			{
				_checkXmlOnly = value;
			}
		}

		/// <summary>
		/// Overridden in derived classes to indicate the start of a line comment,
		/// such as // in C# and ' in VB.
		/// </summary>
		public virtual string StartLineComment
		{
			get { return null; }
		}

		/// <summary>
		/// Overridden in derived classes to indicate the start of a XML comment block,
		/// such as /// in C# and ''' in VB.
		/// </summary>
		public virtual string StartXmlComment
		{
			get { return null; }
		}

		/// <summary>
		/// Overridden in derived classes to indicate the start of a range comment,
		/// such as “/*” in C#.
		/// </summary>
		public virtual string StartRangeComment
		{
			get { return null; }
		}

		/// <summary>
		/// Overridden in derived classes to indicate the end of a range comment, 
		/// such as “*/” in C#.
		/// </summary>
		public virtual string EndRangeComment
		{
			get { return null; }
		}
		#endregion

		#region ** Methods overridden in BaseCustomParser
		/// <summary>
		/// Overridden to follow comments and strings in code and to add the words
		/// found in the parts that are to be spell checked.
		/// </summary>
		/// <param name="i">The current cursor position.</param>
		/// <returns>The new cursor position.</returns>
		public override int AdvanceCursor(int i)
		{
			int origI = i;
			// Entity skips from the base class win over everything here.
			if ((i = base.AdvanceCursor(i)) != origI)
			{
				return i;
			}

			string s = _text;
			char ch = s[i];

			// start of an XML comment
			if (_state == ParseState.Normal && StringAt(i, StartXmlComment))
			{
				_state = ParseState.XmlComment;
				// Returns the last character of the marker; the caller's loop increment moves past
				// it.
				return i + StartXmlComment.Length - 1;
			}

			// tags inside comments are skipped
			if (ch == '<')
			{
				if (_state == ParseState.XmlComment)
				{
					if (StringAt(i, "<code>"))
					{
						_inXmlSampleCode = true;
						// "<code>" is six characters; returning i + 5 lands on its closing
						// bracket.
						return i + 5;
					}
					if (StringAt(i, "</code>"))
					{
						_inXmlSampleCode = false;
						return i + 6;
					}
				}
				if (_state == ParseState.XmlComment || _state == ParseState.LineComment || _state == ParseState.RangeComment)
				{
					// A tag is skipped only when its closing bracket is on the same line;
					// otherwise the "<" is treated as plain text.
					int tagEnd = s.IndexOf('>', i + 1);
					if (tagEnd > -1)
					{
						int lineEnd = s.IndexOf('\r', i + 1);
						if (lineEnd < 0 || lineEnd > tagEnd)
						{
							_checkDuplicates = false;
							return tagEnd;
						}
					}
				}
			}

			// start of a line comment
			if (StringAt(i, StartLineComment))
			{
				if (_state == ParseState.Normal)
				{
					_state = ParseState.LineComment;
					return i + StartLineComment.Length - 1;
				}
				// Inside a sample code block a line comment is tracked in the sub state so the XML
				// comment stays open.
				if (_state == ParseState.XmlComment && _inXmlSampleCode)
				{
					_xmlCommentState = ParseState.LineComment;
					return i + StartLineComment.Length - 1;
				}
			}

			// end of line closes line and XML comments
			if (ch == '\r' || ch == '\n')
			{
				if (_state == ParseState.LineComment || _state == ParseState.XmlComment)
				{
					// The sub state is cleared only for a line comment; a range comment in sample
					// code survives the line end.
					if (GetSubState() == ParseState.LineComment)
						_xmlCommentState = ParseState.Normal;
					_state = ParseState.Normal;
					return i;
				}
			}

			// start of a range comment
			if (StringAt(i, StartRangeComment))
			{
				if (_state == ParseState.Normal)
				{
					// Markers break word runs, so duplicate detection is reset here and at each
					// boundary below.
					_checkDuplicates = false;
					_state = ParseState.RangeComment;
					return i + StartRangeComment.Length - 1;
				}
				if (_state == ParseState.XmlComment && _inXmlSampleCode)
				{
					_checkDuplicates = false;
					_xmlCommentState = ParseState.RangeComment;
					return i + StartRangeComment.Length - 1;
				}
			}

			// end of a range comment
			if (StringAt(i, EndRangeComment))
			{
				if (_state == ParseState.RangeComment)
				{
					_checkDuplicates = false;
					_state = ParseState.Normal;
					return i + EndRangeComment.Length - 1;
				}
				if (_state == ParseState.XmlComment && _inXmlSampleCode)
				{
					_checkDuplicates = false;
					_xmlCommentState = ParseState.Normal;
					return i + EndRangeComment.Length - 1;
				}
			}

			// start of a string
			if (GetSubState() == ParseState.Normal)
			{
				if (ch == '\'')
				{
					// Skips the character literals '\"' and '"' so their quote does not open a
					// string.
					if (StringAt(i, "'\\\"'"))
						return i + 3;
					if (StringAt(i, "'\"'"))
						return i + 2;
				}
				if (ch == '"')
				{
					// A quote after '@' starts a verbatim string where backslashes are literal.
					_honorEscapes = i == 0 || s[i - 1] != '@';
					_checkDuplicates = false;
					SetSubState(ParseState.String);
					return i;
				}
			}

			// escapes and end of a string
			if (GetSubState() == ParseState.String)
			{
				if (ch == '\\' && _honorEscapes && i + 1 < _text.Length)
				{
					char next = _text[i + 1];
					if (next == '\\' || IsEscapeCharacter(next) || next == '"')
						return i + 1;
				}
				if (ch == '"')
				{
					// A doubled quote inside a string is an embedded quote, not the end.
					if (i + 1 < s.Length && s[i + 1] == '"')
						return i + 1;
					SetSubState(ParseState.Normal);
					return i;
				}
			}

			bool check = false;
			switch (_state)
			{
				case ParseState.LineComment:
				case ParseState.RangeComment:
					check = CheckComments && !CheckXmlOnly;
					break;
				case ParseState.XmlComment:
					check = CheckComments;
					if (check && _inXmlSampleCode)
						check = _xmlCommentState != ParseState.Normal;
					break;
				case ParseState.String:
					check = CheckStrings;
					break;
			}

			bool addedWord = false;
			if (check && char.IsLetterOrDigit(s, i))
			{
				CharRange rg = GetRangeAt(i);
				if (AddRangeToList(rg))
				{
					// Moves to the word's last character so the caller continues after it.
					i += rg.Length - 1;
					_checkDuplicates = false;
					if (i + 1 < s.Length)
					{
						char next = s[i + 1];
						// A repeated word is flagged only when the next word follows on the same
						// line after spaces; a line break or other character resets it.
						_checkDuplicates = char.IsWhiteSpace(next) && next != '\r' && next != '\n';
					}
					addedWord = true;
				}
			}
			if (!addedWord)
			{
				char curr = s[i];
				if (!char.IsWhiteSpace(curr) || curr == '\r' || curr == '\n')
				{
					_checkDuplicates = false;
				}
			}

			return i;
		}

		/// <summary>
		/// Overridden to evaluate a character array for valid word characters.
		/// </summary>
		/// <param name="pos">The position in the array to look at.</param>
		/// <returns>A value indicating whether the specified character is a word character.</returns>
		public override bool IsWordCharacter(int pos)
		{
			bool retVal = base.IsWordCharacter(pos);
			// Keeps escapes like "\n" from joining the letters around them into one word.
			if (_state == ParseState.String && _honorEscapes && _text[pos] == '\\' && pos + 1 < _text.Length && IsEscapeCharacter(_text[pos + 1]))
				return false;

			return retVal;
		}

		/// <summary>
		/// Overridden to remove ampersands from the word before it is filtered.
		/// </summary>
		/// <param name="word">The word proposed for spell checking.</param>
		/// <returns>The filtered word, or null if the word should be skipped.</returns>
		public override string FilterWord(string word)
		{
			if (word.IndexOf('&') > -1)
			{
				// Removes mnemonic ampersands, e.g. "&File" is checked as "File".
				word = word.Replace("&", string.Empty);
			}
			return base.FilterWord(word);
		}

		private bool IsEscapeCharacter(char ch)
		{
			switch (ch)
			{
				case 'a':	// Bell
				case 'b':	// Backspace
				case 'e':	// escape
				case 'f':	// Form feed 
				case 'n':	// New line
				case 'r':	// Carriage return
				case 't':	// Horizontal tab
				case 'v':	// Vertical tab
					return true;
			}
			return false;
		}
		#endregion

		#region ** private stuff
		public enum ParseState
		{
			Normal,
			XmlComment,
			LineComment,
			RangeComment,
			String
		}

		private ParseState GetSubState()
		{
			// Outside XML comments the sub state is the main state.
			return _state == ParseState.XmlComment ? _xmlCommentState : _state;
		}

		private void SetSubState(ParseState state)
		{
			if (_state == ParseState.XmlComment)
				_xmlCommentState = state;
			else
				_state = state;
		}
		#endregion
	}
}
