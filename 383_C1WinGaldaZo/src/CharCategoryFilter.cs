using System;
using System.Linq;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
	internal class CharCategoryFilter
	{
		private readonly C1TextBox _owner;
		private bool _ctrlAltPressed;

		public CharCategoryFilter(C1TextBox owner)
		{
			_owner = owner;
		}

		internal void OnKeyDown(KeyEventArgs e)
		{
			// Ctrl or Alt combinations pass unfiltered until the next key up.
			_ctrlAltPressed = e.Control || e.Alt;
		}

		internal void OnKeyUp(KeyEventArgs e)
		{
			_ctrlAltPressed = false;
		}

		internal void OnKeyPress(KeyPressEventArgs e)
		{
			// CharCategory.None turns filtering off.
			if (_owner.CharCategory == CharCategory.None || _ctrlAltPressed)
			{
				return;
			}

			char ch = e.KeyChar;

			//don't filter:
			//  - Space
			//  - Backspace
			//  - Enter
			if (ch == ' ' || ch == '\b' || ch == '\r')
			{
				return;
			}

			this.OnFilterChar(e);
		}

		/// <summary>
		/// The char is converted first, then checked against four gates (width, case,
		/// letter/number/symbol, kana), all of which must pass. A gate whose flags are all unset
		/// lets every char through.
		/// </summary>
		internal void OnFilterChar(KeyPressEventArgs e)
		{
			var cc = _owner.CharCategory;
			var ch = e.KeyChar;
			//change char if need
			if (cc.HasFlag(CharCategory.AutoConvert))
			{
				if (CharHelper.IsAlphabet(ch))
				{
					//if contain UpperCase but not LowerCase and char is not upperCase
					if (cc.HasFlag(CharCategory.UpperCase) &&
						!cc.HasFlag(CharCategory.LowerCase))
					{
						if (!CharHelper.IsUpper(ch))
						{
							ch = Char.ToUpper(ch);
						}
					}

					//if contain LowerCase but not UpperCase and char is not lowerCase
					if (cc.HasFlag(CharCategory.LowerCase) &&
						!cc.HasFlag(CharCategory.UpperCase))
					{
						if (!CharHelper.IsLower(ch))
						{
							ch = Char.ToLower(ch);
						}
					}
				}

				//if contains hiragana but not katakana and char is not hiragana
				if (cc.HasFlag(CharCategory.Hiragana) &&
					!cc.HasFlag(CharCategory.Katakana))
				{
					if (!CharHelper.IsHiragana(ch))
					{
						// Widen the char before converting it to hiragana, so ToHiragana always
						// gets a full-width char.
						if (!CharHelper.IsFullWidth(ch))
						{
							ch = CharHelper.ToFullWidth(ch);
						}
						ch = CharHelper.ToHiragana(ch);
					}
				}
				else if (cc.HasFlag(CharCategory.Katakana) &&
						 !cc.HasFlag(CharCategory.Hiragana))
				{
					if (!CharHelper.IsKatakana(ch))
					{
						ch = CharHelper.ToKatakana(ch);
					}
				}

				//if contains BigKana and char is not bigKana
				if (cc.HasFlag(CharCategory.BigKana))
				{
					if (!CharHelper.IsUpperKana(ch))
					{
						ch = CharHelper.ToUpperKana(ch);
					}
				}

				//if contains SingleByte but not DoubleByte and char is FullWidth
				if (cc.HasFlag(CharCategory.SingleByte) &&
					!cc.HasFlag(CharCategory.DoubleByte))
				{
					if (CharHelper.IsFullWidth(ch))
					{
						ch = CharHelper.ToHalfWidth(ch);
					}
				}
				else if (cc.HasFlag(CharCategory.DoubleByte) &&
					   !cc.HasFlag(CharCategory.SingleByte))
				{
					if (!CharHelper.IsFullWidth(ch))
					{
						ch = CharHelper.ToFullWidth(ch);
					}
				}
			}

			bool single = true;
			bool number = true;
			bool up = true;
			bool kana = true;

			//if contains SingleByte or DoubleByte and char width does not match
			if (cc.HasFlag(CharCategory.SingleByte) || cc.HasFlag(CharCategory.DoubleByte))
			{
				single = false;

				if (cc.HasFlag(CharCategory.SingleByte) &&
					!CharHelper.IsFullWidth(ch))
				{
					single = true;
				}
				if (cc.HasFlag(CharCategory.DoubleByte) &&
					CharHelper.IsFullWidth(ch))
				{
					single = true;
				}
			}

			//if contains Alphabet and cannot Alphabet
			if (CharHelper.IsAlphabet(ch))
			{
				if (cc.HasFlag(CharCategory.UpperCase) ||
				cc.HasFlag(CharCategory.LowerCase))
				{
					up = false;

					if (cc.HasFlag(CharCategory.UpperCase) &&
						CharHelper.IsUpper(ch))
					{
						up = true;
					}
					if (cc.HasFlag(CharCategory.LowerCase) &&
						CharHelper.IsLower(ch))
					{
						up = true;
					}
				}
			}

			//if contains Letter, Number or Symbol and char matches none of them
			if (cc.HasFlag(CharCategory.Letter) ||
				cc.HasFlag(CharCategory.Number) ||
				cc.HasFlag(CharCategory.Symbol))
			{
				number = false;

				if (cc.HasFlag(CharCategory.Letter) &&
					CharHelper.IsAlphabet(ch))
				{
					number = true;
				}
				if (cc.HasFlag(CharCategory.Number) &&
					CharHelper.IsDigit(ch))
				{
					number = true;
				}
				if (cc.HasFlag(CharCategory.Symbol) &&
					CharHelper.IsSymbol(ch))
				{
					number = true;
				}
			}

			//if contains (Hiragana and Katakana)
			if (cc.HasFlag(CharCategory.Katakana) ||
				cc.HasFlag(CharCategory.Hiragana))
			{
				kana = false;
				if (cc.HasFlag(CharCategory.Katakana) &&
					CharHelper.IsKatakana(ch))
				{
					kana = true;
				}
				if (cc.HasFlag(CharCategory.Hiragana) &&
					CharHelper.IsHiragana(ch))
				{
					kana = true;
				}
			}

			//if contains BigKana and char is not bigKana
			if (kana && cc.HasFlag(CharCategory.BigKana))
			{

				if (!CharHelper.IsBigKana(ch))
				{
					kana = false;
				}
			}

			//if char can pass
			if (single & number & up & kana)
			{
				// Write back the converted char so the text box inserts it instead of the typed
				// one.
				e.KeyChar = ch;
			}
			else
			{
				// Handled drops the char.
				e.Handled = true;
			}
		}

		/// <summary>
		/// Filter the text.
		/// </summary>
		/// <param name="text">The text to be filtered.</param>
		/// <returns>The filtered text.</returns>
		internal string FilterText(string text)
		{
			if (text == null)
				throw new ArgumentNullException();

			// The buffer is sized for the worst case of every char kept; an empty input gives an
			// empty string.
			char[] arrChars = new char[text.Length];
			int length = 0;
			foreach (char c in text)
			{
				KeyPressEventArgs e = new KeyPressEventArgs(c);
				this.OnFilterChar(e);
				// A char is kept only when the filter leaves Handled false.
				if (!e.Handled)
				{
					arrChars[length++] = e.KeyChar;
				}
			}

			return new string(arrChars.Take(length).ToArray());
		}
	}
}
