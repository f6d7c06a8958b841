/*
 * Moves focus out of a C1TextBox in response to keyboard input. Left at the start or Right at the
 * end leaves the box when ExitOnLeftRightKey allows that direction, and CheckAutoExit tabs forward
 * once the text reaches MaxLength.
 */
using System;
using System.Windows.Forms;
using C1.Win.GaldaZo;

internal class TextBoxKeyNavigator
{
    private readonly C1TextBox textBox;

    private bool wasAtEnd;

    internal TextBoxKeyNavigator(C1TextBox textBox)
    {
        this.textBox = textBox;
    }

    private bool IsAtStart()
    {
        if (this.textBox.SelectionStart == 0)
            return this.textBox.SelectionLength == 0;
        return false;
    }

    /// <summary>
    /// Only SelectionStart is checked, so a caret at the text length counts as the end.
    /// </summary>
    private bool IsAtEnd()
    {
        return this.textBox.SelectionStart == this.textBox.Text.Length;
    }

    /// <summary>
    /// The key is marked handled only when focus moves; wasAtEnd records the end state after each
    /// key.
    /// </summary>
    internal void HandleKeyDown(KeyEventArgs e)
    {
        if (this.IsAtStart() && (this.textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Both || this.textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Left) && e.KeyCode == Keys.Left)
        {
            this.MoveToPrevious();
            e.Handled = true;
        }
        else if (this.IsAtEnd() && (this.textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Both || this.textBox.ExitOnLeftRightKey == ExitOnLeftRightKey.Right) && e.KeyCode == Keys.Right)
        {
            this.MoveToNext();
            e.Handled = true;
        }
        this.wasAtEnd = this.IsAtEnd();
    }

    /// <summary>
    /// Boxes without a mask always pass the caret check; masked ones need non-regex input and the
    /// caret at the end. The length is counted in characters or, for Byte units, by
    /// WidthHelper.GetWidth, and must equal MaxLength exactly before the value is committed and
    /// focus moves on.
    /// </summary>
    internal void CheckAutoExit()
    {
        if (!this.textBox.ImeCharComposition && (this.textBox.ExitOnLastChar && this.textBox.MaxLength > 0))
        {
            // In masked mode the caret must also be at the end, unless the mask is in regex input mode.
            if (!this.textBox.MaskInfo.IsMaskedMode() || !this.textBox.MaskInfo.IsRegexInputMode && this.IsAtEnd())
            {
                if (this.textBox.MaxLengthUnit == LengthUnit.Char && this.textBox.Text.Length == this.textBox.MaxLength || this.textBox.MaxLengthUnit == LengthUnit.Byte && WidthHelper.GetWidth(this.textBox.Text) == this.textBox.MaxLength)
                {
                    this.textBox.UpdateValueWithCurrentText();
                    this.textBox.TabToNextControl(true, false);
                }
            }
        }
    }

    private void MoveToPrevious()
    {
        this.textBox.TabToNextControl(false, false);
    }

    private void MoveToNext()
    {
        this.textBox.TabToNextControl(true, false);
    }
}
