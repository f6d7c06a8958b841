/*
 * Handles keyboard, mouse wheel and typing for the combo box, including its own auto-suggest and
 * auto-append layer in place of the base editor's native autocomplete. CompileText first turns a
 * key press into the text it would produce. That text is matched against suggestions from the
 * custom source or the item texts, and then either completed inline with the appended tail
 * selected or used to open the drop-down filtered to the fragment. Two flags, InAutoSuggestMode
 * and InAutoAppendMode, carry the state between OnKeyPress, the drop-down form's key handlers and
 * ExitAutoSuggestMode. The remaining code keeps the item style in step with themes, fonts and
 * visual styles, brackets designer initialization and builds the base editor's autocomplete list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace C1.Win.GaldaZo
{
    partial class C1ComboBox
    {
        /// <summary>
        /// Reused across rebuilds: SetAutoCompleteSource clears and refills it, then assigns it as
        /// the base custom source in ListItems mode.
        /// </summary>
        internal AutoCompleteStringCollection AutoCompleteListItems
        {
            get
            {
                if (_autoCompleteListItems == null)
                {
                    _autoCompleteListItems = new AutoCompleteStringCollection();
                }
                return _autoCompleteListItems;
            }
        }

        internal override ErrorReasonEnum ParseContent(string text, out object parsedValue, ErrorInfo errorInfo, bool raiseEvents = true)
        {
            // After a successful base parse with translation on, text equal to an item's display
            // text is replaced by the item object itself.
            ErrorReasonEnum res = base.ParseContent(text, out parsedValue, errorInfo, raiseEvents);

            if (res == ErrorReasonEnum.NoError && TranslateValue && TextDetached)
            {
                var itemIndex = FindTextInBoundItems(text);
                if (itemIndex >= 0)
                {
                    parsedValue = Items[itemIndex];
                }
            }
            return res;
        }

        /// <summary>
        /// HideSelection value saved when the drop-down opens in append mode; HideSelection is set
        /// back to true on closing.
        /// </summary>
        private bool _savedHideSelection = true;

        internal override void OnDropDownFormVisibleChanged(bool visible)
        {
            base.OnDropDownFormVisibleChanged(visible);
            // Applies only in combined suggest and append mode. While the drop-down is open,
            // HideSelection is turned off after a short delay so the highlighted appended text
            // stays visible while the list is shown.
            if (InAutoSuggestMode && InAutoAppendMode)
            {
                if (visible)
                {
                    /* Hides the selected text while the DropDown is open. (works in conjunction with the timer)
                     */
                    if (HideSelection)
                    {
                        /* Saves the current HideSelection value. (restored while the dropdown is closing) */
                        _savedHideSelection = HideSelection;
                        RunHideSelectionTimer();
                    }
                }
                else if (!HideSelection && _savedHideSelection)
                {
                    // On closing, HideSelection is restored when it was saved as true.
                    HideSelection = true;
                }
            }
        }

        private void RunHideSelectionTimer()
        {
            // One-shot 10 ms timer: the first tick stops it and turns HideSelection off.
            System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer() { Interval = 10 };
            timer.Tick += (s, e) =>
            {
                ((Timer)s).Stop();
                HideSelection = false;
            };
            timer.Start();
        }

        #region Keyboard and Mouse events

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.MouseWheel"/> event.
        /// </summary>
        /// <param name="e">An <see cref="T:System.Windows.Forms.MouseEventArgs"/> that contains the event data. </param>
        /// <remarks>
        /// When the control isn't dropped down, scrolling the mouse wheel up or down selects the previous or next item.
        /// </remarks>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);

            // If another handler already consumed the wheel event, nothing more happens.
            HandledMouseEventArgs me = e as HandledMouseEventArgs;
            if (me != null && me.Handled)
            {
                return;
            }

            // With HandleScrolling the event is marked handled so the parent does not scroll; the
            // selection still changes below.
            if (me != null && HandleScrolling)
            {
                me.Handled = true;
            }

            if (!ReadOnly && !DroppedDown && MouseWheelSelection)
            {
                // A positive delta (wheel turned away from the user) selects the previous item;
                // zero or negative selects the next.
                if (e.Delta > 0)
                {
                    SelectPrevItem();
                }
                else
                {
                    SelectNextItem();
                }
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Read-only boxes ignore these keys and pass them straight to the base handler.
            if (!ReadOnly)
            {
                if (e.KeyCode == Keys.Down)
                {
                    e.Handled = SelectNextItem();
                }
                else if (e.KeyCode == Keys.Next)
                {
                    e.Handled = SelectNextPage();
                }
                else if (e.KeyCode == Keys.Up)
                {
                    e.Handled = SelectPrevItem();
                }
                else if (e.KeyCode == Keys.Prior)
                {
                    e.Handled = SelectPrevPage();
                }
                else if (DropDownStyle == DropDownStyle.DropDownList)
                {
                    // In DropDownList style, a key whose text is a single character jumps to the
                    // matching item, opening the list first.
                    object selected = GetItemByKeyCode(e.KeyCode);
                    if (GetKeyString(e.KeyCode).Length == 1 && selected != null)
                    {
                        ShowDropDown(false);
                        SelectedItem = selected;
                        e.Handled = true;
                    }
                }
            }

            // Called last so the base handler sees the e.Handled value set by the navigation code.
            base.OnKeyDown(e);
        }

        private bool SelectPrevItem()
        {
            // When nothing is selected but text was typed, the first arrow press selects the item
            // matching that text and selects all of it instead of moving.
            bool found = false;
            if (SelectedIndex == -1 && Text != "")
            {
                found = UpdateItemWithCurrentText();
                if (found)
                {
                    SelectAll();
                }
            }
            if (!found)
            {
                // Otherwise the index moves up one. At index 0 the target is -1, which wraps to
                // the last item only with AllowSpinLoop. From -1 with empty text the target is -2,
                // so nothing changes, yet the key is still reported as handled.
                int i = SelectedIndex - 1;
                if (i >= 0 && i < Items.Count)
                {
                    SelectedIndex = i;
                }
                else if (AllowSpinLoop && i == -1)
                {
                    SelectedIndex = Items.Count - 1;
                }
                found = true;
                // An open drop-down also moves its highlight, so the list and the editor stay in
                // step.
                if (AutoOpen && DropDownForm.Visible)
                {
                    ((C1ComboBoxItemsForm)DropDownForm).HighlightPrevItem(AllowSpinLoop, false);
                }
            }
            return found;
        }

        private bool SelectPrevPage()
        {
            // With the list open only its highlight moves a page. Otherwise the index goes back 22
            // and clamps to 0, so 10 becomes 0.
            if (AutoOpen && DropDownForm.Visible)
            {
                ((C1ComboBoxItemsForm)DropDownForm).HighlightPrevItem(AllowSpinLoop, true);
            }
            else
            {
                int i = SelectedIndex - SCROLL_COUNT;
                if (i >= 0 && i < Items.Count)
                {
                    SelectedIndex = i;
                }
                else if (Items.Count > 0)
                {
                    SelectedIndex = 0;
                }
            }
            return true;
        }

        private bool SelectNextItem()
        {
            bool found = false;
            if (SelectedIndex == -1 && Text != "")
            {
                found = UpdateItemWithCurrentText();
                if (found)
                {
                    SelectAll();
                }
            }
            if (!found)
            {
                // Moves down one. Past the last item, i equals Items.Count and wraps to 0 only
                // with AllowSpinLoop. On an empty list i is 0 and nothing changes.
                int i = SelectedIndex + 1;
                if (i >= 0 && i < Items.Count)
                {
                    SelectedIndex = i;
                }
                else if (AllowSpinLoop && i > 0)
                {
                    SelectedIndex = 0;
                }
                found = true;
                if (AutoOpen && DropDownForm.Visible)
                {
                    ((C1ComboBoxItemsForm)DropDownForm).HighlightNextItem(AllowSpinLoop, false);
                }
            }
            return found;
        }

        private bool SelectNextPage()
        {
            if (AutoOpen && DropDownForm.Visible)
            {
                ((C1ComboBoxItemsForm)DropDownForm).HighlightNextItem(AllowSpinLoop, true);
            }
            else
            {
                // Moves forward 22 and clamps to the last item; with 20 items, index 5 becomes 19.
                int i = SelectedIndex + SCROLL_COUNT;
                if (i >= 0 && i < Items.Count)
                {
                    SelectedIndex = i;
                }
                else if (Items.Count > 0)
                {
                    SelectedIndex = Items.Count - 1;
                }
            }
            return true;
        }

        /// <summary>
        /// Selects the previous item.
        /// </summary>
        public override void SpinUp()
        {
            // From 0 or -1 with AllowSpinLoop the selection wraps to the last item; a single item
            // that is already selected stays put.
            if (SelectedIndex > 0)
            {
                SelectedIndex--;
            }
            else if (AllowSpinLoop && SelectedIndex < Items.Count - 1)
            {
                SelectedIndex = Items.Count - 1;
            }
        }

        /// <summary>
        /// Selects the next item.
        /// </summary>
        public override void SpinDown()
        {
            // Moves down one, so -1 goes to 0. At the last item, AllowSpinLoop wraps to 0, and an
            // empty list is left alone.
            if (SelectedIndex < Items.Count - 1)
            {
                SelectedIndex++;
            }
            else if (AllowSpinLoop && Items.Count > 0)
            {
                SelectedIndex = 0;
            }
        }
        #endregion

        #region Autosuggest implementation

        /// <summary>
        /// Characters that count as typed text are letters, digits, whitespace, punctuation and
        /// symbols; control keys such as backspace do not.
        /// </summary>
        private bool IsCharSymbol(char c)
        {
            return char.IsLetterOrDigit(c) || char.IsWhiteSpace(c) || char.IsPunctuation(c) || char.IsSymbol(c);
        }

        /// <summary>
        /// Empty when nothing is selected, otherwise the selected substring of Text.
        /// </summary>
        private string GetSelectedText()
        {
            if (SelectionLength == 0)
            {
                return "";
            }

            return Text.Substring(SelectionStart, SelectionLength);
        }

        /// <summary>
        /// Predicts the text the key press will produce before the base editor applies it. Escape
        /// yields an empty string. A selection is removed first, since the typed key replaces it. A
        /// character is appended in auto-suggest mode or when the caret is at the end, and
        /// otherwise inserted at the caret. Backspace deletes the last character only if no
        /// selection was removed. Example: Text "Apple" with "ple" selected and key 'r' gives "Ap",
        /// then "Apr".
        /// </summary>
        private string CompileText(char key)
        {
            if (key == 27) // dismiss result if ctrl+key == 27
            {
                return "";
            }

            bool backspace = false;
            string text = Text;

            if (SelectionLength > 0)
            {
                text = text.Remove(SelectionStart, SelectionLength);
                backspace = true;
            }

            // Outside DropDownList the text is recomputed from Text, and the selection is removed
            // only when it lies within it.
            if (DropDownStyle != DropDownStyle.DropDownList)
            {
                // Get rid of selection.
                text = Text;
                if (text.Length >= SelectionStart && SelectionLength > 0)
                {
                    text = text.Remove(SelectionStart, SelectionLength);
                }
            }

            if (IsCharSymbol(key))
            {
                if (InAutoSuggestMode || SelectionStart >= text.Length)
                {
                    text += key;
                }
                else
                {
                    text = text.Insert(SelectionStart, key.ToString());
                }
            }
            else if (key == 8 && !backspace && text.Length > 0)
            {
                // backspace non-selected item
                text = text.Remove(text.Length - 1);
            }

            return text;
        }

        ///<summary>Changes selection.</summary>
        ///<param name="idx">Start.</param>
        ///<param name="l">length.</param>
        public void Select(int idx, int l)
        {
            base.Select(idx, l);
        }

        /// <summary>
        /// Lazily yields candidate strings: the custom source strings, or each item's display text
        /// in ListItems mode; any other source yields nothing.
        /// </summary>
        private IEnumerable GetSuggestions()
        {
            if (AutoCompleteSource == AutoCompleteSource.CustomSource)
            {
                foreach (var s in AutoCompleteCustomSource)
                {
                    yield return s;
                }
            }
            else if (AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                for (int i = 0; i < Items.Count; i++)
                {
                    var text = GetItemText(i);
                    yield return text;
                }
            }
        }

        /// <summary>
        /// Matching ignores case in the current culture: a candidate qualifies when it starts with
        /// text, or when it contains text and AutoSuggestMode is Contains. Duplicates are dropped
        /// and the result is sorted, so "an" over Banana, Andes and anchor gives anchor and Andes
        /// by default, plus Banana in Contains mode.
        /// </summary>
        private List<string> FindSuggestions(string text)
        {
            List<string> result = new List<string>();

            foreach (string s in GetSuggestions())
            {
                if (!result.Contains(s))
                {
                    var startIndex = s.IndexOf(text, StringComparison.CurrentCultureIgnoreCase);
                    if (startIndex == 0 || ((startIndex > 0) && (AutoSuggestMode == AutoSuggestMode.Contains)))
                    {
                        result.Add(s);
                    }
                }
            }

            result.Sort();
            return result;
        }

        /// <summary>
        /// FindSuggestions, which walks every candidate, runs only if IME composition is off, the
        /// text is non-empty, the list is closed, AutoCompleteMode includes Suggest and a source
        /// with entries exists.
        /// </summary>
        private bool CanEnterAutoSuggestMode(string text)
        {
            if (ImeCharComposition)
            {
                return false;
            }

            if (text == "")
            {
                return false;
            }

            // autosuggesting is not available while dropped down
            if (DroppedDown)
            {
                return false;
            }

            if (!AutoCompleteMode.HasFlag(AutoCompleteMode.Suggest))
            {
                return false;
            }

            // no items
            if (AutoCompleteSource != AutoCompleteSource.ListItems &&
                (AutoCompleteSource != AutoCompleteSource.CustomSource || AutoCompleteCustomSource == null || AutoCompleteCustomSource.Count == 0))
            {
                return false;
            }

            // no items to suggest
            if (FindSuggestions(text).Count == 0)
            {
                return false;
            }

            return true;
        }

        private bool CanEnterAutoAppendMode(string text)
        {
            if (ImeCharComposition)
            {
                return false;
            }

            // Unless appending is already in progress, the caret and selection must reach the end
            // of the text, so completion is only ever appended on the right.
            if (!InAutoAppendMode)
            {
                // NOTE: This clause makes the combobox always appended on the right. Dropping this clause will change it.
                if (SelectionStart + SelectionLength < Text.Length)
                {
                    return false;
                }
            }

            if (text == "")
            {
                return false;
            }

            if (!AutoCompleteMode.HasFlag(AutoCompleteMode.Append))
            {
                return false;
            }

            if (AutoCompleteSource != AutoCompleteSource.ListItems &&
                (AutoCompleteSource != AutoCompleteSource.CustomSource || 
                AutoCompleteCustomSource == null || 
                AutoCompleteCustomSource.Count == 0))
            {
                return false;
            }

            var foundItems = FindSuggestions(text);
            if (foundItems.Count == 0)
            {
                return false;
            }

            // A candidate equal to the text, ignoring case, leaves nothing to append, so append
            // mode is not entered.
            if (foundItems.FindAll(x => string.Compare(text, x, true) == 0).Count > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// After a paste, the pasted text is completed with the first suggestion as if it had been
        /// typed, and the drop-down opens filtered to it.
        /// </summary>
        internal override void SetClipboardText(string clipboardText)
        {
            base.SetClipboardText(clipboardText);
            var text = Text;

            if (CanEnterAutoAppendMode(text))
            {
                AutoSuggestText = text;
                InAutoAppendMode = true;

                // Appends the first suggestion text to the control's editing area.
                var suggestion = FindSuggestions(text)[0];
                SetText(suggestion);

                // Select the autoappended portion of the text.
                var start = suggestion.IndexOf(AutoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + AutoSuggestText.Length;
                // start falls just after the typed fragment inside the suggestion, so only the
                // completed tail is selected.
                Select(start, suggestion.Length - start);

                if (InAutoAppendMode)
                {
                    ShowDropDown(false);
                }
                else
                {
                    _openDropDownOnTextChange = true;
                }

                ((C1ComboBoxItemsForm)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);
            }
        }

        /// <summary>
        /// Raises the <see cref="E:KeyPress"/> event.
        /// </summary>
        /// <param name="e">An <see cref="KeyPressEventArgs"/> that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The text is computed before the base handles the key, so suggestions match what the
            // user is about to see.
            string text = CompileText(e.KeyChar);

            // Backspace never starts appending.
            if (e.KeyChar != 8 && CanEnterAutoAppendMode(text))
            {
                AutoSuggestText = text;
                InAutoAppendMode = true;

                // Because auto-appended text follows the cursor, the event will disappear.
                e.Handled = true;
                // The text set below already contains the typed character, so the key is swallowed
                // to stop the base from inserting it a second time.
                e.KeyChar = '\0';

                // Appends the first suggestion text to the control's editing area.
                var suggestion = FindSuggestions(text)[0];
                SetText(suggestion);

                // Select the autoappended portion of the text.
                var start = suggestion.IndexOf(AutoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + AutoSuggestText.Length;
                // Example: with suggestion "Apple" after typing "app", IndexOf gives 0 and start
                // is 3, so the selection covers "le".
                Select(start, suggestion.Length - start);
            }
            else
            {
                // Enter while an inline completion is shown accepts it: the key is swallowed and
                // the whole text is selected. Any key that does not append ends append mode.
                if (InAutoAppendMode && e.KeyChar != 8 && e.KeyChar != '.' && e.KeyChar == '\r')
                {
                    e.Handled = true;
                    e.KeyChar = '\0';
                    SelectAll();
                }
                InAutoAppendMode = false;
            }

            // Suggest mode starts independently of append, and Escape never starts it. When
            // appending, the list opens at once; otherwise opening waits for OnTextChanged through
            // _openDropDownOnTextChange.
            if (CanEnterAutoSuggestMode(text) && e.KeyChar != 27)
            {
                AutoSuggestText = text;

                InAutoSuggestMode = true;
                if (InAutoAppendMode)
                {
                    ShowDropDown(false);
                }
                else
                {
                    _openDropDownOnTextChange = true;
                }

                ((C1ComboBoxItemsForm)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);
            }

            base.OnKeyPress(e);
        }

        /// <summary>
        /// Read and reset in OnTextChanged.
        /// </summary>
        private bool _openDropDownOnTextChange;

        /// <summary>
        /// Keys that reach the drop-down form during auto-suggest keep editing the fragment shown
        /// in the editor.
        /// </summary>
        private void DropDownForm_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (InAutoSuggestMode)
            {
                // Esc - exit with cancelling the suggestion.
                if (e.KeyChar == 27)
                {
                    ExitAutoSuggestMode();
                    e.Handled = true;
                    e.KeyChar = '\0';
                    return;
                }

                // Enter - exit keeping the suggestion.
                if (e.KeyChar == '\r' || e.KeyChar == '\t')
                {
                    ExitAutoSuggestMode(true, e.KeyChar == '\r');
                    e.Handled = true;
                    e.KeyChar = '\0';
                    return;
                }

                var text = CompileText(e.KeyChar);
                AutoSuggestText = text;
                ((C1ComboBoxItemsForm)DropDownForm).SetFilter(AutoSuggestMode, AutoSuggestText);

                // An empty fragment, or one with no candidates, leaves suggest mode and puts the
                // fragment back as the text.
                if (text.Length == 0 || FindSuggestions(AutoSuggestText).Count == 0)
                {
                    ExitAutoSuggestMode();
                    return;
                }

                if (InAutoAppendMode)
                {
                    // Backspace drops the inline completion and shows only the fragment; other
                    // keys recompute the completion for the longer fragment.
                    if (e.KeyChar == 8)
                    {
                        // user pressed backspace key,
                        InAutoAppendMode = false;
                        SetText(text);
                    }
                    else
                    {
                        var suggestion = FindSuggestions(AutoSuggestText)[0];

                        // Appends the first suggestion text to the control's editing area.
                        SetText(suggestion);

                        // Select the autoappended portion of the text.
                        var start = suggestion.IndexOf(AutoSuggestText, 0, StringComparison.CurrentCultureIgnoreCase) + AutoSuggestText.Length;
                        Select(start, suggestion.Length - start);
                    }
                }
                else
                {
                    // Without an inline completion yet, SuggestAppend starts one on any key except
                    // backspace and '.'; otherwise only the fragment is shown.
                    if (e.KeyChar != 8 && e.KeyChar != '.' && AutoCompleteMode == AutoCompleteMode.SuggestAppend)
                    {
                        var suggestion = FindSuggestions(AutoSuggestText)[0];
                        InAutoAppendMode = true;

                        // Appends the first suggestion text to the control's editing area.
                        var start = suggestion.IndexOf(text, 0, StringComparison.CurrentCultureIgnoreCase) + text.Length;
                        SetText(suggestion);

                        // Select the autoappended portion of the text.
                        Select(start, suggestion.Length - start);
                    }
                    else
                    {
                        SetText(AutoSuggestText);
                    }
                }
            }
        }

        /// <summary>
        /// Delete with the completed tail selected removes everything from the caret onwards and
        /// stops appending.
        /// </summary>
        private void DropDownForm_KeyDown(object sender, KeyEventArgs e)
        {
            // Delete required auto-completion.
            if (e.KeyCode == Keys.Delete && InAutoAppendMode && SelectedText != "")
            {
                InAutoAppendMode = false;
                SetText(Text.Remove(SelectionStart));
            }
        }

        /// <summary>
        /// Exits the autosuggestion.
        /// </summary>
        /// <param name="keepText">Left the entered string.</param>
        /// <param name="selectAll">Selects the whole text after exiting.</param>
        internal void ExitAutoSuggestMode(bool keepText = false, bool selectAll = false)
        {
            // The highlighted item is read before the list closes, because the resulting text may
            // depend on it.
            C1ComboBoxItemsForm comboBoxForm = (C1ComboBoxItemsForm)DropDownForm;

            var itemText = string.Empty;
            var index = comboBoxForm.GetHotIndex();
            if (index != -1)
            {
                itemText = comboBoxForm.GetElementText(comboBoxForm.GetHotIndex());
            }
            InAutoSuggestMode = false;

            CloseDropDown(false);
            // Text after closing: cancelling outside DropDownList restores the typed fragment,
            // DropDownList with no selection empties the box, and keeping with no selection takes
            // the highlighted item's text. In all other cases the editor text is left as it is.
            if (!keepText && DropDownStyle != DropDownStyle.DropDownList)
            {
                SetText(AutoSuggestText);
            }
            else if (DropDownStyle == DropDownStyle.DropDownList && SelectedIndex == -1)
            {
                SetText("");
            }
            else if (keepText && SelectedIndex == -1 && index != -1)
            {
                SetText(itemText);
            }
            // Clears the fragment and passes the empty fragment to the form's filter.
            AutoSuggestText = "";
            comboBoxForm.SetFilter(AutoSuggestMode, AutoSuggestText);

            if (selectAll)
            {
                SelectAll();
            }
            else
            {
                Select(Text.Length, 0);
            }
        }

        /// <summary>
        /// Gets a value indicating whether C1ComboBox is in autosuggest mode.
        /// </summary>
        internal bool InAutoSuggestMode
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets a value indicating whether C1ComboBox is in "Append suggestion" mode.
        /// When it's set to true, the specific text has been appended, when the automatically chosen word was highlighted.
        /// </summary>
        internal bool InAutoAppendMode
        {
            get;
            private set;
        }
        #endregion

        #region Control's specific events and methods

        /// <summary>
        /// Built-in visual styles reset the scroll bars and apply the style with the current font;
        /// the Custom style takes scroll bars and item settings from the theme.
        /// </summary>
        internal override void OnThemeChanged(object theme, ThemeHelper themeDescriptor, C1.Win.GaldaZo.VisualStyle visualStyle)
        {
            base.OnThemeChanged(theme, themeDescriptor, visualStyle);

            var df = DropDownForm as C1ComboBoxItemsForm;
            if (visualStyle != C1.Win.GaldaZo.VisualStyle.Custom)
            {
                if (df != null)
                {
                    df.ApplyScrollBarsStyle(null);
                }
                ComboBoxStyleHelper.ApplyVisualStyleWithFont(Style, this.Font, this.VisualStyleBaseStyle);
            }
            else
            {
                if (df != null)
                {
                    df.ApplyScrollBarsStyle(theme);
                }
                ComboBoxStyleHelper.ApplySettings(Style, theme, ((IThemeAware)this).ThemeProxy, DefaultThemeRootPath);
            }
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.VisualStyleChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        /// <remarks>
        /// When the <see cref="C1Resources.VisualStyle"/> is assigned to a specific style, ensures that the <see cref="ComboBoxStyle"/> reflect this style.
        /// </remarks>
        protected override void OnVisualStyleChanged(EventArgs e)
        {
            base.OnVisualStyleChanged(e);

            // Re-applies the style only when its theme differs from the new base style.
            if (VisualStyleBaseStyle != Style.Theme)
            {
                ComboBoxStyleHelper.ApplyVisualStyleWithFont(Style, Font, VisualStyleBaseStyle);
            }
        }

        /// <summary>
        /// Raises the <see cref="C1.Win.GaldaZo.NormeRel.DropDownOpened"/> event.
        /// </summary>
        /// <param name="e">An <see cref="EventArgs"/> that contains event data.</param>
        protected override void OnDropDownOpened(EventArgs e)
        {
            base.OnDropDownOpened(e);
            // Pushes the current SetSelectedIndexImmediately and ShowTooltip values onto the form
            // each time it opens.
            DropDownForm.SuppressClosing = SetSelectedIndexImmediately;
            DropDownForm.IsDropDownBusy = ShowTooltip;
        }

        /// <summary>
        /// Raises the <see cref="C1.Win.GaldaZo.NormeRel.DropDownClosed"/> event.
        /// </summary>
        /// <param name="e">An <see cref="DropDownClosedEventArgs"/> that contains event data.</param>
        protected override void OnDropDownClosed(DropDownClosedEventArgs e)
        {
            base.OnDropDownClosed(e);
            // Closing the list by any means ends suggest mode.
            InAutoSuggestMode = false;
        }

        /// <summary>
        /// Raises the <see cref="System.Windows.Forms.Control.FontChanged"/> event.
        /// </summary>
        /// <param name="e">An <see cref="System.EventArgs"/> that contains the event data.</param>
        /// <remarks>
        /// When the font is changed, ensures that the <see cref="ComboBoxStyle"/> gets this font as the ParentFont property value.
        /// </remarks>

        protected override void OnFontChanged(EventArgs e)
        {
            base.OnFontChanged(e);
            // Keeps the item style's font in step with the control's font.
            ComboBoxStyleHelper.SetFont(Style, Font);
        }

        #endregion

        #region Default editor settings override
        /// <summary>
        /// Gets name of the drop down form type.
        /// </summary>
        protected override string DefaultDropDownFormClassName
        {
            get
            {
                // ValidateDropDownFormClassName accepts only this name.
                return typeof(C1ComboBoxItemsForm).ToString();
            }
        }

        /// <summary>
        /// Gets the time when the drop down form is created.
        /// </summary>
        protected override CreationTime DropDownFormCreationTime
        {
            get
            {
                return CreationTime.Default;
            }
        }

        /// <summary>
        /// Gets the root path of the theme settings for this control.
        /// </summary>
        protected internal override string DefaultThemeRootPath
        {
            get
            {
                // Relative path under which this control's theme settings are looked up.
                return "GaldaZo\\C1ComboBox\\";
            }
        }
        #endregion

        #region ISupportInitialize impl

        /// <summary>
        /// Set between BeginInit and EndInit; while it is set, OnTextChanged leaves the selection
        /// alone.
        /// </summary>
        private bool _isInitilizing;

        protected override void BeginInit()
        {
            _isInitilizing = true;
            base.BeginInit();
            // Style resets are held back until EndInit calls ResumeReset.
            Style.SuppressReset();
        }

        protected override void EndInit()
        {
            base.EndInit();
            _isInitilizing = false;

            // InitialSelectedIndex wins when it is valid for the loaded items; otherwise the
            // selection follows the binding source position.
            if (InitialSelectedIndex >= 0 && CanSelectIndex(InitialSelectedIndex))
            {
                SelectedIndex = InitialSelectedIndex;
            }
            else
            {
                SyncToBindingSourcePosition();
            }

            // Without a theme, the visual style is applied before style resets resume.
            if (!((IThemeAware)this).UseTheme)
            {
                ComboBoxStyleHelper.ApplyVisualStyleWithFont(Style, Font, this.VisualStyleBaseStyle);
            }
            Style.ResumeReset();

            // Built last so the autocomplete list reflects the items loaded during initialization.
            SetAutoCompleteSource();
        }

        #endregion

        #region Combobox autosuggest and autoappend implementations

        private void SetAutoCompleteSource()
        {
            // Called after the items, data source, source kind or custom source change; both
            // branches hand the base editor a collection, so it is never left without one.
            if (AutoCompleteSource == AutoCompleteSource.ListItems)
            {
                // Rebuilds the emulated ListItems source from the current display texts. A null
                // display value is added as an empty string.
                AutoCompleteListItems.Clear();
                if (Items.Count > 0)
                {
                    List<string> items = new List<string>();
                    for (int i = 0; i < Items.Count; i++)
                    {
                        items.Add(System.Convert.ToString(GetText(Items.GetBoundItem(i))));
                    }
                    AutoCompleteListItems.AddRange(items.ToArray());
                }
                base.AutoCompleteCustomSource = AutoCompleteListItems;
            }
            else
            {
                base.AutoCompleteCustomSource = _autoCompleteCustomSource;
            }
        }

        private string _autoSuggestText;

        /// <summary>
        /// The typed fragment that suggestions and the form's filter are based on; it is set
        /// whenever suggest or append mode begins.
        /// </summary>
        private string AutoSuggestText
        {
            get
            {
                return _autoSuggestText;
            }
            set
            {
                _autoSuggestText = value;
            }
        }

        #endregion

    }
}
