using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Windows;

namespace C1.WPF
{
    #region MaskedTextBox

    /// <summary>
    /// Displays a masked TextBox control that enables easy data entry and editing.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Always)]
    [LicenseProvider]
    public class C1MaskedTextBox : C1TextBoxBase
    {
        //This is the language notifier object that helps us update our culture as soon as any change has been made with the xaml Language attribute
        private LanguageChangeNotifier _langNotifier;

        /// <summary>
        /// Reentrancy guards. Each one suppresses its own property's change handler while the
        /// control writes that property itself.
        /// </summary>
        [Flags]
        private enum Flags
        {
            IgnoreTextChange = 0x01,
            IgnoreValueChange = 0x02,
            IgnorePromptChange = 0x20,

            /// <summary>
            /// LASTCOMMON is the same bit as IgnoreValueChange; it is an alias, not a separate
            /// flag.
            /// </summary>
            LASTCOMMON = IgnoreValueChange
        }

        #region Fields
        /// <summary>Identifies the Culture dependency property.</summary>
        [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.")]
        public static readonly DependencyProperty CultureProperty = DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(C1MaskedTextBox), new PropertyMetadata(CultureInfo.CurrentCulture, OnCulturePropertyChanged));
        /// <summary>Identifies the Value dependency property.</summary>
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register("Value", typeof(string), typeof(C1MaskedTextBox), new PropertyMetadata(OnValuePropertyChanged));
        /// <summary>Identifies the Mask dependency property.</summary>
        public static readonly DependencyProperty MaskProperty = DependencyProperty.Register("Mask", typeof(string), typeof(C1MaskedTextBox), new PropertyMetadata(OnMaskPropertyChanged));
        /// <summary>Identifies the PromptChar dependency property.</summary>
        public static readonly DependencyProperty PromptCharProperty = DependencyProperty.Register("PromptChar", typeof(char), typeof(C1MaskedTextBox), new PropertyMetadata('\0', OnPromptCharPropertyChanged));
        /// <summary>Identifies the TextMaskFormatProperty dependency property.</summary>
        public static readonly DependencyProperty TextMaskFormatProperty = DependencyProperty.Register("TextMaskFormat", typeof(MaskFormat), typeof(C1MaskedTextBox), new PropertyMetadata(MaskFormat.IncludePrompt, OnTextMaskFormatPropertyChanged));
        /// <summary>Identifies the ReplaceMode dependency property.</summary>
        public static readonly DependencyProperty ReplaceModeProperty = DependencyProperty.Register("ReplaceMode", typeof(bool), typeof(C1MaskedTextBox), new PropertyMetadata(false));
        #endregion Fields

        #region Construction
        static C1MaskedTextBox()
        {
        }

        /// <summary>
        /// Initializes a new instance of the C1MaskedTextBox class.
        /// </summary>
        public C1MaskedTextBox()
        {
            SetCustomDefaultValues();
        }

        void SetCustomDefaultValues()
        {
            // Setting the prompt before any mask exists also pushes '_' into the tokenized mask
            // through OnPromptCharChanged.
            PromptChar = '_';
            SelectionChanged += C1MaskedTextBox_SelectionChanged;
            TextMaskFormat = MaskFormat.IncludePrompt;

            // A change to the element's Language is written back through the Culture property, so
            // mask processing follows Language.
            _langNotifier = new LanguageChangeNotifier(this, c => { this.Culture = c; });
        }
        #endregion Construction

        #region Properties
        /// <summary>
        /// Gets or sets the culture that is used to select characters in the input mask.
        /// </summary>
        [Obsolete("The Culture property is obsolete, use the FrameworkElement.Language property instead.")]
        public CultureInfo Culture
        {
            get { return (CultureInfo)GetValue(CultureProperty); }
            set { SetValue(CultureProperty, value); }
        }

        private static void OnCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox box = d as C1MaskedTextBox;
            Debug.Assert(box != null);
            CultureInfo oldValue = (CultureInfo)e.OldValue;
            box.OnCultureChanged(oldValue);
        }

        private readonly TokenizedMask _tokenizedMask = new TokenizedMask();

