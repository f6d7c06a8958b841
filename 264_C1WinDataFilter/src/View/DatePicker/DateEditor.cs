/*
 * Edits a date in a text box as a sequence of fields that DateTimeFields builds from a format
 * string, with keys, mouse clicks and the wheel moving between fields or changing the current one.
 * The fields and this editor share one DateInfo: the fields write typed values into it, and the
 * Value property reads and sets the date through it. UpdateText rebuilds the whole text from the
 * fields and then selects the current field, so it runs after nearly every change. Enter, when the
 * date changed, and loss of focus push the edited date to the owning DatePickerElement.
 * UpdateFormat must run before the fields hold anything to show.
 */
using System;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using C1.Win.DataFilter.Util;
using C1.Framework;

namespace C1.Win.DataFilter.View.DatePicker
{
    /// <summary>
    /// Used for editing - showing in Text box element
    /// </summary>
    internal class DateEditor : TextBoxElement
    {
        /// <summary>
        /// Subscribing to TextUpdated means any change the fields report rebuilds the displayed
        /// text and selection at once.
        /// </summary>
        public DateEditor(DatePickerElement editor)
        {
            _owner = editor;
            Focusable = true;
            HitTestable = true;
            _fields = new DateTimeFields();
            _fields.TextUpdated += (s, e) => UpdateText();
            _dateInfo = new DateInfo();
        }

        /// <summary>
        /// Update edit format
        /// </summary>
        /// <param name="format"></param>
        public void UpdateFormat(string format)
        {
            // The _initialized flag lets the first call through even if the format equals the
            // initial empty _format; later calls with an unchanged format leave the fields as they
            // are.
            if (_format != format || !_initialized)
            {
                _initialized = true;
                _format = format;
                // The fields are rebuilt against the shared _dateInfo, so the values they show
                // come from the date last stored there.
                _fields.UpdateFormat(_dateInfo, _format);
                UpdateText();
            }
        }

        /// <summary>
        /// Keydown handler - handle open/close, enter, arrows, F4 and navigation
        /// </summary>
        /// <param name="e"></param>
        public override void OnKeyDown(KeyEventArgs e)
        {
            // The base handler runs first, and only keys it leaves unhandled are read here.
            base.OnKeyDown(e);
            if (!e.Handled)
            {
                switch (e.KeyData)
                {
                    case (Keys.Enter):
                        // LeaveField(true) commits the partly typed field before Changed is
                        // checked, so that input counts; the owner is updated only when DateInfo
                        // reports a change.
                        _fields.LeaveField(true);
                        if (_dateInfo.Changed)
                            _owner.Value = Value;
                        e.Handled = true;
                        break;

                    // Leaving the field first keeps a later selection update from narrowing the
                    // select-all back to one field.
                    case (Keys.Control | Keys.A):
                        _fields.LeaveField(true);
                        TextBox.SelectAll();
                        e.Handled = true;
                        break;

                    // F4 and Alt+Down only open the owner's drop-down.
                    case Keys.F4:
                    case (Keys.Alt | Keys.Down):
                        _owner.IsDroppedDown = true;
                        break;
                    case (Keys.Up):
                        // Up and Down step the current field's value up or down.
                        _fields.IncField();
                        e.Handled = true;
                        break;

                    case (Keys.Down):
                        _fields.DecField();
                        e.Handled = true;
                        break;

                    case (Keys.Left):
                        // Moving the field is followed by UpdateText so the selection jumps to the
                        // new field.
                        _fields.GoToPrevField(true);
                        UpdateText();
                        e.Handled = true;
                        break;

                    case (Keys.Right):
                        _fields.GoToNextField(true);
                        UpdateText();
                        e.Handled = true;
                        break;

                    case (Keys.Home):
                        // Home and End commit the field being edited before jumping to the first
                        // or last field.
                        _fields.LeaveField(true);
                        _fields.GoToFirstField();
                        UpdateText();
                        e.Handled = true;
                        break;

                    case (Keys.End):
                        _fields.LeaveField(true);
                        _fields.GoToLastField();
                        UpdateText();
                        e.Handled = true;
                        break;
                }
            }
        }

        /// <summary>
        /// User key input - for digits gor to next field if parsed
        /// </summary>
        /// <param name="e"></param>
        public override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (!e.Handled)
            {
                switch (e.KeyChar)
                {
                    // These characters arrive after OnKeyDown already acted on Enter and Ctrl+A;
                    // marking them handled keeps the text box from taking them as input.
                    case (char)0x01: // Ctrl+A
                    case (char)Keys.Enter:
                    case (char)Keys.Escape:
                        e.Handled = true;
                        return;
                }
                const int VK_COPY = 0x03;
                // Only printable characters other than 0x03 (the Ctrl+C character) are fed to
                // field editing.
                if (e.KeyChar != VK_COPY && !char.IsControl(e.KeyChar))
                {
                    // With no current field, for example after select-all, typing restarts at the
                    // first field.
                    if (_fields.IsCurrentFieldEmpty)
                    {
                        _fields.GoToFirstField();
                    }

                    // Checked again because moving to the first field may still leave no current
                    // field.
                    if (!_fields.IsCurrentFieldEmpty)
                    {
                        // Handled keeps editing the same field; NextField means the typed key
                        // completed the field, so the caret moves on; any other result means the
                        // field rejected the key.
                        DateTimeKeyPressResult res = _fields.CurrentFieldKeyPress(e);
                        if (res == DateTimeKeyPressResult.Handled)
                        {
                            _dateInfo.Changed = true;
                            e.Handled = true;
                        }
                        else if (res == DateTimeKeyPressResult.NextField)
                        {
                            _dateInfo.Changed = true;
                            _fields.GoToNextField(false);
                            e.Handled = true;
                        }
                        else //default
                        {
                            if (char.IsControl(e.KeyChar))
                            {
                                const int VK_BACK = 8;
                                if(e.KeyChar == VK_BACK)
                                    e.Handled = true;
                                return;
                            }
                            // go to next field on edit, if next field can handle input
                            if (
                                _fields.CurrentFieldIndex + 1 < _fields.Count &&
                                _fields[_fields.CurrentFieldIndex + 1].StartsWith(e.KeyChar)
                            )
                            {
                                // A rejected key that the next field reports it starts with moves
                                // editing there and is consumed; otherwise the key is left
                                // unhandled.
                                _fields.GoToNextField(false);
                                e.Handled = true;
                            }
                        }
                    }
                    // Rebuilding the text after each printable key makes the fields, not the raw
                    // text box, decide what is shown.
                    UpdateText();
                }
            }
        }

