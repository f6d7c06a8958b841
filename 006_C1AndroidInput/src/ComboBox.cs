/*
 * Runs a combo box: the items from ItemsSource are wrapped in DataCollection, DisplayList keeps
 * each item's text at the same index, and ComboBoxDropDownView lists them through its adapter.
 * SelectedIndex, SelectedItem, SelectedValue and Text are dependency properties whose change
 * callbacks set one another, so changing any one of them updates the rest. Typing in the header
 * EditText goes through HandleOnTextChanged, either straight away or through laterCallback, to
 * HandleMessageCallback, which feeds the text watcher and Text. HandleTextChanged can then match
 * the typed prefix to an item and select it. The flags _isSelectedIndexPropertyChanging,
 * _blockOnTextChangeOfHeader and _skipDelayTextChanged keep text that the control writes itself
 * from being handled as typing. The constructor applies defaults and XML attributes, and the views
 * are built only when the control is attached to a window.
 */
using Android.Content;
using Android.Content.Res;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text;
using Android.Text.Method;
using Android.Util;
using Android.Views;
using Android.Views.InputMethods;
using Android.Widget;
using AndroidX.RecyclerView.Widget;
using C1.Android.Core;
using C1.DataCollection;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using Math = Java.Lang.Math;

namespace C1.Android.Input
{
    // TextChangedEventArgs: one class in this assembly, in C1TextBox.cs (this copy named its texts OldValue/NewValue).

    /// <summary>
    /// Defines a class of the event object for the <see cref="C1DropDown.ItemLoading"/> event.
    /// </summary>
    public class ComboBoxItemLoadingEventArgs : EventArgs
    {
        /// <summary>
        /// Factory for the default row view; GetItemView passes a lambda that calls CreateItemView
        /// for this item, so a handler can start from the standard TextView and adjust it.
        /// </summary>
        public Func<View> CreateItemView { get; private set; }

        /// <summary>
        /// As built by GetItemView this returns null for any identifier, so handlers should not
        /// rely on it to reuse views.
        /// </summary>
        public Func<string, View> DequeueItemView { get; private set; }

        public object Item { get; private set; }

        /// <summary>
        /// The only writable member: GetItemView returns whatever a handler stores here, so it
        /// stays null unless some handler sets it.
        /// </summary>
        public View ItemView { get; set; }

        public ComboBoxItemLoadingEventArgs(object item, Func<View> createItemView, Func<string, View> dequeueItemView)
        {
            Item = item;
            CreateItemView = createItemView;
            DequeueItemView = dequeueItemView;
        }
    }

    /// <summary>
    /// This control allows users to select items from a dropdown list or type values directly.
    /// The values in the text box automatically match the closest item on the list as you type.
    /// </summary>
    [C1LicensedControl]
    public class C1ComboBox : C1DropDown
    {
        #region Ctors

        /// <summary>
        /// Constructs a new instance of the <see cref="C1ComboBox" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public C1ComboBox(Context context)
            : this(context, null)
        {
        }

        /// <summary>
        /// Constructs a new instance of the <see cref="C1ComboBox" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="attrs">The attributes.</param>
        public C1ComboBox(Context context, IAttributeSet attrs)
                : base(context, attrs)
        {
            // Initialize runs first so the defaults it sets (TextSize -1, start or end alignment,
            // the font and its Changed handler) are in place, and the attribute values below then
            // override them.
            Initialize();

            if (attrs != null)
            {
                // Used as a sentinel: when GetColor returns this same value, the attribute is
                // treated as absent and TextColor keeps its registered default.
                var defaultColor = new Color();

                // The TypedArray must be recycled after use, so the reads sit in a try block and
                // Recycle runs in the finally.
                TypedArray a = Context.Theme.ObtainStyledAttributes(attrs, Resource.Styleable.C1ComboBox, 0, 0);
                try
                {
                    // The fallback of true matches the registered default of AutoCompleteProperty,
                    // so leaving the attribute out changes nothing.
                    var autoComplete = a.GetBoolean(Resource.Styleable.C1ComboBox_c1_autoComplete, true);
                    AutoComplete = autoComplete;

                    var displayMemberPath = a.GetString(Resource.Styleable.C1ComboBox_c1_displayMemberPath);
                    DisplayMemberPath = displayMemberPath;

                    var selectedValuePath = a.GetString(Resource.Styleable.C1ComboBox_c1_selectedValuePath);
                    SelectedValuePath = selectedValuePath;

                    var isEditable = a.GetBoolean(Resource.Styleable.C1ComboBox_c1_isEditable, true);
                    IsEditable = isEditable;

                    var placeholder = a.GetString(Resource.Styleable.C1ComboBox_c1_placeholder);
                    Placeholder = placeholder;

                    var selectedIndex = a.GetInt(Resource.Styleable.C1ComboBox_c1_selectedIndex, -1);
                    // DataCollection is still null here, so the index callback takes its
                    // out-of-range branch and clears SelectedItem, SelectedValue and Text. The
                    // stored index is applied later by UpdateDropDownSelected once ItemsSource is
                    // set.
                    SelectedIndex = selectedIndex;

                    var text = a.GetString(Resource.Styleable.C1ComboBox_c1_text);
                    // Text is set after SelectedIndex because the index callback empties Text; set
                    // in this order, the text from the attribute is what remains.
                    Text = text;

                    var textColor = a.GetColor(Resource.Styleable.C1ComboBox_c1_textColor1, defaultColor);
                    if (textColor != defaultColor)
                    {
                        TextColor = textColor;
                    }

                    // A fallback of -1 marks a missing attribute, so only a size of 0 or more (in
                    // pixels, as GetDimensionPixelSize returns) replaces the default.
                    var textSize = a.GetDimensionPixelSize(Resource.Styleable.C1ComboBox_c1_textSize1, -1);
                    if (textSize >= 0)
                    {
                        TextSize = textSize;
                    }

                    var typeface = a.GetInteger(Resource.Styleable.C1ComboBox_c1_typeface1, -1);

                    // With no gravity attribute, the default follows the layout direction:
                    // End|Center for right-to-left, Start|Center otherwise.
                    var gravity = a.GetInt(Resource.Styleable.C1ComboBox_c1_gravity, ViewEx.IsRTL(this) ? (int)(GravityFlags.End | GravityFlags.Center) : (int)(GravityFlags.Start | GravityFlags.Center));
                    TextAlignment = (GravityFlags)gravity;
                }
                finally
                {
                    a.Recycle();
                }
            }
        }

        /// <summary>Performs view initialization when it's attached to a window.</summary>
        protected override void OnAttachedToWindow()
        {
            base.OnAttachedToWindow();

            // InitializeUI can run on every attach, but it creates the header, button and
            // drop-down only when they are null, so reattaching reuses the existing views and
            // rebinds them.
            InitializeUI();
        }

        #endregion

        #region Object Model

        #region Internal Members

        /// <summary>
        /// The RecyclerView that lists the items. It is created once in InitializeUI, and the
        /// scrolling, row lookup and repainting code reads it.
        /// </summary>
        internal ComboBoxDropDownView _dropdownView;

        /// <summary>
        /// Typed view of Header; the as-cast yields null when Header is some other view, and every
        /// caller checks for null.
        /// </summary>
        internal ComboBoxHeaderView ComboHeaderView
        {
            get { return Header as ComboBoxHeaderView; }
            set { Header = value; }
        }

