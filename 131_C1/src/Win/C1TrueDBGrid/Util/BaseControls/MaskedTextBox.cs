using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1TrueDBGrid.Util.BaseControls {
	/// <summary>
	/// The MaskedTextBox can be used to accept a fixed type of input.
	/// The mask consists of characters, each of which represents
	/// a placeholder for a single character of input.
	/// </summary>
	internal class MaskedTextBox : TextBox {
		#region Fields
		// Declare internal fields
		internal System.ComponentModel.MaskedTextProvider _maskprovider;
		// Declare private fields
		private string _mask = String.Empty;
		private char	_promptChar = '_';
		private InsertKeyMode _insertMode = InsertKeyMode.Default;

		/// <summary>
		/// Only used when _insertMode is Default, where the Insert key flips between insert and
		/// overwrite.
		/// </summary>
		private bool _insertToggled = false;
		private int _caretTestPos = 0;
		/// <summary>
		/// While true, the Text getter returns the window text instead of the provider's formatted
		/// string, so base code sees what is really on screen during SetWindowText.
		/// </summary>
		private bool _queryBaseText = false;
		/// <summary>
		/// Cleared in OnKeyDown for Ctrl+letter shortcuts so the following KeyPress is not placed
		/// into the mask.
		/// </summary>
		private bool _handleKeyPress = true;
		private bool _isupdating = false;
		#endregion Fields

		#region Constructor
		public MaskedTextBox() {}
		#endregion Constructor

		#region Mask
		/// <summary>
		/// Gets or sets a value which represents the mask used in this control.
		/// </summary>
     public string Mask
     {
        get
        {
           return _mask;
        }
        set
        {
           _mask = value; 
           if (_mask.Length > 0)
           {
              _maskprovider = new MaskedTextProvider(value);
              _maskprovider.PromptChar = _promptChar;
              // With ResetOnSpace off, a typed space is tested against the mask like any other
              // character instead of clearing the position.
              _maskprovider.ResetOnSpace = false;

              // Load current text into the masked text provider
              string currentText = base.Text;
              if (currentText.Length > 0)
              {
                 _maskprovider.Set(currentText);
                 base.Text = _maskprovider.ToString(true, true);
              }
           }
        }
     }

		/// <summary>
		/// Gets a value containing the current content of the control.
		/// </summary>
		public string Content
		{
			get 
			{
				if(_mask.Length > 0)
					return _maskprovider.ToString(false, false);
				return Text;
			}
		}

		/// <summary>
		/// Returns whether the input is valid
		/// </summary>
		public bool IsValid()
		{
			return true;
		}

      /// <summary>
      /// Gets or sets a value which represents the char 
      /// which replaces carets from the mask.
      /// </summary>
		public char PlaceHolder
		{
			get { return _promptChar; }
			set 
			{
				_promptChar = value;
				if (_maskprovider != null)
					_maskprovider.PromptChar = value;
			}
		}

		/// <summary>
		/// Get the current line number
		/// MultiLine textboxes only.
		/// </summary>
		public int CurrentLine
		{
			// Returns the line index for the character at SelectionStart.
			get { return SendMessage(C1.Util.Win32.EM_LINEFROMCHAR, SelectionStart); }
		}

		/// <summary>
		/// Get the total number of lines. 
		/// MultiLine textboxes only.
		/// </summary>
		public int LineCount
		{
			get { return SendMessage(C1.Util.Win32.EM_GETLINECOUNT); }
		}

		internal bool charMatch(char c, int pos)
		{
			MaskedTextResultHint resultHint = MaskedTextResultHint.Success;
			return _maskprovider.VerifyChar(c, pos, out resultHint);
		}
		#endregion

		#region Private methods
		/// <summary>
		/// Delete the current character or the given selection
		/// and move the caret as appropriate.
		/// </summary>
		/// <param name="keycode">The key code</param>
		/// <param name="startpos">The current test cursor position.</param>
		/// <param name="sellen">The selection length</param>
		private void Delete(Keys keycode, int startpos, int sellen)
		{
			int pos;
			int editpos;

			// Set before the early returns so the caret stays where it was when nothing is
			// deleted.
			_caretTestPos = startpos;

			if(sellen == 0)
			{
				if(keycode == Keys.Back)
				{
					// Past beginning?
					if(startpos == 0)
						return;

					// Backspace removes the character before the caret, so the range starts one to
					// the left.
					startpos--;
				}
				else
					// Past end?
					if(startpos+sellen == _maskprovider.Length)
					return;
			}

			// RemoveAt takes an inclusive end; a selection of 3 from position 2 removes 2 to 4.
			pos =  (sellen > 0 ? startpos+sellen-1 : startpos);
			string strOld = _maskprovider.ToString();
			MaskedTextResultHint hint;

			if(_maskprovider.RemoveAt(
				startpos,
				pos,
				out editpos,
				out hint))
			{
				if(_maskprovider.ToString() != strOld)
				{
					SetWindowText(_maskprovider.ToString(true, true), true, false);
					_caretTestPos = startpos;
				}
				else
				{
					// Case a selection delete.
					if(sellen > 0)
					{
						_caretTestPos = startpos;
					}
					else
						if(hint == MaskedTextResultHint.NoEffect)
					{
						if(keycode == Keys.Delete)
							_caretTestPos = _maskprovider.FindEditPositionFrom(startpos, true);
						else
						{
							
							// When no assigned position lies at or after startpos, the caret moves
							// to just past the last assigned one before it; otherwise to just past
							// the nearest edit position before it.
							if (_maskprovider.FindAssignedEditPositionFrom(startpos, true) 
							    == System.ComponentModel.MaskedTextProvider.InvalidIndex)
							    _caretTestPos = _maskprovider.FindAssignedEditPositionFrom(startpos, false);
                            else
							    _caretTestPos = _maskprovider.FindEditPositionFrom(startpos, false);
							if (_caretTestPos  !=  System.ComponentModel.MaskedTextProvider.InvalidIndex)
							   _caretTestPos++;
						}
						if(_caretTestPos ==System.ComponentModel.MaskedTextProvider.InvalidIndex)
							_caretTestPos = startpos;
					}
					else
						if(keycode == Keys.Back)
						_caretTestPos = startpos;
				}
			}

			// The caret is always collapsed after a delete, even when the selection was not empty.
			this.SelectionStart = _caretTestPos;
			SelectionLength = 0;
		}
		#endregion .Private methods

		#region Overrides

		protected internal void SetText( string value)
		{
			base.Text = value;
			if( string.IsNullOrEmpty(_mask) || _maskprovider == null) return;
			// Load current text into the masked text provider
			_maskprovider.Set( value);
		}

		/// <summary>
		/// Places input in the control taking the mask into account.
		/// </summary>
		/// <param name="provider">The maskedtextprovider instance used 
		/// to test the characters</param>
		/// <param name="ch">The character to be tested</param>
		/// <param name="startPosition">the position in the masked textbox to be tested</param>
		/// <param name="length">The selection length</param>
		/// <param name="overwrite">Wheter to overwrite the character at the current position
		/// or to move the trailing characters</param>
		private bool PlaceChar(
			System.ComponentModel.MaskedTextProvider provider,
			char ch,
			int startPosition,
			int length,
			bool overwrite,
			out MaskedTextResultHint hint)
		{
			
			_caretTestPos = startPosition;
			
			if(startPosition < _maskprovider.Length)
			{
				if(length > 0)
				{
					// validate on the basis that we're overwriting the current selection
					int endPosition = startPosition+length-1;
					// Inclusive end: a selection of 2 at position 5 replaces positions 5 to 6.
					return provider.Replace(ch, startPosition, endPosition, out _caretTestPos, out hint);
				}
				else
				{
					if(overwrite)
						return provider.Replace(ch, startPosition,out _caretTestPos, out hint);
					return provider.InsertAt(ch, startPosition,out _caretTestPos, out hint);

				}
			}
			// A start at or past the mask length can hold no character.
			hint = MaskedTextResultHint.UnavailableEditPosition;

			return false;
		}

		/// <summary>
		/// Deals with moving up to control and deleting/backspacing with the mask
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);

			if(_mask.Length > 0)
			{
				Keys keyCode = e.KeyCode;

             if (keyCode == Keys.Insert && e.Modifiers == Keys.None && _insertMode == InsertKeyMode.Default)
             {
                _insertToggled = !_insertToggled;
                return;
             }

				// Casting the key code to char only works for letters because Keys.A to Keys.Z
				// share values with 'A' to 'Z'.
				if (e.Control && Char.IsLetter((char)keyCode))
				{
					if (keyCode == Keys.H)
					{
						// Ctrl+H is the classic backspace and is treated as one.
						keyCode = Keys.Back;
					}
					else
					{
						_handleKeyPress = false;
						return;
					}
				}

				if((keyCode == Keys.Delete || keyCode == Keys.Back)
					&& ReadOnly == false)
				{
					int selStart = SelectionStart;
					int selLength = SelectionLength;

					switch(e.Modifiers)
					{
						case Keys.Shift:
							if (keyCode == Keys.Delete)
								keyCode = Keys.Back;
							break;
                  
						case Keys.Control:
							if(selStart == 0)
							{
								if(keyCode == Keys.Delete)
									selStart = _maskprovider.Length-selLength;
								else
								{
									// Ctrl+Backspace at the start deletes from just after the
									// selection length, clamped to the mask length.
									selStart = selLength == _maskprovider.Length ? selLength : selLength+1;
									selLength = 0;
								}
							}
							break;
					}

					if(_handleKeyPress == false)
						_handleKeyPress = true;
					Delete(keyCode, selStart, selLength);

					// The delete is done here, so the KeyPress for Backspace must not reach the
					// text box.
					e.SuppressKeyPress = true;
				}
			}
		}
		/// <summary>
		/// Replaces the characters in the input string with the ones acceptable to our mask
		/// </summary>
		/// <param name="e"></param>
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);

			if(_mask.Length > 0)
			{
				if(_handleKeyPress == false)
				{
					_handleKeyPress = true;
					return;
				}

				if(ReadOnly == false)
				{
					MaskedTextResultHint hint;

					int startPosition = SelectionStart;
					int selLength = SelectionLength;
					bool overwrite = OverwriteMode;
					string strOld = _maskprovider.ToString();

					// A full mask has no free position left to shift into, so typing overwrites.
					if(_maskprovider.MaskCompleted)
						overwrite = true;

					// Test the character.
					if(PlaceChar(_maskprovider, 
						e.KeyChar,
						startPosition,
						selLength,
						overwrite,
						out hint))
					{
						if(_maskprovider.ToString() != strOld)
						{
							string str = _maskprovider.ToString(true, true);
							SetWindowText(str, true, false);
						}

						// _caretTestPos holds the last edited position, so the caret lands one
						// past it.
						this.SelectionStart = ++_caretTestPos;
					}

					// Tab and Enter keep the selection because they move focus or commit rather
					// than edit.
					if(selLength > 0 &&
						e.KeyChar != '\t' &&
						e.KeyChar != '\r')
						SelectionLength = 0;

					e.Handled = true;
				}
			}
		}
        
		internal void UpdateDisplay()
		{
			if(_mask.Length > 0)
				SetWindowText(_maskprovider.ToString(true, true), false, false);
		}
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged (e);
		}

		#region SetWindowText
		private void SetWindowText(string text, bool raiseTextChangedEvent, bool preserveCaret)
		{
			_queryBaseText = true;
			try
			{
				if(preserveCaret)
					_caretTestPos = SelectionStart;

				// Text is written straight to the window so the base Text setter does not rerun
				// the masked Text setter.
				C1.Util.Win32.SetWindowText(Handle, text);

				if(raiseTextChangedEvent)
					OnTextChanged (EventArgs.Empty);

				if(preserveCaret)
					this.SelectionStart = _caretTestPos;
			}
			finally
			{
				_queryBaseText = false;
			}
		}
		#endregion .SetWindowText

        #region Replace
		private void Replace(string s, int startPosition, int selectionLen)
		{
         // Work goes into a copy, so a failed character leaves the live provider untouched until
         // the end.
         System.ComponentModel.MaskedTextProvider provider = (System.ComponentModel.MaskedTextProvider)_maskprovider.Clone();

			MaskedTextResultHint lastHint = MaskedTextResultHint.NoEffect;
			int endPosition = startPosition+selectionLen-1;
			MaskedTextResultHint hint = MaskedTextResultHint.NoEffect;

			for(int x = 0; x < s.Length; x++)
			{
				char c = s[x];

				if(Char.IsControl(c) == false)
				{
					// A literal matching the pasted character at the current position stays there;
					// any other character is moved to the next edit position.
					if(_maskprovider.VerifyEscapeChar(c, startPosition) == false)
					{
						int index = provider.FindEditPositionFrom(startPosition, true);
						if(index == System.ComponentModel.MaskedTextProvider.InvalidIndex)
							// No more room.
							continue;
						else
							startPosition = index;
					}

					int length;
					// Inside the original selection each character overwrites; past it, characters
					// are inserted.
					if(endPosition < startPosition)
						length = 0;
					else
						length = 1;

					if(PlaceChar(provider, 
						c,
						startPosition,
						length,
						length > 0,
						out hint))
					{
						startPosition = _caretTestPos+1;

						if(hint == MaskedTextResultHint.Success &&
							lastHint != hint)
							lastHint = hint;
					}
					else
						startPosition++;
				}
			}
			
			// Any part of the selection not overwritten by the new string is removed.
			if(selectionLen > 0 &&
				startPosition <= endPosition)
			{
				provider.RemoveAt(startPosition, endPosition, out _caretTestPos, out hint);
				
				if(lastHint == MaskedTextResultHint.NoEffect &&
					lastHint != hint)
					lastHint = hint;
			}
			_caretTestPos = startPosition;

			bool raiseTextChanged = _maskprovider.ToString() != provider.ToString();
			_maskprovider = provider;

			// Update the display of the formatted string.
			if(raiseTextChanged)
				SetWindowText(_maskprovider.ToString(true, true), true, false);
			_caretTestPos = startPosition;
			SelectionStart = startPosition;
			// After a replace the caret sits at the end of the new text with nothing selected.
			SelectionLength = 0;
		}
        #endregion
        
		/// <summary>
		/// The text displayed
		/// </summary>
		public override string Text
		{
			get 
			{
				// Without the _queryBaseText guard, code running inside SetWindowText would read
				// the provider's string, not the window.
				if(_mask.Length > 0 && _queryBaseText == false)
                    return _maskprovider.ToString(true, true);
                
				return base.Text;
			}
			set { 
				if(_mask.Length == 0)
				{
					base.Text = value;
					return;
				}

				if(String.IsNullOrEmpty(value))
				{
					// Null or empty clears every edit position instead of replacing.
					Delete(Keys.Delete, 0, _maskprovider.Length);
					return;
				}

				Replace(value, 0, _maskprovider.Length);
			}
		}

		/// <summary>
		/// The text in the selection.
		/// </summary>
		public override string SelectedText 
		{
			get { return base.SelectedText;}
			set {
				base.SelectedText = value;
			}
		}

		public override int SelectionLength
		{
			get {
				return base.SelectionLength;
			}
			set {
			base.SelectionLength = value;
			}
		}
		/// <summary>
		/// Raises the MouseUp event.
		/// </summary>
		/// <param name="mevent">Mouse event args</param>
		protected override void OnMouseUp(MouseEventArgs mevent)
		{
          base.OnMouseUp(mevent);
		}

		/// <summary>
		/// Specifies whether the maskprovider is empty or not
		/// </summary>
		/// <param name="provider"></param>
		/// <returns></returns>
		private bool IsProviderEmpty(System.ComponentModel.MaskedTextProvider provider)
		{
			return (provider.AssignedEditPositionCount == 0);
		}

      private bool OverwriteMode
      {
         get
         {
            if (Mask.Length > 0)
            {
               switch (_insertMode)
               {
                  case InsertKeyMode.Default:
                     return _insertToggled;

                  case InsertKeyMode.Insert:
                     return false;

                  case InsertKeyMode.Overwrite:
                     return true;
               }
            }

            return false;
         }
      }
		#endregion Overrides
		#region (auxiliary private methods)
		private void WmPaste()
		{
			string str = null;

			try
			{
				// Clipboard access can fail when another process holds it; the paste is then
				// ignored.
				str = Clipboard.GetText();
			}
			catch(Exception)
			{
				return;
			}

			if(String.IsNullOrEmpty(str))
			{
				// Pasting nothing acts like Delete on the current selection.
				Delete(Keys.Delete, SelectionStart, SelectionLength);
				return;
			}

			Replace(str, SelectionStart, SelectionLength);
		}

		/// <summary>
		/// overridden to control the paste message manually
		/// </summary>
		/// <param name="m"></param>
		protected override void WndProc(ref Message m)
		{
			// Specifically handle the WM_PASTE messages.
			if(m.Msg == C1.Util.Win32.WM_PASTE && Mask.Length > 0 && ReadOnly == false)
			{
				WmPaste();
				return;
			}

			base.WndProc (ref m);
		}

		#region UpdateInProc
		/// <summary>
		/// Returns whether an update is in progress.
		/// </summary>
		/// <returns>Whether an update is in progress.</returns>
		protected bool IsUpdating()
		{
			return _isupdating;
		}


		#endregion UpdateInProc 
		#endregion (auxiliary private methods)

		#region Windows stuff
		#region CharFromPos
		/// <summary>
		/// Retrieves the line index of the closest character to a
		/// point in the client.
		/// Multiline only.
		/// </summary>
		/// <param name="pt">The point to check.</param>
		/// <returns>The character position closest to the point</returns>
		internal  int CharFromPos(Point pt)
		{
			return SendMessage(C1.Util.Win32.EM_CHARFROMPOS, pt);
		}
		#endregion CharFromPos

		#region CaretPos
		/// <summary>
		/// Returns the end position of the current selection.
		/// </summary>
		/// <returns>The position as an int</returns>
		internal  int CaretPos()
		{
			// The end of the selection is in the high word of the EM_GETSEL result.
			return C1.Util.Win32.HIWORD(SendMessage(0x00B0)); // EM_GETSEL
		}

		#endregion CaretPos

		#region SendMessage Overloads
		/// <summary>
		/// Calls the given message dispatched to this control's Window Procedure
		/// </summary>
		/// <param name="msg">The message to dispatch.</param>
		/// <returns>The result from calling the default window proc.</returns>
		internal  int SendMessage(int msg)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)0, (IntPtr)0);
			// Routed through this control's own WndProc, so a WM_PASTE sent here is also handled
			// by the mask.
			WndProc(ref m);
			return (int)m.Result;
		}

		/// <summary>
		/// Calls the given message dispatched to this control's Window Procedure
		/// </summary>
		/// <param name="msg">The message to dispatch.</param>
		/// <param name="wParam">The wParam value to pass in.</param>
		/// <returns>The result from calling the default window proc.</returns>
		internal  int SendMessage(int msg, int wParam)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)wParam, (IntPtr)0);
			WndProc(ref m);
			return (int)m.Result;
		}

		/// <summary>
		/// Calls the given message dispatched to this control's Window Procedure
		/// </summary>
		/// <param name="msg">The message to dispatch.</param>
		/// <param name="pt">The point to pass in the lParam.</param>
		/// <returns>The result from calling the default window proc.</returns>
		internal  int SendMessage(int msg, Point pt)
		{
			Message m = Message.Create(Handle, msg, (IntPtr)0, C1.Util.Win32.IntPtrFromPoint(pt));
			WndProc(ref m);
			return (int)m.Result;
		}

		/// <summary>
		/// Calls the given message dispatched to this control's Window Procedure
		/// </summary>
		/// <param name="msg">The message to dispatch.</param>
		/// <param name="wParam">The wParam value to pass in.</param>
		/// <param name="lParam">The lParam value to pass in.</param>
		/// <returns>The result from calling the default window proc.</returns>
		internal int SendMessage(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message m = Message.Create(Handle, msg, wParam, lParam);
			WndProc(ref m);
			return(int)m.Result;
		}

		#endregion SendMessage Overloads
		#endregion
	}
}
