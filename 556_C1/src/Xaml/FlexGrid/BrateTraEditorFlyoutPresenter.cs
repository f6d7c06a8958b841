/*
 * Runs a templated picker that pairs a text box with a list view. The text box is two-way bound to
 * Text and enabled by IsEditable. Picking a list item, or pressing Enter in the text box, pushes
 * the text into Text and raises ItemSelected, which the flyout handles by completing its task and
 * hiding. The list's ItemsSource binding is attached only through BindingItemsSource, which reads
 * the list part and so must run after OnApplyTemplate.
 */
namespace C1.Xaml.FlexGrid
{
    using System;
    using System.Collections;
    using Windows.UI.Xaml;
    using Windows.UI.Xaml.Controls;
    using Windows.UI.Xaml.Data;
    using Windows.UI.Xaml.Input;

    using Windows.System;


    /// <summary>
    /// The template must supply a TextBox named _textBox and a ListViewBase named _listView,
    /// because OnApplyTemplate wires both at once.
    /// </summary>
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    [TemplatePart(Name = ListViewPartName, Type = typeof(ListViewBase))]
    public class BrateTraEditorFlyoutPresenter : Control
    {
        private const string TextBoxPartName = "_textBox";
        private const string ListViewPartName = "_listView";

        private ListViewBase _listView;
        private TextBox _textBox;
        private BrateTra _flex;
        /// <summary>
        /// Kept so that a scope set before the template exists can still be applied once the text
        /// box is found.
        /// </summary>
        private InputScopeNameValue _scopeName;

        public BrateTraEditorFlyoutPresenter(BrateTra flex)
        {
            this.DefaultStyleKey = typeof(BrateTraEditorFlyoutPresenter);
            _flex = flex;
        }

        /// <summary>
        /// Each call builds a new InputScope holding just this one name, replacing any earlier one;
        /// before the template is applied it only stores the value.
        /// </summary>
        public void SetInputScope(InputScopeNameValue scopeName)
        {
            _scopeName = scopeName;
            if (this._textBox != null)
            {
                InputScope inputScope = new InputScope();
                inputScope.Names.Add(new InputScopeName() { NameValue = scopeName });
                this._textBox.InputScope = inputScope;
            }
        }


        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Text.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty TextProperty =
            DependencyProperty.Register("Text", typeof(string), typeof(BrateTraEditorFlyoutPresenter), null);

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(BrateTraEditorFlyoutPresenter), null);


        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        public static readonly DependencyProperty IsEditableProperty =
            DependencyProperty.Register("IsEditable", typeof(bool), typeof(BrateTraEditorFlyoutPresenter), null);


        /// <summary>
        /// Raised when the user commits a value, either by pressing Enter or by picking a list
        /// item.
        /// </summary>
        internal event EventHandler ItemSelected;

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _listView = GetTemplateChild(ListViewPartName) as ListViewBase;
            _textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            // Replays a scope stored before the text box existed.
            this.SetInputScope(_scopeName);
            _textBox.SetBinding(TextBox.TextProperty, new Binding() { Path = new PropertyPath("Text"), Source = this, Mode = BindingMode.TwoWay });
            _textBox.SetBinding(IsEnabledProperty, new Binding() { Path = new PropertyPath("IsEditable"), Source = this });
            _listView.SelectionChanged += HandleListViewSelectionChanged;

            _textBox.KeyDown += HandleTextBoxKeyDown;
        }

        /// <summary>
        /// Moves focus into the text box and selects its contents, so the first keystroke replaces
        /// the old text.
        /// </summary>
        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (_textBox != null)
            {
                _textBox.Focus(FocusState.Programmatic);
                _textBox.SelectAll();
            }
        }

        async void HandleTextBoxKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter)
            {
                // A TextBox Text binding normally updates its source only on lost focus, so the
                // text is pushed now; otherwise listeners would still read the old Text.
                this._textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
                this.RaiseItemSelected();
            }
        }

        /// <summary>
        /// The flyout calls this each time it opens, so the list picks up ItemsSource as it stands
        /// then.
        /// </summary>
        internal void BindingItemsSource()
        {
            _listView.SetBinding(ListViewBase.ItemsSourceProperty, new Binding() { Path = new PropertyPath("ItemsSource"), Source = this, });
        }

        private void HandleListViewSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Only string items carry text: picking "Red" sets Text to "Red", while a non-string
            // item yields null.
            this._textBox.Text = _listView.SelectedValue as string;
            this._textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.RaiseItemSelected();
        }

        private void RaiseItemSelected()
        {
            if (this.ItemSelected != null)
            {
                this.ItemSelected(this, new EventArgs());
            }
        }
    }
}
