/*
 * Extends the Windows Forms text box so that, once a non-empty mask is set, its content lives in a
 * MaskedTextProvider and edits go through that provider instead of the native control. Deletion
 * keys flow from OnKeyDown into DeleteRange, and typed characters flow from OnKeyPress into
 * ApplyChar. Pastes and Text assignments go through InsertText, which edits a clone of the
 * provider and then swaps it in. After a change, the shown text is rewritten through
 * SetWindowTextInternal, and the caret is placed from the shared caretPosition field. With an
 * empty mask, the Text property, GetValue and the key and paste handlers fall back to plain
 * TextBox behaviour.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace App.Masking
{
	internal class MaskedTextBox : TextBox
	{
		public MaskedTextBox()
		{
		}

		public string GetMask()
		{
			return this.mask;
		}


		/// <summary>
		/// An empty value only records the mask, and the mask.Length checks then make the control
		/// act unmasked. A non-empty value builds a fresh provider, copies in the stored prompt
		/// character, and runs any existing text through the mask so it is shown with prompts and
		/// literals.
		/// </summary>
		public void SetMask(string value)
		{
			this.mask = value;
			if (this.mask.Length > 0)
			{
				this.MaskProvider = new MaskedTextProvider(value);
				this.MaskProvider.PromptChar = this.promptChar;
				// With ResetOnSpace off, a typed space is tested against the mask like any other
				// character rather than clearing the position.
				this.MaskProvider.ResetOnSpace = false;
				string s = base.Text;
				if (s.Length > 0)
				{
					this.MaskProvider.Set(s);
					base.Text = this.MaskProvider.ToString(true, true);
				}
			}
		}

		public string GetValue()
		{
			if (this.mask.Length > 0)
			{
				// Returns only the characters in edit positions, leaving out prompts and literals.
				return this.MaskProvider.ToString(false, false);
			}
			return this.Text;
		}

		public bool SupportsMasking()
		{
			return true;
		}
		public char GetPromptChar()
		{
			return this.promptChar;
		}

		/// <summary>
		/// The value is stored so that a provider built later by SetMask picks it up, and it is
		/// also pushed into any provider that already exists.
		/// </summary>
		public void SetPromptChar(char value)
		{
			this.promptChar = value;
			if (this.MaskProvider != null)
			{
				this.MaskProvider.PromptChar = value;
			}
		}

		public int GetCurrentLine()
		{
			return this.SendMessageWithValue(201, this.SelectionStart);
		}

		public int GetLineCount()
		{
			return this.SendMessage(186);
		}

		internal bool VerifyChar(char input, int position)
		{
			MaskedTextResultHint maskedTextResultHint = MaskedTextResultHint.Success;
			// The check runs against the live provider without changing it, and the hint is
			// discarded.
			return this.MaskProvider.VerifyChar(input, position, out maskedTextResultHint);
		}

		/// <summary>
		/// Removes positions start through start+length-1. With no selection it removes one
		/// character: Backspace removes the one before start, and Delete removes the one at start.
		/// Backspace at 0, or Delete at the end, returns without touching the selection.
		/// </summary>
		private void DeleteRange(Keys key, int start, int length)
		{
			this.caretPosition = start;
			if (length == 0)
			{
				if (key == Keys.Back)
				{
					if (start == 0)
					{
						return;
					}
					start--;
				}
				else if (start + length == this.MaskProvider.Length)
				{
					return;
				}
			}
			int testPosition;
			MaskedTextResultHint maskedTextResultHint;
			// This is the inclusive end position. A selection of length 3 at 2 removes positions 2
			// to 4, and with no selection it equals the already adjusted start.
			int assignPos = (length > 0) ? (start + length - 1) : start;
			// The snapshot shows whether RemoveAt actually changed anything, because it can
			// succeed with no effect, and in that case the window text is left alone.
			string value = this.MaskProvider.ToString();
			if (this.MaskProvider.RemoveAt(start, assignPos, out testPosition, out maskedTextResultHint))
			{
				if (this.MaskProvider.ToString() != value)
				{
					this.SetWindowTextInternal(this.MaskProvider.ToString(true, true), true, false);
					this.caretPosition = start;
				}
				else
				{
					if (length > 0)
					{
						this.caretPosition = start;
					}
					else if (maskedTextResultHint == MaskedTextResultHint.NoEffect)
					{
						if (key == Keys.Delete)
						{
							this.caretPosition = this.MaskProvider.FindEditPositionFrom(start, true);
						}
						else
						{
							// When nothing was removed, Backspace steps left past unfilled or
							// literal positions. If nothing is assigned at or after start, the
							// caret goes just after the nearest assigned position before it;
							// otherwise it goes just after the nearest edit position at or before
							// start.
							if (this.MaskProvider.FindAssignedEditPositionFrom(start, true) == MaskedTextProvider.InvalidIndex)
							{
								this.caretPosition = this.MaskProvider.FindAssignedEditPositionFrom(start, false);
							}
							else
							{
								this.caretPosition = this.MaskProvider.FindEditPositionFrom(start, false);
							}
							if (this.caretPosition != MaskedTextProvider.InvalidIndex)
							{
								this.caretPosition++;
							}
						}
						// If no position was found, the caret stays at start.
						if (this.caretPosition == MaskedTextProvider.InvalidIndex)
						{
							this.caretPosition = start;
						}
					}
					else if (key == Keys.Back)
					{
						this.caretPosition = start;
					}
				}
			}
			// Every path that does not return early ends with an empty selection at caretPosition.
			this.SelectionStart = this.caretPosition;
			this.SelectionLength = 0;
		}

		/// <summary>
		/// Loads the text into the provider as one string, unlike the Text setter, which places it
		/// character by character through InsertText.
		/// </summary>
		protected internal void SetTextInternal(string text)
		{
			base.Text = text;
			if (!string.IsNullOrEmpty(this.mask) && this.MaskProvider != null)
			{
				this.MaskProvider.Set(text);
			}
		}
		/// <summary>
		/// Puts one character into the provider passed in, which is the live provider from
		/// OnKeyPress or a clone from InsertText. It leaves the provider's reported position in
		/// caretPosition, and callers step one past it. A selection is replaced by the character;
		/// without one, overwrite replaces the character at the position and insert shifts later
		/// characters. A position at or beyond the provider length fails.
		/// </summary>
		private bool ApplyChar(MaskedTextProvider provider, char input, int position, int length, bool overwrite, out MaskedTextResultHint hint)
		{
			this.caretPosition = position;
			if (position < this.MaskProvider.Length)
			{
				if (length > 0)
				{
					int num = position + length - 1;
					return provider.Replace(input, position, num, out this.caretPosition, out hint);
				}
				if (overwrite)
				{
					return provider.Replace(input, position, out this.caretPosition, out hint);
				}
				return provider.InsertAt(input, position, out this.caretPosition, out hint);
			}
			else
			{
				hint = MaskedTextResultHint.UnavailableEditPosition;
			}
			return false;
		}
		protected override void OnKeyDown(KeyEventArgs e)
		{
			base.OnKeyDown(e);
			if (this.mask.Length > 0)
			{
				Keys keys = e.KeyCode;
				// The Insert key toggles overwrite only in Default mode, which is the only mode
				// where IsOverwriteMode reads the toggle.
				if (keys == Keys.Insert && e.Modifiers == Keys.None && this.insertKeyMode == InsertKeyMode.Default)
				{
					this.overwriteToggled = !this.overwriteToggled;
					return;
				}
				// Letter key codes equal the uppercase character codes, so the cast detects Ctrl
				// plus a letter. Ctrl+H acts as Backspace; any other Ctrl+letter clears
				// handleKeyPress so OnKeyPress ignores the character that follows.
				if (e.Control && char.IsLetter((char)keys))
				{
					if (keys != Keys.H)
					{
						this.handleKeyPress = false;
						return;
					}
					keys = Keys.Back;
				}
				if (keys != Keys.Delete)
				{
					if (keys != Keys.Back)
					{
						return;
					}
				}
				if (!base.ReadOnly)
				{
					int start = this.SelectionStart;
					int selectionLength = this.SelectionLength;
					Keys modifiers = e.Modifiers;
					// Shift+Delete becomes Backspace. For Ctrl with the caret at 0 and a length-10
					// mask with 3 selected, Delete gives start 7 and removes positions 7 to 9,
					// while Backspace gives start 4 with length 0 and removes position 3.
					if (modifiers != Keys.Shift)
					{
						if (modifiers == Keys.Control && start == 0)
						{
							if (keys == Keys.Delete)
							{
								start = this.MaskProvider.Length - selectionLength;
							}
							else
							{
								start = ((selectionLength == this.MaskProvider.Length) ? selectionLength : (selectionLength + 1));
								selectionLength = 0;
							}
						}
					}
					else if (keys == Keys.Delete)
					{
						keys = Keys.Back;
					}
					if (!this.handleKeyPress)
					{
						this.handleKeyPress = true;
					}
					this.DeleteRange(keys, start, selectionLength);
					// Suppressing the KeyPress keeps the native control from applying the deletion
					// a second time.
					e.SuppressKeyPress = true;
				}
			}
		}
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			base.OnKeyPress(e);
			if (this.mask.Length > 0)
			{
				// Exactly one KeyPress is skipped after OnKeyDown clears the flag, and the flag is
				// then set again.
				if (!this.handleKeyPress)
				{
					this.handleKeyPress = true;
					return;
				}
				if (!base.ReadOnly)
				{
					MaskedTextResultHint maskedTextResultHint;
					int selectionStart = this.SelectionStart;
					int selectionLength = this.SelectionLength;
					bool item = this.IsOverwriteMode();
					string value = this.MaskProvider.ToString();
					// A completed mask forces overwrite, since inserting would need room to shift
					// characters into.
					if (this.MaskProvider.MaskCompleted)
					{
						item = true;
					}
					if (this.ApplyChar(this.MaskProvider, e.KeyChar, selectionStart, selectionLength, item, out maskedTextResultHint))
					{
						if (this.MaskProvider.ToString() != value)
						{
							string text = this.MaskProvider.ToString(true, true);
							this.SetWindowTextInternal(text, true, false);
						}
						int num;
						this.caretPosition = (num = this.caretPosition + 1);
						this.SelectionStart = num;
					}
					// Typing collapses any selection, except for Tab and Enter.
					if (selectionLength > 0 && e.KeyChar != '\t' && e.KeyChar != '\r')
					{
						this.SelectionLength = 0;
					}
					// The event is marked handled even when the provider rejected the character,
					// so the native control never inserts it unmasked.
					e.Handled = true;
				}
			}
		}
		internal void RefreshMaskedText()
		{
			if (this.mask.Length > 0)
			{
				// Redisplays the provider's text without raising TextChanged.
				this.SetWindowTextInternal(this.MaskProvider.ToString(true, true), false, false);
			}
		}
		protected override void OnTextChanged(EventArgs e)
		{
			base.OnTextChanged(e);
		}
		/// <summary>
		/// While settingWindowText is set, the Text getter returns base.Text, so TextChanged
		/// handlers run from here read the native text. The finally block clears the flag even if
		/// the write throws.
		/// </summary>
		private void SetWindowTextInternal(string text, bool raiseTextChanged, bool keepCaret)
		{
			this.settingWindowText = true;
			try
			{
				if (keepCaret)
				{
					this.caretPosition = this.SelectionStart;
				}
				global::a.c.NativeMethods.SetWindowText(this.Handle, text);
				if (raiseTextChanged)
				{
					this.OnTextChanged(EventArgs.Empty);
				}
				if (keepCaret)
				{
					this.SelectionStart = this.caretPosition;
				}
			}
			finally
			{
				this.settingWindowText = false;
			}
		}
		/// <summary>
		/// Characters are placed into a clone, so the live provider and the window change only
		/// once, at the end. Control characters are skipped. A character that does not match the
		/// literal at start jumps to the next edit position and is dropped if none remains. A
		/// rejected character still uses up a position.
		/// </summary>
		private void InsertText(string text, int start, int length)
		{
			MaskedTextProvider maskedTextProvider = (MaskedTextProvider)this.MaskProvider.Clone();
			MaskedTextResultHint maskedTextResultHint = MaskedTextResultHint.NoEffect;
			// This is the inclusive end of the replaced range. In an all-digit mask, pasting "12"
			// over positions 0 to 3 replaces 0 and 1, then clears 2 to 3 below.
			int num = start + length - 1;
			MaskedTextResultHint maskedTextResultHint2 = MaskedTextResultHint.NoEffect;
			for (int i = 0; i < text.Length; i++)
			{
				char input = text[i];
				if (!char.IsControl(input))
				{
					if (!this.MaskProvider.VerifyEscapeChar(input, start))
					{
						int num2 = maskedTextProvider.FindEditPositionFrom(start, true);
						if (num2 == MaskedTextProvider.InvalidIndex)
						{
							continue;
						}
						start = num2;
					}
					int assignPosition;
					// Inside the original range, each character replaces one position; past it,
					// characters are inserted and shift later ones along.
					if (num < start)
					{
						assignPosition = 0;
					}
					else
					{
						assignPosition = 1;
					}
					if (this.ApplyChar(maskedTextProvider, input, start, assignPosition, (assignPosition > 0), out maskedTextResultHint2))
					{
						start = this.caretPosition + 1;
						if (maskedTextResultHint2 == MaskedTextResultHint.Success && maskedTextResultHint != maskedTextResultHint2)
						{
							maskedTextResultHint = maskedTextResultHint2;
						}
					}
					else
					{
						start++;
					}
				}
			}
			if (length > 0 && start <= num)
			{
				maskedTextProvider.RemoveAt(start, num, out this.caretPosition, out maskedTextResultHint2);
				if (maskedTextResultHint == MaskedTextResultHint.NoEffect && maskedTextResultHint != maskedTextResultHint2)
				{
					maskedTextResultHint = maskedTextResultHint2;
				}
			}
			this.caretPosition = start;
			// The comparison must happen before the swap so that the window is rewritten only when
			// the content changed.
			bool flag = this.MaskProvider.ToString() != maskedTextProvider.ToString();
			this.MaskProvider = maskedTextProvider;
			if (flag)
			{
				this.SetWindowTextInternal(this.MaskProvider.ToString(true, true), true, false);
			}
			this.caretPosition = start;
			this.SelectionStart = start;
			// After inserting, the caret sits just past the last applied character with nothing
			// selected.
			this.SelectionLength = 0;
		}

		public override string Text
		{
			get
			{
				// The getter shows prompts and literals, except during a window-text write.
				if (this.mask.Length > 0 && !this.settingWindowText)
				{
					return this.MaskProvider.ToString(true, true);
				}
				return base.Text;
			}
			set
			{
				if (this.mask.Length == 0)
				{
					base.Text = value;
					return;
				}
				// Assigning null or empty clears every position. Any other value is written over
				// the whole mask from position 0, with literals skipped as in InsertText.
				if (string.IsNullOrEmpty(value))
				{
					this.DeleteRange(Keys.Delete, 0, this.MaskProvider.Length);
					return;
				}
				this.InsertText(value, 0, this.MaskProvider.Length);
			}
		}


		public override string SelectedText
		{
			get
			{
				return base.SelectedText;
			}
			set
			{
				base.SelectedText = value;
			}
		}

		public override int SelectionLength
		{
			get
			{
				return base.SelectionLength;
			}
			set
			{
				base.SelectionLength = value;
			}
		}

		protected override void OnMouseUp(MouseEventArgs mevent)
		{
			base.OnMouseUp(mevent);
		}

		private bool IsProviderEmpty(MaskedTextProvider provider)
		{
			return provider.AssignedEditPositionCount == 0;
		}

		/// <summary>
		/// Insert and Overwrite modes fix the behaviour, and Default follows the Insert-key toggle.
		/// An unmasked control never overwrites.
		/// </summary>
		private bool IsOverwriteMode()
		{
			if (this.GetMask().Length > 0)
			{
				switch (this.insertKeyMode)
				{
					case InsertKeyMode.Default:
						return this.overwriteToggled;
					case InsertKeyMode.Insert:
						return false;
					case InsertKeyMode.Overwrite:
						return true;
				}
			}
			return false;
		}
		/// <summary>
		/// A clipboard read failure abandons the paste. Empty clipboard text deletes the selection,
		/// or the character at the caret when nothing is selected.
		/// </summary>
		private void PasteFromClipboard()
		{
			string text;
			try
			{
				text = Clipboard.GetText();
			}
			catch (Exception)
			{
				return;
			}
			if (string.IsNullOrEmpty(text))
			{
				this.DeleteRange(Keys.Delete, this.SelectionStart, this.SelectionLength);
				return;
			}
			this.InsertText(text, this.SelectionStart, this.SelectionLength);
		}

		protected override void WndProc(ref Message m)
		{
			int msg = m.Msg;
			// With a mask on a writable control, message 770 is handled by PasteFromClipboard and
			// never reaches the base control.
			if (msg == 770 && this.GetMask().Length > 0 && !base.ReadOnly)
			{
				this.PasteFromClipboard();
				return;
			}
			base.WndProc(ref m);
		}

		protected bool IsFixedMode()
		{
			return this.fixedMode;
		}

		internal int GetCharFromPosition(Point point)
		{
			return this.SendMessageWithPoint(215, point);
		}

		internal int GetSelectionStart()
		{
			return global::a.c.NativeMethods.b(this.SendMessage(176));
		}

		/// <summary>
		/// These helpers run the message through this control's own WndProc, so the override above
		/// sees it before the base control does. The Result is narrowed to int.
		/// </summary>
		internal int SendMessage(int msg)
		{
			Message message = Message.Create(this.Handle, msg, new IntPtr(0), new IntPtr(0));
			this.WndProc(ref message);
			return (int)message.Result;
		}

		internal int SendMessageWithValue(int msg, int value)
		{
			Message message = Message.Create(this.Handle, msg, new IntPtr(value), new IntPtr(0));
			this.WndProc(ref message);
			return (int)message.Result;
		}

		internal int SendMessageWithPoint(int msg, Point point)
		{
			Message message = Message.Create(this.Handle, msg, new IntPtr(0), global::a.c.NativeMethods.avz(point));
			this.WndProc(ref message);
			return (int)message.Result;
		}

		internal int SendMessageRaw(int msg, IntPtr wParam, IntPtr lParam)
		{
			Message message = Message.Create(this.Handle, msg, wParam, lParam);
			this.WndProc(ref message);
			return (int)message.Result;
		}

		/// <summary>
		/// The provider is null until a non-empty mask is set, and InsertText replaces it with its
		/// edited clone.
		/// </summary>
		internal MaskedTextProvider MaskProvider;
		private InsertKeyMode insertKeyMode;
		private bool overwriteToggled;
		/// <summary>
		/// This is shared scratch state: ApplyChar, DeleteRange and RemoveAt write it, and callers
		/// read it right after to place the caret.
		/// </summary>
		private int caretPosition;
		private bool settingWindowText;
		private bool fixedMode;
		/// <summary>
		/// Starting empty makes the control behave unmasked until SetMask is called.
		/// </summary>
		private string mask = string.Empty;
		private char promptChar = '_';
		/// <summary>
		/// This is cleared by OnKeyDown to make OnKeyPress skip one character.
		/// </summary>
		private bool handleKeyPress = true;
	}
}