        /// <summary>
        /// Exists only while the control is editable and shown full-screen (see
        /// InitializeEditableHeader); otherwise null.
        /// </summary>
        internal ComboBoxHeaderView ComboEditableHeaderView
        {
            get { return EditableHeader as ComboBoxHeaderView; }
            set { EditableHeader = value; }
        }

        /// <summary>
        /// True while OnSelectedIndexPropertyChanged runs. It stops HandleTextChanged from
        /// autocompleting the text a selection writes, and it lets header text changes through
        /// HandleOnTextChanged even while they are blocked.
        /// </summary>
        internal bool _isSelectedIndexPropertyChanging;
        /// <summary>
        /// Set by OnTextPropertyChanged while it copies Text into the headers, so the header
        /// TextChanged events this raises are not fed back into Text.
        /// </summary>
        internal bool _blockOnTextChangeOfHeader = false;

        internal ITextWatcher TextWatcher { get; set; }

        /// <summary>
        /// False after typed text matched no item. The out-of-range branch of
        /// OnSelectedIndexPropertyChanged then keeps the typed text instead of emptying it.
        /// </summary>
        private bool hasFilteredItem = true;
        /// <summary>
        /// Row height in dp. Multiplied by DENSITY and rounded it gives pixels: at density 2.0 each
        /// row is 84 px, so 5 items give a drop-down height of 420.
        /// </summary>
        internal double DEFAULT_COMBOBOX_ROW_HEIGHT = 42;

        /// <summary>
        /// Runs parallel to DataCollection: DisplayList[i] is the text shown for DataCollection[i].
        /// Selection code indexes both lists with the same number, so the list is rebuilt whenever
        /// the items change.
        /// </summary>
        internal IList<String> DisplayList { get; set; } = new List<String>();
        /// <summary>
        /// The row highlighted for keyboard navigation. Each SelectedIndex change resets it to the
        /// new index, but arrow keys in the auto-complete move it ahead of SelectedIndex until
        /// Enter commits it.
        /// </summary>
        internal int _selectedItemPosition = -1;

        void InitializeUI()
        {
            // The header comes first because the text watcher and event wiring set up in
            // InitializeHeader are needed before the updates below write Text into it.
            InitializeHeader();

            if (Button == null)
            {
                Button = new C1ToggleButton(Context);
            }

            if (_dropdownView == null)
            {
                _dropdownView = new ComboBoxDropDownView(Context) { ComboBox = this };
            }

            DropDown = _dropdownView;

            UpdateHeaderView();
            UpdateDropDownView();
            // DisplayList is rebuilt before UpdateDropDownSelected, which reads
            // DisplayList[SelectedIndex] to set Text.
            UpdateDisplayList();
            UpdateDropDownSource();
            UpdateDropDownSelected();
            UpdateButton();
        }

        /// <summary>
        /// Detaches the font's Changed handler so a disposed control no longer receives font
        /// updates; Dispose calls it.
        /// </summary>
        void FinalizeUI()
        {
            if (_textFont != null)
            {
                _textFont.Changed -= TextFont_Change;
            }

            _textFont = null;
        }

        /// <summary>
        /// Can run again whenever IsEditable or DropDownMode changes. An existing header first
        /// loses its handlers so they are not added twice. When an editable full-screen header
        /// exists, the handlers and text watcher stay on that header, and the main header is left
        /// without them.
        /// </summary>
        internal virtual void InitializeHeader()
        {
            if (ComboHeaderView == null)
            {
                ComboHeaderView = new ComboBoxHeaderView(Context, this);
            }
            else
            {
                RemoveTextChanged(ComboHeaderView);
            }
            if (ComboHeaderView != null)
            {
                // -1, -1 with weight 1 makes the header match its parent in both directions and
                // take the free space in the row.
                ComboHeaderView.LayoutParameters = new LinearLayout.LayoutParams(-1, -1, 1f);
            }
            InitializeEditableHeader();
            if (ComboEditableHeaderView == null)
            {
                TextWatcher = new ComboBoxTextWatcher(this, ComboHeaderView);
                InitTextWatcherTextChanged(ComboHeaderView);
            }
            else
            {
                RemoveTextChanged(ComboHeaderView);
            }
        }

        internal virtual void InitializeEditableHeader()
        {
            if (ComboHeaderView != null)
            {
                if (ComboEditableHeaderView != null)
                {
                    RemoveTextChanged(ComboEditableHeaderView);
                }
                // A separate editable header is used only when the control is editable and shown
                // full-screen, either by FullScreen mode or by Default mode with ShowFullScreen.
                if (IsEditable && (DropDownMode == DropDownMode.FullScreen || (DropDownMode == DropDownMode.Default && ShowFullScreen)))
                {
                    ComboEditableHeaderView = new ComboBoxHeaderView(Context, this);
                    TextWatcher = new ComboBoxTextWatcher(this, ComboEditableHeaderView);
                    InitTextWatcherTextChanged(ComboEditableHeaderView);
                }
                else
                {
                    // In any other mode the editable header is dropped, and its visibility is
                    // updated so the main header is the one shown.
                    if (ComboEditableHeaderView != null) ComboEditableHeaderView = null;
                    UpdateEditableHeaderVisibility();
                }
            }
        }

        /// <summary>
        /// Removing before adding leaves the header subscribed once, however often this runs.
        /// laterCallback is rebuilt so that it is bound to the header that is being wired now.
        /// </summary>
        internal void InitTextWatcherTextChanged(View header)
        {
            RemoveTextChanged(header);
            AddTextChanged(header);
            if (laterCallback != null)
            {
                laterCallback = null;
            }
            // Built around HandleMessageCallback, which it is given as the handler for this
            // header's deferred text changes.
            laterCallback = new DelayCallback(header, HandleMessageCallback);
        }


        DelayCallback laterCallback;
        /// <summary>
        /// Set only while OnSelectedItemPropertyChanged writes the selected item's text, so that
        /// header change is handled at once instead of going through laterCallback.
        /// </summary>
        bool _skipDelayTextChanged;

        void HandleOnTextChanged(object sender, global::Android.Text.TextChangedEventArgs e)
        {
            // The condition reduces to "not blocked, or blocked while the index is changing". A
            // Text write from OnTextPropertyChanged alone is ignored, but one made during a
            // selection change is still processed.
            if (!_blockOnTextChangeOfHeader || (_blockOnTextChangeOfHeader && _isSelectedIndexPropertyChanging))
            {
                if (!_skipDelayTextChanged)
                {
                    // Typing goes through laterCallback, which was built around
                    // HandleMessageCallback, instead of being handled inline.
                    laterCallback.ProcessMessage(e, false);
                }
                else
                {
                    // A selection's text is handled immediately, and laterCallback is then reset.
                    HandleMessageCallback(sender, e);
                    laterCallback.Reset();
                }
            }
        }

        /// <summary>
        /// Passes the new header text and its change range to the text watcher, then copies the
        /// header's text into Text. The sender is cast to EditText because only EditText headers
        /// are wired to this handler.
        /// </summary>
        void HandleMessageCallback(object sender, object callbackInfo)
        {
            var e = (global::Android.Text.TextChangedEventArgs)callbackInfo;
            TextWatcher.OnTextChanged(e.Text.ToString(), e.Start, e.BeforeCount, e.AfterCount);
            Text = ((EditText)sender).Text;
        }

