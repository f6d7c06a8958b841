using System;
using System.Windows.Forms;
using System.Globalization;

namespace C1.Util.BaseControls
{
	/// <summary>
	/// Turns a mask string into an internal form where each input slot is a control character from
	/// 1 to 8 and literals are kept as they are; it filters key presses and reformats text.
	/// </summary>
	internal class InputMask
	{
		// This is the list of specialCharacters
		private const string	m_SpecialChars = "09#L?Aa&";
		private const char		SC_DGT		= (char)(1 + 0);
		private const char		SC_DGTSPC	= (char)(1 + 1);
		private const char		SC_DGTSPCSGN = (char)(1 + 2);
		private const char		SC_LTR		= (char)(1 + 3);
		private const char		SC_LTRSPC	= (char)(1 + 4);
		private const char		SC_LTRDGT	= (char)(1 + 5);
		private const char		SC_LTRDGTSPC = (char)(1 + 6);
		private const char		SC_ANY		= (char)(1 + 7);
		/// <summary>
		/// Codes from 9 up are above SC_ANY, so ApplyMask and GetContent treat them as literals.
		/// </summary>
		private const char		SC_CHARDEC	= (char)9;
		private const char		SC_CHARTHOU	= (char)10;
		private const char		SC_CHARTM	= (char)11;
		private const char		SC_CHARDT	= (char)12;
		private const char		SC_LAST		= (char)13;
		protected string		m_MaskString;
		protected string		m_Mask;
		protected char			m_Case = '\0';
		protected char			m_Space = '_';
		protected int			m_First = -1;
		protected bool			m_BackSpace = false;
		protected bool			m_Updating = false;
		protected Control		m_Ctl = null;

		internal InputMask(Control ctl)
		{
			m_Ctl				= ctl;
		}

		/// <summary>
		/// Sets/gets the placeholder character for missing characters that
		/// are not optional.  This is not the 'TimeSeparator' or 'DateSeparator'
		/// <see cref="DateTimeFormatInfo"/> which can be the same for some cultures.
		/// The same goes for the 'CurrencyDecimalSeparator' and 'CurrencyGroupSeparator'
		/// <see cref="CultureInfo"/>.
		/// </summary>
		public char PlaceHolder
		{
			get { return m_Space; }
			set 
			{ 
				// Control characters are refused because the internal mask uses them as slot
				// codes.
				if(value < ' ')
					throw new ArgumentOutOfRangeException("PlaceHolder must be a printable character.");
				m_Space = value;
			}
		}

		/// <summary>
		/// Sets/gets the input mask.
		/// </summary>
		public string Mask
		{
			get { return m_MaskString; }
			set 
			{ 
				m_MaskString = value;
				// Each new mask starts from a clean state, so a case rule or first slot from an
				// old mask is never kept.
				m_First = -1;
				m_Case = '\0';
				m_Mask = null;

				// A null or empty mask leaves m_Mask null, and every handler then lets input
				// through unchanged.
				if(m_MaskString == null || m_MaskString.Length == 0)
					return;

				// convert the mask string into a proper mask
                NumberFormatInfo nfi = NumberFormatInfo.CurrentInfo;
                DateTimeFormatInfo dtfi = DateTimeFormatInfo.CurrentInfo;

				m_Mask = "";
				for(int i=0; i<m_MaskString.Length; i++)
				{
					char c = m_MaskString[i];
					
					// 'C' is treated the same as '&'.
					if( c == 'C' )
						c = '&';

					int idx = m_SpecialChars.IndexOf(c);
					if(idx > -1)
					{
						if(m_First < 0)
							m_First = m_Mask.Length;
						// Input slots are stored as index plus one, so '0' becomes 1 and '&'
						// becomes 8, matching the SC_ constants.
						m_Mask += (char)(idx + 1);
						continue;
					}
					
					switch(c)
					{
					case '>':
						// Case markers add no position; the last one in the mask applies to the
						// whole text.
						m_Case = c;
						break;

					case '<':
						m_Case = c;
						break;

					case '.':
						// Separators are expanded from the current culture and may take more than
						// one character, for example "." might become ",".
						m_Mask += nfi.CurrencyDecimalSeparator;
						break;

					case ',':
						m_Mask += nfi.CurrencyGroupSeparator;
						break;

					case ':':
						m_Mask += dtfi.TimeSeparator;
						break;

					case '/':
						m_Mask += dtfi.DateSeparator;
						break;

					case '\\':
						// A trailing backslash has nothing after it, so it is kept as a literal
						// backslash.
						if(i<m_MaskString.Length-1)
							i++;
						m_Mask += m_MaskString[i];
						break;

					case '-':
					case ';':
					case '=':
					default:
						m_Mask += c;
						break;
					}
				}
			}
		}

		/// <summary>
		/// Gets the first valid position for input.
		/// </summary>
		public int FirstPosition
		{
			get { return m_First < 0 ? 0 : m_First; }
		}

		/// <summary>
		/// Applies the mask.
		/// </summary>
		internal string ApplyMask()
		{
			string	txtMask = "";
			int		txtPos = 0;
			string	txtAll = GetContent();

			// Each slot takes the next input character that fits, and unfit characters are
			// dropped. For example, with mask "00-00" and content "1a234", the result is "12-34".
			for(int i=0; i<m_Mask.Length; i++)
			{
				if(m_Mask[i] <= SC_ANY)
				{
					bool matched = false;
					while(txtPos < txtAll.Length)
					{
						char c = txtAll[txtPos++];
						// A placeholder already in the text always counts as a match, so empty
						// slots stay in place.
						matched = (c == m_Space || CharMatch(c, m_Mask[i]));
						if(matched)
						{
							if(m_Case == '>')
								c = char.ToUpper(c, System.Globalization.CultureInfo.InvariantCulture);
							if(m_Case == '<')
								c = char.ToLower(c, System.Globalization.CultureInfo.InvariantCulture);
							txtMask += c;
							break;
						}
					}
					if(!matched)
						txtMask += m_Space;
				}
				else
				{
					txtMask += m_Mask[i];
				}
			}

			return txtMask;
		}

