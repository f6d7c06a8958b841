// The generated halves of the text boxes (the constructors, C1MaskedTextBox.SetCustomDefaultValues and
// C1NumericBox.InitializeTextPart, which their callers name), which stand in no part: written from the handlers
// that each class holds and nothing else subscribes, as the WPF copies (618_C1WPF's C1TextBoxBase, C1NumericBox,
// C1MaskedTextBox) wire theirs. Each constructor runs its class's licence check where the class has one
// (C1NumericBox.SetCustomDefaultValues).
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;

namespace C1.Xaml
{
    public partial class C1IMETextBox
    {
        /// <summary>
        /// The IME text store and its view are made when the box is loaded and released when it is unloaded.
        /// </summary>
        public C1IMETextBox()
        {
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }
    }

    public partial class C1TextBoxBase
    {
        public C1TextBoxBase()
        {
            DefaultStyleKey = typeof(C1TextBoxBase);
            // IsFocused follows GotFocus and LostFocus.
            GotFocus += C1Control_GotFocus;
            LostFocus += C1Control_LostFocus;
            IsEnabledChanged += (s, e) => OnIsEnabledChanged((bool)e.OldValue);
            Loaded += RefreshTextWrapping;
            // Text changes are translated (skipped during an IME composition) and copied to C1Text.
            TextChanged += C1TextBoxBase_TextChanged;
            TextChanged += SyncC1Text;
            TextInputStart += C1TextBoxBase_TextInputStart;
            TextInputUpdate += C1TextBoxBase_TextInputUpdate;
            TextInput += C1TextBoxBase_TextInput;
        }
    }

    public partial class C1MaskedTextBox
    {
        private void SetCustomDefaultValues()
        {
            // The caret's last good position; mask changes wait for the box to be loaded.
            SelectionChanged += C1MaskedTextBox_SelectionChanged;
            Loaded += C1MaskedTextBox_Loaded;
            Unloaded += C1MaskedTextBox_Unloaded;
        }
    }

    public partial class C1NumericBox
    {
        public C1NumericBox()
        {
            DefaultStyleKey = typeof(C1NumericBox);
            IsEnabledChanged += Control_IsEnabledChanged;
            SetCustomDefaultValues();
        }

        private void InitializeTextPart()
        {
            // Always left-to-right: the caret and separator code assumes text order.
            _elementText.FlowDirection = FlowDirection.LeftToRight;

            GotFocus += C1NumericBox_GotFocus;
            LostFocus += C1NumericBox_LostFocus;
            PointerEntered += C1NumericBox_PointerEntered;
            PointerExited += C1NumericBox_PointerExited;

            // The inner TextBox handles the pointer press itself: the handler must see handled events too.
            _elementText.AddHandler(PointerPressedEvent, new PointerEventHandler(_elementText_PointerPressed), true);
            _elementText.GotFocus += ElementText_GotFocus;
            _elementText.LostFocus += ElementText_LostFocus;
            _elementText.TextTranslation += ElementText_TextTranslation;
            // The inner box's own select-on-focus is off: this control's SelectOnFocus handles it in ElementText_GotFocus.
            _elementText.SelectOnFocus = SelectOnFocusCondition.Never;
            // C1TextBoxBase raises KeyDown before its own key handling.
            _elementText.KeyDown += ElementText_KeyDown;
            UpdateTextFromValue();
            UpdateSelection();
            // Subscribed last, so the initial text and selection are not copied back into SelectionStart/Length.
            _elementText.SelectionChanged += ElementText_SelectionChanged;
        }
    }
}
