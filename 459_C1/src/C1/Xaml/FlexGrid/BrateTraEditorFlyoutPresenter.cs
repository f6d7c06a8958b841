/*
 * A templated control that pairs a text box with a list of choices and is built for a given grid.
 * OnApplyTemplate finds both template parts, binds the text box two-way to Text and its IsEnabled
 * to IsEditable, and binds the list to ItemsSource. Picking a list entry or pressing Enter in the
 * text box pushes the text into Text and then raises ItemSelected. An input scope set before the
 * template is applied is stored and applied once the text box exists.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;
using Windows.UI.Xaml.Input;
using Windows.System;

namespace C1.Xaml.FlexGrid
{
    /// <summary>
    /// OnApplyTemplate uses both parts without null checks, so the template must supply elements
    /// with these two names.
    /// </summary>
    [TemplatePart(Name = ListViewPartName, Type = typeof(ListViewBase))]
    [TemplatePart(Name = TextBoxPartName, Type = typeof(TextBox))]
    public class BrateTraEditorFlyoutPresenter : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register("Text", typeof(string), typeof(BrateTraEditorFlyoutPresenter), null);
        public static readonly DependencyProperty ItemsSourceProperty = DependencyProperty.Register("ItemsSource", typeof(IEnumerable), typeof(BrateTraEditorFlyoutPresenter), null);
        public static readonly DependencyProperty IsEditableProperty = DependencyProperty.Register("IsEditable", typeof(bool), typeof(BrateTraEditorFlyoutPresenter), null);

        private const string TextBoxPartName = "_textBox";
        private const string ListViewPartName = "_listView";

        private ListViewBase _listView;
        private TextBox _textBox;
        private BrateTra _flex;
        /// <summary>
        /// Kept so that a scope set before the template is applied still reaches the text box
        /// later.
        /// </summary>
        private InputScopeNameValue _scopeName;

        public BrateTraEditorFlyoutPresenter(BrateTra flex)
        {
            this.DefaultStyleKey = typeof(BrateTraEditorFlyoutPresenter);
            _flex = flex;
        }

        public void SetInputScope(InputScopeNameValue scopeName)
        {
            this._scopeName = scopeName;
            // Before the template is applied, only the stored value is kept.
            if (_textBox != null)
            {
                _textBox.InputScope = new InputScope
                {
                    Names =
                        {
                            new InputScopeName
                            {
                                NameValue = scopeName
                            }
                        }
                };
            }
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        public bool IsEditable
        {
            get { return (bool)GetValue(IsEditableProperty); }
            set { SetValue(IsEditableProperty, value); }
        }

        internal event EventHandler ItemSelected;

        protected override void OnApplyTemplate()
        {
            base.OnApplyTemplate();

            _listView = GetTemplateChild(ListViewPartName) as ListViewBase;
            _textBox = GetTemplateChild(TextBoxPartName) as TextBox;
            // Reapplies the stored scope now that the text box exists.
            SetInputScope(_scopeName);
            _textBox.SetBinding(TextBox.TextProperty, new Binding
            {
                Path = new PropertyPath("Text"),
                Source = this,
                Mode = BindingMode.TwoWay
            });
            // Only the text box is disabled when IsEditable is false, so a value can still be
            // picked from the list.
            _textBox.SetBinding(IsEnabledProperty, new Binding
            {
                Path = new PropertyPath("IsEditable"),
                Source = this,
            });

            _listView.SetBinding(ListViewBase.ItemsSourceProperty, new Binding
            {
                Path = new PropertyPath("ItemsSource"),
                Source = this
            });
            // These handlers are attached each time the template is applied.
            _listView.SelectionChanged += HandleListViewSelectionChanged;
            _textBox.KeyDown += HandleTextBoxKeyDown;
        }

        protected override void OnGotFocus(RoutedEventArgs e)
        {
            base.OnGotFocus(e);

            if (_textBox != null)
            {
                // Forwards focus to the inner text box and selects its contents, so typing
                // replaces the current value.
                _textBox.Focus(FocusState.Programmatic);
                _textBox.SelectAll();
            }
        }

        private void HandleListViewSelectionChanged(object sender, Windows.UI.Xaml.Controls.SelectionChangedEventArgs e)
        {
            // If the selected value is not a string, the text becomes null.
            _textBox.Text = _listView.SelectedValue as string;
            // The TextBox text binding normally updates its source only on lost focus. Forcing the
            // update here makes Text current before ItemSelected listeners read it.
            _textBox.GetBindingExpression(TextBox.TextProperty).UpdateSource();
            this.RaiseItemSelected();
        }

        private async void HandleTextBoxKeyDown(object sender, KeyRoutedEventArgs e)
        {
            if (e.Key == VirtualKey.Enter)
            {
                var be = _textBox.GetBindingExpression(TextBox.TextProperty);
                // Enter commits the typed text to Text the same way a list pick does.
                be.UpdateSource();
                this.RaiseItemSelected();
            }
        }

        private void RaiseItemSelected()
        {
            // With no subscribers, nothing is raised.
            if(ItemSelected != null)
            {
                ItemSelected(this, new System.EventArgs());
            }
        }
    }
}
