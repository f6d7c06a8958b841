using Android.Graphics;
using Android.OS;
using Android.Text;
using Android.Text.Style;
using Android.Views;
using Android.Views.Accessibility;
using Android.Views.InputMethods;
using Android.Widget;
using C1.Android.Core;
using C1.Android.DataCollection;
using Java.Lang;
using static C1.Android.Core.CX;

namespace C1.Android.Input
{
    internal class MaskElement : Java.Lang.Object
    {
        const char MASK_ELEMENT_NONE = '\0';

        internal char Wildcard { get; set; }

        internal MaskCharCaseType CharCase { get; set; }

        internal char Literal { get; set; }

        internal bool IsOptional { get; set; }

        internal bool IsVague { get; set; }

        /// <summary>
        /// Exactly one of Wildcard or Literal holds the mask character; the other is set to NUL.
        /// </summary>
        internal MaskElement(char maskChar, bool isWildcard, bool isOptional, MaskCharCaseType caseType)
        {
            if (isWildcard)
            {
                Wildcard = maskChar;
                Literal = MASK_ELEMENT_NONE;
            }
            else
            {
                Wildcard = MASK_ELEMENT_NONE;
                Literal = maskChar;
            }
            IsOptional = isOptional;
            CharCase = caseType;
            IsVague = false;
        }
    }

    internal class MaskTextFieldDelegate : Java.Lang.Object, ITextWatcher, INoCopySpan
    {
        private MaskHandler MaskHandler { get; set; }

        private bool IsInsertMode { get; set; }

        public C1MaskedTextView TextField { get; set; }

        internal string OldText { get; set; } = string.Empty;

        internal MaskTextFieldDelegate(MaskHandler maskHandler, C1MaskedTextView textField)
        {
            MaskHandler = maskHandler;
            IsInsertMode = false;
            TextField = textField;
            OldText = TextField.Text;
        }

#if C1DROPDOWN // the drop-down (C1DropDown.cs) is not in the build yet; nothing calls this constructor: it returns with it
        private MaskTextFieldDelegate(MaskHandler maskHandler, C1MaskedTextView textField, C1DropDown parent)
        {
            MaskHandler = maskHandler;
            IsInsertMode = false;
            TextField = textField;
            OldText = TextField.Text;
        }
#endif

        public void AfterTextChanged(IEditable s)
        {
        }

        public void BeforeTextChanged(ICharSequence s, int start, int count, int after)
        {
            // The text before the edit is kept so a deletion can be checked against what was
            // removed.
            OldText = s.ToString();

            MaskRange range = new MaskRange();

            if ((MaskHandler != null) && (!string.IsNullOrEmpty(TextField.Text)))
            {
                range.Length = 0;
            }
        }

        /// <summary>
        /// Re-applies the mask to the whole text, then puts the caret on the next valid mask
        /// position; edits made while no mask is set pass through unchanged.
        /// </summary>
        public void OnTextChanged(ICharSequence s, int start, int before, int count)
        {
            if (MaskHandler.Mask == null || MaskHandler.Mask.Length == 0)
            {
                return;
            }

            string insertStr = "";

            insertStr = s.SubSequence(start, start + count);

            if (MaskHandler != null && insertStr != null)
            {
                MaskHandler.IsDelete = insertStr.Length == 0 ? true : false;
                string newText = "";
                MaskRange range;
                range.Location = start;
                // The span size is the net change; replacing 3 characters with 1 gives before 3,
                // count 1 and Length 2.
                range.Length = System.Math.Abs(before - count);
                C1MaskedTextView control = TextField;
                if (insertStr.Length == 0)
                {
                    // A deletion is only applied when the removed span of OldText, from
                    // range.Location up to range.Location + range.Length, is valid for the mask;
                    // otherwise the text and caret are left as the edit made them.
                    if (MaskHandler.IsStringValid(OldText, (uint)(range.Location + range.Length), (uint)range.Location))
                    {
                        newText = s.ToString();
                        control.Text = MaskHandler.ApplyMaskTo(newText);
                        range.Location = (int)MaskHandler.GetValidPosition((uint)range.Location, false);
                        range.Length = 0;
                        SetSelectedTextFor(control, range);
                    }
                }
                else
                {
                    newText = s.ToString();
                    control.Text = MaskHandler.ApplyMaskTo(newText);
                    // The caret skips literals: it starts at the next valid slot from the edit
                    // start, advances by the number of inserted characters the mask accepted, then
                    // moves to the following valid slot.
                    uint newPosition = MaskHandler.GetValidPosition((uint)range.Location, true);
                    uint appliedChar = MaskHandler.GetAppliedCharsNum(insertStr, newPosition);
                    uint newPosition2 = newPosition + appliedChar;
                    uint currentCaretPosition = MaskHandler.GetValidPosition(newPosition2, true);
                    // The result is clamped to the masked text's length, because the mask can make
                    // the text shorter than the computed position.
                    range.Location = (int)((currentCaretPosition > TextField.Text.Length) ? (uint)TextField.Text.Length : currentCaretPosition);
                    range.Length = 0;
                    SetSelectedTextFor(control, range);
                }
            }
        }

        public void SetSelectedTextFor(C1MaskedTextView control, MaskRange range)
        {
            // Positions past the end of the text are ignored rather than passed to SetSelection.
            if (range.Location <= control.Text.Length)
            {
                ((EditText)control).SetSelection(range.Location);
            }
        }
    }
}
