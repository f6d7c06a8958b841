/*
 * Attaches spell checking to an existing TextBox or RichTextBox found from a window handle, by
 * hooking its key and mouse events. On Space or Enter the text goes to HandleKey: for a TextBox
 * through a hidden RichTextBox copy built on key-down, and for a RichTextBox directly on key-up. A
 * right-click on a word the checker rejects stores that word and its range, then shows a menu of
 * suggestions, Ignore All, AutoCorrect and the spelling dialog; the menu handlers act on the
 * stored range. In invert-underline mode a Backspace is sent and the key is re-sent, and
 * _isFiredByCode makes the handlers skip the re-sent key once.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using C1.Util;
using System.Drawing;
using C1.Util.Localization;
using Microsoft.Win32;


namespace C1.Win.LandeRo
{
	/// <summary>
	/// Summary description for WatchWindow.
	/// </summary>
	internal partial class WatchWindow
	{
		[DllImport("kernel32.dll")]
		private static extern int Beep(int freq, int duration);

		/// <summary>
		/// The spell checker; this class reads and writes several of its fields directly.
		/// </summary>
		LandeRo _spellCtrl;

		/// <summary>
		/// When this is IntPtr.Zero, OnTextKeyDown skips its Space path.
		/// </summary>
		internal IntPtr _handle;
		TextBox _textBoxCtrl;
		RichTextBox _richTextBoxCtrl;
		/// <summary>
		/// A hidden copy of the TextBox, rebuilt on each Space key-down. It stays null until then,
		/// and SetCaretPosition measures with it when no RichTextBox is watched.
		/// </summary>
		RichTextBox _underRichTextBox;

		Point _startPos;
		Point _endPos;
		
		/// <summary>
		/// Added to Y in CalStartEndPos and used as the closeness threshold in OnTextKeyDown.
		/// </summary>
		int _rowHeight;
		string _lastWord;
		/// <summary>
		/// Set after keys are synthesized with SendKeys; the next Space/Enter handled clears it and
		/// returns without checking.
		/// </summary>
		bool _isFiredByCode;
		Rectangle _curRec;
		/// <summary>
		/// False when the handle is not a TextBox or RichTextBox, or when dictionary loading fails;
		/// the Space/Enter paths of the key handlers return early then.
		/// </summary>
		bool _isInitiated;

		/// <summary>
		/// The range of the right-clicked word that ReplaceWord overwrites.
		/// </summary>
		int _startIndex;
		int _selLen;

		string _checkedWord;

		public WatchWindow(LandeRo ctl, IntPtr hWnd)
		{
			_spellCtrl = ctl;
			_handle = hWnd;
			Initialize();
		}

		private void Initialize()
		{
			_textBoxCtrl = null;
			_richTextBoxCtrl = null;
			_underRichTextBox = null;

			_isFiredByCode = false;
			_isInitiated = true;

			// FromChildHandle also finds the control that owns a child handle. Any control that is
			// neither text box type stops setup with no events hooked.
			Control curCtrl = System.Windows.Forms.Control.FromChildHandle(_handle);

			if(curCtrl is TextBox)
				_textBoxCtrl = (TextBox)curCtrl;
			else if(curCtrl is RichTextBox)
				_richTextBoxCtrl = (RichTextBox)curCtrl;

			else
			{
				_isInitiated = false;
				return;
			}

			if(_textBoxCtrl != null)
			{
				_textBoxCtrl.KeyUp += new KeyEventHandler(OnTextKeyUp);
				_textBoxCtrl.KeyDown += new KeyEventHandler(OnTextKeyDown);
				_textBoxCtrl.MouseDown += new MouseEventHandler(OnMouseDown);
			}
			if(_richTextBoxCtrl != null)
			{
				_richTextBoxCtrl.KeyUp += new KeyEventHandler(OnTextKeyUp);
				_richTextBoxCtrl.KeyDown += new KeyEventHandler(OnTextKeyDown);
				_richTextBoxCtrl.MouseDown += new MouseEventHandler(OnMouseDown);
			}
			// Events are already hooked at this point, so they stay attached even when dictionary
			// loading fails.
			bool success = _spellCtrl.InitDictFiles();
			if(!success)
			{
				_isInitiated = false;
				return;
			}

			_isInitiated = true;
		}

		/// <summary>
		/// Stores the screen position of the character just after the current selection end in the
		/// checker's caret fields, or (0, 0) when there is no rich text box to measure with. For a
		/// TextBox, the hidden copy has the same size and font, so its client point is converted to
		/// screen through the real TextBox.
		/// </summary>
		private void SetCaretPosition()
		{
			if(_richTextBoxCtrl == null && _underRichTextBox == null)
			{
				_spellCtrl.m_caretPosX = 0;
				_spellCtrl.m_caretPosY = 0;
				return;
			}

			// Example: SelStart 4 with SelLength 3 measures at index 7; a negative sum is clamped
			// to 0.
			int startPos = (int)(_spellCtrl.SelStart + _spellCtrl.SelLength);

			if(startPos < 0)
				startPos = 0;

			Point curPos;

			if(_richTextBoxCtrl == null)
			{
				curPos = _underRichTextBox.GetPositionFromCharIndex(startPos);
				curPos = _textBoxCtrl.PointToScreen(curPos);
			}
			else
			{
				curPos = _richTextBoxCtrl.GetPositionFromCharIndex(startPos);
				curPos = _richTextBoxCtrl.PointToScreen(curPos);
			}

			_spellCtrl.m_caretPosX = curPos.X;
			_spellCtrl.m_caretPosY = curPos.Y;
		}

		/// <summary>
		/// Space/Enter is handled here only for a plain TextBox, because a RichTextBox returns
		/// early and is handled on key-up. Other keys repaint the TextBox when the character before
		/// the caret lies near its bottom edge.
		/// </summary>
		private void OnTextKeyDown(object sender, KeyEventArgs e)
		{
			if(e.KeyData == Keys.Space || e.KeyData == Keys.Enter)
			{ 
				if(!_isInitiated || _richTextBoxCtrl != null || _handle == IntPtr.Zero)
					return;

				if(e.KeyData == Keys.Space || e.KeyData == Keys.Enter)
				{
					if(_isFiredByCode)
					{
						_isFiredByCode = false;
						return;
					}
				}

				// Enter only repaints the TextBox and runs no check.
				if(e.KeyData == Keys.Enter)
				{
					_textBoxCtrl.Invalidate();
					return;
				}
				
				// The copy takes the TextBox's bounds, font and text so character positions match
				// its layout. It is never added to a parent, so it is not shown.
				_underRichTextBox = null;
				_underRichTextBox = new RichTextBox();
				_underRichTextBox.Left = _textBoxCtrl.Left;
				_underRichTextBox.Top = _textBoxCtrl.Top;
				_underRichTextBox.Width = _textBoxCtrl.Width;
				_underRichTextBox.Height = _textBoxCtrl.Height;
				_underRichTextBox.Font = _textBoxCtrl.Font;
				_underRichTextBox.Visible = false;

				_underRichTextBox.Text = _textBoxCtrl.Text;
				HandleKey(_underRichTextBox, false);
				

				// Only for a single-line TextBox in invert mode: SendWait waits for the Backspace
				// to be processed, while Send posts the re-sent key. The flag is set before that
				// key arrives, so its KeyDown is skipped.
				if(!_textBoxCtrl.Multiline && _spellCtrl.UnderlineStyle == UnderlineStyleEnum.ULInvert)
				{
					System.Windows.Forms.SendKeys.SendWait("{BACKSPACE}");
					if(e.KeyData == Keys.Space)
						System.Windows.Forms.SendKeys.Send(" ");
					else
						System.Windows.Forms.SendKeys.Send("{ENTER}");
					_isFiredByCode = true;
				}

			}
			else
			{
				if(_textBoxCtrl == null || _richTextBoxCtrl != null)
					return;
				int curHeight = _textBoxCtrl.Height;
				int startPos = _textBoxCtrl.SelectionStart;
				// Measures the character before the caret; at caret 0 this asks for index -1.
				startPos--;
				IntPtr xyPos = Win32.SendMessage(_textBoxCtrl.Handle, Win32.EM_POSFROMCHAR,
				                                (IntPtr)startPos, (IntPtr)0);
				Point p = Win32.PointFromIntPtr(xyPos);
				// Example: Height 100 and _rowHeight 15 give a threshold of 35, so a Y of 70
				// (distance 30) triggers a repaint.
				if(Math.Abs(p.Y - curHeight) <  2 * _rowHeight + 5)
					_textBoxCtrl.Invalidate();

			}

		}

		/// <summary>
		/// Appends c to the checker's separator array unless it is already there. It copies into a
		/// new array one element longer, so ['.', ','] plus ';' becomes three elements and the
		/// field points to the new array.
		/// </summary>
		private void AddToCharArr(char c)
		{
			int curIndex;

			if(util.HasCharInCharArr(_spellCtrl.m_separateArr, c, out curIndex))
				return;

			char[] curArr = (char[])_spellCtrl.m_separateArr.Clone();
			_spellCtrl.m_separateArr = new char[(curArr.Length + 1)];

			for(int i = 0; i < curArr.Length; i++)
				_spellCtrl.m_separateArr[i] = curArr[i];

			_spellCtrl.m_separateArr[curArr.Length] = c;
		}

		/// <summary>
		/// Computes pixel points below the first and last characters of a range, moved down by
		/// _rowHeight. X is nudged by a quarter of the font height, at least 1: with font height 16
		/// the offset is 4, so a start X of 10 becomes 13. endIndex must be less than Text.Length,
		/// or the indexer throws.
		/// </summary>
		private void CalStartEndPos(int startIndex, int endIndex, RichTextBox richBox)
		{
			_startPos = richBox.GetPositionFromCharIndex(startIndex);
			int fontHeight = richBox.Font.Height;
			int offset = fontHeight / 4;
			offset = offset > 1 ? offset : 1;

			if(_startPos.X > 1)
			    _startPos.X = _startPos.X + offset - 1;
			else
				_startPos.X = _startPos.X + 1;

			_endPos = richBox.GetPositionFromCharIndex(endIndex);
			// Narrow glyphs get offset - 1 instead of offset + 1, which brings the end point in by
			// two pixels.
			if(IsSkinningChar(richBox.Text[endIndex]))
				_endPos.X = _endPos.X + offset - 1;
			else  // the char is not skinning char, add offset + 1
				_endPos.X = _endPos.X + offset + 1;

			_startPos.Y = _startPos.Y + _rowHeight;
			_endPos.Y = _endPos.Y + _rowHeight;
		}

		/// <summary>
		/// Acts only on a right click, and only while the checker's context-menu flag is true.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if(e.Button != MouseButtons.Right)
				return;

			if(_spellCtrl.m_showContactMenu == false)
				return;

			Point mousePos = new Point(e.X, e.Y);
			int selStart = 0;
			string curText = string.Empty;
			if(_textBoxCtrl != null)
			{
				if(!_textBoxCtrl.Multiline)
				{
					IntPtr xyPos = Win32.IntPtrFromPoint(mousePos);
					IntPtr selPos = Win32.SendMessage(_textBoxCtrl.Handle, Win32.EM_CHARFROMPOS,
					                                  IntPtr.Zero, xyPos);
					selStart = (int)selPos;
					selStart--;
				}
				else
				{
				    IntPtr xyPos = Win32.IntPtrFromPoint(mousePos);
				    IntPtr selPos = Win32.SendMessage(_textBoxCtrl.Handle, Win32.EM_CHARFROMPOS, 
					                                 IntPtr.Zero, xyPos);
					Point curPos = Win32.PointFromIntPtr(selPos);
					selStart = curPos.X;
					selStart--;
				}
				curText = _textBoxCtrl.Text;
			}
			else if(_richTextBoxCtrl != null)
			{
				// The RichTextBox index is used as it is, without the step back applied to
				// TextBox.
				selStart = _richTextBoxCtrl.GetCharIndexFromPosition(mousePos);
				curText = _richTextBoxCtrl.Text;
			}

			if(curText.Length == 0)
				return;
	
			int wordStart, wordLen;
			string curWord = util.GetWordFromString(curText, selStart, out wordStart, out wordLen);

			if(curWord.Length == 0)
				return;

			// A true result means the checker accepts the word, so no menu is shown.
			bool isIgnored = _spellCtrl.CheckString(curWord);

			if(isIgnored)
				return;
			
			_checkedWord = curWord;

			SetContextMenu(mousePos, wordStart, wordLen);
		}

		/// <summary>
		/// Stores the word range for the menu handlers and shows at most m_maxMenuSuggests
		/// suggestions. For example, 8 suggestions with a cap of 5 give 5 top-level items plus the
		/// same 5 under AutoCorrect. With none, a disabled placeholder appears, and a "-" caption
		/// creates a separator.
		/// </summary>
		private void SetContextMenu(Point pt, int startPos, int len)
		{
			_startIndex = startPos;
			_selLen = len;

			int sugSize = _spellCtrl.Suggestions.Count;
			if(sugSize > _spellCtrl.m_maxMenuSuggests)
				sugSize = _spellCtrl.m_maxMenuSuggests;

			ContextMenu mnu = new ContextMenu();

			int suggestIndex = 1;
			for(suggestIndex = 1; suggestIndex <= sugSize; suggestIndex++)
			{
				MenuItem item;
				item = new MenuItem(_spellCtrl.Suggestions[suggestIndex - 1]);
				item.Click +=new EventHandler(OnSelectMenuItemClick);

				mnu.MenuItems.Add(item);
			}

			if(sugSize == 0)
			{
				MenuItem item;
				item = new MenuItem(C1Localizer.GetString("No Spelling Suggestions"));
				item.Enabled = false;
				mnu.MenuItems.Add(item);
			}

			mnu.MenuItems.Add("-");
			
			MenuItem ignoreItem = new MenuItem(C1Localizer.GetString("&Ignore All"));
			ignoreItem.Click += new EventHandler(OnIgnoreAll);
			mnu.MenuItems.Add(ignoreItem);

			MenuItem autoCorrectItem = new MenuItem(C1Localizer.GetString("A&utoCorrect"));

			int i;
			for(i = 1; i <= sugSize; i++)
			{
				MenuItem item;
				item = new MenuItem(_spellCtrl.Suggestions[i - 1]);
				item.Click +=new EventHandler(OnAutoCorrectMenuItemClick);

				autoCorrectItem.MenuItems.Add(item);
			}

			mnu.MenuItems.Add(autoCorrectItem);

			mnu.MenuItems.Add("-");

			MenuItem contextMenuSpellingItem = new MenuItem(C1Localizer.GetString("&Spelling..."));
			contextMenuSpellingItem.Click += new EventHandler(OnSpellingClick);
			mnu.MenuItems.Add(contextMenuSpellingItem);


			if(_textBoxCtrl != null)
				mnu.Show(_textBoxCtrl, pt);
			else
				mnu.Show(_richTextBoxCtrl, pt);
	}

		private void OnSpellingClick(Object sender, EventArgs e)
		{
			// Hands the clicked word and its range to LandeRo so the dialog can start from that
			// word.
			_spellCtrl.m_isFromWatchWindow = true;
			_spellCtrl.m_watchStart = _startIndex;
			_spellCtrl.m_watchLength = _selLen;
			_spellCtrl.m_watchWord = _checkedWord;

			if(_textBoxCtrl != null)
				_spellCtrl.m_watchControl = _textBoxCtrl;
			else if(_richTextBoxCtrl != null)
				_spellCtrl.m_watchControl = _richTextBoxCtrl;

			// ShowDialog is modal, so the watch fields above must be set before it is called.
			SpellDlg dlg = new SpellDlg();
			dlg.SetSpellCtrl(_spellCtrl);
			dlg.ShowDialog();
		}

		private void OnIgnoreAll(Object sender, EventArgs e)
		{
			_spellCtrl.AddIgnoreAll(_checkedWord);
		}

		/// <summary>
		/// Unlike a plain suggestion click, this also records the pair with AddChangeAll before it
		/// replaces the word.
		/// </summary>
		private void OnAutoCorrectMenuItemClick(Object sender, EventArgs e)
		{
			MenuItem curItem = (MenuItem)sender;
			_spellCtrl.AddChangeAll(_checkedWord, curItem.Text);
			ReplaceWord(curItem.Text);
		}

		/// <summary>
		/// Overwrites the range saved at the last right-click; if the text changed since then,
		/// whatever now sits in that range is replaced.
		/// </summary>
		private void ReplaceWord(string changeTo)
		{
			if(_textBoxCtrl != null)
			{
				_textBoxCtrl.Select(_startIndex, _selLen);
				_textBoxCtrl.SelectedText = changeTo;
			}
			else if(_richTextBoxCtrl != null)
			{
				_richTextBoxCtrl.Select(_startIndex, _selLen);
				_richTextBoxCtrl.SelectedText = changeTo;
			}

		}


        private void OnSelectMenuItemClick(Object sender, EventArgs e)
		{

			MenuItem curItem = (MenuItem)sender;
			ReplaceWord(curItem.Text);

		}

		/// <summary>
		/// The RichTextBox counterpart of OnTextKeyDown. It runs on key-up, after the typed
		/// character is in the text, and in invert mode it sends the Backspace and re-sent key
		/// whether or not the box is multiline.
		/// </summary>
		private void OnTextKeyUp(object sender, KeyEventArgs e)
		{
			if(e.KeyData == Keys.Space || e.KeyData == Keys.Enter)
			{
				if(!_isInitiated || _textBoxCtrl != null)
					return;

				if(e.KeyData == Keys.Space || e.KeyData == Keys.Enter)
				{
					if(_isFiredByCode)
					{
						_isFiredByCode = false;
						return;
					}
				}

				HandleKey(_richTextBoxCtrl, true);

				if(_spellCtrl.UnderlineStyle == UnderlineStyleEnum.ULInvert)
				{
					System.Windows.Forms.SendKeys.SendWait("{BACKSPACE}");
					if(e.KeyData == Keys.Space)
						System.Windows.Forms.SendKeys.Send(" ");
					else
						System.Windows.Forms.SendKeys.Send("{ENTER}");
					

					_isFiredByCode = true;

				}
			}
		}

		/// <summary>
		/// Lists narrow characters that CalStartEndPos gives a smaller end offset.
		/// </summary>
		private bool IsSkinningChar(char testChar)
		{
			char[] specialCase = {'f', 'r', 't', 'i', 'j', 'l', '1'};

			foreach(char c in specialCase)
			{
				if(testChar == c)
					return true;
			}
			return false;
		}
	}
}
