using System;

using Foundation;
using UIKit;

namespace C1.iOS.Input
{
    /// <summary>
    /// TextFieldDelegate to handle the event.
    /// </summary>
    internal class MaskTextFieldDelegate : UITextFieldDelegate
    {
        /// <summary>
        /// The handle a C1MaskedTextField control to manage the unit step logic.
        /// </summary>
        private MaskHandler MaskHandler
        {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the mode is insert or overwrite.
        /// </summary>
        private bool IsInsertMode
        {
            get;
            set;
        }
        
        /// <summary>
        /// The content of text editor before each modification.
        /// </summary>
        internal string OldText
        {
            get;
            set;
        } = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="MaskTextFieldDelegate"/> class
        /// </summary>
        /// <param name="maskHandler">the value of MaskHandler is sent to the current object</param>
        /// <param name="textField">the masked text field</param>
        internal MaskTextFieldDelegate(MaskHandler maskHandler, C1MaskedTextField textField)
        {
            this.MaskHandler = maskHandler;
            IsInsertMode = false;
        }

        /// <summary>
        /// Tells the delegate that editing began in the specified text field.
        /// </summary>
        /// <param name="textField">The text field for which editing began</param>
        public override void EditingStarted(UITextField textField)
        {
            // Keeps the text as it was before editing, then puts the cursor on the first editable
            // slot instead of on a leading literal.
            OldText = textField.Text;

            if (this.MaskHandler != null)
            {
                NSRange TStart;
                TStart.Length = 0;
                TStart.Location = (nint)this.MaskHandler.GetValidPosition(0u, true);
                SetSelectedTextFor(textField, TStart);
            }
        }

        /// <summary>
        /// Tells the delegate that the specified text field should be reset.
        /// </summary>
        /// <param name="textField">The text field to be reset</param>
        /// <returns>Whether the text field should be reset or not</returns>
        public override bool ShouldReturn(UITextField textField)
        {
            // Return dismisses the keyboard.
            if (textField.IsFirstResponder)
            { 
                textField.ResignFirstResponder();
            }

            return true;
        }

        /// <summary>
        /// Asks the delegate if the specified text should be changed.
        /// </summary>
        /// <param name="textField">The text field containing the text</param>
        /// <param name="range">The range of characters to be replaced</param>
        /// <param name="replacementString">The replacement string</param>
        /// <returns>Whether the specified text should be changed or not</returns>
        public override bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString)
        {
            // With no mask, UIKit applies the edit itself.
            this.OldText = textField.Text;
            if (this.MaskHandler.Mask == null || this.MaskHandler.Mask.Length == 0)
            {
                return true;
            }

            if (this.MaskHandler != null && replacementString != null)
            {
                // Must be set before ApplyMaskTo, which skips spaces only while deleting.
                this.MaskHandler.IsDelete = (replacementString.Length == 0) ? true : false;
                string str = "";

                NSRange cursorStart;
                if (replacementString.Length == 0)  // Delete
                {
                    // The deletion goes ahead only if the text after the range can shift left into
                    // the slots from range.Location. Otherwise the text stays unchanged.
                    if (this.MaskHandler.IsStringValid(textField.Text, (uint)(range.Location + range.Length), (uint)range.Location))
                    {
                        str = (string)new NSString(textField.Text).Replace(range, new NSString(replacementString));
                        // Read before Text is replaced, so a cut copies the removed characters to
                        // the pasteboard.
                        string deletedChar = textField.Text.Substring(int.Parse(range.Location.ToString()), int.Parse(range.Length.ToString()));
                        textField.Text = this.MaskHandler.ApplyMaskTo(str);

                        // The cursor moves back to just after the nearest editable slot.
                        cursorStart.Location = (nint)this.MaskHandler.GetValidPosition((uint)range.Location, false);

                        cursorStart.Length = 0;
                        SetSelectedTextFor(textField, cursorStart);

                        C1MaskedTextField control = textField as C1MaskedTextField;
                        if (control != null && control.cuting)
                        {
                            UIPasteboard.General.String = deletedChar;
                        }
                    }
                }
                else // Insert
                {
                    str = (string)new NSString(textField.Text).Replace(range, new NSString(replacementString));
                    textField.Text = this.MaskHandler.ApplyMaskTo(str);
                    // The cursor goes past the characters the mask accepted and any literals after
                    // them, capped at the text length. Example: mask "(000)" and typing "1" at 0
                    // give "(1__)" with the cursor at 2.
                    uint firstValidPos = this.MaskHandler.GetValidPosition((uint)range.Location, true);
                    uint cursorPos = firstValidPos + this.MaskHandler.GetAppliedCharsNum(replacementString, firstValidPos);
                    uint newCursorPos = this.MaskHandler.GetValidPosition(cursorPos, true);
                    cursorStart.Location = newCursorPos > textField.Text.Length ? textField.Text.Length : (nint)newCursorPos;
                    cursorStart.Length = 0;
                    SetSelectedTextFor(textField, cursorStart);
                }

                // Runs only when a placeholder is set and the edited text begins with an
                // underscore, whatever PromptChar is.
                if (!string.IsNullOrEmpty(textField.Placeholder) && !string.IsNullOrEmpty(str) && str.Substring(0, 1).Equals("_"))
                {
                    ((C1MaskedTextField)(textField)).SetBasePlaceHolder();
                }
            }

            // The text was already set above, so UIKit must not apply the edit as well.
            return false;
        }

        /// <summary>
        /// The select string for the control.
        /// </summary>
        public void SetSelectedTextFor(UITextField control, NSRange range)
        {

            // A location past the end of the text leaves the selection unchanged.
            if (range.Location <= control.Text.Length)
            {
                UITextPosition begin = control.GetPosition(control.BeginningOfDocument, range.Location);
                UITextPosition end = control.GetPosition(begin, range.Length);
                control.SelectedTextRange = control.GetTextRange(begin, end);
            }
        }
    }
}