        /// <summary>
        /// Mouse handling - double-click selects all, single click selects clicked field
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (e.Button == MouseButtons.Left)
            {
                // A double click selects all text; a single click maps the caret the text box has
                // just placed to the field that contains it.
                if (e.Clicks > 1)
                {
                    _fields.LeaveField(true);
                    TextBox.SelectAll();
                }
                else
                {
                    _fields.AdjustSelection(TextBox.SelectionStart);
                }
            }

            // Pairs with OnMouseUp so only a press that began on this element redraws on release.
            _mouseDownOccured = true;
        }

        /// <summary>
        /// Mouse handling - update on mouse up
        /// </summary>
        /// <param name="e"></param>
        public override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (_mouseDownOccured && e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Restores the selection to the whole current field after the text box's own mouse
                // selection.
                UpdateText();
            }
            _mouseDownOccured = false;
        }

        public override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Scrolls the element into view in its host and gives focus to the underlying control.
            HostControl.ScrollIntoView(this);
            Control.Focus();
        }

        public override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Unlike Enter, losing focus pushes the value to the owner whether or not it changed.
            _owner.Value = Value;
        }

        /// <summary>
        /// Mouse wheel handling for editor
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        public override bool OnMouseWheel(MouseEventArgs e)
        {
            // A positive delta increments the current field; zero or negative decrements it.
            // Returning true marks the wheel event as handled.
            if (e.Delta > 0)
            {
                _fields.IncField();
            }
            else
            {
                _fields.DecField();
            }

            return true;
        }

        // Update date on manual text input
        public override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            // date changed
            DateTime date = _owner.Value;
            CultureInfo culture = CultureInfo.CurrentCulture;
            DateTimeStyles style = DateTimeStyles.None;
            // try parse new date from new text
            bool b = DateTime.TryParse(Text, culture, style, out date);
            // Only whether the text parses under the current culture matters: if it does not, the
            // owner's stored date is written back into the editor.
            if (!b)
            {
                // revert date - fix label text
                _owner.UpdateEditor(_owner.Value);
            }
        }

        /// <summary>
        /// Returns extended <see cref="InnerTextBox"/> class
        /// </summary>
        /// <returns></returns>
        protected override System.Windows.Forms.TextBox CreateTextBoxControl()
        {
            // The text box control is created as an InnerTextBox.
            return new InnerTextBox();
        }

        /// <summary>
        /// Gets and sets editor date time
        /// </summary>
        public DateTime Value
        {
            get
            {
                // Flushes the field being edited into DateInfo first, so a half-typed field is
                // part of the returned date.
                _fields.UpdateField();
                return _dateInfo.GetDate();
            }
            set
            {
                // LeaveField(false) ends field editing before the new date replaces the data; only
                // the date part is kept, so 14:30 on a given day becomes midnight of that day.
                _fields.LeaveField(false);
                _value = value.Date;
                _dateInfo.SetData(_value);
                UpdateText();
            }
        }

        /// <summary>
        /// Construct text from fields and set selection to current non-empty field
        /// </summary>
        private void UpdateText()
        {
            // Field texts are joined in order; with a current field its start and length are
            // selected, otherwise the caret goes to position 0 with nothing selected.
            StringBuilder sb = new StringBuilder();
            for (int i = 0; i < _fields.Count; ++i)
            {
                _fields[i].GetText(sb);
            }
            Text = sb.ToString();
            if (!_fields.IsCurrentFieldEmpty)
            {
                TextBox.Select(_fields.SelectionStart, _fields.SelectionCount);
            }
            else
            {
                TextBox.Select(0, 0);
            }
        }

        #region fields

        /// <summary>
        /// Shared with _fields through UpdateFormat; holds the date being edited and its Changed
        /// flag.
        /// </summary>
        private DateInfo _dateInfo;
        private string _format = string.Empty;
        private DateTimeFields _fields;
        private bool _mouseDownOccured;
        private DateTime _value = DateTime.Now.Date;
        /// <summary>
        /// False until the first UpdateFormat call.
        /// </summary>
        private bool _initialized = false;
        private DatePickerElement _owner;
        #endregion fields
    }
}
