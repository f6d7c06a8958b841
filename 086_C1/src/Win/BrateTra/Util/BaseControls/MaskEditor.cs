using System;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Win.BrateTra.Util.BaseControls
{
	/// <summary>
	/// Provide masked entry capabilities for TextBox and ComboBox controls.
	/// </summary>
	/// <seealso cref="http://msdn2.microsoft.com/library/1h5bsfh4.aspx"/>
	internal class MaskEditor
	{
		/// <summary>
		/// Position in this string plus one is the internal class code, so '0' maps to maskDigit
		/// (1) and '&amp;' to maskAnyChar (8); reordering it changes every class.
		/// </summary>
		const string digits = "09#L?Aa&";

		const char maskDigit = (char)1;
		const char maskDigitOrSpace = (char)2;
		const char maskSignedDigitOrSpace = (char)3;
		const char maskLetter = (char)4;
		const char maskLetterOrSpace = (char)5;
		const char maskLetterOrDigit = (char)6;
		const char maskLetterOrDigitOrSpace = (char)7;
		const char maskAnyChar = (char)8;
		/// <summary>
		/// Codes from directiveUpper up never match a class, so comparisons "&lt; directiveUpper"
		/// separate editable slots from literals and directives.
		/// </summary>
		const char directiveUpper = (char)9;
		const char directiveLower = (char)10;
		const char directiveNone = (char)11;
		const char escape = (char)12;
		const char controlCharacter = (char)13;

		string mask;
		string mMask = null;
		string mDirectives = null;
		char placeholder = '_';
		bool mustDelete = false;
		bool textChanging = false;
		int firstMaskPosition = -1;

		Control target;

		internal MaskEditor(Control i_target)
		{
			this.target = i_target;
		}

		#region Properties

		/// <summary>
		/// Gets or sets the character used to point out editable portions of the mask.
		/// </summary>
		/// Remarks 
		/// When the Text property contains a valid masked entry, 
		/// it will also have the PlaceHolder character in the appropriate field positions 
		/// corresponding to the uncompleted fields of the masked entry. For example, 
		/// when entering the date 6/29/2002, the Text property might initially 
		/// be set to the string " _/__/20__" with all PlaceHolder fields filled in. 
		public char PlaceHolder
		{
			get
			{
				return this.placeholder;
			}
			set
			{
				if (value < '\x0020') 
				{
					throw new ArgumentException(RuntimeStrings.Errors.BadMaskPlaceHolder);
				}
				this.placeholder = value;
			}
		}

		/// <summary>
		/// Gets or sets the input mask.
		/// </summary>
		public string Mask
		{
			get
			{
				return this.mask;
			}
			set
			{
				this.mask = value;
				// Setting Mask always resets the placeholder to '_'; a custom placeholder must be
				// set after the mask or through ";x" inside it.
				this.firstMaskPosition = -1;
				this.placeholder = '_';
				this.mMask = this.mDirectives = null;

				if (this.mask == null || this.mask.Length == 0) 
				{
					return;
				}

				NumberFormatInfo numFmt = NumberFormatInfo.CurrentInfo;
				DateTimeFormatInfo dtFmt = DateTimeFormatInfo.CurrentInfo;

				this.mMask = this.mDirectives = string.Empty;

				char directive = (char)0;
				int i;
				char c;
				int p;

				for (i = 0; i < this.mask.Length; i++) 
				{
					c = this.mask[i];
					if (c == 'C') 
					{
						c = '&';
					}
					p = digits.IndexOf(c);
					if (p > -1) 
					{
						if (this.firstMaskPosition < 0) 
						{
							// Records the first editable slot in the expanded mask, after literals
							// such as locale separators have been inserted.
							this.firstMaskPosition = this.mMask.Length;
						}
						this.mMask += (char)(p + 1);
						this.mDirectives += directive;
					} 
					else 
					{
						switch (c) 
						{
							case '>':
								// "<>" or "><" cancels case conversion; otherwise the directive
								// applies to every later slot until changed.
								directive = (i > 0 && this.mask[i-1] == '<') ? (char)0 : c;
								break;
							case '<':
								directive = (i > 0 && this.mask[i-1] == '>') ? (char)0 : c;
								break;
							case '.':
								// Separators come from the current culture at the time Mask is
								// set, so one mask char may expand to several characters and mMask
								// can be longer than mask.
								this.mMask += numFmt.CurrencyDecimalSeparator;
								break;
							case ',':
								this.mMask += numFmt.CurrencyGroupSeparator;
								break;
							case ':':
								this.mMask += dtFmt.TimeSeparator;
								break;
							case '/':
								this.mMask += dtFmt.DateSeparator;
								break;
							case '\\':
								// A trailing backslash has nothing to escape and is added as a
								// literal itself.
								if (i < this.mask.Length - 1) 
								{
									i++;
								}
								this.mMask += this.mask[i];
								break;
							case ';':
								// ";x" sets the placeholder to x and stops parsing, so anything
								// after it is ignored.
								if (this.mask.Length > i+1 && this.mask[i+1] >= '\x20') 
								{
									this.PlaceHolder = this.mask[i+1];
									i = this.mask.Length;
								}
								else
								{
									this.mMask += c;
								}
								break;
							default:
								this.mMask += c;
								break;
						}
						// Keeps mDirectives exactly as long as mMask, so mDirectives[i] is valid
						// for every mask index.
						while (this.mDirectives.Length < this.mMask.Length) 
						{
							this.mDirectives += directive;
						}
					}
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns the position in the mask of the editable field with the given index.
		/// </summary>
		/// <param name="i_beginPosition">index of the editable field.</param>
		/// <returns>mask position or mask length IF not found</returns>
		public int ToMaskIndex(int i_beginPosition) 
		{
			int len = (this.mMask == null) ? 0 : this.mMask.Length;
			if (len == 0) return i_beginPosition;

			int count = 0;

			for (int i = 0; i < len; i++)
			{
				//if mask is not control charactere, is a valu possition
				if (this.mMask[i] < directiveUpper)
				{
					if (count == i_beginPosition)
					{
						return i;
					}
					count++;
				}
			}
			return len;
		}

		internal string FormatText()
		{
			string v = string.Empty;
			int p = 0;
			string s = this.GetRawText();

			// Consumes raw characters in order, skipping any that fit neither the placeholder nor
			// the slot; a slot with no match left gets the placeholder.
			for (int i=0; i<this.mMask.Length; i++)
			{
				//directive or constant... just cat value
				if (this.mMask[i] > maskAnyChar)
				{
					v = v + this.mMask[i];
				}
				//valid mask, try parse
				else
				{
					bool valid = false;
					//try find char for directive mask
					while (p < s.Length)
					{
						char c = s[p++];
						valid = (c == this.placeholder || MatchesMaskChar(c, this.mMask[i]));
						if (valid)
						{
							//loading directives
							switch (this.mDirectives[i])
							{
									//upper directive
								case '>' :
									c = char.ToUpper(c, CultureInfo.CurrentCulture);
									break;
									//lower directive
								case '<' :
									c = char.ToLower(c, CultureInfo.CurrentCulture);
									break;
							}
							//self char or directive modified char
							v = v + c;
							break;
						}
					}
					//place holder for not valid maks and chars used
					if (!valid)
					{
						v = v + this.placeholder;
					}
				}
			}
			return v;
		}

		internal bool IsUpdating()
		{
			return this.textChanging;
		}

		/// <summary>
		/// Gets the contents of the control without the literal characters of the mask. 
		/// </summary>
		internal string GetRawText()
		{
			string sb = string.Empty;

			if (this.mMask == null || this.mMask.Length==0) 
			{
				return this.target.Text;
			}

			string s = this.target.Text;
			int p = this.CaretPosition;
			// d is how many characters the text is short of the mask; characters at or after the
			// caret are compared with the mask shifted by d, since an insert or delete there moved
			// them.
			int d = this.mMask.Length - s.Length;

			for (int i = 0; i < s.Length; i++) 
			{
				int t = i;
				if (i >= p) 
				{
					t = i + d;
				}
				// A character is kept as raw input unless it sits on a literal it matches;
				// placeholders are kept so FormatText can realign them.
				if (t < 0 || t >= this.mMask.Length || this.mMask[t] < directiveUpper || !MatchesMaskChar(s[i], this.mMask[t])) 
				{
					sb = sb + s[i];
				}
			}
			return sb;
		}

		/// <summary>
		/// Gets a string with the literal characters shown in their correct positions, replacing mask placeholders with spaces,
		/// or null if the text doesn't fit the mask.
		/// </summary>
		internal string GetUnmaskedText()
		{
			string s = this.target.Text;
			string dest = string.Empty;

			if (this.mMask == null || this.mMask.Length == 0) 
			{
				return s;
			}

			int p = 0;				
			for (int i = 0; i < this.mMask.Length; i++) 
			{
				char m = this.mMask[i];

				if (p >= s.Length) 
				{
					// Text shorter than the mask does not fit.
					return null;
				}
				char c = s[p];
				// A placeholder is only allowed in optional slots and becomes a space; in required
				// slots it rejects the whole text.
				if (c == this.PlaceHolder) 
				{
					switch (m) 
					{
						case maskDigitOrSpace:
						case maskSignedDigitOrSpace:
						case maskLetterOrSpace:
						case maskLetterOrDigitOrSpace:
						case maskAnyChar:
							dest = dest + ' ';
							break;
						default:
							return null;
					}
					p++;
				} 
				else if (!MatchesMaskChar(c, m))
				{
					return null;
				}
				else 
				{
					dest = dest + c;
					p++;
				}
			}
			// Leftover text beyond the mask also means no fit.
			if (p != s.Length) 
			{
				return null;
			}
			return dest;
		}

		/// <summary>
		/// Returns true if the masked character class represented by testChar matches testClass. 
		/// </summary>
		/// <param name="i_testChar">Character to be tested.</param>
		/// <param name="i_maskClass">Mask character.</param>
		/// <returns></returns>
		internal static bool MatchesMaskChar(char i_testChar, char i_maskClass) 
		{
			switch (i_maskClass) 
			{
				case maskDigit:
					return char.IsDigit(i_testChar);
				case maskDigitOrSpace:
					return char.IsDigit(i_testChar) || i_testChar == ' ';
				case maskSignedDigitOrSpace:
					return char.IsDigit(i_testChar) || i_testChar == ' ' || 
						i_testChar == '+' || i_testChar == '-';
				case maskLetter:
					return char.IsLetter(i_testChar);
				case maskLetterOrSpace:
					return char.IsLetter(i_testChar) || i_testChar == ' ';
				case maskLetterOrDigit:
					return char.IsLetterOrDigit(i_testChar);
				case maskLetterOrDigitOrSpace:
					return char.IsLetterOrDigit(i_testChar) || i_testChar == ' ';
				case maskAnyChar:
					return true;
				default:
					return (i_testChar == i_maskClass);
			}
		}

		/// <summary>
		/// Filters valid user input and rejects invalid input.
		/// </summary>
		/// <param name="e"></param>
		internal bool ProcessKeyPress(KeyPressEventArgs e) 
		{
			if (this.mMask == null || this.mMask.Length==0) 
			{
				return true;
			}

			if (this.target is TextBox)
			{
				((TextBox)target).MaxLength = 0;
			}
			if (this.target is ComboBox) 
			{
				((ComboBox)target).MaxLength = 0;
			}				

			// Backspace is remembered so the caret is not pushed forward past literals in
			// ProcessTextChanged.
			this.mustDelete = (e.KeyChar == '\x0008');

			//Accept control characters as is.
			if (Char.IsControl(e.KeyChar)) 
			{
				return true;
			}
			int pos = this.CaretPosition;
			//Don't allow input prior to the first valid mask character...
			if (pos < this.firstMaskPosition) 
			{
				int h;
				this.CaretPosition = h = this.firstMaskPosition;
				pos = h;
			}
			//Reject invalid input...
			if (pos > -1 && pos < this.mMask.Length && 
				!MatchesMaskChar(e.KeyChar, this.mMask[pos])) 
			{
				e.Handled = true;
			}
			//Don't allow input after the last valid mask character...
			if (pos == this.mMask.Length) 
			{
				e.Handled = true;
			}
			return !e.Handled;
		}

		/// <summary>
		/// Updates the value of the Text property after the value of the textbox has changed.
		/// </summary>
		/// <param name="e"></param>
		internal bool ProcessTextChanged(EventArgs e) 
		{
			if (this.textChanging)//disable reentrance
			{
				return false;
			}
			if (this.mMask == null || this.mMask.Length == 0) 
			{
				return true;
			}

			//allow pasting over several fields...
			bool lengthChanged = this.target.Text.Length > this.mMask.Length + 1;

			string s = this.FormatText();
			if (s == this.target.Text)//nothing changed, return
			{
				return false;
			}

			int p = this.CaretPosition;

			// Assigning Text raises TextChanged again; the flag makes that nested call return at
			// once.
			this.textChanging = true;

			//assign new text ( 'cause constraint applyed )
			this.target.Text = s;

			if (p > -1 && !lengthChanged)
			{
				if (p == 0) //first position
				{
					this.mustDelete = false; //asume area is clear
				}
				// Moves the caret past literals after typing; it never goes beyond the last mask
				// index.
				while (p < this.mMask.Length - 1 && (this.mMask[p] >= directiveUpper && !this.mustDelete)) 
				{
					p++;
				}
				if (p < this.firstMaskPosition) 
				{
					p = this.firstMaskPosition;
				}
				this.SelectRange(p, 0);
			}
			if (lengthChanged) 
			{
				this.mustDelete = false;
				p = this.firstMaskPosition;
				while (p < this.target.Text.Length) 
				{
					if (this.target.Text[p] == this.placeholder) 
					{
						break;
					}
					p++;
				}
				this.SelectRange(p, 0);
			}
			if (this.target is TextBox)
			{
				((TextBox)this.target).ScrollToCaret();
			}
			this.textChanging = false;
			return true;
		}

		#region Selection support methods

		/// <summary>
		/// Gets or sets a value indicating the current selection start position
		/// </summary>
		internal int CaretPosition
		{
			get
			{
				if (this.target is TextBox)
				{
					return ((TextBox)target).SelectionStart;
				}
				if (this.target is ComboBox)
				{
					return ((ComboBox)target).SelectionStart;
				}
				return -1;
			}
			set
			{
				if (this.target is TextBox)
				{
					((TextBox)target).SelectionStart = value;
				}
				if (this.target is ComboBox)
				{
					((ComboBox)target).SelectionStart = value;
				}
			}
		}

		/// <summary>
		/// Select text in managed control
		/// </summary>
		/// <param name="start"></param>
		/// <param name="length"></param>
		internal void SelectRange(int start, int length)
		{
			if (this.target is TextBox)
			{
				((TextBox)target).Select(start, length);
			}
			else if (this.target is ComboBox)
			{
				((ComboBox)target).Select(start, length);
			}
			else
			{
				// Only TextBox and ComboBox targets are handled.
				throw new Exception("Unknown editor type, cannot select.");
			}
		}

		#endregion
	}
}
