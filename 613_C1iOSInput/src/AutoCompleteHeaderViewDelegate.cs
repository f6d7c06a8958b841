/*
 * Routes the autocomplete header's edits into C1AutoComplete. It also supplies a gesture delegate
 * that ignores touches landing on buttons or table views. The field's delegate hands each proposed
 * edit to HandleTextChanged and then places the caret itself.
 */
using System;
using CoreGraphics;
using Foundation;
using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Input
{
    internal class AutoCompleteHeaderViewDelegate : ComboBoxHeaderViewDelegate
    {
        private C1AutoComplete _autoComplete;
        private AutoCompleteHeaderView _headerView;
        #region Methods
        public AutoCompleteHeaderViewDelegate(C1AutoComplete autoComplete, AutoCompleteHeaderView headerView) : base(autoComplete)
        {
            _autoComplete = autoComplete;
            _headerView = headerView;
        }
        /// <summary>
        /// Unlike the base combo box delegate, this sends every edit to HandleTextChanged,
        /// deletions included. Returning false stops UIKit from applying the edit. For example,
        /// typing "p" into "hel" at range {3,0} gives "help", and the caret is placed at 4.
        /// </summary>
        public override bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString)
        {
            string currentStr = new NSString(textField.Text).Replace(range, new NSString(replacementString)).ToString();

            string substring = textField.Text.Substring(int.Parse(range.Location.ToString()), int.Parse(range.Length.ToString()));

            // Clears any remembered keyboard-highlighted item, because the list is about to be
            // refiltered.
            _autoComplete._selectedItemPosition = -1;
            _autoComplete.HandleTextChanged(textField, currentStr);
            NSRange charRange = new NSRange();
            charRange.Location = range.Location + replacementString.Length;
            charRange.Length = 0;
            if (charRange.Location <= textField.Text.Length)
            {
                UITextPosition start = textField.GetPosition(textField.BeginningOfDocument, charRange.Location);
                UITextPosition end = textField.GetPosition(start, charRange.Length);
                textField.SelectedTextRange = textField.GetTextRange(start, end);
            }

            // ComboBoxHeaderView sets cuting only while a Cut is in progress. An empty replacement
            // during that window is a cut rather than a backspace, so the removed text is put on
            // the general pasteboard here.
            if (replacementString.Length == 0 && _autoComplete._headerView != null && _autoComplete._headerView.cuting)
            {
                UIPasteboard.General.String = substring;
            }

            return false;
        }
        #endregion
    }

    /// <summary>
    /// Rejects touches on a UIButton or UITableView, so taps there reach those controls instead of
    /// the recognizer.
    /// </summary>
    internal class TapGestureDelegate : UIGestureRecognizerDelegate
    {
        public override bool ShouldReceiveTouch(UIGestureRecognizer recognizer, UITouch touch)
        {
            if (touch.View is UIButton)
            {
                return false;
            }
            if (touch.View is UITableView)
            {
                return false;
            }
            return true;
        }
    }
}
