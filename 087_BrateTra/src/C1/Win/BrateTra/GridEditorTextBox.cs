using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Globalization;
using System.Windows.Forms;
using C1.Util.Win;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
	/// <summary>
	/// Text editor the grid places over a cell; it reads style attributes on setup and leaves room
	/// for a drop-down button at the right.
	/// </summary>
	internal class GridEditorTextBox : AlignedTextBox, IC1EmbeddedEditor
	{
		private BrateTraBase _view;
		private Keys _lastKey;
		private int _btnWidth;

		internal GridEditorTextBox(BrateTraBase view)
		{
			_view = view;
		}

        #region IC1EmbeddedEditor
        void IC1EmbeddedEditor.NormeRelInitialize(object value, IDictionary atts)
        {
            Initialize(value, atts);
        }
        object IC1EmbeddedEditor.NormeRelGetValue()
        {
            return GetEditedText();
        }
        bool IC1EmbeddedEditor.NormeRelValueIsValid()
        {
            return HasEditedText();
        }
        void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
        {
            UpdateBounds(rc);
        }
        bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
        {
            return KeyDownFinishEdit(this, e);
        }
        string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
        {
            return value.ToString();
        }
        UITypeEditorEditStyle IC1EmbeddedEditor.NormeRelGetStyle()
        {
            return UITypeEditorEditStyle.None;
        }
        #endregion

		// Checks KeyDown event argumetns if they should close the editor. 
		// Keys reserved by the editor will not close it.
		// Tab always closes the editor. Arrow keys do not close the editor 
		// unless the cursor is at the beginning/end of the text.
		internal static bool KeyDownFinishEdit(TextBoxBase ctl, KeyEventArgs e)
		{
			Keys key = e.KeyCode;
			bool ctrlKey = (e.Modifiers & Keys.Control) != 0;

            // In right-to-left controls the arrow keys are swapped first, so the caret tests below
            // apply to the visual direction.
            if (ctl.RightToLeft == RightToLeft.Yes)
            {
                switch (key)
                {
                    case Keys.Right:
                        key = Keys.Left;
                        break;
                    case Keys.Left:
                        key = Keys.Right;
                        break;
                }
            }

            switch (key)
			{
				// always pass to editor
				case Keys.Tab:
				case Keys.PageUp:
				case Keys.PageDown:
					return true;
				case Keys.Enter:					// Multiline text boxes:
					return e.Modifiers == Keys.None;// finish editing with Enter, insert newline with Ctrl+Enter

				// check text box behavior
				case Keys.Escape:
					// Escape is marked handled so the text box does not act on it as well.
					e.Handled = true;
					return true;

				// don't pass if they can move the text cursor
				case Keys.Left:
				case Keys.Right:
					#region Left/Right
                       
                    var start = ctl.SelectionStart;
					var len = ctl.SelectionLength;
					// Ctrl+Left/Right never ends editing, since it moves the caret by word.
					if (!ctrlKey)
					{
						// With all text selected, or the box empty (length 0 >= 0), Left and Right
						// go to the grid instead of moving the caret.
						if (len >= ctl.TextLength)					// selection = all text
							return true;							// finish editing
						if (key == Keys.Left &&						// text cursor at
							start == 0 && len == 0)					// the beginning
							return true;							// finish editing
						if (key == Keys.Right &&					// or the end
							start >= ctl.TextLength)				// of the text
							return true;							// finish edit
					}
					return false;									// don't finish edit
					#endregion Left/Right

				// maybe pass
				case Keys.Up:
				case Keys.Down:
					#region Up/Down
                    // Asks the native edit control how many lines it holds and which line holds
                    // the caret, so Up closes only from the first line and Down only from the
                    // last.
                    int lines = Win32.SendMessage(ctl.Handle, 0xBA /*EM_GETLINECOUNT*/, IntPtr.Zero, IntPtr.Zero);
					int iLine = Win32.SendMessage(ctl.Handle, 0xC9 /*EM_LINEFROMCHAR*/, (IntPtr)ctl.SelectionStart, IntPtr.Zero);
					
					if (key == Keys.Up)
						return (iLine == 0) && !ctrlKey;
					else
						return (iLine >= lines - 1) && !ctrlKey;
					#endregion Up/Down

				default:
					return false;
			}
		}

        #region overrides
        protected override void OnKeyDown(KeyEventArgs e)
        {
            _lastKey = e.KeyCode;
            base.OnKeyDown(e);
            if (e.Handled)
                return;

            // Alt+Enter inserts a line break here, since plain Enter ends editing.
            if (e.KeyCode == Keys.Return && e.Alt)
            {
                SelectedText = Environment.NewLine;
                e.Handled = true;
            }
        }
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // don't beep on Enter pressed in multiline editor
            if (e.KeyChar == '\r' && Control.ModifierKeys == Keys.None)
            {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
            if (e.Handled)
                return;

            // handle Decimal separator from numeric keypad
            if (e.KeyChar == '.' && _lastKey == Keys.Decimal)
            {
                // Inserted only when it fits under MaxLength or replaces a selection longer than
                // one character.
                if (SelectionLength > 1 || TextLength < MaxLength)
                {
                    e.Handled = true;
                    SelectedText = CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator;
                }
            }
        }
        protected override bool IsInputKey(Keys keyData)
        {
            // Every key counts as input so that Tab, arrows and Enter reach OnKeyDown and
            // KeyDownFinishEdit rather than focus navigation.
            return true;
        }
		protected override void OnVisibleChanged(EventArgs e)
		{
			base.OnVisibleChanged(e);
		}
        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
        }
        #endregion

        #region private impl
        private void Initialize(object value, IDictionary atts)
        {
            // init buttons
            _btnWidth = 0;
            // Only a drop-down cell reserves button width; the cell's display rectangle, once
            // translated, gives that width.
            int row = _view.AccessibilityHelperRef.LeftRow, col = _view.AccessibilityHelperRef.LeftCell;
            var editor = _view._editors.GetEditor(row, col);
            if (editor == CellEditState.DropDown)
            {
                var rc = _view.GetCellRectDisplay(row, col);
                rc = _view.AccessibilityHelperRef.Translate(rc);
                _btnWidth = rc.Width;
            }

            // init text box
            AutoSize = false;
            // Multiline is on so text can wrap and Ctrl+Enter can add lines.
            Multiline = true;		// never show scrollbars
            BorderStyle = System.Windows.Forms.BorderStyle.None;
            CharacterCasing = System.Windows.Forms.CharacterCasing.Normal;
            // 32767 matches the limit of a multiline Win32 edit control.
            MaxLength = 32767 /* as with Win32 edit control with ES_MULTILINE */;
            Font = (Font)AttributeReader.Lookup(atts, "Font", Parent.Font);
            BackColor = (Color)AttributeReader.Lookup(atts, "BackColor", Parent.BackColor);
            ForeColor = (Color)AttributeReader.Lookup(atts, "ForeColor", Parent.ForeColor);
            TextMargins = (Margins)AttributeReader.Lookup(atts, "Margins", _emptyMargins);
            WordWrap = (bool)AttributeReader.Lookup(atts, "WordWrap", true);
            TextAlignment = (ContentAlignment)AttributeReader.Lookup(atts, "ContentAlignment", ContentAlignment.MiddleLeft);
            AcceptsTab = true;

            // EditText is cleared before Text is set and applied again afterwards, so the mask of
            // the previous cell does not act on the new value.
            EditText = null;

            // Use numeric format when editing (fixes 90615)
            if (value == null)
                Text = "";
            else if (value is double || value is float)
                Text = ((IFormattable)value).ToString("r", CultureInfo.CurrentCulture);
            else
            {
                // Text is emptied first so that a value equal to the old text still gives a fresh
                // assignment.
                Text = "";
                Text = value.ToString();
            }
            EditText = (string)AttributeReader.Lookup(atts, "EditMask", null);

            RightToLeft = RightToLeft.Inherit;
            // Numeric text stays left-to-right even in a right-to-left grid.
            if (RightToLeft == RightToLeft.Yes && Util.Types.IsNumeric(Text))
            {
                RightToLeft = RightToLeft.No;
                // content alignment was already flipped during TextBoxBase creation
                // need to flip back here when RTL is changed to LTR
                switch (TextAlign)
                {
                    case HorizontalAlignment.Left:
                        TextAlign = HorizontalAlignment.Right;
                        break;
                    case HorizontalAlignment.Right:
                        TextAlign = HorizontalAlignment.Left;
                        break;
                }
            }
        }
        
        /// <summary>
        /// Makes the editor narrower by the button width and never lower than its default height;
        /// Bounds is set only when it changes, which avoids needless relayout.
        /// </summary>
        private void UpdateBounds(Rectangle rc) // adjust bounds to keep in sync
        {
            rc.Width -= _btnWidth;
            if (rc.Height < DefaultSize.Height)
                rc.Height = DefaultSize.Height;
            if (Bounds != rc) Bounds = rc;
        }
        #endregion

        #region ** fields
        static Margins _emptyMargins = new Margins(0, 0, 0, 0);
		#endregion
	}
}
