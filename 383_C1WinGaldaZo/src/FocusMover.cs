/*
 * Moves focus out of a C1TextBox from the keyboard. A Left or Right arrow at the start or end of
 * the text tabs to the previous or next control when ExitOnLeftRightKey allows that side. Filling
 * the box to exactly MaxLength tabs forward when ExitOnLastChar is set.
 */
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    internal class FocusMover
    {
        #region Private fields

        private readonly C1TextBox _textBox;
        private bool _selectionWasOnRightPosition;

        #endregion

        internal FocusMover(C1TextBox control)
        {
            _textBox = control;
        }

        private bool IsCaretAtLeftPosition()
        {
            // Only an empty selection at index 0 counts; a selection that merely starts at 0 does
            // not.
            return _textBox.SelectionStart == 0 && _textBox.SelectionLength == 0;
        }

        private bool IsCaretAtRightPosition()
        {
            // Only the start is tested; a selection that starts at the end is necessarily empty.
            return _textBox.SelectionStart == _textBox.Text.Length;
        }

        internal void OnKeyDown(KeyEventArgs e)
        {
            if (IsCaretAtLeftPosition() )
            {
                if (_textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Both || _textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Left)
                {
                    if (e.KeyCode == Keys.Left)
                    {
                        TabToPrevControl();
                        // Marking the key handled stops the arrow from also moving the caret.
                        e.Handled = true;
                        _selectionWasOnRightPosition = IsCaretAtRightPosition();
                        return;
                    }
                }                
            }

            if (IsCaretAtRightPosition() )
            {
                if (_textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Both || _textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Right)
                {
                    if (e.KeyCode == Keys.Right)
                    {
                        TabToNextControl();
                        e.Handled = true;
                    }
                }                
            }
            
            _selectionWasOnRightPosition = IsCaretAtRightPosition();
        }

        internal void OnTextChanged()
        {
            // Skipped while IME composition is in progress, so partly composed text cannot trigger
            // the exit.
            if (_textBox.ImeCharComposition)
                return;

            // Auto-exit needs ExitOnLastChar and a positive MaxLength.
            if (!_textBox.ExitOnLastChar || _textBox.MaxLength <= 0)
                return;

            // In masked mode it waits until the caret is at the end, and it never applies in regex
            // input mode.
            if (_textBox.MaskInfo.IsMaskedMode() && (_textBox.MaskInfo.IsRegexInputMode || !IsCaretAtRightPosition()))
                return;

            // Length is counted in characters, or with JpnHelper.GetByteLength for the Byte unit,
            // and must equal MaxLength exactly.
            bool byCharCountOnly   = _textBox.MaxLengthUnit == LengthUnit.Char && _textBox.Text.Length == _textBox.MaxLength;
            bool byCharByteCountOnly = _textBox.MaxLengthUnit == LengthUnit.Byte && JpnHelper.GetByteLength(_textBox.Text) == _textBox.MaxLength;

            if (!byCharCountOnly && !byCharByteCountOnly)
                return;

            // The value is committed from the current text before focus leaves.
            _textBox.UpdateValueWithCurrentText();
            _textBox.TabToNextControl(true, false);
        }

        private void TabToPrevControl()
        {
            _textBox.TabToNextControl(false, false);
        }

        private void TabToNextControl()
        {
            _textBox.TabToNextControl(true, false);
        }
    }
}
