/*
 * Serves as the in-cell text editor of the grid, built on the masked multiline text box and driven
 * through IC1EmbeddedEditor. The grid calls NormeRelInitialize first, with the cell value and an
 * attribute dictionary. It reads the current cell from the view, records a button width for combo
 * cells, applies appearance and mask settings and loads the text. NormeRelUpdateBounds then places
 * the editor, narrowed by that recorded width, so it depends on initialization having run.
 * KeyDownFinishEdit decides which keys end the edit. OnKeyDown stores the last key code so
 * OnKeyPress can tell the keypad decimal key apart from the period key.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Printing;
using System.ComponentModel;
using System.Globalization;
using C1.Win.BrateTra.Util;

namespace C1.Win.BrateTra
{
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
	internal class GridEditorTextBox : Util.BaseControls.MaskedTextBox, IC1EmbeddedEditor
	{
        /// <summary>
        /// Shared default used when the attributes carry no "Margins" entry.
        /// </summary>
        private static Margins _emptyMargins = new Margins(0,0,0,0);

        BrateTraBase _view;
        Keys _lastKey;
        int _btnWidth;

        internal GridEditorTextBox(BrateTraBase view)
		{
            _view = view;
		}

        void IC1EmbeddedEditor.NormeRelInitialize(object value, System.Collections.IDictionary atts)
        {
            // Reset on every initialization so a plain cell edited after a combo cell does not
            // keep the reduced width.
            _btnWidth = 0;
            int row = _view._ce.Row;
            int col = _view._ce.Col;

            CellType ct = _view._ct.GetCellType(row, col);
            if (ct == CellType.ComboBox)
            {
                Rectangle r = _view.GetCellRectDisplay(row, col);
                // Client width of the button area for combo cells; NormeRelUpdateBounds subtracts
                // it so the editor leaves room for the drop-down button.
                r = _view._ent.GetClientRect(r);
                _btnWidth = r.Width;
            }

            this.AutoSize      = false;
            this.Multiline     = true;
            this.BorderStyle   = BorderStyle.None;
            this.CharacterCasing = CharacterCasing.Normal;
            this.MaxLength     = 32767;

            // Each attribute falls back to the parent's value, and the fallback is read before the
            // lookup, so Parent must already be set.
            this.Font          = (Font)A.GetProp(atts, "Font", this.Parent.Font);
            this.BackColor     = (Color)A.GetProp(atts, "BackColor", this.Parent.BackColor);
            this.ForeColor     = (Color)A.GetProp(atts, "ForeColor", this.Parent.ForeColor);
            this.Margins       = (Margins)A.GetProp(atts, "Margins", _emptyMargins);
            this.Mask          = (string)A.GetProp(atts, "EditMask", null);
            this.WordWrap      = (Boolean)A.GetProp(atts, "WordWrap", true);
            this.ContentAlignment = (ContentAlignment)A.GetProp(atts, "ContentAlignment", ContentAlignment.TopLeft);
            this.AcceptsTab    = true;

            if (value == null)
            {
                this.Text = string.Empty;
            }
            else if (value is double || value is float)
            {
                // The round-trip "r" format keeps full precision, so parsing the text back yields
                // the same float or double.
                this.Text = (value is float) ? ((float)value).ToString("r") : ((double)value).ToString("r");
            }
            else
            {
                this.Text = value.ToString();
            }
        }

        object IC1EmbeddedEditor.NormeRelGetValue()
        {
            // Returns the mask-validated content, or the raw Text when the mask is not satisfied.
            return this.GetValidContent();
        }

        bool IC1EmbeddedEditor.NormeRelValueIsValid()
        {
            return this.IsValid();
        }

        void IC1EmbeddedEditor.NormeRelUpdateBounds(Rectangle rc)
        {
            // For example, a 100-pixel cell with an 18-pixel button area gives an 82-pixel editor.
            rc.Width -= _btnWidth;

            if (this.Bounds == rc)
                return;

            this.Bounds = rc;
        }

        bool IC1EmbeddedEditor.NormeRelKeyDownFinishEdit(KeyEventArgs e)
        {
            return KeyDownFinishEdit(this, e);
        }

        string IC1EmbeddedEditor.NormeRelFormat(object value, string mask)
        {
            return value.ToString();
        }

        internal static bool KeyDownFinishEdit(System.Windows.Forms.TextBoxBase ctl, KeyEventArgs e)
        {
            int cur, line, start, len;

            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
                case Keys.Enter:
                    // Only plain Enter finishes; Alt+Enter is turned into a line break by
                    // OnKeyDown.
                    return (e.Modifiers == Keys.None);
                case Keys.Escape:
                    // Escape is marked handled as well as ending the edit.
                    e.Handled = true;
                    return true;
                case Keys.Left:
                    start = ctl.SelectionStart;
                    len   = ctl.SelectionLength;
                    return ((start == 0) && (len == 0));

                case Keys.Right:
                    start = ctl.SelectionStart;
                    len   = ctl.SelectionLength;
                    return ((start >= ctl.TextLength) && (len == 0));

                case Keys.Up:
                    cur = Win32.SendMessage(ctl, (int)Win32.EditMsgs.EM_LINEFROMCHAR, ctl.SelectionStart);
                    return (cur == 0);

                case Keys.Down:
                    line = Win32.SendMessage(ctl, (int)Win32.EditMsgs.EM_GETLINECOUNT);
                    cur = Win32.SendMessage(ctl, (int)Win32.EditMsgs.EM_LINEFROMCHAR, ctl.SelectionStart);
                    return (cur >= line - 1);

                default:
                    return false;
            }
        }

		protected override void OnKeyDown(KeyEventArgs e)
		{
            // Recorded before the base call so the later key-press event can check which physical
            // key produced the character.
            _lastKey = e.KeyCode;
            base.OnKeyDown(e);
            if (e.Handled) return;

            if (e.KeyCode == Keys.Enter && e.Alt)
            {
                this.SelectedText = "\r\n";
                e.Handled = true;
            }
		}

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            //Prevent from passing \r to ProcessDialogKey
            if(e.KeyChar == '\r' && Control.ModifierKeys == Keys.None)
            {
                e.Handled = true;                
                return;
            }

            base.OnKeyPress(e); 
            
            if (e.Handled) return;

            //The decimal key of the numeric keypad types the decimal separator of the current culture.
            if (e.KeyChar == '.' && _lastKey == Keys.Decimal)
            {
                e.Handled = true;
                // For example, in a culture whose separator is a comma, the keypad decimal key
                // types "," instead of ".".
                this.SelectedText = NumberFormatInfo.CurrentInfo.NumberDecimalSeparator;
            }
        }
    }
}
