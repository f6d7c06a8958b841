/*
 * Text-field delegate for the combo box header. It builds on
 * KeyboardShiftingHandlerTextFieldDelegate, which moves the window clear of the keyboard. When
 * inline AutoComplete is on, typed text goes to the combo box, the caret is placed after the
 * insertion, and in editable-header mode the nearest matching row is selected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreGraphics;
using Foundation;
using UIKit;

using C1.CollectionView;
using C1.iOS.Core;
using C1.iOS.CollectionView;

namespace C1.iOS.Input
{
    internal class ComboBoxHeaderViewDelegate : KeyboardShiftingHandlerTextFieldDelegate
    {
        private C1ComboBox _comboBox;
        private DropDownMode _preEditingMode;

        private void AboveMode()
        {
            _preEditingMode = _comboBox.DropDownMode;
            _comboBox.DropDownMode = DropDownMode.AboveOrBelow;
        }

        private void CancelAboveMode()
        {
            _comboBox.DropDownMode = _preEditingMode;
        }

        #region Constructors
        /// <summary>
        /// The combo box is the view to shift, and its DropDownHeight is read each time a shift is
        /// measured. The preparation saves the current DropDownMode and forces AboveOrBelow, so a
        /// dropdown near the bottom can open above. The reset puts the saved mode back.
        /// </summary>
        internal ComboBoxHeaderViewDelegate(C1ComboBox comboBox) : base(
            () => comboBox,
            () => comboBox.DropDownHeight)
        {
            _comboBox = comboBox;
            PrepareForShift = () =>
                {
                    _preEditingMode = _comboBox.DropDownMode;
                    _comboBox.DropDownMode = DropDownMode.AboveOrBelow;
                };
            ResetShiftPreparation = () =>
                {
                    // Restores the saved mode when it differs from the current one.
                    if (_preEditingMode != _comboBox.DropDownMode)
                        _comboBox.DropDownMode = _preEditingMode;
                };
        }
        #endregion consturtors

        #region Properties
        private IList<string> _itemSources
        {
            get { return _comboBox.DisplayList; }
        }
        #endregion
        /// <summary>
        /// When inline AutoComplete is off, or on a deletion, the edit is left to UIKit.
        /// </summary>
        public override bool ShouldChangeCharacters(UITextField textField, NSRange range, string replacementString)
        {
            if (!_comboBox.AutoComplete ||
                (_comboBox.AutoComplete && replacementString.Length == 0))
                return true;

            string currentStr = new NSString(textField.Text).Replace(range, new NSString(replacementString)).ToString();
            // With no display items there is nothing to complete against. The text is stored in
            // the combo box and UIKit applies the edit.
            if (_itemSources == null || _itemSources.Count < 1)
            {
                _comboBox.UpdateTextInternal(currentStr);
                return true;
            }

            _comboBox._selectedItemPosition = -1;
            _comboBox.HandleTextChanged(textField, currentStr);
            NSRange charRange = new NSRange();
            charRange.Location = range.Location + replacementString.Length;
            charRange.Length = 0;
            // The caret goes after the inserted text only while nothing is selected. For example,
            // inserting "c" at {2,0} puts it at 3.
            if (charRange.Location <= textField.Text.Length && _comboBox.SelectedIndex == -1)
            {
                UITextPosition start = textField.GetPosition(textField.BeginningOfDocument, charRange.Location);
                UITextPosition end = textField.GetPosition(start, charRange.Length);
                textField.SelectedTextRange = textField.GetTextRange(start, end);
            }
            // In editable-header mode, the closest match to the current text is selected and
            // scrolled to the top of the dropdown.
            if (_comboBox.IsEditable && _comboBox.EditableHeader != null)
            {
                var nearistIndex = _comboBox.MatchIndex(_comboBox.Text, true);
                if (nearistIndex != -1)
                {
                    _comboBox.SelectedIndex = nearistIndex;
                    NSIndexPath path = NSIndexPath.FromRowSection(nearistIndex, 0);
                    _comboBox._dropdownView.SelectRow(path, false, UITableViewScrollPosition.Top);
                }
            }
            // The combo box has taken the new text through HandleTextChanged, so UIKit is told not
            // to apply the edit itself.
            return false;
        }
    }
}