        /// <summary>
        /// Wires the header's editor action, key press and text change. The header must be an
        /// EditText or the cast throws.
        /// </summary>
        internal void AddTextChanged(View header)
        {
            ((EditText)header).EditorAction += C1ComboBox_EditorAction;
            ((EditText)header).KeyPress += C1ComboBox_KeyPress;
            ((EditText)header).TextChanged += HandleOnTextChanged;
        }

        /// <summary>
        /// Undoes AddTextChanged. InitializeHeader and InitTextWatcherTextChanged call it before
        /// rewiring a header.
        /// </summary>
        internal void RemoveTextChanged(View header)
        {
            ((EditText)header).KeyPress -= C1ComboBox_KeyPress;
            ((EditText)header).TextChanged -= HandleOnTextChanged;
            ((EditText)header).EditorAction -= C1ComboBox_EditorAction;
        }

        private void C1ComboBox_EditorAction(object sender, TextView.EditorActionEventArgs e)
        {
            // For a hardware key, Completed is raised once, on the Enter key-up. An IME action
            // such as Done arrives without a KeyEvent, so that case raises Completed at once.
            if (e.Event != null)
            {
                if (e.Event.KeyCode == Keycode.Enter && e.Event.Action == KeyEventActions.Up)
                {
                    OnCompleted(new CompletedEventArgs(Text));
                }
            }
            else
            {
                OnCompleted(new CompletedEventArgs(Text));
            }
        }

        /// <summary>
        /// Runs only on a real change. The header's layout direction follows the new flow
        /// direction, and TextAlignment is reset to Start or End, which replaces any alignment set
        /// earlier.
        /// </summary>
        internal override void OnFlowDirectionPropertyChanged(FlowDirection oldValue, FlowDirection newValue)
        {
            if (oldValue != newValue)
            {
                base.OnFlowDirectionPropertyChanged(oldValue, newValue);

                var layoutDirection = newValue == FlowDirection.RightToLeft ? LayoutDirection.Rtl : LayoutDirection.Ltr;

                if (ComboHeaderView != null)
                {
                    ComboHeaderView.LayoutDirection = layoutDirection;
                }
                TextAlignment = ViewEx.IsRTL(this) ? GravityFlags.End : GravityFlags.Start;

                ComboHeaderView?.UpdateLayoutDirection(newValue);
            }
        }

        void InitializeFonts()
        {
            // The lambdas read TextTextSize and TextTypeface each time they are called, so the
            // font always sees the current property values.
            _textFont = new C1Font(() => TextTextSize, () => TextTypeface);
        }

        void Initialize()
        {
            // Starts with no items, and with TextSize -1, which CreateItemView treats as a request
            // for its 16sp default.
            DataCollection = null;
            TextSize = -1.0f;

            TextAlignment = ViewEx.IsRTL(this) ? GravityFlags.End : GravityFlags.Start;

            InitializeFonts();

            // Subscribed once per control here, and removed again in FinalizeUI on Dispose.
            _textFont.Changed += TextFont_Change;
        }
        #endregion Internal Members

        #region Public members

        [C1Font(Prefix = "Text", TextForComment = "text")]
        internal C1Font _textFont { get; set; }

        void SetValue(DependencyProperty dp, object value)
        {
            dp.SetValue(this, value, true);
        }

        object GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }

        /// <summary>Occurs when user commits text.</summary>
        public event EventHandler<CompletedEventArgs> Completed;

        /// <summary>Raises the <see cref="E:Completed" /> event.</summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnCompleted(CompletedEventArgs e)
        {
            Completed?.Invoke(this, e);
        }

        #endregion Public members

        #region Properties

