/*
 * Implements a Blazor masked text box on top of C1TextBox. MaskSegmentExtractor splits the Mask
 * string into linked MaskSegment objects, and each segment yields MaskingElement objects whose
 * GlobalIndex marks a position in the displayed text. The Text setter uses the _lockText flag to
 * tell outside assignments from internal ones: outside values are fitted to the segments and kept
 * only if they pass CheckValid. Value and the MaskedTextChanged event run Text through a
 * MaskReplacer that MaskReplacerFactory picks from MaskFormat and caches per type. MaskingValue,
 * Segments, DisplayMode and the tab flag go to the browser script at initialization and through
 * ApplyMaskSettingsAsync. The script calls back through C1MaskedTextBoxReference for rejected
 * input and focus changes.
 */
using C1.Blazor.Core;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
namespace C1.Blazor.Input
{
    /// <summary>
    /// Represents a masked input text box control.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public partial class C1MaskedTextBox : C1TextBox
    {
        /// <summary>
        /// Builds the segment list from Mask and PromptChar whenever ExtractSegments runs; it keeps
        /// no state of its own.
        /// </summary>
        private readonly MaskSegmentExtractor _maskSegmentExtractor = new MaskSegmentExtractor();
        /// <summary>
        /// Owned by this control, so each cached replacer stays bound to this control for its
        /// lifetime.
        /// </summary>
        private readonly MaskReplacerFactory _maskReplacerFactory = new MaskReplacerFactory();
        /// <summary>
        /// Holds the last non-empty Text, recorded in the setter's finally block; empty assignments
        /// leave it unchanged and only ClearText resets it. The focus handlers compare it with
        /// MaskingValue to tell whether the box holds nothing but the empty template.
        /// </summary>
        private string _lastActualText;
        /// <summary>
        /// While true, the Text setter treats an assignment as outside input that must be converted
        /// and validated. SetDisplayText, ClearText and OnTextChangedAsync clear it to let a value
        /// through, and the setter's finally block sets it back to true after every assignment.
        /// </summary>
        private bool _lockText = true;

        /// <summary>
        /// Identifies the <see cref="Mask" /> dependency property.
        /// </summary>
        private static readonly DependencyProperty MaskProperty = DependencyPropertyEx.Register<C1MaskedTextBox, string>(nameof(Mask), string.Empty, null, HandlePropertyChanged);

        /// <summary>
        /// Identifies the <see cref="PromptChar" /> dependency property.
        /// </summary>
        static readonly DependencyProperty PromptCharProperty = DependencyPropertyEx.Register<C1MaskedTextBox, char>(nameof(PromptChar), '_', null, HandlePropertyChanged);

        /// <summary>
        /// Identifies the <see cref="DisplayMode" /> dependency property.
        /// </summary>
        private static readonly DependencyProperty DisplayModeProperty = DependencyPropertyEx.Register<C1MaskedTextBox, MaskDisplayMode>(nameof(DisplayMode), MaskDisplayMode.Always, null, HandlePropertyChanged);

        /// <summary>
        /// Identifies the <see cref="MaskFormat" /> dependency property.
        /// </summary>
        private static readonly DependencyProperty MaskFormatProperty = DependencyPropertyEx.Register<C1MaskedTextBox, MaskFormat>(nameof(MaskFormat), MaskFormat.ExcludePromptAndLiterals, null, HandleMaskFormatPropertyChanged);

        /// <summary>
        /// Hidden from the debugger, property grids and IntelliSense; GetActualType below ignores
        /// it and always reports a text input.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override C1HtmlInputType Type { get; set; }

        /// <summary>
        /// Hidden the same way as Type, as are the Min, Max, BrowserAutocomplete and
        /// StopOnClickPropagation overrides that follow.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TextBoxStep? Step { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TextBoxMinMax? Min { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override TextBoxMinMax? Max { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool BrowserAutocomplete { get; set; }

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public override bool StopOnClickPropagation { get; set; }

        /// <summary>
        /// Gets a value indicating whether the last input was valid.
        /// </summary>
        public bool IsValid => CheckValid(Text);

        /// <summary>
        /// Returns false only when some required, non-literal element's position in text holds that
        /// element's EmptyMaskValue, the prompt. Positions past the end of text are skipped, so a
        /// short string still counts as valid. With mask "00-00" and prompt '_', "12-34" is valid,
        /// but "12-4_" fails because position 4 belongs to a required '0' element and holds '_'.
        /// </summary>
        private bool CheckValid(string text)
        {
            // Null or empty text counts as valid, so an untouched box never reports an error.
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            // Separator segments are included, but their single element comes from a separator
            // character, which is never in the Required set.
            foreach (var segment in Segments)
            {
                var maskingElements = segment.MaskingElements;
                foreach (var me in maskingElements)
                {
                    // Elements beyond the text length are not checked at all, so missing trailing
                    // characters do not fail validation.
                    if (text.Length > me.GlobalIndex)
                    {
                        var c = text[me.GlobalIndex].ToString();
                        // Optional placeholders such as '9' or '?' may stay as the prompt, and
                        // escaped literals always show their own character, so only required
                        // non-literal slots are tested.
                        if (me.Required && !me.LiteralElement)
                        {
                            if (string.IsNullOrEmpty(c) ||
                                c == me.EmptyMaskValue)
                            {
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }

        [Parameter]
        /// <summary>
        /// Gets or sets the input mask.
        /// </summary>
        public string Mask
        {
            get
            {
                // A null stored value is mapped to "" so callers such as ExtractSegments and
                // MaskReplacerFactory can use string operations on Mask directly.
                var v = (string)GetValue(MaskProperty);
                if (v == null) { return ""; }
                return v;
            }
            set
            {
                SetValue(MaskProperty, value);
            }
        }

        /// <summary>
        /// Defaults to '_'. It is handed to the extractor as a one-character string and becomes
        /// each segment's Prompt, which is the EmptyMaskValue of every non-literal element.
        /// </summary>
        [Parameter]
        /// <summary>
        /// Gets or sets the character to use for the input prompt.
        /// </summary>
        public char PromptChar
        {
            get { return (char)GetValue(PromptCharProperty); }
            set { SetValue(PromptCharProperty, value); }
        }

        /// <summary>
        /// Chooses which MaskReplacer produces Value. The change callback also raises
        /// OnMaskFormatChanged with the Value read at that moment.
        /// </summary>
        [Parameter]
        /// <summary>
        /// Gets or sets a value indicating whether prompt and literal characters are displayed in the value of the text to be
        /// validated.
        /// </summary>
        public MaskFormat MaskFormat
        {
            get { return (MaskFormat)GetValue(MaskFormatProperty); }
            set { SetValue(MaskFormatProperty, value); }
        }

        /// <summary>
        /// Defaults to Always. With FocusIn, the focus handlers show the empty template on focus
        /// and remove it again on blur if nothing was typed.
        /// </summary>
        [Parameter]
        /// <summary>
        /// Gets or sets a value indicating the display behavior of the mask.
        /// </summary>
        public MaskDisplayMode DisplayMode
        {
            get { return (MaskDisplayMode)GetValue(DisplayModeProperty); }
            set { SetValue(DisplayModeProperty, value); }
        }

        /// <summary>
        /// Sent to the script only as the IsTabMoveToNextNearestSegment flag in
        /// CreateMaskSettingObj.
        /// </summary>
        [Parameter]
        public TabBehavior TabBehavior { get; set; }

        /// <summary>
        /// Gets the collection of <see cref="MaskSegment"/> for the <see cref="C1MaskedTextBox"/>.
        /// </summary>
        internal IList<MaskSegment> Segments { get; set; } = new List<MaskSegment>();

        /// <summary>
        /// Gets a value that indicates if the editor has focus on UI.
        /// </summary>
        private bool IsFocused { get; set; }

        /// <summary>
        /// Yields false only in FocusIn mode while the editor is not focused; every other case
        /// shows the mask text.
        /// </summary>
        private bool ShowMaskText
        {
            get
            {
                if (DisplayMode == MaskDisplayMode.FocusIn)
                {
                    return IsFocused;
                }
                switch (DisplayMode)
                {
                    case MaskDisplayMode.Always: return true;
                }
                return true;
            }
        }

        /// <summary>
        /// The setter follows one of three paths. A locked, outside assignment is converted and
        /// validated, then stored through a recursive unlocked assignment. Text coming from the UI
        /// is stored unchanged. Any other unlocked assignment is converted whenever a mask is set.
        /// </summary>
        [Parameter]
        public override string Text
        {
            get
            {
                return (string)GetValue(TextProperty);
            }
            set
            {
                try
                {
                    // With mask "00-00" and template "__-__", assigning "12-34" converts to
                    // "12-34", passes CheckValid and is stored. Assigning "1234" converts to
                    // "12-4_", fails validation, and nothing is stored. Empty values are also
                    // ignored on this path.
                    if (_lockText)
                    {
                        if (!string.IsNullOrEmpty(value))
                        {
                            var maskTextValue = ConvertToMaskTextValue(value, value.Length);
                            if (CheckValid(maskTextValue))
                            {
                                // Unlocks so the recursive assignment below takes one of the
                                // unlocked paths. Its own finally block then relocks before
                                // control returns here.
                                _lockText = false;
                                Text = maskTextValue;
                            }
                        }
                        return;
                    }

                    // Text already reported by the UI is stored as-is, without mask conversion.
                    if (UpdatingFromUI)
                    {
                        SetValue(TextProperty, value);
                        return;
                    }

                    // Without a mask the value is stored verbatim. With one, it is fitted
                    // positionally, but unlike the locked path it is not validated.
                    var justLengthSetValue = !string.IsNullOrEmpty(Mask);
                    if (justLengthSetValue)
                    {
                        SetValue(TextProperty, ConvertToMaskTextValue(value, value.Length));
                        return;
                    }
                    SetValue(TextProperty, value);
                }
                finally
                {
                    // Relocking in finally means every later outside assignment is validated
                    // again, even if conversion throws.
                    _lockText = true;
                    if (!string.IsNullOrEmpty(Text))
                    {
                        _lastActualText = Text;
                    }
                }
            }
        }

        /// <summary>
        /// Unlocks for one assignment, so the value skips the validity check. It is still fitted to
        /// the mask unless the update comes from the UI.
        /// </summary>
        internal void SetDisplayText(string text)
        {
            _lockText = false;
            Text = text;
        }

        /// <summary>
        /// Clears _lastActualText here because the Text setter never records an empty value. This
        /// lets FocusAsync treat the box as never filled.
        /// </summary>
        internal void ClearText()
        {
            _lockText = false;
            _lastActualText = string.Empty;
            Text = string.Empty;
        }

        /// <summary>
        /// Maps input to the template by position, not by compacting characters: character i of
        /// value is tested against the element whose GlobalIndex is i, and separator segments
        /// append their own text no matter what value holds there. With mask "00-00", "1234"
        /// becomes "12-4_": '3' sits at the separator's position and is replaced by '-', and
        /// position 4 lies past the input, so it gets the prompt.
        /// </summary>
        private string ConvertToMaskTextValue(string value, int length)
        {
            if (string.IsNullOrEmpty(value))
            {
                return "";
            }

            // With no template there is nothing to fit against, so the input passes through
            // unchanged.
            if (string.IsNullOrEmpty(MaskingValue))
            {
                return value;
            }

            var stringBuilder = new System.Text.StringBuilder();
            foreach (var segment in Segments)
            {
                // Invisible segments, such as unescaped case or escape commands, take no position
                // in the displayed text and contribute nothing.
                if (segment.Visible)
                {
                    if (segment.IsSeparator)
                    {
                        stringBuilder.Append(segment.Text);
                        continue;
                    }
                    foreach (var me in segment.MaskingElements)
                    {
                        // Elements lying beyond the template's length end this segment early,
                        // which keeps the result no longer than MaskingValue.
                        if (me.GlobalIndex >= MaskingValue.Length)
                        {
                            break;
                        }

                        if (me.GlobalIndex < length)
                        {
                            var s = value[me.GlobalIndex].ToString();
                            // Characters outside the Regex table, such as escaped literals, have
                            // no pattern, and the input character is copied unchecked.
                            if (string.IsNullOrEmpty(me.Regex))
                            {
                                stringBuilder.Append(s);
                            }
                            else
                            {
                                var regex = new System.Text.RegularExpressions.Regex(me.Regex);
                                // The element's empty value is also accepted, so a prompt typed or
                                // kept in an unfilled slot survives. Any other non-matching
                                // character is replaced by that empty value.
                                if (regex.IsMatch(s) || s == me.EmptyMaskValue)
                                {
                                    stringBuilder.Append(s);
                                }
                                else
                                {
                                    stringBuilder.Append(me.EmptyMaskValue);
                                }
                            }
                        }
                        else
                        {
                            // Positions past the input length are padded with the empty value, so
                            // short input still yields a full-width string.
                            stringBuilder.Append(me.EmptyMaskValue);
                        }
                    }
                }
            }
            return stringBuilder.ToString();
        }

        /// <summary>
        /// The finally block runs after the base focus call, whether it completes or throws, and
        /// acts only in FocusIn mode. If no text was ever recorded, or the recorded text is just
        /// the template, the template is shown. Any other user text is left alone. The caret is
        /// then placed at the first editable position.
        /// </summary>
        public override async Task<bool> FocusAsync()
        {
            try
            {
                // Set before the await so ShowMaskText already reports the focused state while the
                // base call runs.
                IsFocused = true;
                return await base.FocusAsync();
            }
            finally
            {
                if (DisplayMode == MaskDisplayMode.FocusIn)
                {
                    if (string.IsNullOrEmpty(_lastActualText))
                    {
                        SetDisplayText(MaskingValue);
                        SetText(MaskingValue);
                    }
                    else
                    {
                        if (_lastActualText == MaskingValue)
                        {
                            SetDisplayText(_lastActualText);
                            SetText(_lastActualText);
                        }
                    }

                    // Seeking segment index
                    var firstMe = Segments.FirstOrDefault(s => !s.IsSeparator && s.Visible && s.MaskingElements.Any(me => !me.LiteralElement));
                    // The first visible, non-separator segment containing a non-literal element is
                    // chosen. Select is then given that element's GlobalIndex and 0, so escaped
                    // literals at the start of the mask are skipped. A mask with no editable
                    // element leaves the caret where it is.
                    if (firstMe != null)
                    {
                        Select(firstMe.MaskingElements.First(me => !me.LiteralElement).GlobalIndex, 0);
                    }
                }
            }
        }

        /// <summary>
        /// In FocusIn mode, a box still holding only the empty template is cleared on blur, so an
        /// untouched field goes back to empty. Text that differs from the template stays.
        /// </summary>
        public override async Task<bool> FocusOutAsync()
        {
            try
            {
                IsFocused = false;
                return await base.FocusOutAsync();
            }
            finally
            {
                if (DisplayMode == MaskDisplayMode.FocusIn)
                {
                    if (_lastActualText == MaskingValue)
                    {
                        SetDisplayText(string.Empty);
                        SetText(string.Empty);
                    }
                }
            }
        }

        /// <summary>
        /// Gets the current value to the <see cref="C1MaskedTextBox" />.
        /// </summary>
        public string Value
        {
            // A factory lookup runs on every read, so the result always follows the current Mask
            // and MaskFormat. For example, with mask "00-00" and IncludePrompt, Text "12-4_" gives
            // "124_".
            get
            {
                return _maskReplacerFactory.Create(this).Replace(Text);
            }
        }

        /// <summary>
        /// Holds the displayed template: prompts for editable positions, plus separator and literal
        /// characters. ExtractMaskingValue builds this shape. It is sent to the script, compared
        /// against in the focus handlers, and when empty makes ConvertToMaskTextValue return input
        /// unchanged.
        /// </summary>
        private string MaskingValue { get; set; }

        [Parameter]
        /// <summary>
        /// Sets the handler to be called when the mask input is rejected.
        /// </summary>
        public EventCallback<MaskInputRejectedEventArgs> OnMaskInputRejected { get; set; }

        [Parameter]
        /// <summary>
        /// Sets the handler to be called when the mask format changed.
        /// </summary>
        public EventCallback<MaskFormatChangedEventArgs> OnMaskFormatChanged { get; set; }

        [Parameter]
        /// <summary>
        /// Sets the handler to be called when the text changed.
        /// </summary>
        public EventCallback<MaskedTextChangedEventArgs> MaskedTextChanged { get; set; }

        /// <summary>
        /// Bridges script callbacks to this control. The DynamicDependency attributes keep the
        /// three JSInvokable methods from being removed by trimming, since they are reached only by
        /// name from JavaScript.
        /// </summary>
        internal class C1MaskedTextBoxReference : C1TextBoxReference
        {
            [DynamicDependency(
                nameof(OnMaskInputRejectedAsync))]
            [DynamicDependency(
                nameof(OnFocusInAsync))]
            [DynamicDependency(
                nameof(OnFocusOutAsync))]
            internal C1MaskedTextBoxReference(C1MaskedTextBox textBox) : base(textBox)
            {
            }
            
            /// <summary>
            /// HandleMaskInputRejectedAsync is async void, so the rejection event is started but
            /// not awaited. The script gets true immediately.
            /// </summary>
            [JSInvokable]
            public async Task<bool> OnMaskInputRejectedAsync(string rejectedValue, int index)
            {
                ((C1MaskedTextBox)_textBox).HandleMaskInputRejectedAsync(rejectedValue, index);
                return await Task.FromResult(true);
            }

            /// <summary>
            /// Both focus callbacks run the control's overrides, so the FocusIn template handling
            /// also happens when focus changes in the browser.
            /// </summary>
            [JSInvokable]
            public async Task<bool> OnFocusInAsync()
            {
                return await ((C1MaskedTextBox)_textBox).FocusAsync();
            }

            [JSInvokable]
            public async Task<bool> OnFocusOutAsync()
            {
                return await ((C1MaskedTextBox)_textBox).FocusOutAsync();
            }
        }

        /// <summary>
        /// Reports that the value of <see cref="Mask"/> is changing.
        /// </summary>
        public override Task SetParametersAsync(ParameterView parameters)
        {
            Mask = parameters.GetValueOrDefault(nameof(Mask), (string)GetValue(MaskProperty));
            return base.SetParametersAsync(parameters);
        }

        #region API

        /// <summary>
        /// Always renders as a plain text input, whatever Type holds.
        /// </summary>
        protected override string GetActualType()
        {
            return TextBoxTypeEx.ToString(C1HtmlInputType.Text);
        }

        /// <summary>
        /// The base call runs unlocked, so a Text assignment made synchronously inside it is not
        /// put through the locked validation path. The finally block relocks as soon as the base
        /// call returns its task.
        /// </summary>
        protected override Task<object> OnTextChangedAsync(string text)
        {
            try
            {
                _lockText = false;
                return base.OnTextChangedAsync(text);
            }
            finally
            {
                _lockText = true;
            }
        }

        /// <summary>
        /// Wraps this control in a C1MaskedTextBoxReference so script callbacks reach the masked
        /// handlers. The init call receives the input, Text, Placeholder, the mask settings and the
        /// reference. The returned id is kept in _complementId, which ApplyMaskSettingsAsync uses
        /// later. A JSException is swallowed and leaves _complementId as it was.
        /// </summary>
        protected override async Task InitializeAsync()
        {
            _componentRef = DotNetObjectReference.Create<C1TextBoxReference>(new C1MaskedTextBoxReference(this));
            try
            {
                var r = await Js.InvokeAsync<string>("GaldaZo.initC1MaskedTextBox", InputReference, null, null, Text, Placeholder, CreateMaskSettingObj(), _componentRef);
                _complementId = r;
            }
            catch (JSException) { }
        }

        /// <summary>
        /// Raises MaskedTextChanged only after initialization and only when the text really
        /// changed. Both old and new text are passed through the current replacer, so handlers
        /// receive values in MaskFormat form. The base notification runs after the handler call is
        /// awaited.
        /// </summary>
        protected override async void OnTextPropertyChanged(string oldText, string newText)
        {
            if (IsInitialized &&
                !Equals(oldText, newText))
            {
                if (MaskedTextChanged.HasDelegate)
                {
                    await MaskedTextChanged.InvokeAsync(new MaskedTextChangedEventArgs(_maskReplacerFactory.Create(this).Replace(newText), _maskReplacerFactory.Create(this).Replace(oldText)));
                }
            }
            base.OnTextPropertyChanged(oldText, newText);
        }

        /// <summary>
        /// Replaces Segments entirely. Elements of the old segments hold stale indices and must not
        /// be reused.
        /// </summary>
        private void ExtractSegments()
        {
            Segments = _maskSegmentExtractor.ExtractSegments(Mask, PromptChar.ToString()).ToList();
        }

        /// <summary>
        /// Concatenates the MaskingValue of every visible segment. Mask "00-00" with prompt '_'
        /// gives "__-__", mask "&gt;LL" gives "__" because the '&gt;' command is hidden, and "\0"
        /// gives "0" because the escaped element shows its own character.
        /// </summary>
        private string ExtractMaskingValue()
        {
            var builder = new System.Text.StringBuilder();
            foreach (var segment in Segments)
            {
                if (segment.Visible)
                {
                    builder.Append(segment.MaskingValue);
                }
            }
            return builder.ToString();
        }

        /// <summary>
        /// Raises the rejection event only when the control is initialized and a handler is
        /// attached. Value carries the rejected text and Position the index the script reported.
        /// </summary>
        private async void HandleMaskInputRejectedAsync(string rejectedValue, int index)
        {
            if (IsInitialized &&
                OnMaskInputRejected.HasDelegate)
            {
                await OnMaskInputRejected.InvokeAsync(new MaskInputRejectedEventArgs()
                {
                    Value = rejectedValue,
                    Position = index
                });
            }
        }

        /// <summary>
        /// The event carries only NewValue, which is the Value computed when this runs.
        /// </summary>
        private async void HandleMaskFormatChangedAsync()
        {
            if (IsInitialized &&
                OnMaskFormatChanged.HasDelegate)
            {
                await OnMaskFormatChanged.InvokeAsync(new MaskFormatChangedEventArgs()
                {
                    NewValue = Value
                });
            }
        }

        /// <summary>
        /// Applies the mask settings.
        /// </summary>
        public void ApplyMaskSettings()
        {
            // Starts the asynchronous update without waiting, so callers cannot observe its
            // completion or failures.
            ApplyMaskSettingsAsync();
        }

        internal async Task ApplyMaskSettingsAsync()
        {
            // Sends the current settings to the script instance named by _complementId; the object
            // is rebuilt on each call, so it reflects the present segments and template.
            await JSInteropEx.ComplementSafeInvokeVoidAsync(Js, _complementId, InputReference, "applyMaskSettingsAsync", new object[] { CreateMaskSettingObj() });
        }

        /// <summary>
        /// The same shape is sent at initialization and on every ApplyMaskSettingsAsync call.
        /// TabBehavior is reduced to one boolean.
        /// </summary>
        private object CreateMaskSettingObj()
        {
            return new
            {
                MaskingValue,
                Segments,
                DisplayMode,
                IsTabMoveToNextNearestSegment = TabBehavior == Input.TabBehavior.MoveToNextNearestSegment,
            };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="C1MaskedTextBox" /> class.
        /// </summary>
        public C1MaskedTextBox() : base()
        {
            // Construction checks the runtime license before the control can be used.
            RuntimeLicenseManager.Validate();
        }
        
        /// <summary>
        /// Runs the shared property-changed handling first, then raises OnMaskFormatChanged.
        /// </summary>
        private static void HandleMaskFormatPropertyChanged(C1MaskedTextBox editor, MaskFormat oldValue, MaskFormat newValue)
        {
            HandlePropertyChanged<MaskFormat>(editor, oldValue, newValue);
            editor.HandleMaskFormatChangedAsync();
        }

        #region Methods

        /// <summary>
        /// Runs after each time the component is rendered.
        /// </summary>
        /// <param name="firstRender">Whether the component is rendered for the first time.</param>
        protected override void OnAfterRender(bool firstRender)
        {
            // IsUIInitialized becomes true after the first render and stays true until Dispose
            // clears it.
            base.OnAfterRender(firstRender);
            if (firstRender)
            {
                IsUIInitialized = true;
            }
        }

        /// <summary>
        /// Releases the underlying resources allocated by this <see cref= "C1MaskedTextBox" />.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources; false to
        /// release only unmanaged resources.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            // The flag is cleared only on the first disposal, and only when called with disposing
            // true; the base dispose always runs.
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                    }
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets a value indicating whether UI component is initialized.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }

        /// <summary>
        /// These wrappers route dependency-property access through DependencyProperty's own
        /// methods, with this control as the owner.
        /// </summary>
        private void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion

        #endregion
    }

    /// <summary>
    /// Separators is exactly the union of CommandSeparator, which is four characters, and
    /// NoneCommandSeparator, which is nineteen. Command characters are hidden in the display; the
    /// others appear in it.
    /// </summary>
    internal class MaskSegmentExtractor
    {
        internal static readonly IList<char> Separators = new List<char>
        {
            '/', '.', '(', ')', '[', ']', '^', '!', ' ', ',', '$', ':', '-', '+', '*', '=', ';', '@', '`', '>', '<', '\\', '|'
        };

        internal static readonly IList<char> CommandSeparator = new List<char>
        {
            '>', '<', '\\', '|'
        };

        internal static readonly IList<char> NoneCommandSeparator = new List<char>
        {
            '/', '.', '(', ')', '[', ']', '^', '!', ' ', ',', '$', ':', '-', '+', '*', '=', ';', '@', '`'
        };

        /// <summary>
        /// Every separator character becomes its own one-character segment, and every maximal run
        /// of other characters between them becomes one segment. Each new segment is linked to the
        /// previous one through Back and Next. For example, "(00) 00" yields "(", "00", ")", " ",
        /// "00". An empty mask yields a single segment with empty Text and no elements.
        /// MaskingElements is never read here, so elements are first built after reindexing.
        /// </summary>
        public IList<MaskSegment> ExtractSegments(string raw, string promptChar)
        {
            var segments = new List<MaskSegment>();

            MaskSegment back = null;
            for (var i = 0; i < raw.Length; i++)
            {
                if (Separators.Contains(raw[i]))
                {
                    if (back != null)
                    {
                        // A gap greater than one means other characters lie between the previous
                        // segment and this separator, so that run is added first.
                        if (i - back.EndIndex > 1)
                        {
                            var builder = new System.Text.StringBuilder();
                            for (var j = back.EndIndex + 1; j < i; j++)
                            {
                                builder.Append(raw[j]);
                            }
                            var startIndex = back.EndIndex + 1;
                            var endIndex = i - 1;
                            back = new MaskSegment(promptChar, back)
                            {
                                StartIndex = startIndex,
                                EndIndex = endIndex,
                                Text = builder.ToString()
                            };
                            segments.Add(back);
                            back = new MaskSegment(promptChar, back)
                            {
                                StartIndex = i,
                                EndIndex = i,
                                Text = Convert.ToString(raw[i]),
                            };
                            segments.Add(back);
                        }
                        else
                        {
                            back = new MaskSegment(promptChar, back)
                            {
                                StartIndex = i,
                                EndIndex = i,
                                Text = Convert.ToString(raw[i]),
                            };
                            segments.Add(back);
                        }
                    }
                    else
                    {
                        // A first separator that is not at index 0 means the mask starts with a
                        // run of other characters, which becomes the first segment.
                        if (i > 0)
                        {
                            var builder = new System.Text.StringBuilder();
                            for (var j = 0; j < i; j++)
                            {
                                builder.Append(raw[j]);
                            }
                            back = new MaskSegment(promptChar)
                            {
                                StartIndex = 0,
                                EndIndex = i - 1,
                                Text = builder.ToString()
                            };
                            segments.Add(back);
                        }
                        // back is non-null here only when a leading run was just added, so the
                        // separator is chained after it.
                        if (back != null)
                        {
                            back = new MaskSegment(promptChar, back)
                            {
                                StartIndex = i,
                                EndIndex = i,
                                Text = Convert.ToString(raw[i]),
                            };
                        }
                        else
                        {
                            back = new MaskSegment(promptChar)
                            {
                                StartIndex = i,
                                EndIndex = i,
                                Text = Convert.ToString(raw[i]),
                            };
                        }
                        segments.Add(back);
                    }
                }
            }
            // A mask with no separators becomes one segment covering the whole string. For an
            // empty mask, EndIndex starts at -1 and is clamped to 0 by reindexing.
            if (back == null)
            {
                back = new MaskSegment(promptChar)
                {
                    StartIndex = 0,
                    EndIndex = raw.Length - 1,
                    Text = raw
                };
                segments.Add(back);
            }
            else
            {
                var startIndex = back.EndIndex + 1;
                var endIndex = raw.Length - 1;
                // Characters after the last separator form a trailing segment; if the mask ends in
                // a separator, nothing is added.
                if (endIndex > back.EndIndex)
                {
                    var builder = new System.Text.StringBuilder();
                    for (var j = startIndex; j <= endIndex; j++)
                    {
                        builder.Append(raw[j]);
                    }
                    back = new MaskSegment(promptChar, back)
                    {
                        StartIndex = startIndex,
                        EndIndex = endIndex,
                        Text = builder.ToString()
                    };
                    segments.Add(back);
                }
            }
            // Positions must be final before any segment builds its elements, because
            // MaskingElement takes its GlobalIndex from StartIndex when it is created.
            ReindexSegmentChain(segments);
            return segments;
        }

        private void ReindexSegmentChain(IList<MaskSegment> segments)
        {
            foreach (var segment in segments)
            {
                ReindexSegment(segment);
            }
        }

        /// <summary>
        /// Shifts a segment left by the number of invisible segments in its Back chain, counting
        /// the segment itself, so positions match the displayed text where hidden commands take no
        /// space. For "&gt;LL", the '&gt;' segment moves from 0 to -1 and is clamped to 0, and "LL"
        /// moves from 1..2 to 0..1.
        /// </summary>
        private void ReindexSegment(MaskSegment segment)
        {
            var invisibleSegment = 0;
            LookBack(segment, ref invisibleSegment);
            segment.StartIndex -= invisibleSegment;
            segment.EndIndex -= invisibleSegment;
            segment.StartIndex = Math.Max(segment.StartIndex, 0);
            segment.EndIndex = Math.Max(segment.EndIndex, 0);
        }

        /// <summary>
        /// Walks from the segment itself back to the start of the chain, so an invisible segment
        /// counts itself too.
        /// </summary>
        private void LookBack(MaskSegment segment, ref int invisibleSegment)
        {
            var back = segment;
            while (true)
            {
                if (back == null)
                {
                    return;
                }
                if (!back.Visible)
                {
                    invisibleSegment++;
                }
                back = back.Back;
            }
        }
    }

    /// <summary>
    /// Represents a segment in mask.
    /// </summary>
    internal class MaskSegment
    {
        /// <summary>
        /// Both caches are filled on first read and never invalidated, since segments are not
        /// edited after extraction.
        /// </summary>
        IList<MaskingElement> _maskingElements;
        bool? _isLiteral;

        /// <summary>
        /// Used only for the first segment of a chain, which has no Back.
        /// </summary>
        public MaskSegment(string prompt)
        {
            Prompt = prompt;
        }

        /// <summary>
        /// Gets or sets the start index (0-based).
        /// </summary>
        public int StartIndex { get; set; }

        /// <summary>
        /// Gets or sets the end index (0-based).
        /// </summary>
        public int EndIndex { get; set; }

        /// <summary>
        /// Gets a list that contains the digitizing element for the <see cref="MaskSegment" />.
        /// </summary>
        public IList<MaskingElement> MaskingElements
        {
            // Separator, command and literal segments produce one element from their single
            // character. Other segments produce one element per character, chained through Next.
            // The list is cached, so any change to StartIndex after the first read would not reach
            // the elements.
            get
            {
                if (_maskingElements != null)
                {
                    return _maskingElements;
                }
                if (IsSeparator || IsCommand || IsLiteral)
                {
                    _maskingElements = new List<MaskingElement>()
                    {
                        new MaskingElement(0, Text[0], this)
                    };
                    return _maskingElements;
                }
                _maskingElements = new List<MaskingElement>();
                MaskingElement back = default;
                for (var i = 0; i < Text.Length; i++)
                {
                    var me = new MaskingElement(i, Text[i], this);
                    if (back != null)
                    {
                        back.Next = me;
                    }
                    back = me;
                    _maskingElements.Add(me);
                }
                return _maskingElements;
            }
        }

        /// <summary>
        /// Gets or sets the prompt character.
        /// </summary>
        public string Prompt { get; set; }

        /// <summary>
        /// Gets or sets the mask part value.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Gets the part of the mask that digitizes the input as it is typed.
        /// </summary>
        public string MaskingValue => !Visible ? string.Empty : IsSeparator ? Text : MaskingElements.Any() ? string.Join("", MaskingElements.Select(m => m.EmptyMaskValue)) : string.Empty;

        /// <summary>
        /// Gets a value indicating the literal segment.
        /// </summary>
        public bool IsLiteral
        {
            // A backslash command is the escape, so it is literal, unless the previous segment is
            // itself literal. In a mask holding two backslashes, the first is literal and the
            // second is an ordinary visible character. The result is cached after the first read.
            get
            {
                if (_isLiteral.HasValue)
                {
                    return _isLiteral.Value;
                }
                if (Back == null)
                {
                    _isLiteral = IsCommand && Text == "\\";
                }
                else if (Back.IsLiteral)
                {
                    _isLiteral = false;
                }
                else
                {
                    _isLiteral = IsCommand && Text == "\\";
                }
                return _isLiteral.Value;
            }
        }

        /// <summary>
        /// Gets a value indicating the command segment.
        /// </summary>
        public bool IsCommand => IsSeparator && MaskSegmentExtractor.CommandSeparator.Contains(char.Parse(Text));

        /// <summary>
        /// Gets a value indicating the separator segment.
        /// </summary>
        public bool IsSeparator => !string.IsNullOrEmpty(Text) && Text.Length == 1 && MaskSegmentExtractor.Separators.Contains(char.Parse(Text));

        /// <summary>
        /// Gets or sets the next segment.
        /// </summary>
        public MaskSegment Next { get; set; }

        /// <summary>
        /// Gets or sets the back segment.
        /// </summary>
        internal MaskSegment Back { get; set; }

        /// <summary>
        /// Gets a value indicating the visible segment.
        /// </summary>
        public bool Visible
        {
            // A segment that follows an escape is always visible, even if it is a command
            // character. Otherwise unescaped command separators are hidden, and every other
            // segment is visible.
            get
            {
                if (Back != null && Back.IsLiteral)
                {
                    return true;
                }
                if (IsSeparator)
                {
                    return !IsCommand;
                }
                return true;
            }
        }

        /// <summary>
        /// Links both directions at construction; back must not be null, since Back.Next is
        /// assigned here.
        /// </summary>
        public MaskSegment(string prompt, MaskSegment back)
        {
            Prompt = prompt;
            Back = back;
            Back.Next = this;
        }
    }

    /// <summary>
    /// Represents the element of an segment.
    /// </summary>
    internal class MaskingElement
    {
        /// <summary>
        /// Element flags such as LiteralElement, ShiftUp and EmptyMaskValue are read through the
        /// owning segment and its Back.
        /// </summary>
        private readonly MaskSegment _maskSegment;

        /// <summary>
        /// GlobalIndex is the segment's StartIndex plus index, fixed when the element is created.
        /// </summary>
        public MaskingElement(int index, char keyChar, MaskSegment segment)
        {
            _maskSegment = segment;
            GlobalIndex = segment.StartIndex + index;
            LocalIndex = index;
            Value = keyChar.ToString();
        }

        /// <summary>
        /// Gets the global position of this element.
        /// </summary>
        public int GlobalIndex { get; private set; }

        /// <summary>
        /// Gets the local position of this element.
        /// </summary>
        public int LocalIndex { get; private set; }

        /// <summary>
        /// Gets the regular expression for this elment input.
        /// </summary>
        public string Regex
        {
            // Only the listed mask characters get a pattern. Any other character returns "", which
            // ConvertToMaskTextValue treats as accepting the input character unchecked.
            get
            {
                switch (Value)
                {
                    case "0":
                        return "[0-9]";
                    case "9":
                        return "[0-9 ]";
                    case "#":
                        return "[0-9+-]";
                    case "L":
                        return "[A-Za-z]";
                    case "?":
                        return "[A-Za-z]";
                    case "&":
                        return "[A-Za-z]";
                    case "C":
                        return "[A-Za-z]";
                    case "A":
                        return "[A-Za-z0-9]";
                    case "a":
                        return "[A-Za-z0-9]";
                }
                return "";
            }
        }

        /// <summary>
        /// Gets a value indicating whether character casing is shifted down.
        /// </summary>
        public bool ShiftDown => _maskSegment.Back?.IsCommand == true && _maskSegment.Back?.Text == "<";

        /// <summary>
        /// Gets a value indicating whether character casing is shifted up.
        /// </summary>
        public bool ShiftUp => _maskSegment.Back?.IsCommand == true && _maskSegment.Back?.Text == ">";

        /// <summary>
        /// Gets a value indicating whether character casing Shift commands has no effect for this element.
        /// </summary>
        public bool DisableShift => _maskSegment.Back?.IsCommand == true && _maskSegment.Back?.Text == "|";

        /// <summary>
        /// Gets a value indicating whether input is required.
        /// Required inputs must be type of digit, alpha or ascii characters.
        /// </summary>
        public bool Required => Value == "0" || Value == "L" || Value == "&" || Value == "A";

        /// <summary>
        /// Gets a value indicating whether this element is literal.
        /// </summary>
        public bool LiteralElement => _maskSegment.Back?.IsLiteral == true && LocalIndex == 0;

        /// <summary>
        /// Gets the mask element value.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Gets the mask element empty value.
        /// </summary>
        public string EmptyMaskValue => GetEmptyMaskValue();

        /// <summary>
        /// Gets or sets another MaskingElement that is linked to this instance.
        /// </summary>
        public MaskingElement Next { get; set; }

        /// <summary>
        /// Gets the mask value.
        /// </summary>
        /// <returns>
        /// Mask value or empty mask value, if no masking value was provided.
        /// </returns>
        private string GetEmptyMaskValue()
        {
            // The first element after an escape shows its own mask character; every other element
            // shows the segment's prompt. With "\0" the template shows "0", while an unescaped "0"
            // shows '_'.
            if (LiteralElement)
            {
                return Value;
            }
            return _maskSegment.Prompt;
        }

        /// <summary>
        /// Gets the prompt character of this element.
        /// </summary>
        public string Prompt => _maskSegment.Prompt;
    }

    /// <summary>
    /// Provides factory for <see cref="MaskReplacer"/>.
    /// </summary>
    internal class MaskReplacerFactory
    {
        /// <summary>
        /// Holds one replacer per replacer type. Each is bound to the control passed when it was
        /// first created, which for this per-control factory is always the owner.
        /// </summary>
        private readonly IDictionary<Type, MaskReplacer> _maskReplacerProxy = new Dictionary<Type, MaskReplacer>();
        private object _locker = new object();

        /// <summary>
        /// Creates a <see cref="MaskReplacer"/>.
        /// </summary>
        public MaskReplacer Create(C1MaskedTextBox maskedTextBox)
        {
            // A blank or whitespace-only mask is handled before MaskFormat is consulted.
            if (string.IsNullOrWhiteSpace(maskedTextBox.Mask))
                return SingleInstance<EmptyMaskReplacer>(maskedTextBox);

            if (maskedTextBox.MaskFormat == MaskFormat.IncludePrompt)
                return SingleInstance<IncludePromptReplacer>(maskedTextBox);
            
            if (maskedTextBox.MaskFormat == MaskFormat.IncludeLiterals)
                return SingleInstance<IncludeLiteralsReplacer>(maskedTextBox);
            
            if (maskedTextBox.MaskFormat == MaskFormat.IncludePromptAndLiterals)
                return SingleInstance<IncludePromptAndLiteralsReplacer>(maskedTextBox);

            if (maskedTextBox.MaskFormat == MaskFormat.ExcludePromptAndLiterals)
                return SingleInstance<ExcludePromptAndLiteralsReplacer>(maskedTextBox);

            // Any MaskFormat value not matched above is handled as IncludePrompt.
            return SingleInstance<IncludePromptReplacer>(maskedTextBox);
        }

        /// <summary>
        /// Uses a check, then lock, then recheck, so only one replacer is created per type.
        /// Activator passes the control as the sole constructor argument, so each replacer needs a
        /// public constructor taking C1MaskedTextBox.
        /// </summary>
        private MaskReplacer SingleInstance<TReplacer>(C1MaskedTextBox maskedTextBox) where TReplacer : MaskReplacer
        {
            var type = typeof(TReplacer);
            if (!_maskReplacerProxy.ContainsKey(type))
            {
                lock (_locker)
                {
                    if (!_maskReplacerProxy.ContainsKey(type))
                    {
                        var instance = Activator.CreateInstance(type, maskedTextBox) as MaskReplacer;
                        _maskReplacerProxy[type] = instance;
                    }
                    return _maskReplacerProxy[type];
                }
            }
            return _maskReplacerProxy[type];
        }
    }

    /// <summary>
    /// Extract mask result value.
    /// </summary>
    internal abstract class MaskReplacer
    {
        /// <summary>
        /// The replacer reads the control's current Segments on every Replace call, so a new mask
        /// is picked up without rebuilding the replacer.
        /// </summary>
        protected C1MaskedTextBox C1MaskedTextBox { get; }

        protected MaskReplacer(C1MaskedTextBox c1MaskedTextBox)
        {
            this.C1MaskedTextBox = c1MaskedTextBox;
        }

        /// <summary>
        /// Replaces the pattern in the input.
        /// </summary>
        public abstract string Replace(string input);
    }

    internal class IncludePromptReplacer : MaskReplacer
    {
        public IncludePromptReplacer(C1MaskedTextBox c1MaskedTextBox) : base(c1MaskedTextBox)
        {
        }

        /// <summary>
        /// Keeps the character at every non-literal element position of visible, non-separator
        /// segments, prompts included. Separators and escaped literals are dropped. With mask
        /// "00-00", "12-4_" gives "124_"; positions past the input end are skipped.
        /// </summary>
        public override string Replace(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            var builder = new System.Text.StringBuilder();
            foreach (var segment in C1MaskedTextBox.Segments)
            {
                if (!segment.IsSeparator && segment.Visible)
                {
                    foreach (var me in segment.MaskingElements)
                    {
                        if (!me.LiteralElement &&
                            input.Length > me.GlobalIndex)
                        {
                            var c = input[me.GlobalIndex];
                            builder.Append(c);
                        }
                    }
                }
            }
            return builder.ToString();
        }
    }

    internal class IncludeLiteralsReplacer : MaskReplacer
    {
        public IncludeLiteralsReplacer(C1MaskedTextBox c1MaskedTextBox) : base(c1MaskedTextBox)
        {
        }

        /// <summary>
        /// Walks visible segments and copies the input character at each element position unless
        /// that character equals the prompt. With mask "00-00", the element positions of "12-4_"
        /// yield "124".
        /// </summary>
        public override string Replace(string input)
        {
            if (string.IsNullOrEmpty(input))
            {
                return "";
            }

            var builder = new System.Text.StringBuilder();
            foreach (var segment in C1MaskedTextBox.Segments)
            {
                if (segment.IsSeparator)
                {
                    if (segment.Back?.IsLiteral == true && segment.Visible)
                    {
                        builder.Append(segment.MaskingValue);
                    }
                    continue;
                }
                if (!segment.Visible)
                {
                    continue;
                }
                foreach (var me in segment.MaskingElements)
                {
                    // Positions still holding the prompt are left out, so unfilled slots do not
                    // appear in the result.
                    if (input.Length > me.GlobalIndex &&
                        input[me.GlobalIndex].ToString() == me.Prompt)
                    {
                        continue;
                    }
                    if (input.Length > me.GlobalIndex)
                    {
                        var c = input[me.GlobalIndex];
                        builder.Append(c);
                    }
                }
            }
            return builder.ToString();
        }
    }
}
