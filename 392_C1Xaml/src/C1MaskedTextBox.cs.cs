/*
 * Implements a masked text box on top of C1TextBoxBase. Each edit to Text is diffed against the
 * previously rendered symbols, replayed into a TokenizedMask, and the mask's rendering is written
 * back as Text. Property callbacks route Culture, Mask, PromptChar, AutoConvert and Value changes
 * into the mask or the text. UpdateText and UpdateValueProperty keep Text, _prevTextSymbols and
 * Value in step and raise MaskedTextChanged. Bits in _flags stop the control's own writes to Text,
 * Value and PromptChar from re-entering their handlers. Mask changes made while not loaded are
 * applied later by UpdateAfterdDeferment, which compares against _lastLoadedMask.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Windows.UI.Xaml;

namespace C1.Xaml
{
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Always)]
    public partial class C1MaskedTextBox : C1TextBoxBase
    {
        #region Fields

        #region Dependency Properties

        /// <summary>
        /// Defaults to the culture that is current when the class initializes; OnCultureChanged
        /// reverts a null assignment.
        /// </summary>
        public static readonly DependencyProperty CultureProperty =
            DependencyProperty.Register("Culture", typeof(CultureInfo), typeof(C1MaskedTextBox),
                new PropertyMetadata(CultureInfo.CurrentCulture, OnCulturePropertyChanged));

        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register("Value", typeof(string), typeof(C1MaskedTextBox),
                new PropertyMetadata((string)null, OnValuePropertyChanged));

        public static readonly DependencyProperty MaskProperty =
            DependencyProperty.Register("Mask", typeof(string), typeof(C1MaskedTextBox),
                new PropertyMetadata((string)null, OnMaskPropertyChanged));

        /// <summary>
        /// The default (char)0 is overwritten with the mask's own prompt character by
        /// UpdatePromptFromMask when a mask is applied.
        /// </summary>
        public static readonly DependencyProperty PromptCharProperty =
            DependencyProperty.Register("PromptChar", typeof(char), typeof(C1MaskedTextBox),
                new PropertyMetadata((char)0, OnPromptCharPropertyChanged));

        public static readonly DependencyProperty TextMaskFormatProperty =
            DependencyProperty.Register("TextMaskFormat", typeof(MaskFormat), typeof(C1MaskedTextBox),
                new PropertyMetadata(MaskFormat.IncludePrompt, OnTextMaskFormatPropertyChanged));

        /// <summary>
        /// Has no change callback; ProcessTextChange reads it at the start of each edit.
        /// </summary>
        public static readonly DependencyProperty ReplaceModeProperty =
            DependencyProperty.Register("ReplaceMode", typeof(bool), typeof(C1MaskedTextBox),
                new PropertyMetadata(false));

        public static readonly DependencyProperty AutoConvertProperty =
            DependencyProperty.Register("AutoConvert", typeof(bool), typeof(C1MaskedTextBox),
                new PropertyMetadata((bool)true, OnAutoConvertPropertyChanged));

        #endregion Dependency Properties

        /// <summary>
        /// Holds the mask and the symbols entered into it. AutoConvert starts true to match the
        /// AutoConvert property default, because the change callback only runs when the value
        /// changes.
        /// </summary>
        readonly TokenizedMask _tokenizedMask = new TokenizedMask
        {
            AutoConvert = true
        };
        /// <summary>
        /// Text as split into symbols at the last UpdateText; ProcessTextChange diffs the current
        /// Text against it to find what the user changed.
        /// </summary>
        IList<string> _prevTextSymbols = new List<string>();

        /// <summary>
        /// Set once OnApplyTemplate runs; until then UpdateValueProperty writes Value only when the
        /// computed value is non-empty.
        /// </summary>
        private bool _isLoaded;
        /// <summary>
        /// Caret position that UpdateText restores when the mask rejects an edit; refreshed after
        /// each accepted edit and by the selection handler.
        /// </summary>
        private int _lastCorrectCursorPosition;
        /// <summary>
        /// Mask seen at the last load or unload; UpdateAfterdDeferment reloads the mask only when
        /// Mask differs from it or the text has changed.
        /// </summary>
        private string _lastLoadedMask = "";

        /// <summary>
        /// Bit set of Flags values, read and written only through GetFlag and SetFlag.
        /// </summary>
        private Flags _flags;

        private enum Flags
        {
            /// <summary>
            /// Set while loaded and for the duration of UpdateValue; OnMaskChanged ignores Mask
            /// changes while it is clear.
            /// </summary>
            IsLoaded = 0x04,
            // Ignoring text changes made by the control itself
            IgnoreTextChange = 1,
            // Ignoring changes from the Value property
            IgnoreValueChange = 2,
            /// <summary>
            /// Alias with the same bit as IgnoreValueChange, not a separate flag.
            /// </summary>
            LASTCOMMON = IgnoreValueChange,
            /// <summary>
            /// Set while UpdatePromptFromMask copies the mask's prompt into PromptChar, so
            /// OnPromptCharChanged skips that write.
            /// </summary>
            IgnorePromptChange = 0x20,
        }

        #endregion //Fields

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MaskedTextBox"/> class.
        /// </summary>
        public C1MaskedTextBox()
        {
            DefaultStyleKey = typeof(C1TextBoxBase); //use C1TextBoxBase style
            SetCustomDefaultValues();
        }
        #endregion //Constructors

        #region Public Properties

        public CultureInfo Culture
        {
            get
            {
                return (CultureInfo)GetValue(CultureProperty);
            }
            set
            {
                SetValue(CultureProperty, value);
            }
        }
        /// <summary>
        /// Passes the previous culture along so OnCultureChanged can revert a null value.
        /// </summary>
        private static void OnCulturePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox c = d as C1MaskedTextBox;
            var oldValue = (CultureInfo)e.OldValue;
            c.OnCultureChanged(oldValue);
        }

        /// <summary>
        /// Gets a value indicating whether this <see cref="C1MaskedTextBox"/> has masterd text that is not in conflict with it's mask. 
        /// </summary>
        public bool IsValid
        {
            // Delegates to the mask, so validity reflects only the symbols currently held in
            // _tokenizedMask.
            get { return _tokenizedMask.GetIsValid(); }
        }

        #endregion

        #region Dendency Properties

        /// <summary>
        /// Gets or sets the value of the <see cref="C1MaskedTextBox"/>. 
        /// </summary>
        public string Value
        {
            get { return (string)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        private static void OnValuePropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox C1MaskedTBox = d as C1MaskedTextBox;
            string oldValue = (string)e.OldValue;
            C1MaskedTBox.OnValueChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the formatting mask. 
        /// </summary>
        public string Mask
        {
            get { return (string)GetValue(MaskProperty); }
            set { SetValue(MaskProperty, value); }
        }

        private static void OnMaskPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox C1MaskedTBox = d as C1MaskedTextBox;
            string oldValue = (string)e.OldValue;
            C1MaskedTBox.OnMaskChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets the prompt mask character. 
        /// </summary>
        public char PromptChar
        {
            get { return (char)GetValue(PromptCharProperty); }
            set { SetValue(PromptCharProperty, value); }
        }

        private static void OnPromptCharPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox C1MaskedTBox = d as C1MaskedTextBox;
            char oldValue = (char)e.OldValue;
            C1MaskedTBox.OnPromptCharChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value indicating how the text is included in the <see cref="C1MaskedTextBox"/>.
        /// </summary>
        public MaskFormat TextMaskFormat
        {
            get { return (MaskFormat)GetValue(TextMaskFormatProperty); }
            set { SetValue(TextMaskFormatProperty, value); }
        }

        private static void OnTextMaskFormatPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox C1MaskedTBox = d as C1MaskedTextBox;
            MaskFormat oldValue = (MaskFormat)e.OldValue;
            C1MaskedTBox.OnTextMaskFormatChanged(oldValue);
        }

        /// <summary>
        /// Gets or sets a value that determines whether typed input replaces or inserts masked text. 
        /// </summary>
        public bool ReplaceMode
        {
            get { return (bool)GetValue(ReplaceModeProperty); }
            set { SetValue(ReplaceModeProperty, value); }
        }


        /// <summary>
        /// Gets or sets a value that determines is auto converion of invlid symbols enabled.
        /// </summary>
        public bool AutoConvert
        {
            get { return (bool)GetValue(AutoConvertProperty); }
            set { SetValue(AutoConvertProperty, value); }
        }

        private static void OnAutoConvertPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            C1MaskedTextBox C1MaskedTBox = d as C1MaskedTextBox;
            bool oldValue = (bool)e.OldValue;
            C1MaskedTBox.OnAutoConvertChanged(oldValue);
        }

        #endregion //Dendency Properties

        #region Events

        /// <summary>
        /// Raised by UpdateText only when the rendered text differs from the previous render, after
        /// Value has already been updated.
        /// </summary>
        public event MaskedTextChangedEventHandler MaskedTextChanged;

        #endregion //Events

        #region Public Methods

        // this method has to be public because it can be called during binding update
        public void UpdateValue()
        {
            // if we don't do this, we can get infinite binding feedback loop
            if (GetFlag(Flags.IsLoaded))
            {
                // Also returns when the control is already loaded, because the Loaded handler sets
                // the same flag.
                return;
            }
            // Marks the call as in progress, so a nested call triggered while
            // UpdateAfterdDeferment writes Text or Value returns at once; finally clears the flag
            // even if that throws.
            SetFlag(Flags.IsLoaded, true);
            try
            {
                UpdateAfterdDeferment();
            }
            finally
            {
                SetFlag(Flags.IsLoaded, false);
            }
        }
        #endregion //Public Methods

        #region Overridden Methods

        // ----------------------------------------------------------------
        protected override void OnApplyTemplate()
        {
            // Recorded so that later UpdateValueProperty calls may write an empty Value.
            _isLoaded = true;
            base.OnApplyTemplate();
        }

        #endregion //Overridden Methods

        #region Event Handlers

        private void OnCultureChanged(CultureInfo oldValue)
        {
            // A null culture is refused: assigning the old value re-enters this handler with that
            // value.
            if (Culture == null)
            {
                Culture = oldValue;
                return;
            }

            // Only a real change re-renders, so assigning the same culture leaves text and caret
            // alone.
            if (_tokenizedMask.Culture != Culture)
            {
                _tokenizedMask.Culture = Culture;
                UpdateText(0, true);
            }
        }

        private void OnMaskChanged(string old)
        {
            // Before loading, mask changes are picked up by UpdateAfterdDeferment instead.
            if (!GetFlag(Flags.IsLoaded))
            {
                return;
            }

            // Remembered so the transitions to and from an empty mask can be handled specially
            // below.
            bool wasEmptyMask = _tokenizedMask.IsEmpty;
            // Trim spaces from the right, otherwise, if no more characters are required for the old mask, 
            // the text change event will report unwanted range changes
            string oldText = CompositeTextUtils
                .ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(MaskFormat.IncludePrompt, true))
                .TrimEnd(' ');

            // Replaces the mask; UpdatePromptFromMask then copies the new mask's prompt character
            // into PromptChar.
            _tokenizedMask.UpdateMask(CompositeTextUtils.ConvertToSymbolList(Mask), true);
            UpdatePromptFromMask();

            // Removing the mask leaves the last rendered text, prompts included, as plain text.
            if (!wasEmptyMask && _tokenizedMask.IsEmpty)
            {
                Text = oldText;
                return;
            }

            // Adding a mask to plain text inserts the whole current Text into the mask from offset
            // 0; the rejection position is discarded.
            if (wasEmptyMask && !_tokenizedMask.IsEmpty)
            {
                int rejectedPosition;
                _tokenizedMask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(Text), 0, false, out rejectedPosition);
            }
            UpdateText(0, true);
        }

        private void OnPromptCharChanged(char old)
        {
            if (GetFlag(Flags.IgnorePromptChange))
            {
                return;
            }
            // Only this character becomes the presenter. UpdateText(0, true) then re-renders and
            // moves the caret to 0 if the rendered text changes.
            _tokenizedMask.PromptPresenter = PromptChar.ToString();
            UpdateText(0, true);
        }

        private void OnTextMaskFormatChanged(MaskFormat old)
        {
            // Only Value depends on this format; Text keeps the mask's default rendering, so it is
            // not redrawn.
            UpdateValueProperty();
        }

        private void OnValueChanged(string old)
        {
            if (GetFlag(Flags.IgnoreValueChange))
            {
                return;
            }
            // A null Value is written to Text as an empty string.
            Text = Value ?? "";
        }

        internal override void OnWatermarkChanged(object oldValue)
        {
            base.OnWatermarkChanged(oldValue);
            // Whether a watermark shows depends on the watermark itself, so the state is
            // recomputed after each change.
            UpdateIsWatermarked();
        }

        // ----------------------------------------------------------------
        /// <summary>
        /// Gets a value indicating whether a watermark should be displayed.
        /// </summary>
        public override bool IsWatermarked
        {
            get
            {
                // With a mask, the box counts as empty when no symbols remain after dropping
                // prompts and literals; without a mask the raw Text is checked. A watermark whose
                // string form is empty never shows.
                var res = (_tokenizedMask.IsEmpty
                        ? string.IsNullOrEmpty(Text)
                        : _tokenizedMask.GetTextSymbols(MaskFormat.ExcludePromptAndLiterals).Count == 0) &&
                    Watermark != null
                    && Watermark.ToString().Length > 0;
                // Read-only boxes show the watermark regardless of focus; editable ones hide it
                // while focused.
                if (IsReadOnly)
                {
                    return res;
                }
                return !IsFocused & res;
            }
        }

        internal override void OnTextTranslation()
        {
            base.OnTextTranslation();
            // Text written by UpdateText sets this flag, so that text is not diffed and replayed
            // into the mask a second time.
            if (GetFlag(Flags.IgnoreTextChange))
            {
                return;
            }
            ProcessTextChangeAndUpdate();
        }

        protected virtual void OnMaskedTextChanged(MaskedTextChangedEventArgs e)
        {
            if (MaskedTextChanged != null)
            {
                MaskedTextChanged(this, e);
            }
        }
        private void OnAutoConvertChanged(bool oldValue)
        {
            // Pushes the setting into the mask. It affects only later edits, because the current
            // text is not re-rendered.
            if (_tokenizedMask != null)
            {
                _tokenizedMask.AutoConvert = AutoConvert;
            }
        }

        // ----------------------------------------------------------------
        private TextProcessingInfo ProcessTextChange()
        {
            bool replaceMode = ReplaceMode;
            // Without a mask the edit is accepted as typed and the caret stays where it is.
            if (_tokenizedMask.IsEmpty)
            {
                return new TextProcessingInfo(Text, SelectionStart, true);
            }

            IList<string> currentTextSymbols = CompositeTextUtils.ConvertToSymbolList(Text);
            // Finds the changed range between the previous and current symbol lists, using
            // SelectionStart to place it.
            TextChangeInfo change = CompositeTextUtils.GetTextChange(_prevTextSymbols, currentTextSymbols, SelectionStart);

            List<string> newChars = new List<string>();
            List<string> removeChars = new List<string>();
            int charsToLeftCount = 0;

            // The first min(added, removed) added symbols overwrite removed positions and go to
            // newChars. Any extra added symbols go to removeChars, and any surplus removals become
            // charsToLeftCount. For example, 3 added over 1 removed gives 1 in newChars and 2 in
            // removeChars; 0 added over 2 removed gives charsToLeftCount 2.
            int replaceCount = Math.Min(change.AddedLength, change.RemovedLength);
            for (int ind = change.Offset; ind < change.Offset + replaceCount; ind++)
            {
                newChars.Add(currentTextSymbols[ind]);
            }
            if (change.AddedLength > change.RemovedLength)
            {
                int actualOffset = change.Offset + replaceCount;
                int extendedLength = change.AddedLength - change.RemovedLength;
                for (int ind = actualOffset; ind < actualOffset + extendedLength; ind++)
                {
                    removeChars.Add(currentTextSymbols[ind]);
                }
            }
            else
            {
                charsToLeftCount = change.RemovedLength - change.AddedLength;
            }
            int rejectedPosition;
            // The mask applies the edit at change.Offset, using the ReplaceMode value read at the
            // start of this method.
            bool success = _tokenizedMask.ProcessTextChange(change.Offset, newChars, removeChars, charsToLeftCount, replaceMode,
                out rejectedPosition);
            // The caret never moves left of where the user left it; it goes to the rejection
            // position only when that lies further right.
            return new TextProcessingInfo(
                CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols()),
                Math.Max(rejectedPosition, SelectionStart),
                success);
        }


        // ----------------------------------------------------------------
        private void ProcessTextChangeAndUpdate()
        {
            TextProcessingInfo change = ProcessTextChange();
            UpdateText(change.CursorPosition, change.IsSuccess);
        }

        // ----------------------------------------------------------------
        /// <summary>
        /// Assumes _prevTextSymbols contains actual text. 
        /// </summary>
        private void UpdateText(int cursorPosition, bool success)
        {

            MaskedTextChangedEventArgs args = null;
            // Taken before any update, so the event reports the change since the last render.
            string oldText = CompositeTextUtils.ConvertSymbolListToString(_prevTextSymbols);

            // Without a mask Text is kept as typed; only the symbol cache, Value and the event are
            // updated.
            if (_tokenizedMask.IsEmpty)
            {
                _prevTextSymbols = CompositeTextUtils.ConvertToSymbolList(Text);
                if (oldText != Text)
                {
                    args = new MaskedTextChangedEventArgs(Text, oldText);
                }
                UpdateValueProperty();
                if (args != null)
                    OnMaskedTextChanged(args);
                return;
            }

            int oldPosition = SelectionStart;
            // Set so that assigning Text below is not processed again by OnTextTranslation;
            // cleared in finally even if something throws.
            SetFlag(Flags.IgnoreTextChange, true);
            try
            {
                IList<string> newTextSymbols = _tokenizedMask.GetTextSymbols();
                string newText = CompositeTextUtils.ConvertSymbolListToString(newTextSymbols);


                if (Text != newText)
                {
                    Text = newText;

                    // A rejected edit puts the caret back at the last accepted position.
                    if (!success)
                    {
                        SelectionStart = _lastCorrectCursorPosition;
                    }
                    else
                    {
                        // A caret at 0 stays there and a negative position is ignored; the
                        // resulting caret becomes the new fallback position.
                        if ((oldPosition != 0) && (cursorPosition >= 0))
                        {
                            SelectionStart = cursorPosition;
                        }
                        _lastCorrectCursorPosition = SelectionStart;
                    }
                }

                // Cached even when Text already matched, so the next diff starts from the rendered
                // text.
                _prevTextSymbols = newTextSymbols;

                if (oldText != newText)
                {
                    args = new MaskedTextChangedEventArgs(newText, oldText);
                }
                UpdateValueProperty();
            }
            finally
            {
                SetFlag(Flags.IgnoreTextChange, false);
            }

            // Raised after the flag is cleared, so any Text a handler writes is processed
            // normally.
            if (args != null)
                OnMaskedTextChanged(args);
        }

        private void UpdateValueProperty()
        {
            // Stops OnValueChanged from writing Value back into Text.
            SetFlag(Flags.IgnoreValueChange, true);
            try
            {
                // Without a mask Value mirrors Text; with a mask it is the mask's symbols rendered
                // in TextMaskFormat.
                string value = _tokenizedMask.IsEmpty
                        ? Text
                        : CompositeTextUtils.ConvertSymbolListToString(_tokenizedMask.GetTextSymbols(TextMaskFormat));
                // Before the template is applied an empty result is not written, so an existing
                // Value is not cleared by empty text.
                if (_isLoaded || !String.IsNullOrEmpty(value))
                {
                    // Comparing first avoids a redundant SetValue and its change callback.
                    if (Value != value)
                    {
                        Value = value;
                    }
                }
            }
            finally
            {
                SetFlag(Flags.IgnoreValueChange, false);
            }
        }

        private void UpdatePromptFromMask()
        {
            // Only the first character of the mask's prompt presenter is compared and copied.
            if (_tokenizedMask.PromptPresenter[0] == PromptChar)
            {
                return;
            }
            // Stops OnPromptCharChanged from writing the same prompt back into the mask and
            // redrawing.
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
        /// <summary>
        /// Result of ProcessTextChange: the rendered text, the caret position to apply, and whether
        /// the mask accepted the edit.
        /// </summary>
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

        // ----------------------------------------------------------------
        private void C1MaskedTextBox_SelectionChanged(object sender, RoutedEventArgs e)
        {
            // Keeps the fallback caret current when the user moves it, so a rejected edit restores
            // this position.
            _lastCorrectCursorPosition = SelectionStart;
        }

        // ----------------------------------------------------------------
        private void C1MaskedTextBox_Unloaded(object sender, RoutedEventArgs e)
        {
            // Clearing the flag makes OnMaskChanged defer; the mask remembered here lets the next
            // load detect a change made in the meantime.
            SetFlag(Flags.IsLoaded, false);
            _lastLoadedMask = Mask;
        }

        // ----------------------------------------------------------------
        private void C1MaskedTextBox_Loaded(object sender, RoutedEventArgs e)
        {
            SetFlag(Flags.IsLoaded, true);
            // Applies any mask or text change that arrived while the control was not loaded.
            UpdateAfterdDeferment();
        }

        private void UpdateAfterdDeferment()
        {
            // Text that differs from the cached symbols was changed without being processed.
            bool textChanged = CompositeTextUtils.ConvertSymbolListToString(_prevTextSymbols) != Text;
            // When the mask or the text differs, the mask is reloaded; the text is then replayed
            // only if the resulting mask is non-empty.
            if ((_lastLoadedMask != Mask) || textChanged)
            {
                _tokenizedMask.UpdateMask(CompositeTextUtils.ConvertToSymbolList(Mask), false);
                UpdatePromptFromMask();
                textChanged = !_tokenizedMask.IsEmpty;
            }

            if (textChanged)
            {
                int rejectedPosition;
                // The whole Text is inserted from offset 0, then rendered with the caret at 0.
                _tokenizedMask.ProcessTextChange(0, null, CompositeTextUtils.ConvertToSymbolList(Text), 0, false, out rejectedPosition);
                UpdateText(0, true);
            }
            // Recorded so the next deferred update skips reloading the mask when Mask is
            // unchanged.
            _lastLoadedMask = Mask;
        }
        // for bitmap of flags
        private bool GetFlag(Flags flag)
        {
            // True only when every bit of flag is set.
            return ((_flags & flag) == flag);
        }
        private void SetFlag(Flags flag, bool on)
        {
            if (on)
            {
                _flags |= flag;
            }
            else
            {
                _flags &= ~flag;
            }
        }
        #endregion //Event Handlers
    }
}
