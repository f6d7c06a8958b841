using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;
using C1.Blazor.Core;

namespace C1.Blazor.Input
{
    /// <summary>
    /// The <see cref="C1TextBox" /> is an <see cref="C1View" /> which represents an <c>input</c> element.
    /// </summary>
    public class C1TextBox : C1View, IDependencyObject
    {
        /// <summary>
        /// Handle passed to the browser script so it can call back into this instance; created in
        /// InitializeAsync and disposed in FinalizeUI.
        /// </summary>
        private protected DotNetObjectReference<C1TextBoxReference> _componentRef;
        /// <summary>
        /// Id returned by the script at initialization; stays null if that call threw a
        /// JSException, and every later complement call is keyed by it.
        /// </summary>
        private protected string _complementId;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1TextBox" /> class.
        /// </summary>
        public C1TextBox()
        {
            // Runs before any model setup, so a failed validation stops construction before Class
            // is assigned.
            RuntimeLicenseManager.Validate();
            InitializeModel();
        }

        /// <summary>
        /// Gets or sets a reference to the <c>input</c> element of the <see cref="C1TextBox" />
        /// </summary>
        internal ElementReference InputReference { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the values of <see cref="Text"/> is updating from UI.
        /// </summary>
        protected bool UpdatingFromUI
        {
            // True only while OnTextChangedAsync writes Text, so the property-changed handler does
            // not push the browser's own value back to it.
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether the component UI is initialized.
        /// </summary>
        private protected bool IsUIInitialized { get; private set; }

        #region Public properties

        /// <summary>
        /// Gets a value indicating whether the <c>placeholder</c> html-element of the <c>input</c>-element is visible.
        /// </summary>
        public virtual bool IsPlaceholderVisible => string.IsNullOrEmpty(Text);

        /// <summary>
        /// Gets or sets whether the <see cref="C1TextBox" /> should stop propagation of click event to parent elements.
        /// </summary>
        [Parameter]
        public virtual bool StopOnClickPropagation
        {
            get => (bool)GetValue(StopOnClickPropagationProperty);
            set => SetValue(StopOnClickPropagationProperty, value);
        }

        /// <summary>
        /// Gets or sets the text value of the <see cref="C1TextBox" />.
        /// </summary>
        [Parameter]
        public virtual string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Gets or sets the placeholder value - short textual description of a value which will be inputted into <see cref="C1TextBox" />,
        /// displayed when <see cref="Text" /> is empty.
        /// </summary>
        [Parameter]
        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// Gets or sets the html-type of the <see cref="C1TextBox" />, which corresponds to the <c>type</c> attribute of the <c>input</c> element.
        /// </summary>
        [Parameter]
        public virtual C1HtmlInputType Type
        {
            get => (C1HtmlInputType)GetValue(TypeProperty);
            set => SetValue(TypeProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating step, which represents the interval between two selectable values.
        /// <c>null</c> is equivalent to step <c>1</c>.
        /// Does not work with <see cref="C1TextBox.Type"/>: <see cref="TextBoxType.Text"/>, <see cref="TextBoxType.Url"/>, <see cref="TextBoxType.Search"/>, <see cref="TextBoxType.Email"/>, <see cref="TextBoxType.Tel"/>
        /// </summary>
        [Parameter]
        public virtual TextBoxStep? Step
        {
            get => (TextBoxStep?)GetValue(StepProperty);
            set => SetValue(StepProperty, value);
        }

        /// <summary>
        /// Gets or sets the minimum value of the <see cref="C1TextBox" />.
        /// </summary>
        [Parameter]
        public virtual TextBoxMinMax? Min
        {
            get => (TextBoxMinMax?)GetValue(MinProperty);
            set => SetValue(MinProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum value of the <see cref="C1TextBox" />.
        /// </summary>
        [Parameter]
        public virtual TextBoxMinMax? Max
        {
            get => (TextBoxMinMax?)GetValue(MaxProperty);
            set => SetValue(MaxProperty, value);
        }

        /// <summary>
        /// Gets or sets the maximum number of characters (UTF-16 code units) that the user can enter. Same as html-attribute <c>maxlength</c>.
        /// If this value is <c>null</c>, then <c>maxlength</c> attribute won't be set.
        /// </summary>
        [Parameter]
        public virtual int? MaxLength
        {
            get => (int?)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        /// <summary>
        /// Gets or sets a value indicating whether or not the <see cref="C1TextBox" /> can have its <see cref="Text" /> automatically completed by the browser.
        /// </summary>
        [Parameter]
        public virtual bool BrowserAutocomplete
        {
            get => (bool)GetValue(BrowserAutocompleteProperty);
            set => SetValue(BrowserAutocompleteProperty, value);
        }

        /// <summary>
        /// Occurs when the <see cref="Text" /> value changes.
        /// </summary>
        [Parameter]
        public EventCallback<string> TextChanged { get; set; }

        /// <summary>
        /// Occurs when the <see cref="Text" /> value changes and when the focus is removed from the soft keyboard.
        /// </summary>
        [Parameter]
        public EventCallback<string> FinishedTextChange { get; set; }

        /// <summary>
        /// Occurs when key was pressed when textbox is focused.
        /// </summary>
        [Parameter]
        public EventCallback<KeyboardEventArgs> KeyPressed { get; set; }

        /// <summary>
        /// Gets or sets a collection of additional attributes that will be applied to created <c>input</c> element.
        /// </summary>
        [Parameter(CaptureUnmatchedValues = true)]
        public IReadOnlyDictionary<string, object> AdditionalAttributes { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether the control can be modified.
        /// Note: that the control can be focused if it is ReadOnly.
        /// </summary>
        [Parameter]
        public bool IsReadOnly
        {
            get => (bool)GetValue(IsReadOnlyProperty);
            set => SetValue(IsReadOnlyProperty, value);
        }

        #endregion Public properties

        /// <summary>
        /// Receives the calls of the script part of a <see cref="C1TextBox" />.
        /// </summary>
        internal class C1TextBoxReference
        {
            protected C1TextBox _textBox;

            #region Constructor

            /// <summary>
            /// Keeps the script-invoked methods from being trimmed away, since they are reached
            /// only by name from the browser.
            /// </summary>
            [DynamicDependency(nameof(OnTextBoxTextChangedAsync))]
            [DynamicDependency(nameof(OnTextBoxFinishedChangingAsync))]
            [DynamicDependency(nameof(OnTextBoxKeyDownAsync))]
            internal C1TextBoxReference(C1TextBox textBox)
            {
                _textBox = textBox;
            }

            #endregion Constructor

            #region JSInvokable

            /// <summary>
            /// Called by the script on each edit of the input value; the result is returned to the
            /// script.
            /// </summary>
            [JSInvokable]
            public Task<object> OnTextBoxTextChangedAsync(string text)
            {
                return _textBox.OnTextChangedAsync(text);
            }

            [JSInvokable]
            public Task<object> OnTextBoxFinishedChangingAsync(string text)
            {
                return _textBox.OnFinishedTextChangeAsync(text);
            }

            /// <summary>
            /// Builds the event arguments from plain values; Code receives the same string as Key
            /// because no separate code is passed in.
            /// </summary>
            [JSInvokable]
            public Task OnTextBoxKeyDownAsync(string key, float location, bool repeat, bool ctrlKey, bool shiftKey, bool altKey, bool metaKey)
            {
                var eventArgs = new KeyboardEventArgs()
                {
                    Key = key,
                    Code = key,
                    Location = location,
                    Repeat = repeat,
                    CtrlKey = ctrlKey,
                    ShiftKey = shiftKey,
                    AltKey = altKey,
                    MetaKey = metaKey
                };
                return _textBox.OnKeyDownAsync(eventArgs);
            }

            #endregion JSInvokable
        }

        /// <summary>
        /// Tries to put browser's focus to element.
        /// </summary>
        /// <returns>Returns <c>true</c> if element successfully got focus; otherwise <c>false</c>.</returns>
        public override async Task<bool> FocusAsync()
        {
            // The input element reference is only valid after the first render, so focus waits for
            // initialization.
            await AwaitInitialized();
            return await FocusAsync(Js, InputReference, preventScroll: true);
        }

        /// <summary>
        /// Selects a range of text in the element.
        /// </summary>
        /// <param name="start">The offset into the text field for the start of the selection.</param>
        /// <param name="length">The number of characters to select. If this value is <c>0</c> or is larger than the total
        /// length of <see cref="Text"/>, then entire text is selected.</param>
        public void Select(int start, int length)
        {
            // Fire-and-forget: the task is not awaited, so a failure in the script call is not
            // observed here.
            SelectAsync(start, length);
        }

        internal async Task SelectAsync(int start, int length)
        {
            await Js.ComplementSafeInvokeAsync<bool>(_complementId, InputReference, "select", Text, start, length);
        }

        /// <summary>
        /// Gets or sets a value that is associated with this object.
        /// </summary>
        public object Tag
        {
            get;
            set;
        }

        internal async Task SetAttribute(string attr, string value)
        {
            await Js.InvokeVoidAsync("C1.Core.HtmlHelper.setAttribute", InputReference, attr, value);
        }

        internal async Task RemoveAttribute(string attr)
        {
            await Js.InvokeVoidAsync("C1.Core.HtmlHelper.removeAttribute", InputReference, attr);
        }

        internal void SetText(string newText)
        {
            // Not awaited; the text is pushed to the browser asynchronously and the caller
            // continues at once.
            Js.ComplementSafeInvokeVoidAsync(_complementId, InputReference, "setComponentText", newText);
        }

        /// <summary>
        /// Gets a <see cref="C1Style" /> of the <c>input</c> element.
        /// </summary>
        /// <returns>A <see cref="C1Style" /> object of the <c>input</c> element.</returns>
        protected virtual C1Style GetInputStyle() => new C1Style();

        /// <summary>
        /// Gets an additional attributes of the <c>input</c> element.
        /// </summary>
        /// <returns>A dictionary of key-value pairs for attibutes of the <c>input</c> element.</returns>
        protected virtual IDictionary<string, string> GetAdditionalAttributes() => new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Renders this <see cref="C1TextBox" />.
        /// </summary>
        /// <param name="builder">An instance of <see cref="RenderTreeBuilder" />.</param>
        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "c1-content-part");
            // The wrapper gets the class attribute only when Class is non-blank, and then
            // "text-box-outer" is prepended to it.
            if (!string.IsNullOrWhiteSpace(Class))
            {
                builder.AddAttribute(2, "class", "text-box-outer " + Class);
            }
            if (!Style.IsEmpty)
            {
                builder.AddAttribute(3, "style", Style.ToString());
            }
            // The click stop-propagation is set on both the wrapper and the inner input, so a
            // click on either does not bubble past this component when StopOnClickPropagation is
            // true.
            builder.AddEventStopPropagationAttribute(4, "onclick", StopOnClickPropagation);
            builder.OpenElement(10, "input");
            var inputStyle = GetInputStyle();
            if (!inputStyle.IsEmpty)
            {
                builder.AddAttribute(11, "style", inputStyle);
            }
            builder.AddAttribute(12, "class", "text-box-inner");
            // Step, Min and Max are emitted via their ToString, e.g. Step 0.5 renders "0.5" and
            // Min of a date renders "yyyy-MM-dd".
            builder.AddAttribute(13, "type", GetActualType());
            if (Step.HasValue)
            {
                builder.AddAttribute(14, "step", Step.Value);
            }
            if (Min.HasValue)
            {
                builder.AddAttribute(15, "min", Min.Value);
            }
            if (Max.HasValue)
            {
                builder.AddAttribute(16, "max", Max.Value);
            }
            // A whitespace-only placeholder is not rendered at all.
            if (!string.IsNullOrWhiteSpace(Placeholder))
            {
                builder.AddAttribute(17, "placeholder", Placeholder);
            }
            // The attribute is written only to turn autocomplete off; when enabled the browser
            // default applies.
            if (!BrowserAutocomplete)
            {
                builder.AddAttribute(19, "autocomplete", "off");
            }
            if (MaxLength.HasValue)
            {
                builder.AddAttribute(20, "maxlength", MaxLength.Value);
            }
            if (IsReadOnly)
            {
                builder.AddAttribute(21, "readonly", "true");
            }
            // Captured unmatched attributes come before the derived-class attributes, so for the
            // same name the later one is applied on top.
            builder.AddMultipleAttributes(22, AdditionalAttributes);
            var attributes = GetAdditionalAttributes();
            // GetAdditionalAttributes is called twice; an override should return the same set each
            // time.
            if (attributes?.Any() == true)
            {
                foreach (var keyValuePair in GetAdditionalAttributes())
                {
                    // All entries share sequence number 23, because they are emitted in a loop.
                    builder.AddAttribute(23, keyValuePair.Key, keyValuePair.Value);
                }
            }
            if (TabIndex.HasValue)
            {
                builder.AddAttribute(24, "tabindex", TabIndex);
            }
            builder.AddEventStopPropagationAttribute(25, "onclick", StopOnClickPropagation);
            // Captured on every render; the script calls that use InputReference need the first
            // render to have completed.
            builder.AddElementReferenceCapture(26, r => InputReference = r);
            builder.CloseElement();
            builder.CloseElement();
            // Rendered after the wrapper closes, as a sibling of it.
            builder.OpenComponent<RenderSynchronizer>(30);
            builder.CloseComponent();
        }

        /// <summary>
        /// Gets an actual type string which is based on the current <see cref="Type" /> instance.
        /// </summary>
        protected virtual string GetActualType() => TextBoxTypeEx.ToString(Type);

        /// <summary>
        /// Initialization protocol.
        /// </summary>
        /// <returns>A task that represents the asynchronous initialization operation.</returns>
        protected override async Task InitializeAsync()
        {
            // The reference must exist before the init call, because it is handed to the script as
            // the callback target.
            _componentRef = DotNetObjectReference.Create(new C1TextBoxReference(this));

            try
            {
                // The placeholder is coalesced to an empty string so the script never receives
                // null.
                string complemetnId = await Js.InvokeAsync<string>("GaldaZo.initC1TextBox", InputReference, null, null, Text, Placeholder ?? "", _componentRef);
                _complementId = complemetnId;
            }
            catch (JSException) { }
        }

        /// <summary>
        /// Called when the value of <see cref="Text"/> property changed.
        /// </summary>
        /// <param name="oldText">Old text.</param>
        /// <param name="newText">New text.</param>
        protected virtual void OnTextPropertyChanged(string oldText, string newText)
        {
            // Before initialization, the value is applied by the init call, so nothing is pushed
            // here.
            if (IsInitialized)
            {
                // A change that came from the browser is not echoed back, which would otherwise
                // reset the caret or loop.
                if (UpdatingFromUI == true)
                {
                    return;
                }
                SetText(newText);
            }
        }

        internal void SelectAll()
        {
        }

        internal void SetBackground(C1Color color)
        {
        }

        private async Task OnKeyDownAsync(KeyboardEventArgs keyEventArgs)
        {
            await KeyPressed.InvokeAsync(keyEventArgs);
        }

        /// <summary>
        /// Occurs when the value of the <c>input</c> element is changed.
        /// </summary>
        /// <param name="text">The new value of the <see cref="Text" />.</param>
        /// <returns>An object when used as a result of a <c>TextInput</c> event operation; otherwise <c>null</c></returns>
        protected virtual async Task<object> OnTextChangedAsync(string text)
        {
            try
            {
                // The flag must be set before Text is assigned, because the assignment
                // synchronously raises OnTextPropertyChanged.
                UpdatingFromUI = true;
                Text = text;
                await TextChanged.InvokeAsync(text);
                return await AfterTextChanged(text);
            }
            finally
            {
                // Cleared even if a handler throws, so later programmatic changes still reach the
                // browser.
                UpdatingFromUI = false;
            }
        }

        private async Task<object> OnFinishedTextChangeAsync(string text)
        {
            await FinishedTextChange.InvokeAsync(text);
            // Returns a Task wrapped as the result object, not null itself.
            return Task.FromResult<object>(null);
        }

        /// <summary>
        /// Performs an action after <see cref="Text"/>-change.
        /// </summary>
        /// <param name="text">The new text.</param>
        /// <returns>An object when used as a result of a <c>TextInput</c> event operation; otherwise <c>null</c></returns>
        internal virtual Task<object> AfterTextChanged(string text)
        {
            // If a TextChanged handler replaced Text, the corrected value is sent back to the
            // script; otherwise text is null, meaning no correction. E.g. input "ab" coerced to
            // "AB" yields { text = "AB" }.
            var result = new
            {
                text = text != Text ? Text : null
            };
            return Task.FromResult<object>(result);
        }

        /// <summary>
        /// async void: exceptions from the script call are not observed by the caller.
        /// </summary>
        private async void OnPlaceholderChanged(string o, string n)
        {
            // Before the first render, the placeholder is applied through the markup and the init
            // call instead.
            if (IsUIInitialized)
            {
                await Js.ComplementSafeInvokeVoidAsync(_complementId, InputReference, "setPlaceholder", Placeholder ?? "");
            }
        }

        #region Public control methods and properties

        protected override void OnAfterRender(bool firstRender)
        {
            base.OnAfterRender(firstRender);

            if (firstRender)
            {
                // Set only once, after the first render, when InputReference is valid.
                IsUIInitialized = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    // The callback handle is disposed only if the UI was set up, and only once,
                    // since the flag is cleared afterwards.
                    if (IsUIInitialized)
                    {
                        FinalizeUI();
                        IsUIInitialized = false;
                    }
                }
            }

            // The base dispose is called on every path, including repeated calls.
            base.Dispose(disposing);
        }

        #endregion

        #region Initialization and finalization

        private void InitializeModel()
        {
            Class = "c1-text-box";
        }

        private void FinalizeUI()
        {
            _componentRef.Dispose();
        }

        #endregion Initialization and finalization

        #region DependencyProperty

        /// <summary>
        /// Identifies the <see cref="Text" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TextProperty =
            DependencyPropertyEx.Register<C1TextBox, string>(
                nameof(Text), string.Empty,
                null,
                (s, o, n) => s.OnTextPropertyChanged(o, n),
                null,
                false);

        /// <summary>
        /// Identifies the <see cref="StopOnClickPropagation"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty StopOnClickPropagationProperty = DependencyPropertyEx.Register<C1TextBox, bool>(
            nameof(StopOnClickPropagation), true, null, null, null, false);

        /// <summary>
        /// Identifies the <see cref="Placeholder" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty PlaceholderProperty =
            DependencyPropertyEx.Register<C1TextBox, string>(
                nameof(Placeholder), string.Empty,
                null,
                (s, o, n) => s.OnPlaceholderChanged(o, n),
                null,
                false);

        /// <summary>
        /// Identifies the <see cref="Type" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty TypeProperty =
            DependencyPropertyEx.Register<C1TextBox, C1HtmlInputType>(
                nameof(Type), C1HtmlInputType.Text);

        /// <summary>
        /// Identifies the <see cref="Step" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty StepProperty =
            DependencyPropertyEx.Register<C1TextBox, TextBoxStep?>(nameof(Step), default(TextBoxStep?));

        /// <summary>
        /// Identifies the <see cref="Min" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MinProperty =
            DependencyPropertyEx.Register<C1TextBox, TextBoxMinMax?>(nameof(Min), default(TextBoxMinMax?));

        /// <summary>
        /// Identifies the <see cref="Max" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxProperty =
            DependencyPropertyEx.Register<C1TextBox, TextBoxMinMax?>(nameof(Max), default(TextBoxMinMax?));

        /// <summary>
        /// Identifies the <see cref="MaxLength" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty MaxLengthProperty =
            DependencyPropertyEx.Register<C1TextBox, int?>(nameof(MaxLength), default(int?));

        /// <summary>
        /// Identifies the <see cref="BrowserAutocomplete" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty BrowserAutocompleteProperty =
            DependencyPropertyEx.Register<C1TextBox, bool>(nameof(BrowserAutocomplete), true);

        /// <summary>
        /// Identifies the <see cref="IsReadOnly" /> dependency property.
        /// </summary>
        public static readonly DependencyProperty IsReadOnlyProperty =
        DependencyPropertyEx.Register<C1TextBox, bool>(nameof(IsReadOnly), false, null, (c, o, n) =>
            {
            }, null, false);

        private void SetValue(DependencyProperty dp, object value)
        {
            // All parameter writes go through the dependency property system, which raises the
            // registered change callbacks, such as the one for Text.
            dp.SetValue(this, value, true);
        }

        private object GetValue(DependencyProperty dp) => dp.GetValue(this);

        private void ClearValue(DependencyProperty dp)
        {
            dp.ClearValue(this);
        }

        #endregion
    }
}
