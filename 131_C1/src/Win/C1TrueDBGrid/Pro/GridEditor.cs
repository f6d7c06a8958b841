using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Util;

#if GRIDPRO
namespace C1.Win.C1TrueDBGrid.Pro
#else
namespace C1.Win.C1TrueDBGrid
#endif
{
    [ToolboxItem(false)]
    internal class GridEditor : Util.BaseControls.MaskedTextBox
    {
        internal GridEditor()
            : base()
        {
            Visible = false;
            BorderStyle = BorderStyle.None;
            _formatter.PlaceHolder = ' ';
            Size = new Size(0,0);
        }

        bool _init;
        internal bool _dropdown;
        internal bool _allowDrag;
        internal bool _drag;
        internal int _selStart;
        internal int _selLength;
        internal bool _isFloating;
        internal bool _tabProcessing;
        internal bool _shiftTabProcessing;
        internal bool NotFiredLostFocus { get; private set; }
        ContentAlignment _align = ContentAlignment.TopLeft;
        internal Rectangle _parentClientRect = Rectangle.Empty;
        Rectangle _cellRect = Rectangle.Empty;
        Util.BaseControls.MaskedTextBox _formatter = new Util.BaseControls.MaskedTextBox();

        private string FormatDateTimeValue(DateTime value, string mask, string format)
        {
            // if there is no mask text will be formatted using DateTimeFormat with specified format
            if (string.IsNullOrEmpty(mask))
                return value.ToString(format);

            var dateTimePatterns = new List<string>();

            if (!string.IsNullOrEmpty(format)) // try specified format first
                dateTimePatterns.Add(format);

            // fill other combinations for current culture
            var info = CultureInfo.CurrentCulture.DateTimeFormat;
            dateTimePatterns.AddRange(info.GetAllDateTimePatterns());

            // use maskedProvider to find best matching pattern,
            // best - is a pattern used completely in formatting
            var mp = new System.ComponentModel.MaskedTextProvider(mask);
            var maxSkip = -1;
            var bestResult = value.ToString();
            foreach (var pattern in dateTimePatterns)
            {
                try
                {
                    int testPosition;
                    MaskedTextResultHint resultHint;
                    var stringedValue = value.ToString(pattern);
                    if (mp.VerifyString(stringedValue, out testPosition, out resultHint) 
                        && testPosition > maxSkip)
                    {
                        maxSkip = testPosition;
                        bestResult = stringedValue;
                    }
                }
                catch (System.FormatException)
                {
                    continue;
                }
                catch (System.ArgumentOutOfRangeException)
                {
                    continue;
                }
            }

            return bestResult;
        }

        void _positionEditor(bool textChanged = false)
        {
            Rectangle r = _cellRect;
            int lines = LineCount;
            int lineHeight = (int)Math.Round(Font.GetHeight());
            int desiredEditorHeight = lines * lineHeight + lines;
            int editorWidth = r.Width - 2;

            // 1/ allow editor to grow beyond cell boundaries - if required space for new text is more than current cell size
            // 2/ prefer grow size in the larger half of the parent
            // 3/ if sum of required space and cell position is smaller - all is natural do nothing - default behavior
            // 4/ adjust editor height if it exceeds needed size - to prevent empty lines display
            if (_dropdown && desiredEditorHeight > r.Height)
            {
                var freeSpaceAbove = _cellRect.Bottom - _parentClientRect.Top; // space from parent top to cell bottom
                var freeSpaceBelow = _parentClientRect.Bottom - _cellRect.Top; // space from cell top to parent bottom
                var upward = freeSpaceAbove > freeSpaceBelow; // which side of the parent is larger 
                var maxHeight = upward
                    ? freeSpaceAbove
                    : freeSpaceBelow;
                r.Height = Math.Min(desiredEditorHeight + 2, maxHeight);
                var pos = _cellRect.Location; // get original location
                if (upward)
                {
                    pos.Y = (_cellRect.Bottom - r.Height); // adjust only vertical coordinate
                    r.Location = pos;
                }
                    
                var style = (int)Win32.GetWindowLong(Handle, -16);
                if ((style & 0x00800000) == 0) // 00000000 10000000 00000000 00000000
                {
                    editorWidth = r.Width - 5;
                    // Turn on flat border
                    style |= 0x00800000; 
                    // Set new window style
                    Win32.SetWindowLong(Handle, -16, style);
                }
            }
            else 
            {
                var style = (int)Win32.GetWindowLong(Handle, -16);
                if ((style & 0x00800000) != 0) // 00000000 10000000 00000000 00000000
                {
                    // Clear flat border style
                    style &= ~0x00800000; 
                    // Set new window style
                    Win32.SetWindowLong(Handle, -16, style);
                }
                if (desiredEditorHeight > r.Height)
                {
                    NotFiredLostFocus = true;
                    Multiline = false;
                    NotFiredLostFocus = false;
                }
            }
            Location = r.Location;
            Size = r.Size;

            var rect = new Win32.RECT(2, 0, editorWidth, r.Height);
            int offset = (rect.Height - desiredEditorHeight);

            switch (_align) {
                case ContentAlignment.MiddleLeft:
                case ContentAlignment.MiddleCenter:
                case ContentAlignment.MiddleRight:
                    if (offset > 0)
                        rect.Offset(0, offset / 2);
                    break;
                case ContentAlignment.BottomLeft:
                case ContentAlignment.BottomCenter:
                case ContentAlignment.BottomRight:
                    if (offset > 0)
                        rect.Offset(0, offset);
                    break;
            }

            Win32.SendMessageRect(Handle, 0xB3 /*EM_SETRECT*/, IntPtr.Zero, ref rect);

            if (TextLength > 0 && _isFloating && !textChanged)
                SelectionLength = TextLength;

            ScrollToCaret();
        }

        protected override void OnTextChanged(EventArgs e)
        {
            if (!_init)
            {
                base.OnTextChanged(e); // fire OnTextChanged event
                _positionEditor(true);
   
            }
        }

        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);
            if (Visible)
            {
                UpdateDisplay();
                _positionEditor();

            }

        }

        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            base.OnKeyPress(e);
            if (e.Handled) return;
            if (e.KeyChar == '\r' || e.KeyChar == (char)27 || e.KeyChar == '\t')
            { // occasionally, for some reason trying '\r' keys.  This shuts that
                // right down.      
                e.Handled = true;
            }
            if (e.KeyChar == 9787)
            { // remove the smiley face the comes up when user 
                //tries to overpress the max length bounds.
                e.Handled = true;
            }
        }

        protected override bool IsInputKey(Keys keyData)
        {
            if ((keyData & ~Keys.Modifiers) == Keys.Tab)
            {
                return true;
            }
            return base.IsInputKey(keyData);
        }

        bool _canDrag(int selStart, int selLen)
        {
            if (_allowDrag)
            {
                Point pt = Control.MousePosition;
                pt = PointToClient(pt);
                int charIndex = Win32.LOWORD(CharFromPos(pt));
                int nEnd = selStart + selLen;
                if (selLen > 0 && charIndex >= selStart && charIndex <= nEnd)
                {
                    return true;
                }
            }
            return false;
        }
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            if (_canDrag(_selStart, _selLength))
            {
                _drag = true;
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (_drag)
            {
                SelectionStart = _selStart;
                SelectionLength = _selLength;
                _drag = false;
                DoDragDrop(SelectedText, DragDropEffects.Copy | DragDropEffects.Move);
                return;
            }
            if (_canDrag(SelectionStart, SelectionLength))
            {
                _selStart = SelectionStart;
                _selLength = SelectionLength;
                Cursor = Cursors.Default;
            }
            else
            {
                Cursor = Cursors.IBeam;
                _selStart = _selLength = 0;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            _selStart = _selLength = 0;
            _drag = false;
        }

        #region INormeRel
        /// <summary>
		/// Initializes the UITypeEditor. Sets its appearance based on the a list
		/// of attributes specified.
		/// </summary>
		/// <param name="value">Value of the cell being edited.</param>
		/// <param name="ea">List of attributes.</param>
        public void NormeRelInitialize(object value, System.Collections.IDictionary ea)
		{
            _init = true;
            TabStop = false;
            Visible = false;
            AutoSize = false;
            AcceptsReturn = true;
            
            Mask = (string)C1EmbeddedEditor.GetAttribute(ea, "EditMask", "");
            _formatter.Mask = Mask;

            string fmt = (string)C1EmbeddedEditor.GetAttribute(ea, "Format", "");
            if (value is DateTime) {
                Text = FormatDateTimeValue((DateTime)value, Mask, fmt);
            } else {
                SetText(value != null ? value.ToString() : "");
            }
            Multiline = true;

            BackColor = Color.FromArgb(255, (Color)C1EmbeddedEditor.GetAttribute(ea, "BackColor", BackColor));
            ForeColor = Color.FromArgb(255, (Color)C1EmbeddedEditor.GetAttribute(ea, "ForeColor", ForeColor));
            Font = (Font)C1EmbeddedEditor.GetAttribute(ea, "Font", Font);
            ReadOnly = (bool)C1EmbeddedEditor.GetAttribute(ea, "ReadOnly", false);
            MaxLength = (int)C1EmbeddedEditor.GetAttribute(ea, "MaxLength", 0);
            WordWrap = (bool)C1EmbeddedEditor.GetAttribute(ea, "WordWrap", true);
            _align = (ContentAlignment)C1EmbeddedEditor.GetAttribute(ea, "ContentAlignment", ContentAlignment.TopLeft);
            _isFloating = (bool)C1EmbeddedEditor.GetAttribute(ea, "EndOnArrowsWhenAllSelected", false);
            _tabProcessing = (bool)C1EmbeddedEditor.GetAttribute(ea, "AcceptTab", false);
            _shiftTabProcessing = (bool)C1EmbeddedEditor.GetAttribute(ea, "AcceptShiftTab", false);
            if (_align == ContentAlignment.BottomLeft || _align == ContentAlignment.MiddleLeft || _align == ContentAlignment.TopLeft)
            {
                TextAlign = HorizontalAlignment.Left;
            }
            if (_align == ContentAlignment.BottomCenter || _align == ContentAlignment.MiddleCenter || _align == ContentAlignment.TopCenter)
            {
                TextAlign = HorizontalAlignment.Center;
            }
            if (_align == ContentAlignment.BottomRight || _align == ContentAlignment.MiddleRight || _align == ContentAlignment.TopRight)
            {
                TextAlign = HorizontalAlignment.Right;
            }
            _init = false;
		}

        /// <summary>
		/// Returns the value being edited by the UITypeEditor.
        /// </summary>
        /// <returns>Object being handled by the UITypeEditor.</returns>
        public object NormeRelGetValue()
		{
            return Content;
		}

        /// <summary>
        /// Sets the value of the UITypeEditor.
        /// </summary>
        /// <param name="value">Value to be assigned to the editor.</param>
        public void NormeRelSetValue(object value)
        {
            Text = value.ToString();
		}


        /// <summary>
        /// Gets the editing Style of the UITypeEditor
        /// </summary>
        /// <returns>The UITypeEditorEditStyle of the UITypeEditor.</returns>
        public UITypeEditorEditStyle NormeRelGetStyle()
        {
			return UITypeEditorEditStyle.None;
        }

        /// <summary>
        /// Called prior to closing UITypeEditor.
        /// Lets the editor validate user's data.
        /// </summary>
        public bool NormeRelValueIsValid()
        {
            return IsValid();
        }

        /// <summary>
        /// Update the bounds of the TextBox. Needed when the edit control updates its location
        /// or when the number of rows changes. 
        /// </summary>
        /// <param name="r">New cell rectangle.</param>
        public void NormeRelUpdateBounds(Rectangle r)
        {
            int style = (int)Win32.GetWindowLong(Handle, -16);
            if ((style & 0x00800000) != 0) // 00000000 10000000 00000000 00000000
            {
                // Clear flat border
                style &= ~0x00800000; 
                // Set new window style
                Win32.SetWindowLong(Handle, -16, style);
            }
            Bounds = r;

            var rect = new Win32.RECT(2, 0, r.Width - 5, r.Height); 
            
            Win32.SendMessageRect(Handle, 179 /*EM_SETRECT*/, IntPtr.Zero, ref rect);
            _cellRect = r;
        }

        public bool NormeRelKeyDownFinishEdit(System.Windows.Forms.KeyEventArgs e)
        {
            return NormeRelKeyDownFinishEdit(this, e, _isFloating);
        }

        public string NormeRelFormat(object val, string mask)
        {
            _formatter.Mask = mask;
            _formatter.Text = val.ToString();
            return _formatter.Text;
        }

        internal static bool NormeRelKeyDownFinishEdit(TextBox ctl, KeyEventArgs e, bool isFloating)
        {
            var retVal = false;
            int lines, start, selLen, len;
            bool shift = (e.KeyData & Keys.Shift) != 0;

            start = ctl.SelectionStart;
            selLen = ctl.SelectionLength;
            len = ctl.TextLength;
            switch (e.KeyCode)
            {
                case Keys.Left:
                    if (!shift)
                    {
                        if (start == 0 && selLen == 0)
                        {
                            retVal = true;
                        }
                        else
                        {
                            if (isFloating && selLen == len)
                            {
                                retVal = true;
                            }
                        }
                    }
                    break;
                case Keys.Right:
                    if (!shift)
                    {
                        if (start > len - 1)
                        {
                            retVal = true;
                        }
                        else
                        {
                            if (isFloating && selLen == len)
                            {
                                retVal = true;
                            }
                        }
                    }
                    break;
                case Keys.Escape:
                    retVal = true;
                    break;
                case Keys.Down:
                    lines = (int)Win32.SendMessage(ctl.Handle, 0xBA /*EM_GETLINECOUNT*/, IntPtr.Zero, IntPtr.Zero);
                    retVal = (int)Win32.SendMessage(ctl.Handle, 0xC9 /*EM_LINEFROMCHAR*/, new IntPtr(ctl.SelectionStart), IntPtr.Zero) >= lines -1;
                    break;
                case Keys.Up:
                    retVal = (int)Win32.SendMessage(ctl.Handle, 0xC9 /*EM_LINEFROMCHAR*/, new IntPtr(ctl.SelectionStart), IntPtr.Zero) == 0;
                    break;
                case Keys.PageUp:
                    retVal = true;
                    break;
                case Keys.PageDown:
                    retVal = true;
                    break;
                case Keys.Tab:
                    retVal = true;
                    break;
                case Keys.End:
                    break;
                case Keys.Home:
                    break;
            }
            return retVal;
        }

        internal static bool NormeRelKeyDownFinishEdit(DateTimePicker ctl, KeyEventArgs e)
        {
            // ok, we are in a dropdown, lets look for our key presses
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.Return:
                    /* Closes drop down */
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    ctl.ShowUpDown = !ctl.ShowUpDown;
                    return true;
                case Keys.Escape:
                    /* Close drop down */
                    e.Handled = true;
                    return true;
                // do no special processing for all others (they will NOT hide drop down in any case)
                default: return false;
            }
        }

        internal static bool NormeRelKeyDownFinishEdit(ComboBox ctl, KeyEventArgs e)
        {
            // ok, we are in a dropdown, lets look for our key presses
            var mbCombo = ctl.DropDownStyle == ComboBoxStyle.DropDownList;
            int selText = ctl.SelectionStart, selLen = ctl.SelectionLength;
            switch (e.KeyCode)
            {
                case Keys.Tab:
                case Keys.PageUp:
                case Keys.PageDown:
                    return true;
                case Keys.Return:
                    // only if no modifier
                    return e.Modifiers == Keys.None;
                case Keys.Escape:
                    e.Handled = true;
                    return true;
                case Keys.Left:
                    if (mbCombo) return true;
                    else if (selText == 0 && selLen == 0) return true;
                    break;
                case Keys.Right:
                    if (mbCombo) return true;
                    else if (selText >= ctl.Text.Length && selLen == 0) return true;
                    break;
            }
            // all others pass to input control
            return false;
        }
        #endregion
    }
}