        /// <summary>
        /// Gets a value that indicates whether the masked TextBox has valid input.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return _tokenizedMask.GetIsValid();
            }
        }

        private IList<string> _prevTextSymbols = new List<string>();

        private int _lastCorrectCursorPosition = 0;

        /// <summary>
        /// Gets or sets the text in the inner masked TextBox control.
        /// </summary>
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox box = d as C1MaskedTextBox;
            Debug.Assert(box != null);
            string oldValue = (string)e.OldValue;
            box.OnValueChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the input mask.
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        private static void OnMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox box = d as C1MaskedTextBox;
            Debug.Assert(box != null);
            string oldValue = (string)e.OldValue;
            box.OnMaskChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the character to use, in place of underscore characters, as a prompt symbol.
        /// </summary>
        [TypeConverter(typeof(CharConverter))]
        public char PromptChar
        {
            get { return (char)GetValue(PromptCharProperty); }
            set { SetValue(PromptCharProperty, value); }
        }

        private static void OnPromptCharPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox box = d as C1MaskedTextBox;
            Debug.Assert(box != null);
            char oldValue = (char)e.OldValue;
            box.OnPromptCharChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value that indicates how literals and prompts are included in the formatted string.
        /// </summary>
        public MaskFormat TextMaskFormat
        {
            get { return (MaskFormat)GetValue(TextMaskFormatProperty); }
            set { SetValue(TextMaskFormatProperty, value); }
        }

        private static void OnTextMaskFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox box = d as C1MaskedTextBox;
            Debug.Assert(box != null);
            MaskFormat oldValue = (MaskFormat)e.OldValue;
            box.OnTextMaskFormatChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value that indicates whether the control has replace or insert mode.
        /// </summary>
        public bool ReplaceMode
        {
            get { return (bool)GetValue(ReplaceModeProperty); }
            set { SetValue(ReplaceModeProperty, value); }
        }

        #endregion Properties
        #region Events
        /// <summary>
        /// Occurs when the masked text is changed after the inner masked TextBox validates the result of an input edit.
        /// </summary>
        public event MaskedTextChangedEventHandler MaskedTextChanged;

        #endregion Events
        #region Public methods
        public void UpdateValue()
        {
        }
        #endregion Public methods
        #region Internal methods
        /// <summary>
        /// Called when Culture property is changed.
        /// </summary>
        /// <param name="oldValue">Old value of the changed property.</param>
        private void OnCultureChanged(CultureInfo oldValue)
        {
            // A null culture is refused by restoring the previous value, which triggers this
            // handler again with a non-null culture.
            if (Culture == null)
            {
                Culture = oldValue;
            }
            else if (_tokenizedMask.Culture != Culture)
            {
                _tokenizedMask.Culture = Culture;
                UpdateText(0, true);
            }
        }

        /// <summary>
        /// Called when Mask property is changed.
        /// </summary>
        /// <param name="old">Old value of the changed property.</param>
        private void OnMaskChanged(string old)
        {
            bool wasEmpty = _tokenizedMask.IsEmpty;
            // The current text is captured, with prompts, before the mask changes, so it can be
            // kept as plain text if the new mask is empty.
            string wrongText = CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(MaskFormat.IncludePrompt, true)).TrimEnd(' ');
            _tokenizedMask.UpdateMask(CompositeTextUtils.ConvertToSymbolList(Mask), true);
            // A mask may carry its own prompt. Copying it back under IgnorePromptChange avoids a
            // second update from OnPromptCharChanged.
            UpdatePromptFromMask();
            if (!wasEmpty && _tokenizedMask.IsEmpty)
            {
                Text = wrongText;
            }
            else
            {
                // Moving from no mask to a mask feeds the existing free text through the mask so
                // typed characters are kept.
                if (wasEmpty && !_tokenizedMask.IsEmpty)
                {
                    int resultPos;
                    _tokenizedMask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(Text), 0, false, out resultPos);
                }

                UpdateText(0, true);
            }
        }

        /// <summary>
        /// Called when PromptChar property is changed.
        /// </summary>
        /// <param name="old">Old value of the changed property.</param>
        private void OnPromptCharChanged(char old)
        {
            // Skipped while UpdatePromptFromMask copies the mask's prompt into PromptChar, so the
            // mask's prompt is not written back to itself.
            if (GetFlag(Flags.IgnorePromptChange)) { return; }
            _tokenizedMask.PromptPresenter = PromptChar.ToString();
            UpdateText(0, true);
        }

        /// <summary>
        /// Called when TextMaskFormat property is changed.
        /// </summary>
        /// <param name="old">Old value of the changed property.</param>
        private void OnTextMaskFormatChanged(MaskFormat old)
        {
            // Only Value depends on the format; the displayed text always keeps prompts and
            // literals.
            UpdateValueProperty();
        }

        /// <summary>
        /// Called when Value property is changed.
        /// </summary>
        /// <param name="old">Old value of the changed property.</param>
        private void OnValueChanged(string old)
        {
            // Ignored while the control writes Value from the text, so the text is not reset to
            // its own formatted value.
            if (GetFlag(Flags.IgnoreValueChange))
                return;
            // A null Value clears the text. The new text is then run through the mask by the text
            // change handling.
            Text = Value ?? "";
        }
        #endregion
        #region C1TextBoxBase
        internal override void OnWatermarkChanged(object oldValue)
        {
            base.OnWatermarkChanged(oldValue);
            UpdateIsWatermarked();
        }

        /// <summary>
        /// Gets a value indicating whether the watermark should be visible.
        /// </summary>
        public override bool IsWatermarked
        {
            get
            {
                // With a mask, the box counts as empty when no user-entered characters remain
                // after prompts and literals are dropped. An empty or null watermark never shows.
                bool empty = (_tokenizedMask.IsEmpty ? string.IsNullOrEmpty(Text) : _tokenizedMask.GetTextSymbols(MaskFormat.ExcludePromptAndLiterals).Count == 0) && Watermark != null && Watermark.ToString().Length > 0;
                if (IsReadOnly)
                {
                    return empty;
                }
                // A read-only box shows the watermark even when it has focus.
                return !IsFocused & empty;
            }
        }

        internal override void OnTextTranslation()
        {
            base.OnTextTranslation();
            
            // Text written by UpdateText itself must not be reprocessed as user input.
            if (GetFlag(Flags.IgnoreTextChange))
                return;
            ProcessTextChangeAndUpdate();
        }

        /// <summary>
        /// Called when Value changed.
        /// </summary>
        /// <param name="e">Event data.</param>
        protected virtual void OnMaskedTextChanged(MaskedTextChangedEventArgs e)
        {
            if (MaskedTextChanged != null)
                MaskedTextChanged(this, e);
        }
        #endregion C1TextBoxBase
        #region Implementation

        /// <summary>
        /// Processes the current control text and returns the result.
        /// </summary>
        /// <returns>The result of the text processing.</returns>
        private TextProcessingInfo ProcessTextChange()
        {
            // Replace mode makes removals behave as backspace inside the mask.
            bool useBackspaceForRemoving = ReplaceMode;
            bool noMask = _tokenizedMask.IsEmpty;
            // Without a mask the text is accepted unchanged.
            if (noMask) { return new TextProcessingInfo(Text, SelectionStart, true); }
            IList<string> newTextSymbols = CompositeTextUtils.ConvertToSymbolList(Text);
            // The edit is found by comparing the previous symbols with the current ones around the
            // caret.
            TextChangeInfo textChange = CompositeTextUtils.GetTextChange(_prevTextSymbols, newTextSymbols, SelectionStart);
            List<string> newSymbols = new List<string>();
            List<string> removedSymbols = new List<string>();
            int startPos = 0;
            // The overlap of added and removed symbols counts as replacement. Extra added symbols
            // become insertions, and extra removed symbols become a removal count passed as
            // startPos. Example: two removed and five added gives two replacements and three
            // insertions.
            int commonPartLength = Math.Min(textChange.AddedLength, textChange.RemovedLength);
            for (int pos = textChange.Offset; pos < textChange.Offset + commonPartLength; ++pos)
                newSymbols.Add(newTextSymbols[pos]);
            if (textChange.AddedLength > textChange.RemovedLength)
            {
                int addingStart = textChange.Offset + commonPartLength;
                int addingLength = textChange.AddedLength - textChange.RemovedLength;
                for (int pos = addingStart; pos < addingStart + addingLength; ++pos)
                    removedSymbols.Add(newTextSymbols[pos]);
            }
            else
            {
                startPos = textChange.RemovedLength - textChange.AddedLength;
            }

            int resultPos = 0;
            bool success = _tokenizedMask.ProcessTextChange(textChange.Offset, newSymbols, removedSymbols,
                startPos, useBackspaceForRemoving, out resultPos);
            // The caret never moves back past the current selection start.
            return new TextProcessingInfo(CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols()),
                Math.Max(resultPos, SelectionStart), success);
        }

        /// <summary>
        /// Processes the current control text and updates the control.
        /// </summary>
        private void ProcessTextChangeAndUpdate()
        {
            TextProcessingInfo result = ProcessTextChange();
            UpdateText(result.CursorPosition, result.IsSuccess);
        }

        /// <summary>
        /// Updates the text in the masked TextBox.
        /// </summary>
        /// <param name="cursorPosition">The text caret position after the update.</param>
        /// <param name="success">Sets the value indicating whethere the text was successfully changed.</param>
        private void UpdateText(int cursorPosition, bool success)
        {
            MaskedTextChangedEventArgs eventArgs = null;
            string oldText = CompositeTextUtils.ConvertSymbolListToString(_prevTextSymbols);
            if (_tokenizedMask.IsEmpty)
            {
                _prevTextSymbols = CompositeTextUtils.ConvertToSymbolList(Text);
                if (oldText != Text)
                    eventArgs = new MaskedTextChangedEventArgs(Text, oldText);
                UpdateValueProperty();
            }
            else
            {
                // The caret is read before Text is assigned, because the assignment can move it.
                int currentSelectionStart = SelectionStart;
                SetFlag(Flags.IgnoreTextChange, true);
                try
                {
                    IList<string> newTextSymbols = _tokenizedMask.GetTextSymbols();
                    string newText = CompositeTextUtils.ConvertSymbolListToString(newTextSymbols);

                    // Text is assigned only when the mask's rendering differs, which avoids
                    // needless caret jumps and re-entry.
                    if (Text != newText)
                    {
                        Text = newText;

                        // Keep the text caret position if paste operation is failed
                        if (!success) { SelectionStart = _lastCorrectCursorPosition; }
                        else
                        {
                            // A caret at position 0 is left there.
                            if (currentSelectionStart != 0 && cursorPosition >= 0) { SelectionStart = cursorPosition; }
                            _lastCorrectCursorPosition = SelectionStart;
                        }
                    }

                    // The stored symbols are updated even when Text was already equal, so the next
                    // edit is diffed against the masked text.
                    _prevTextSymbols = newTextSymbols;
                    if (oldText != newText)
                        eventArgs = new MaskedTextChangedEventArgs(newText, oldText);
                    UpdateValueProperty();
                }
                finally
                {
                    SetFlag(Flags.IgnoreTextChange, false);
                }
            }
            // The event is raised after the guard flag is cleared, so handlers may set Text and
            // have it processed normally.
            if (eventArgs != null)
                OnMaskedTextChanged(eventArgs);
        }

        private void UpdateValueProperty()
        {
            SetFlag(Flags.IgnoreValueChange, true);
            try
            {
                // Without a mask Value mirrors Text. Otherwise Value is formatted by
                // TextMaskFormat, which can differ from the displayed text.
                string maskedText = _tokenizedMask.IsEmpty ? Text : CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(TextMaskFormat));
                if (Value != maskedText) Value = maskedText;
            }
            finally
            {
                SetFlag(Flags.IgnoreValueChange, false);
            }
        }

        private void UpdatePromptFromMask()
        {
            // Reads the first character of PromptPresenter, so it must not be empty. Nothing is
            // done when the prompt already matches.
            if (_tokenizedMask.PromptPresenter[0] == PromptChar) { return; }
            SetFlag(Flags.IgnorePromptChange, true);
            try
            {
                PromptChar = _tokenizedMask.PromptPresenter[0];
            }
            finally
            {
                SetFlag(Flags.IgnorePromptChange, false);
            }
        }

        private class TextProcessingInfo
        {
            public TextProcessingInfo(string text, int cursorPosition, bool isSuccess)
            {
                Text = text;
                CursorPosition = cursorPosition;
                IsSuccess = isSuccess;
            }

            public string Text { get; private set; }

            public int CursorPosition { get; private set; }

            public bool IsSuccess { get; private set; }
        }
        #endregion Implementation

        #region event handling
        private void C1MaskedTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Every selection change is recorded as the caret to restore after a rejected edit.
            _lastCorrectCursorPosition = SelectionStart;
        }

        Flags _flags = 0;

        private bool GetFlag(Flags flag)
        {
            return (_flags & flag) == flag;
        }

        private void SetFlag(Flags flag, bool on)
        {
            if (on) { _flags |= flag; }
            else
            {
                _flags &= ~flag;
            }
        }

        #endregion
    }
    #endregion

    #region MaskedTextChangedEventArgs
    /// <summary>
    /// Provides data for the C1MaskedTextBox control's MaskedTextChanged event.
    /// </summary>
    public class MaskedTextChangedEventArgs : EventArgs
    {
        private readonly string _oldText;
        private readonly string _newText;

        /// <summary>
        /// Provides data for the C1MaskedTextBox control's MaskedTextChanged event.
        /// </summary>
        /// <param name="newText">The new C1MaskedTextBox text value.</param>
        /// <param name="oldText">The old C1MaskedTextBox text value.</param>
        public MaskedTextChangedEventArgs(string newText, string oldText)
        {
            _newText = newText;
            _oldText = oldText;
        }

        /// <summary>
        /// Gets the old C1MaskedTextBox text value.
        /// </summary>
        /// <value>The old value of the C1MaskedTextBox text.</value>
        public string OldText
        {
            get
            {
                return _oldText;
            }
        }

        /// <summary>
        /// Gets the new C1MaskedTextBox text value.
        /// </summary>
        /// <value>The new value of the C1MaskedTextBox text.</value>
        public string NewText
        {
            get
            {
                return _newText;
            }
        }
       
    }
    #endregion
}
