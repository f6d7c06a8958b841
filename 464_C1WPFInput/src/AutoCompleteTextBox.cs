using C1.WPF.Core;
using System;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace C1.WPF.Input
{
    /// <summary>
    /// Represents a TextBox that provide auto complete ability.
    /// </summary>
    [C1.CodeGeneration.C1Control]
    public class C1AutoCompleteTextBox : C1.WPF.Input.C1TextBox, IDependencyObject
    {
        /// <summary>
        /// Occurs when the control requests the auto complete text for the current text.
        /// </summary>
        public event EventHandler<TextBoxAutoCompleteEventArgs> AutoComplete;

        #region ctor

        static C1AutoCompleteTextBox()
        {
            DefaultStyleKeyProperty.OverrideMetadata(typeof(C1AutoCompleteTextBox), new FrameworkPropertyMetadata(typeof(C1AutoCompleteTextBox)));
        }

        string _autoCompleteText = "";

        [C1.CodeGeneration.C1DependencyProperty]
        private TimeSpan _delay = TimeSpan.FromMilliseconds(200);

        TextBlock _autoCompleteTextBlock;

        ScrollViewer _autoCompleteScrollViewer;

        public C1AutoCompleteTextBox()
        {
            C1.Util.Licensing.LicenseHelper.Validate(typeof(C1AutoCompleteTextBox), this);

            InitializeModel(); // Include all your model related member initialization here
        }

        /// <summary>
        /// When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.
        /// </summary>
        public override void OnApplyTemplate()
        {
            bool wasUIInitialized = IsUIInitialized;
            base.OnApplyTemplate();

            IsUIInitialized = true;
            InitializeUI(); // Include all your UI related member initialization here
        }

        /// <summary>
        /// Called from constructor as soon as possible during object construction.
        /// Also called when object is cloned or deserialized.
        /// Note that not all of the object's properties are initialized at this point.
        /// Do not clear existing member variables that could have been initialized by the constructor (unless they are needed in UI initialization).
        /// </summary>
        private void InitializeModel()
        {
        }

        protected override void Dispose(bool disposing)
        {
            if (!IsDisposed)
            {
                if (disposing)
                {
                    if (IsUIInitialized)
                    {
                        IsUIInitialized = false;
                        // NOTE: Remove or decouple events and event listeners here (if any)
                    }
                    // NOTE: Clean up other managed resources here (if any)
                }
                // NOTE: Clean up unmanaged resources here (if any)
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Called after control instance is initialized (either via constructor or cloning/deserialization).
        /// Use it to initialize UI members to prepare the control for use.
        /// All UI members in derived class/class composites are expected to be initialized in this method.
        /// </summary>
        private void InitializeUI()
        {
            // The template must provide a ScrollViewer named "AutoComplete" and the
            // PART_ContentHost ScrollViewer; neither lookup is null-checked.
            _autoCompleteScrollViewer = GetTemplateChild("AutoComplete") as ScrollViewer;
            _autoCompleteScrollViewer.HorizontalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _autoCompleteScrollViewer.VerticalScrollBarVisibility = ScrollBarVisibility.Hidden;
            _autoCompleteScrollViewer.BorderThickness = new Thickness(0);
            _autoCompleteTextBlock = new TextBlock();
            _autoCompleteTextBlock.Margin = new Thickness(2, 0, 0, 0);
            _autoCompleteScrollViewer.Content = _autoCompleteTextBlock;

            (GetTemplateChild(ContentScrollViewerPartName) as ScrollViewer).ScrollChanged += OnContentScrollChanged;
        }

        #endregion ctor

        #region Properties

        #region AutoCompleteText

        /// <summary>
        /// Gets the auto complete text provided by autocomplete input.
        /// </summary>
        public string AutoCompleteText
        {
            get { return _autoCompleteText; }
            private set
            {
                // IsPlaceholderVisible depends on this text, so both notifications are raised
                // together.
                if (_autoCompleteText != value)
                {
                    _autoCompleteText = value;
                    OnPropertyChanged("AutoCompleteText");
                    OnPropertyChanged(nameof(IsPlaceholderVisible));
                }
            }
        }
        #endregion AutoCompleteText

        #region Delay

        /// <summary>
        /// Gets or sets the time to wait before raising <see cref="AutoComplete"/> after a <see cref="System.Windows.Controls.Primitives.TextBoxBase.TextChanged"/> event took place.
        /// </summary>
        public TimeSpan Delay
        {
            get { return (TimeSpan)GetValue(DelayProperty); }
            set { SetValue(DelayProperty, value); }
        }

        /// <summary>
        /// Identifies the <see cref="Delay"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DelayProperty = DependencyPropertyEx.Register<C1AutoCompleteTextBox, TimeSpan>("Delay",
            TimeSpan.FromMilliseconds(200),
            null,
            (c, o, n) =>
            {
            });

        #endregion Delay

        private bool IsUIInitialized { get; set; }

        #endregion Properties

        /// <summary>
        /// Gets a value indicating whether the placeholder is visible.
        /// </summary>
        public override bool IsPlaceholderVisible
        {
            // A suggestion alone, with empty Text, still hides the placeholder.
            get { return string.IsNullOrEmpty(Text) && string.IsNullOrEmpty(AutoCompleteText); }
        }

        /// <summary>
        /// Debounced request: it waits Delay and drops the call if Text has changed since. The
        /// semaphore runs one handler at a time, and Text is checked again after waiting for it.
        /// </summary>
        private async void OnAutoComplete(string text)
        {
            var acquired = false;
            try
            {
                await Task.Delay(Delay);

                if (text != Text)
                {
                    return;
                }

                await _autoCompleteSemaphore.WaitAsync();
                acquired = true;

                if (text != Text)
                {
                    return;
                }

                var e = new TextBoxAutoCompleteEventArgs(text);
                OnAutoComplete(e);

                // Handlers may defer; the result is read only after every deferral finishes.
                await e.WaitDeferralsAsync();

                if (text != Text)
                {
                    return;
                }

                try
                {
                    // The flag makes OnTextChanged treat the handler's Text as final: it moves the
                    // caret to the end and starts no new request.
                    _afterAutoComplete = true;
                    Text = e.Text;
                }
                finally
                {
                    _afterAutoComplete = false;
                }

                // A null suggestion is stored as "".
                AutoCompleteText = e.AutoComplete ?? "";
                UpdateAutoCompleteText();
                UpdatePlaceholderText();
            }
            finally
            {
                // Early returns before WaitAsync must not release a slot they never took.
                if (acquired)
                {
                    _autoCompleteSemaphore.Release();
                }
            }
        }

        internal void OnAutoComplete(TextBoxAutoCompleteEventArgs e)
        {
            AutoComplete?.Invoke(this, e);
        }

        private void UpdateAutoCompleteText()
        {
            if (_autoCompleteTextBlock != null)
            {
                var formattedString = new FormattedString();
                // The typed text is drawn transparent so that the visible suggestion starts right
                // after it.
                formattedString.AddSpan(Text, BrushEx.Transparent);
                formattedString.AddSpan(AutoCompleteText);
                _autoCompleteTextBlock.SetFormattedText(formattedString);
                _autoCompleteTextBlock.Visibility = Visibility.Visible;
            }
        }

        private void UpdatePlaceholderText()
        {
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            // Text set by auto complete skips the base handler, so TextChanged is not raised for
            // it.
            if (_afterAutoComplete)
            {
                SelectionStart = Text.Length;
                return;
            }

            // Text already holds the edited value here; newTextLength below works out to the
            // length before the edit.
            var oldText = Text;
            var oldLength = oldText.Length;

            // Edits with several changes drop the suggestion.
            if (e.Changes.Count != 1)
            {
                AutoCompleteText = "";            
            }
            else
            {
                var newTextLength = oldLength + e.Changes.ElementAt(0).RemovedLength - e.Changes.ElementAt(0).AddedLength;
                // Text grew: if the suggestion starts with the added tail, that part is trimmed
                // off. E.g. "c" with suggestion "at", typing "a" leaves "t". Otherwise the
                // suggestion is cleared. Shrinking keeps it, since Backspace has already adjusted
                // it.
                if (oldLength > newTextLength)
                {
                    // Remove characters
                    if (AutoCompleteText.Length > 0 && AutoCompleteText.StartsWith(oldText.Substring(newTextLength, oldLength - newTextLength)))
                    {
                        AutoCompleteText = AutoCompleteText.Substring(oldLength - newTextLength);
                    }
                    else
                    {
                        AutoCompleteText = "";
                    }                    
                }
            }
            // Redraw first, then raise TextChanged, then request a new suggestion for the current
            // text.
            UpdateAutoCompleteText();
            base.OnTextChanged(e);
            OnAutoComplete(Text);
        }

        /// <summary>
        /// Keeps the suggestion overlay scrolled in step with the text.
        /// </summary>
        private void OnContentScrollChanged(object sender, ScrollChangedEventArgs e)
        {
            var vOrigin = e.VerticalOffset;
            var hOrigin = e.HorizontalOffset;

            _autoCompleteScrollViewer.ScrollToVerticalOffset(vOrigin);
            _autoCompleteScrollViewer.ScrollToHorizontalOffset(hOrigin);
        }

        bool _afterAutoComplete;

        const string ContentScrollViewerPartName = "PART_ContentHost";

        SemaphoreSlim _autoCompleteSemaphore = new SemaphoreSlim(1);

        /// <summary>
        /// Raises <see cref="E:System.Windows.UIElement.PreviewKeyDown"/> event.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnPreviewKeyDown(KeyEventArgs e)
        {
            // Remove a character
            if (e.Key == Key.Back)
            {
                if (AutoCompleteText.Length > 0)
                {
                    // Backspace removes one character or the selection. When that part ends at the
                    // end of the text and some text remains, it is prepended to the suggestion.
                    // E.g. "cat" with suggestion "s" gives "ts". Otherwise the suggestion is
                    // cleared.
                    var selectionLength = Math.Max(1, SelectionLength);

                    if (Text.Length > selectionLength && SelectionStart + SelectionLength == Text.Length)
                    {
                        AutoCompleteText = Text.Substring(Text.Length - selectionLength, selectionLength) + AutoCompleteText;
                    }
                    else
                    {
                        AutoCompleteText = "";
                    }
                }
            }
            else if (e.Key == Key.Right && AutoCompleteText.Length > 0 && SelectionStart == Text.Length && SelectionLength == 0 ||
                (!AcceptsReturn && e.Key == Key.Enter && AutoCompleteText.Length > 0))
            {
                // Accepting appends the suggestion. OnTextChanged then trims it to "" because it
                // starts with the added text. The key is not marked handled.
                Text += AutoCompleteText;
                SelectionStart = Text.Length;
            }           
            base.OnPreviewKeyDown(e);
        }
    }

    /// <summary>
    /// Provides data for the AutoComplete event.
    /// </summary>
    public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TextBoxAutoCompleteEventArgs" /> class.
        /// </summary>
        /// <param name="text">The current text.</param>
        internal TextBoxAutoCompleteEventArgs(string text)
        {
            // Handlers may replace Text and set AutoComplete to the tail to show; a null
            // AutoComplete shows nothing.
            Text = text;
        }

        /// <summary>
        /// Gets or sets the current text.
        /// </summary>
        public string Text
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets the auto complete text.
        /// </summary>
        public string AutoComplete
        {
            get; set;
        }
    }

    
}