        /// <summary>Gets or sets the typeface of control that contains the editable Text.</summary>
        public Typeface Typeface
        {
            get { return (Typeface)GetValue(TypefaceProperty); }
            set { SetValue(TypefaceProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text font size of control that contains the editable Text.
        /// </summary>
        /// <remarks>
        /// If value is less than 0, the default value or the value set from styleable attributes
        /// or resource style will be applied.
        /// </remarks>
        public float TextSize
        {
            get { return (float)GetValue(TextSizeProperty); }
            set { SetValue(TextSizeProperty, value); }
        }

        /// <summary>
        /// Gets or sets the adapter used to generate the drop down items.
        /// </summary>
        /// <remarks>
        /// An appropriate adapter object and CollectionViewSource to be assigned directly.
        /// </remarks>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets a data collection that is used to generate the drop down items.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the ComboBox can autocomplete the user input.
        /// </summary>
        public bool AutoComplete
        {
            get { return (bool)GetValue(AutoCompleteProperty); }
            set { SetValue(AutoCompleteProperty, value); }
        }

        /// <summary>
        /// Gets or sets the property path of the item in <see cref="ItemsSource"/> which is used as text.
        /// </summary>
        public String DisplayMemberPath
        {
            get { return (String)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the index of the selected row in drop down.
        /// </summary>
        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Gets or sets the selected item in the drop down.
        /// </summary>
        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        /// <summary>
        ///	Gets or sets the value from the selected item that is specified
        ///	by SelectedValuePath.
        /// </summary>
        /// <remarks>
        /// Returns a scalar value computed from SelectedItem (e.g. if
        /// the selected item is an object, this property could return one
        /// of its properties). If SelectedItem is null then this property
        /// returns null.
        /// Setting this property selects the item that whose SelectedValue
        /// is equal to the specified value.
        /// </remarks>
        public object SelectedValue
        {
            get { return GetValue(SelectedValueProperty); }
            set { SetValue(SelectedValueProperty, value); }
        }

        /// <summary>
        /// Gets or sets the path used to extract SelectedValue properties from
        /// items in the <see cref="ItemsSource"/>.
        /// </summary>
        /// <remarks>
        /// If <see cref="SelectedValuePath"/> is not specified, then
        /// the property will return the same object that is bound to an
        /// item in the dropdown list. Leave it empty if the control binds
        /// primitive data (e.g. string values). Otherwise, the selected data
        /// may not be displayed.
        /// This path should load a value from the <see cref="ItemsSource"/> that will be assigned to <see cref="SelectedValue"/>
        /// </remarks>
        public String SelectedValuePath
        {
            get { return (String)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        /// <summary>Gets or sets the text that is displayed in the control.</summary>
        public String Text
        {
            get { return (String)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text that is displayed in text field when control is editable.
        /// </summary>
        /// <remarks>Empty by default.</remarks>
        public String Placeholder
        {
            get { return (String)GetValue(PlaceholderProperty); }
            set { SetValue(PlaceholderProperty, value); }
        }

        /// <summary>Gets or sets the background color of selected item in drop down.</summary>
        public Color SelectedBackgroundColor
        {
            get { return (Color)GetValue(SelectedBackgroundColorProperty); }
            set { SetValue(SelectedBackgroundColorProperty, value); }
        }

        /// <summary>Gets or sets the color of the text.</summary>
        public Color TextColor
        {
            get { return (Color)GetValue(TextColorProperty); }
            set { SetValue(TextColorProperty, value); }
        }

        /// <summary>Gets or sets the text alignment of the input area.</summary>
        public GravityFlags TextAlignment
        {
            get { return (GravityFlags)GetValue(TextAlignmentProperty); }
            set { SetValue(TextAlignmentProperty, value); }
        }

        /// <summary>
        /// Gets or sets the text font size of text in number.
        /// 
        /// <para>TextTextSize is nullable float. Set the value to NaN is equal to the null value.</para>
        /// </summary>
        public float TextTextSize
        {
            get { return (float)GetValue(TextTextSizeProperty); }
            set { SetValue(TextTextSizeProperty, value); }
        }

        /// <summary>Gets or sets the typeface of the text.</summary>
        public Typeface TextTypeface
        {
            get { return (Typeface)GetValue(TextTypefaceProperty); }
            set { SetValue(TextTypefaceProperty, value); }
        }
        #endregion

        #region Events

        /// <summary>
        /// <para>Occurs when <see cref="SelectedIndex"/> change. </para>
        /// </summary>
        public event EventHandler<EventArgs> SelectedIndexChanged;

        /// <summary>
        /// Raises the <see cref="SelectedIndexChanged" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnSelectedIndexChanged(EventArgs e)
        {
            SelectedIndexChanged?.Invoke(this, e);
        }

        /// <summary>Occurs when item is loading in dropdown list.</summary>
        public event EventHandler<ComboBoxItemLoadingEventArgs> ItemLoading;

        /// <summary>Raises the <see cref="E:ItemLoading" /> event.</summary>
        /// <param name="e">The event data.</param>
        protected virtual void OnItemLoading(ComboBoxItemLoadingEventArgs e)
        {
            // Before handlers run, if an index is selected and no keyboard row is recorded, the
            // selected row's visible view is painted with SelectedBackgroundColor.
            if (SelectedIndex != -1)
            {
                var selectedView = GetItemByIndex(SelectedIndex);
                if (selectedView != null && _selectedItemPosition == -1)
                {
                    selectedView.SetBackgroundColor(SelectedBackgroundColor);
                }
            }

            ItemLoading?.Invoke(this, e);
        }

        /// <summary>
        /// Occurs when text changes.
        /// </summary>
        public event EventHandler<TextChangedEventArgs> TextChanged;

        /// <summary>
        /// Raises the <see cref="TextChanged" /> event.
        /// </summary>
        /// <param name="e">The event data.</param>
        protected internal virtual void OnTextChanged(TextChangedEventArgs e)
        {
            TextChanged?.Invoke(this, e);
        }
        #endregion Events

        #region Public methods

        /// <summary>Selects all contents of the input element.</summary>
        public void SelectAll()
        {
            // Only the main header is selected, even when a full-screen editable header is in use.
            ComboHeaderView.SelectAll();
        }
        #endregion Public methods

        #endregion

        /// <summary>
        /// Replaces the list instead of clearing it. Each item contributes the value at
        /// DisplayMemberPath, or the item's own ToString when the path is empty, and a null becomes
        /// "". For example, an item whose Name is "Ann" with the path "Name" adds "Ann".
        /// </summary>
        internal void UpdateDisplayList()
        {
            DisplayList = new List<String>();
            if (DataCollection != null)
            {
                foreach (object item in DataCollection)
                {
                    if (DisplayMemberPath != null && DisplayMemberPath.Length > 0)
                    {
                        object o = ObjectEx.GetPropertyValue<object>(item, DisplayMemberPath);
                        if (o == null)
                        {
                            DisplayList.Add("");
                        }
                        else
                        {
                            DisplayList.Add(o.ToString());
                        }
                    }
                    else
                    {
                        DisplayList.Add(item == null ? "" : item.ToString());
                    }
                }
            }
        }

        private void C1ComboBox_KeyPress(object sender, View.KeyEventArgs e)
        {
            // Only key-down events are processed. The up and down arrows are marked handled and
            // focus stays on the header, so the EditText does not move focus away; other keys,
            // Enter among them, stay unhandled so typing and IME actions still work.
            if (e.Event.Action == KeyEventActions.Down)
            {
                ProcessKeyboardHandling(e.GetKey());
                if (e.KeyCode == Keycode.DpadDown || e.KeyCode == Keycode.DpadUp)
                {
                    ComboHeaderView.Focus();
                    e.Handled = true;
                }
                else
                {
                    e.Handled = false;
                }
            }
            else
            {
                e.Handled = false;
            }
        }

        /// <summary>
        /// This method is not supposed to be called in user code.
        /// </summary>
        internal virtual void ProcessKeyboardHandling(Keycode key)
        {
            // Applies the index that the key produced. C1AutoComplete overrides this so that the
            // arrows only move the highlight, with nothing applied.
            var handledIndex = GetHandledIndex(key);
            if (handledIndex != -1)
            {
                SelectedIndex = handledIndex;
            }
        }

        /// <summary>
        /// Handles four keys and returns -1 for any other key. Enter commits the highlighted row,
        /// raises Completed and returns SelectedIndex. Escape closes the drop-down. The up and down
        /// arrows step from the current row and return the new index, or -1 when there are no
        /// items.
        /// </summary>
        internal int GetHandledIndex(Keycode key)
        {
            if (key == Keycode.DpadUp || key == Keycode.DpadDown || key == Keycode.Enter || key == Keycode.Escape)
            {
                var matchIndex = -1;
                var skip = 0;

                if (key == Keycode.Enter)
                {
                    CommitSelection();
                    OnCompleted(new CompletedEventArgs(Text));

                    return SelectedIndex;
                }
                else if (key == Keycode.Escape)
                {
                    IsDropDownOpen = false;

                    return SelectedIndex;
                }
                else if (key == Keycode.DpadDown)
                {
                    skip = 1;
                }
                else if (key == Keycode.DpadUp)
                {
                    skip = -1;
                }

                if (_dropdownView != null && DataCollection != null && DisplayList != null && DisplayList.Count > 0)
                {
                    // The auto-complete steps from its highlighted row, because its SelectedIndex
                    // changes only on commit; the plain combo box steps from SelectedIndex.
                    matchIndex = this is C1AutoComplete ? _selectedItemPosition : SelectedIndex;
                    // Clamps the step to the range 0 to Count-1. With 5 items: from -1, Down gives
                    // 0; from 4, Down stays 4; from -1, Up gives max(0, -2) = 0.
                    int index = Math.Min(Math.Max(0, matchIndex + skip), DataCollection.Count - 1);
                    // Guards an empty DataCollection, where Count-1 is -1 and the clamp yields -1.
                    if ((index >= 0) && (index < DataCollection.Count))
                    {
                        SetSelectedItem(matchIndex, index);
                        MoveToPosition(matchIndex, index);
                        if (skip != 0)
                        {
                            // With the auto-complete's drop-down closed and no full-screen view,
                            // no list shows the highlight, so an arrow commits the row at once.
                            if (!IsDropDownOpen && this is C1AutoComplete && DropDownMode != DropDownMode.FullScreen)
                            {
                                if (!(DropDownMode == DropDownMode.Default && ShowFullScreen))
                                    CommitSelection();
                            }
                        }
                    }

                    return index;
                }
            }

            return -1;
        }

        /// <summary>
        /// Repaints the old and new rows, then records the new row as the highlighted position.
        /// </summary>
        void SetSelectedItem(int oldIndex, int newIndex)
        {
            UpdateSelectedBackgroundColor(oldIndex, newIndex);
            _selectedItemPosition = newIndex;
        }

        /// <summary>
        /// Scrolls the list so that the target row shows. A target above the first visible row
        /// scrolls up by the top of the second child, or jumps to the row when only one row shows
        /// or that top is 0. A visible target is scrolled to the top by its child's offset, because
        /// children are numbered from the first visible row. A target below the visible rows is
        /// jumped to.
        /// </summary>
        void MoveToPosition(int oldIndex, int index)
        {
            var layoutManager = _dropdownView.GetLayoutManager() as LinearLayoutManager;
            if (layoutManager != null)
            {
                var first = layoutManager.FindFirstVisibleItemPosition();
                var last = layoutManager.FindLastVisibleItemPosition();
                int top = 0;
                if (index < first)
                {
                    if (first != last) top = _dropdownView.GetChildAt(1).Top;
                    if (top != 0)
                    {
                        _dropdownView.ScrollBy(0, -top);
                    }
                    else
                    {
                        _dropdownView.ScrollToPosition(index);
                    }
                }
                else if ((index <= last) || (index == first))
                {
                    var moveTop = _dropdownView.GetChildAt(index - first).Top;
                    _dropdownView.ScrollBy(0, moveTop);
                }
                else
                {
                    _dropdownView.ScrollToPosition(index);
                }
            }
            else
            {
                _dropdownView.ScrollToPosition(index);
            }

            // The auto-complete repaints the highlight again after scrolling.
            if (this is C1AutoComplete)
            {
                SetSelectedItem(oldIndex, index);
            }
        }

        /// <summary>
        /// Turns the highlighted row into SelectedItem, whose callback sets SelectedIndex and Text.
        /// OnItemSelected with clearFocus false then keeps focus, hides the soft keyboard in the
        /// non-full-screen editable case, puts the caret at the end and closes the drop-down.
        /// </summary>
        void CommitSelection()
        {
            if (_selectedItemPosition != -1 && DataCollection != null && DataCollection.Count > _selectedItemPosition)
            {
                SelectedItem = DataCollection[_selectedItemPosition];
            }

            OnItemSelected(SelectedIndex, false);
        }

        /// <summary>
        /// Defaults to the theme's foreground colour; a change refreshes the header text.
        /// </summary>
        public static readonly DependencyProperty TextColorProperty = DependencyPropertyEx.Register<C1ComboBox, Color>("TextColor",
            ThemeEx.ForegroundColor,
            null,
            (s, o, n) => s.OnTextColorPropertyChanged(o, n));

        internal virtual void OnTextColorPropertyChanged(Color oldValue, Color newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
                UpdateDropDownView();
            }
        }

        public static readonly DependencyProperty TypefaceProperty = DependencyPropertyEx.Register<C1ComboBox, Typeface>("Typeface",
            null,
            null,
            (s, o, n) => s.OnTypefacePropertyChanged(o, n));

        /// <summary>
        /// Applies only to the header, and only when it is a TextView; list rows take their
        /// typeface from _textFont.
        /// </summary>
        internal virtual void OnTypefacePropertyChanged(Typeface oldValue, Typeface newValue)
        {
            if (Header is TextView)
            {
                var header = (TextView)Header;
                header.SetTypeface(newValue, TypefaceStyle.Normal);
            }
        }

        public static readonly DependencyProperty TextSizeProperty = DependencyPropertyEx.Register<C1ComboBox, float>("TextSize",
            -1.0f,
            null,
            (s, o, n) => s.OnTextSizePropertyChanged(o, n));

        /// <summary>
        /// Copies TextSize to the header when it is a TextView; list rows read TextSize in
        /// CreateItemView.
        /// </summary>
        internal virtual void OnTextSizePropertyChanged(float oldValue, float newValue)
        {
            if (Header is TextView)
            {
                var header = (TextView)Header;
                header.TextSize = TextSize;
            }
        }

        /// <summary>
        /// Defaults to Left. Once created, the control sets it to Start or End from the layout
        /// direction in Initialize.
        /// </summary>
        public static readonly DependencyProperty TextAlignmentProperty = DependencyPropertyEx.Register<C1ComboBox, GravityFlags>("TextAlignment",
            GravityFlags.Left,
            null,
            (s, o, n) => s.OnTextAlignmentPropertyChanged(o, n));

        #region Underlying TextView

        /// <summary>
        /// Registered without a change callback, so a new colour shows the next time a row is
        /// repainted.
        /// </summary>
        public static readonly DependencyProperty SelectedBackgroundColorProperty = DependencyPropertyEx.Register<C1ComboBox, Color>("SelectedBackgroundColor",
            ThemeEx.HeaderBackgroundColor,
            null,
            null);

        public static readonly DependencyProperty ItemsSourceProperty = DependencyPropertyEx.Register<C1ComboBox, IEnumerable>("ItemsSource",
            null,
            null,
            (s, o, n) => s.OnItemsSourcePropertyChanged(o, n));

        private void OnTextAlignmentPropertyChanged(GravityFlags oldValue, GravityFlags newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }
        #endregion

        #region DisplayMemberPath

        public static readonly DependencyProperty DisplayMemberPathProperty = DependencyPropertyEx.Register<C1ComboBox, String>("DisplayMemberPath",
            "",
            null,
            (s, o, n) => s.OnDisplayMemberPathPropertyChanged(o, n));

        public static readonly DependencyProperty AutoCompleteProperty = DependencyPropertyEx.Register<C1ComboBox, bool>("AutoComplete",
            true,
            null,
            null);

        /// <summary>
        /// A null path is ignored. Otherwise the display texts are rebuilt, and the adapter is
        /// notified so every bound row rebinds with the new path.
        /// </summary>
        internal virtual void OnDisplayMemberPathPropertyChanged(String oldValue, String newValue)
        {
            if (oldValue != newValue && newValue != null)
            {
                UpdateDisplayList();

                if (_dropdownView != null)
                {
                    var adapter = (ComboBoxSimpleAdapter)_dropdownView.GetAdapter();
                    adapter?.NotifyDataSetChanged();
                }
            }
        }

        public static readonly DependencyProperty PlaceholderProperty = DependencyPropertyEx.Register<C1ComboBox, string>("Placeholder",
            "",
            null,
            (s, o, n) => s.OnPlaceholderPropertyChanged(o, n));

        internal virtual void OnPlaceholderPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        #endregion

        public static readonly DependencyProperty TextProperty = DependencyPropertyEx.Register<C1ComboBox, String>("Text",
            String.Empty,
            null,
            (s, o, n) => s.OnTextPropertyChanged(o, n));

        /// <summary>
        /// Sets the block flag around the header refresh so the headers' own TextChanged events are
        /// not fed back. A header is refreshed only when its text differs, since Update moves the
        /// caret to the end and would disturb typing. Handlers of the TextChanged event are
        /// notified last.
        /// </summary>
        internal virtual void OnTextPropertyChanged(String oldValue, String newValue)
        {
            if (oldValue != newValue)
            {
                _blockOnTextChangeOfHeader = true;

                if (ComboHeaderView != null && ComboHeaderView.Text != newValue)
                {
                    ComboHeaderView.Update();
                }
                if (ComboEditableHeaderView != null && ComboEditableHeaderView.Text != newValue)
                {
                    ComboEditableHeaderView.Update();
                }
                _blockOnTextChangeOfHeader = false;

                OnTextChanged(new TextChangedEventArgs(oldValue, newValue));
            }
        }

        public static readonly DependencyProperty SelectedIndexProperty = DependencyPropertyEx.Register<C1ComboBox, int>("SelectedIndex",
            -1,
            null,
            (s, o, n) => s.OnSelectedIndexPropertyChanged(o, n));

        public static readonly DependencyProperty SelectedItemProperty = DependencyPropertyEx.Register<C1ComboBox, object>("SelectedItem",
            null,
            null,
            (s, o, n) => s.OnSelectedItemPropertyChanged(o, n));

        public static readonly DependencyProperty SelectedValueProperty = DependencyPropertyEx.Register<C1ComboBox, object>("SelectedValue",
            null,
            null,
            (s, o, n) => s.OnSelectedValuePropertyChanged(o, n));

        public static readonly DependencyProperty SelectedValuePathProperty = DependencyPropertyEx.Register<C1ComboBox, String>("SelectedValuePath",
            null,
            null,
            (s, o, n) => s.OnSelectedValuePathPropertyChanged(o, n));

        /// <summary>
        /// When the path changes, SelectedValue is recomputed from SelectedItem. With no item
        /// selected, the first item whose value under the new path equals the current SelectedValue
        /// becomes SelectedItem.
        /// </summary>
        private void OnSelectedValuePathPropertyChanged(string oldValue, string newValue)
        {
            if (oldValue != newValue)
            {
                if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                {
                    if (SelectedItem != null)
                    {
                        SelectedValue = (object)ObjectEx.GetPropertyValue<object>(SelectedItem, SelectedValuePath);
                    }
                    else
                    {
                        if (SelectedValue != null && DataCollection != null)
                        {
                            foreach (object item in DataCollection)
                            {
                                object itemValue = (object)ObjectEx.GetPropertyValue<object>(item, SelectedValuePath);
                                if (Equals(SelectedValue, itemValue))
                                {
                                    SelectedItem = item;
                                    return;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Searches in order for the first item whose value (under SelectedValuePath, or the item
        /// itself when the path is empty) equals the new value, and selects its index. With no
        /// match, SelectedIndex is left as it was. Object values are compared with != here, which
        /// is a reference comparison, so setting an equal boxed value again still runs the search.
        /// </summary>
        protected virtual void OnSelectedValuePropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && DataCollection != null)
            {
                for (uint i = 0; i < DataCollection.Count; i++)
                {
                    object itemValue = !string.IsNullOrEmpty(SelectedValuePath) ? (object)ObjectEx.GetPropertyValue<object>(DataCollection[(int)i], SelectedValuePath) : DataCollection[(int)i];
                    if (Equals(itemValue, SelectedValue))
                    {
                        SelectedIndex = (int)i;
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Sets SelectedIndex from IndexOf, and that callback sets SelectedItem to the same object,
        /// which the != check stops from recursing. For a found item, SelectedValue is then updated
        /// and Text is set with _skipDelayTextChanged on, so the header shows the item's text at
        /// once.
        /// </summary>
        internal virtual void OnSelectedItemPropertyChanged(object oldValue, object newValue)
        {
            if (oldValue != newValue && DataCollection != null)
            {
                int index = (SelectedItem != null) ? DataCollection.IndexOf(SelectedItem) : -1;
                SelectedIndex = index;

                if (index >= 0)
                {
                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = (object)ObjectEx.GetPropertyValue<object>(SelectedItem, SelectedValuePath);
                    }

                    try
                    {
                        _skipDelayTextChanged = true;
                        Text = DisplayList[SelectedIndex];
                    }
                    finally
                    {
                        _skipDelayTextChanged = false;
                    }
                }
            }
        }

        /// <summary>
        /// The central sync point. It records the row as highlighted and, while
        /// _isSelectedIndexPropertyChanging is set, updates the item, value, Text and backgrounds
        /// from the new index.
        /// </summary>
        internal virtual void OnSelectedIndexPropertyChanged(int oldValue, int newValue)
        {
            _isSelectedIndexPropertyChanging = true;
            _selectedItemPosition = newValue;
            if (oldValue != newValue)
            {
                // An index in range of both lists selects that item, copies its value and text,
                // and raises SelectedIndexChanged.
                if (DataCollection != null && DisplayList != null && SelectedIndex >= 0 && SelectedIndex < DataCollection.Count && SelectedIndex < DisplayList.Count)
                {
                    SelectedItem = DataCollection[SelectedIndex];

                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = (object)ObjectEx.GetPropertyValue<object>(SelectedItem, SelectedValuePath);
                    }
                    if (SelectedIndex != -1)
                    {
                        Text = DisplayList[SelectedIndex];
                    }
                    else
                    {
                        Text = string.Empty;
                    }

                    OnSelectedIndexChanged(new EventArgs());
                }
                else
                {
                    // An index out of range (-1 included) clears the item and value. Text is
                    // emptied unless it holds typed text that matched nothing, as tracked by
                    // hasFilteredItem.
                    SelectedItem = null;
                    SelectedValue = null;
                    if (hasFilteredItem && Text != null)
                    {
                        Text = string.Empty;
                    }
                }

                UpdateSelectedBackgroundColor(oldValue, newValue);
            }
            else
            {
                // The same index set again only resyncs Text with the item's display text, for
                // example after Text was edited to something else.
                if (DataCollection != null && SelectedIndex >= 0 && SelectedIndex < DataCollection.Count)
                {
                    String newText = DisplayList[SelectedIndex];
                    if (!Text.Equals(newText))
                    {
                        Text = newText;
                    }
                }
            }

            _isSelectedIndexPropertyChanging = false;
        }

        /// <summary>
        /// The background a row had before it was painted selected; it is restored when that row is
        /// deselected.
        /// </summary>
        Color _itemColor = Color.Transparent;

        /// <summary>
        /// Paints only rows that currently have a view. Rows off screen get the drop-down
        /// background when they are next bound. If the new row already shows
        /// SelectedBackgroundColor, the colour saved for later restoring becomes
        /// DropDownBackgroundColor, so deselecting it later does not leave it highlighted.
        /// </summary>
        void UpdateSelectedBackgroundColor(int oldIndex, int newIndex)
        {
            if (oldIndex != -1)
            {
                var oldView = GetItemByIndex(oldIndex);
                if (oldView != null)
                {
                    oldView.SetBackgroundColor(_itemColor);
                }
            }

            if (newIndex != -1)
            {
                var newView = GetItemByIndex(newIndex);
                if (newView != null)
                {
                    if (newView.Background is ColorDrawable)
                    {
                        var color = ((ColorDrawable)(newView.Background)).Color;
                        if (color != SelectedBackgroundColor)
                        {
                            _itemColor = color;
                        }
                        else
                        {
                            _itemColor = DropDownBackgroundColor;
                        }
                    }

                    newView.SetBackgroundColor(SelectedBackgroundColor);
                }
            }
        }

        /// <summary>
        /// FindViewHolderForLayoutPosition returns null for rows that are not laid out, so this
        /// gives null for rows off screen and before the list exists.
        /// </summary>
        View GetItemByIndex(int index)
        {
            if (_dropdownView != null)
            {
                var holder = _dropdownView.FindViewHolderForLayoutPosition(index) as ComboBoxHolder;

                if(holder != null)
                {
                    return holder.ItemView;
                }
            }

            return null;
        }

        internal virtual void OnSelectedBackgroundColorPropertyChanged(Color oldValue, Color newValue)
        {
        }

        /// <summary>
        /// The header is always rewired, since editability decides whether a full-screen editable
        /// header exists; the text is refreshed only on a real change.
        /// </summary>
        internal override void OnIsEditablePropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsEditablePropertyChanged(oldValue, newValue);

            InitializeHeader();

            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        /// <summary>
        /// As with IsEditable: the mode decides whether the full-screen editable header exists, so
        /// the header is rewired and then refreshed.
        /// </summary>
        internal override void OnDropDownModePropertyChanged(DropDownMode oldValue, DropDownMode newValue)
        {
            base.OnDropDownModePropertyChanged(oldValue, newValue);

            InitializeHeader();

            if (oldValue != newValue)
            {
                UpdateHeaderView();
            }
        }

        #region ItemSouceChanged
        internal virtual void OnItemsSourcePropertyChanged(IEnumerable oldValue, IEnumerable newValue)
        {
            if (oldValue != newValue)
            {
                if (newValue != null)
                {
                    // Unsubscribing the old collection keeps its changes from moving the selection
                    // of the new one.
                    if (DataCollection != null)
                    {
                        DataCollection.CollectionChanged -= OnCollectionChanged;
                    }

                    // A source that already is an IDataCollection<object> is used as it is; any
                    // other IEnumerable is wrapped in a C1DataCollection.
                    DataCollection = newValue as IDataCollection<object>;
                    if (DataCollection == null)
                    {
                        DataCollection = new C1DataCollection<object>(newValue);

                    }
                    DataCollection.CollectionChanged += OnCollectionChanged;

                    UpdateDisplayList();
                    UpdateDropDownSource();
                    // Applies an index set before any items existed, such as one from XML
                    // attributes.
                    UpdateDropDownSelected();
                    // Row count times the row height in pixels: at density 3.0, 10 items give 10 *
                    // 126 = 1260.
                    dropDownHeightOfItems = DataCollection.Count * (int)Math.Round(DEFAULT_COMBOBOX_ROW_HEIGHT * DENSITY);
                }
                else
                {
                    DataCollection = null;
                    UpdateDropDownSource();
                    Text = string.Empty;

                    UpdateDisplayList();
                }

                // With no items or an empty collection the selection is cleared, which also clears
                // SelectedItem and SelectedValue through the index callback.
                if (DataCollection == null || DataCollection.Count == 0)
                {
                    SelectedIndex = -1;
                }
                UpdateButton();
            }
        }

        /// <summary>
        /// Rebuilds DisplayList, then moves SelectedIndex so it keeps pointing at the same item.
        /// For example, with row 3 selected, an insert at 1 makes it 4 and a removal at 1 makes it
        /// 2. Removing, replacing or moving the selected row itself, or a reset, clears the
        /// selection.
        /// </summary>
        protected virtual void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateDisplayList();

            int selectedIndex = SelectedIndex;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    if (selectedIndex >= e.NewStartingIndex)
                    {
                        // Each index change runs OnSelectedIndexPropertyChanged, which resyncs
                        // SelectedItem and Text from the rebuilt DisplayList.
                        SelectedIndex++;
                    }
                    break;
                case NotifyCollectionChangedAction.Remove:
                    if (selectedIndex == e.OldStartingIndex)
                    {
                        SelectedIndex = -1;
                    }
                    else if (selectedIndex > e.OldStartingIndex)
                    {
                        SelectedIndex--;
                    }
                    break;
                case NotifyCollectionChangedAction.Replace:
                    if (selectedIndex == e.OldStartingIndex)
                    {
                        SelectedIndex = -1;
                    }
                    break;
                case NotifyCollectionChangedAction.Move:
                    if (selectedIndex == e.OldStartingIndex || selectedIndex == e.NewStartingIndex)
                    {
                        SelectedIndex = -1;
                    }
                    break;
                case NotifyCollectionChangedAction.Reset:
                    SelectedIndex = -1;
                    break;
            }
        }
        #endregion

        internal override void OnIsDropDownOpenPropertyChanged(bool oldValue, bool newValue)
        {
            base.OnIsDropDownOpenPropertyChanged(oldValue, newValue);

            // Opening the drop-down scrolls it to the selected row.
            ShowDropdownViewSelectedItem();
        }

        internal void ShowDropdownViewSelectedItem()
        {
            // Scrolls only when the list exists, is open and has a selection.
            if (_dropdownView != null && IsDropDownOpen && SelectedIndex != -1)
            {
                var ComboBoxHolder = GetItemByIndex(SelectedIndex);

                _dropdownView.SmoothScrollToPosition(SelectedIndex);
            }
        }

        private void UpdateDropDownSource()
        {
            if (_dropdownView != null)
            {
                // A null DataCollection is passed on as well, and the adapter then reports zero
                // items.
                _dropdownView.SetSource(DataCollection);
            }
        }

        /// <summary>
        /// Applies a SelectedIndex that was set before the items arrived: the item, value and text
        /// are set and SelectedIndexChanged is raised. An index out of range is left alone.
        /// </summary>
        private void UpdateDropDownSelected()
        {
            if (DataCollection != null && DisplayList != null)
            {
                if (SelectedIndex >= 0 && SelectedIndex < DataCollection.Count && SelectedIndex < DisplayList.Count)
                {
                    SelectedItem = DataCollection[SelectedIndex];
                    if (SelectedValuePath != null && SelectedValuePath.Length > 0)
                    {
                        SelectedValue = (object)ObjectEx.GetPropertyValue<object>(SelectedItem, SelectedValuePath);
                    }
                    Text = DisplayList[SelectedIndex];
                    OnSelectedIndexChanged(new EventArgs());
                }
            }
        }

        #region CloseButton

        /// <summary>
        /// Both headers get the new setting, together with IsEditable, so the header shown in
        /// either mode matches.
        /// </summary>
        internal override void OnShowClearButtonPropertyChanged(bool oldValue, bool newValue)
        {
            base.OnShowClearButtonPropertyChanged(oldValue, newValue);

            if (oldValue != newValue)
            {
                if (ComboHeaderView != null)
                {
                    ComboHeaderView.UpdateClearButton(newValue, IsEditable);
                }
                if (ComboEditableHeaderView != null)
                {
                    ComboEditableHeaderView.UpdateClearButton(newValue, IsEditable);
                }
            }
        }

        #endregion

        #region UIElement
        void UpdateDropDownView()
        {
        }

        /// <summary>
        /// Refreshes each header from Text, which also moves the caret to the end.
        /// </summary>
        void UpdateHeaderView()
        {
            if (ComboHeaderView != null)
            {
                ComboHeaderView.Update();
            }
            if (ComboEditableHeaderView != null)
            {
                ComboEditableHeaderView.Update();
            }
        }

        void UpdateButton()
        {
            if (Button != null)
            {
                // The button shows only when ShowButton is set and ItemsSource is not null;
                // otherwise it is invisible but still takes its space.
                Button.Visibility = ShowButton ? (ItemsSource != null ? ViewStates.Visible : ViewStates.Invisible) : ViewStates.Invisible;
            }
        }
        #endregion

        /// <summary>
        /// A full match is an exact, case-sensitive IndexOf. Otherwise the first text that starts
        /// with the input, ignoring case, wins: "ap" against "Banana", "Apple", "Apricot" gives 1.
        /// An empty input matches index 0 in that mode, so callers check the length first.
        /// </summary>
        internal int MatchIndex(string text, bool fullMatch)
        {
            if (fullMatch)
            {
                return DisplayList.IndexOf(text);
            }
            else
            {
                for (int i = 0; i < DisplayList.Count; i++)
                {
                    if (DisplayList[i].StartsWith(text, StringComparison.OrdinalIgnoreCase))
                    {
                        return i;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Applies the index, then in the editable non-full-screen case optionally clears focus and
        /// hides the soft keyboard. Row taps call it with clearFocus true, and keyboard commits
        /// with false.
        /// </summary>
        internal void OnItemSelected(int index, bool clearFocus = true)
        {
            SelectedIndex = index;
            if (IsEditable && DropDownMode != DropDownMode.FullScreen)
            {
                if (!(DropDownMode == DropDownMode.Default && ShowFullScreen))
                {
                    if (clearFocus) this.ClearFocus();
                    var inputManager = (InputMethodManager)Context.GetSystemService(Context.InputMethodService);

                    inputManager.HideSoftInputFromWindow(WindowToken, HideSoftInputFlags.None);
                }
            }
            // A length of 0 puts the caret at the end of the text.
            SelectedText(ComboHeaderView, Text == null ? 0 : Text.Length, 0);
            // Closing last means the drop-down already reflects the new selection when it closes.
            IsDropDownOpen = false;
        }

        #region ItemView
        /// <summary>
        /// Raises ItemLoading with a factory for the default row, and returns the view a handler
        /// stored, or null.
        /// </summary>
        protected internal virtual View GetItemView(object item)
        {
            var args = new ComboBoxItemLoadingEventArgs(item,
                () => CreateItemView(item),
                (cellIdentifier) => null
            );

            OnItemLoading(args);
            return args.ItemView;
        }

        /// <summary>
        /// Builds the standard row: a TextView with the display text, text colour, start or end
        /// alignment, 10dp padding and the text font. The adapter calls it with a null item and
        /// fills in the text when it binds a row.
        /// </summary>
        protected internal virtual View CreateItemView(object item)
        {
            View view = null;
            if (view == null)
            {
                var textView = new TextView(Context);
                
                textView.Text = ObjectEx.GetPropertyValue<String>(item, DisplayMemberPath, new DefaultValueConverter());
                textView.SetTextColor(TextColor);


                textView.SetAlignments(ViewEx.IsRTL(this) ? GravityFlags.End : GravityFlags.Start, GravityFlags.Center);

                textView.LayoutParameters = new LinearLayout.LayoutParams(-1, -2);
                textView.SetPadding(new C1Thickness(ContextEx.ConvertDipsToPixels(Context, 10)));
                // A TextSize of -1 (the default) gives 16sp; any other value is used as sp.
                textView.SetTextSize(global::Android.Util.ComplexUnitType.Sp, TextSize == -1f ? 16f : TextSize);
                view = textView;

                textView.SetFont(_textFont);
            }
            return view;
        }

        /// <summary>Called once a listed row shows its item's text (the auto-complete marks the typed text in it).</summary>
        internal virtual void OnItemTextBound(TextView textView)
        {
        }
        #endregion

        #region 자동 완성
        /// <summary>
        /// True when any item's text starts with the search text, ignoring case.
        /// </summary>
        internal virtual bool IsMatchIndex(string searchText)
        {
            // Text 검색
            if (MatchIndex(searchText, false) != -1)
            {
                return true;
            }
            return false;
        }

        internal virtual void HandleTextChanged(EditText textView, string currentStr)
        {
            // Without items nothing can match, so Text simply mirrors the typing and the caret
            // stays at the end.
            if (DataCollection == null)
            {
                Text = currentStr;
                SelectedText(textView, currentStr.Length, 0);
                return;
            }

            // Text written by a selection change is skipped here, so selecting an item does not
            // start another match.
            if (AutoComplete && !_isSelectedIndexPropertyChanging)
            {
                var selStart = currentStr.Length;           // 사용자가 입력한 텍스트에 커서 위치

                // Typing "ap" against "Apple" gives selStart 2 and a match. Text becomes "Apple",
                // and the selection covers 2 to 5 ("ple"), so the next keystroke replaces the
                // suggested tail.
                int index = (selStart) > 0 ? MatchIndex(currentStr, false) : -1;    // 어떤 항목과 일치하는지 검색
                if (index != -1)
                {
                    hasFilteredItem = true;
                    Text = DisplayList[index];
                    if (!textView.Text.Equals(Text))
                    {
                        textView.Text = Text;
                    }
                    SelectedIndex = index;
                    ShowDropdownViewSelectedItem();

                    var selEnd = Text.Length - selStart;    // Autocomplete 기능에 의해 후보로 보여지는 range에 대한 selection 처리 (selStart~selEnd)

                    SelectedText(textView, selStart, selEnd);
                }
                else
                {
                    // No match: the typed text is kept, the caret goes to its end, and the
                    // selection is cleared. Because hasFilteredItem is false, clearing the
                    // selection does not empty the text.
                    hasFilteredItem = false;
                    Text = currentStr;
                    if (!textView.Text.Equals(Text))
                    {
                        textView.Text = Text;
                    }
                    SelectedText(textView, selStart, 0);
                    SelectedIndex = -1;
                }
            }
        }

        /// <summary>
        /// Selects the range from start to start plus len; a length of 0 just places the caret.
        /// </summary>
        void SelectedText(EditText textView, int start, int len)
        {
            textView.SetSelection(start, start + len);
        }
        #endregion

        /// <summary>
        /// A font change only refreshes the headers; rows already in the list keep their font until
        /// they are created again.
        /// </summary>
        internal void TextFont_Change(object sender, EventArgs e)
        {
            UpdateHeaderView();
        }

        #region Dispose

        protected override void Dispose(bool disposing)
        {
            // The font handler is detached before the base dispose runs.
            FinalizeUI();

            base.Dispose(disposing);
        }
        #endregion Dispose

        #region props

        /// <summary>
        /// NaN means no size is set. A change notifies _textFont, and its Changed event refreshes
        /// the headers.
        /// </summary>
        public static readonly DependencyProperty TextTextSizeProperty = DependencyPropertyEx.Register<C1ComboBox, float>(p => p.TextTextSize,
            float.NaN,
            null,
            (c, o, n) =>
                c._textFont?.OnChanged());

        /// <summary>
        /// Defaults to the normal default typeface. A change notifies _textFont, like TextTextSize.
        /// </summary>
        public static readonly DependencyProperty TextTypefaceProperty = DependencyPropertyEx.Register<C1ComboBox, Typeface>(p => p.TextTypeface,
            Typeface.Create(Typeface.Default, TypefaceStyle.Normal),
            null,
            (c, o, n) =>
                c._textFont?.OnChanged());
        #endregion
    }
}