		/// <summary>
		/// Gets the non literal part of the Text
		/// </summary>
		/// <returns>A string of the text</returns>
		internal string GetContent()
		{
			string		strRetVal = "";

			if(m_Mask == null || m_Mask.Length == 0)
				return strRetVal;

			string		strText = m_Ctl.Text;
			// So where do we start
			int			iSelStart = SelectionStart;
			// After an insert or delete, the text length differs from the mask length; characters
			// past the caret are shifted by this offset so they line up with the mask again.
			int			iOffset = m_Mask.Length - strText.Length;

			//Loop on current text
			for (int i = 0; i< strText.Length; i++)
			{
				int iIdx = i;
				// If we are past the selection start adjust the mask indicies
				if(i >= iSelStart) 
					iIdx += iOffset;

				// An index outside the mask is taken as user input, not skipped.
				if(iIdx >= 0 && iIdx < m_Mask.Length && m_Mask[iIdx] > SC_ANY)
				{
					// Just skip it
					continue;
				}
				// We are a user character so add it/
				strRetVal += strText[i];
			}
			return strRetVal;
		}

		/// <summary>
		/// Whether c matches the mask for this position.	
		/// </summary>
		/// <param name="c">Character to check</param>
		/// <param name="mask"></param>
		/// <returns></returns>
		internal static bool CharMatch(char c, char mask)
		{
			switch(mask)
			{
			case SC_DGT:
				return char.IsDigit(c);
				
			case SC_DGTSPC:
				return char.IsDigit(c) || c == ' ';

			case SC_DGTSPCSGN:
				return char.IsDigit(c) || c=='+' || c=='-';

			case SC_LTR:
				return char.IsLetter(c);

			case SC_LTRSPC:
				return char.IsLetter(c) || c == ' ';

			case SC_LTRDGT:
				return char.IsLetterOrDigit(c);

			case SC_LTRDGTSPC:
				return char.IsLetterOrDigit(c) || c==' ';

			case SC_ANY:
				return true;

			default:
				return c == mask;
			}
		}

		/// <summary>
		/// Internal handling for OnKeyPress, returns whether to
		/// call the base class version.
		/// </summary>
		/// <param name="e">KeyPressEventArgs</param>
		/// <returns></returns>
		internal bool OnKeyPress(KeyPressEventArgs e)
		{
			if(m_Mask == null || m_Mask.Length == 0)
				return true;

			// Remembered so OnTextChanged does not jump the caret forward over literals while
			// deleting.
			m_BackSpace = (e.KeyChar == (char)Keys.Back);
			
			if(m_BackSpace)
				return true;

			int			idx = SelectionStart;

			// Typing before the first slot moves the caret to that slot. When the mask has no
			// slots, m_First is -1, so this never fires.
			if(idx < m_First) 
				idx = SelectionStart = m_First;

			// Past the end of the mask, any character is allowed; ApplyMask trims it later.
			bool		mismatch = idx > -1 && idx < m_Mask.Length && !CharMatch(e.KeyChar, m_Mask[idx]);

			if(mismatch)
				e.Handled = true;

			return !e.Handled;
		}

		/// <summary>
		/// Internal handling for OnTextChanged, returns whether to
		/// call the base class version.
		/// </summary>
		/// <param name="e">EventArgs</param>
		/// <returns></returns>
		internal bool OnTextChanged(EventArgs e)
		{
			// Our own change to Text comes back in here and must not be processed again.
			if(m_Updating)
				return false;

			if(m_Mask == null || m_Mask.Length == 0)
				return true;

			string		text = ApplyMask();

			if(text == m_Ctl.Text)
				return true;

			m_Updating = true;
			
			int		idx = SelectionStart;

			m_Ctl.Text = text;

			if(idx > -1)
			{
				if(idx == 0)
					m_BackSpace = false;
				// After typing, the caret moves past literal characters to the next slot, and it
				// stops at the last mask position.
				for(; idx < (m_Mask.Length-1) && (m_Mask[idx] >= SC_CHARDEC && !m_BackSpace); idx++)
					;
				if(idx < m_First)
					idx = m_First;

				Select(idx, 0);
			}

			m_Updating = false;
			return true;
		}

		internal int SelectionStart
		{
			get
			{
				// Returns -1 for controls other than TextBox or ComboBox, which callers treat as
				// having no caret.
				if(m_Ctl is TextBox)
					return ((TextBox)m_Ctl).SelectionStart;
				else if (m_Ctl is ComboBox)
					return ((ComboBox)m_Ctl).SelectionStart;
				else 
					return -1;
			}
			set
			{
				if(m_Ctl is TextBox)
					((TextBox)m_Ctl).SelectionStart = value;
				if(m_Ctl is ComboBox)
					((ComboBox)m_Ctl).SelectionStart = value;
			}
		}

		internal void Select(int start, int length)
		{
			if(m_Ctl is TextBox)
				((TextBox)m_Ctl).Select(start, length);
			else if (m_Ctl is ComboBox)
				((ComboBox)m_Ctl).Select(start, length);
			else 
				throw new Exception("Shouldn't happen!");
		}
	}
}
