/*
 * Lets the user edit a target list, either through a button that asks the scheduler to run its
 * select-from-list command or through a combo box. The combo lists a "none" label followed by
 * every source item. Setting SourceCollection or TargetCollection rebuilds the combo, and picking
 * an entry replaces the target's contents with that single item, or empties it for "none".
 * ShowButton decides which of the two pairs of elements is visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Collections;
using System.Collections.ObjectModel;

namespace C1.Silverlight.Schedule
{
    public partial class EditCollectionControl : UserControl
    {
        IList _sourceCollection;
        IList _targetCollection;
        Type _itemType;
        object _parentAppointment;
        string _windowTitle;
        MisaViar _scheduler;
        bool _showButton = true;

        public EditCollectionControl()
        {
            InitializeComponent();
            // Makes the control its own data context, so bindings on its elements can reach
            // properties such as ButtonText, LabelText and Text.
            this.DataContext = this;
        }

        /// <summary>
        /// Registered with null metadata, so the value stays null until it is set.
        /// </summary>
        private static readonly DependencyProperty ButtonTextProperty =
            DependencyProperty.Register("ButtonText", typeof(String), typeof(EditCollectionControl), null);
        public string ButtonText
        {
            get { return (string)this.GetValue(ButtonTextProperty); }
            set { this.SetValue(ButtonTextProperty, value); }
        }

        private static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(String), typeof(EditCollectionControl), null);
        public string LabelText
        {
            get { return (string)this.GetValue(LabelTextProperty); }
            set { this.SetValue(LabelTextProperty, value); }
        }

        private static readonly DependencyProperty TextProperty =
           DependencyProperty.Register("Text", typeof(String), typeof(EditCollectionControl), null);
        public string Text
        {
            get { return (string)this.GetValue(TextProperty); }
            set { this.SetValue(TextProperty, value); }
        }

        public bool ShowButton
        {
            get { return _showButton; }
            set
            {
                // The visible elements switch as soon as the value is set.
                _showButton = value;
                UpdateControls();
            }
        }
        public IList SourceCollection
        {
            get { return _sourceCollection; }
            set
            {
                // Assigning either collection rebuilds the combo, so setting them in either order
                // ends with the current target item selected.
                _sourceCollection = value;
                UpdateSourceCollection();
            }
        }
        public IList TargetCollection
        {
            get { return _targetCollection; }
            set
            {
                _targetCollection = value;
                UpdateSourceCollection();
            }
        }
        public Type ItemType
        {
            get { return _itemType; }
            set
            {
                _itemType = value;
            }
        }
        public object ParentAppointment
        {
            get { return _parentAppointment; }
            set
            {
                _parentAppointment = value;
            }
        }
        public string WindowTitle
        {
            get { return _windowTitle; }
            set
            {
                _windowTitle = value;
            }
        }
        public MisaViar Scheduler
        {
            get { return _scheduler; }
            set
            {
                _scheduler = value;
            }
        }

        private void btn_Click(object sender, RoutedEventArgs e)
        {
            // Nothing happens until Scheduler is set. The five values go to the command in this
            // fixed order.
            if (_scheduler != null)
            {
                object[] args = { this.SourceCollection, this.TargetCollection, this.ItemType, this.ParentAppointment, this.WindowTitle };
                MisaViar.SelectFromListDialogCommand.Execute(args, _scheduler);
            }
        }

        private void combo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Acts only while the combo is shown, a target exists and something is selected. The
            // index is -1 when nothing is selected.
            if (combo.Visibility == System.Windows.Visibility.Visible && _targetCollection != null && combo.SelectedIndex >= 0)
            {
                if (_targetCollection.Count > 0)
                {
                    // When the combo selects the existing first target item, for example while
                    // UpdateSourceCollection restores it, the target is left untouched rather than
                    // cleared and refilled.
                    if (combo.SelectedItem == _targetCollection[0])
                        return;
                }
                // Afterwards the target holds at most one item.
                _targetCollection.Clear();

                // index 0 is the [none] item; nothing is added when it is selected
                if (combo.SelectedIndex != 0)
                {
                    _targetCollection.Add(combo.SelectedItem);
                }
            }
        }

        /// <summary>
        /// For example, source {A, B} and target {B} give combo items {None, A, B}, with B selected
        /// at index 2. An empty target selects None at index 0 instead.
        /// </summary>
        void UpdateSourceCollection()
        {
            if (_sourceCollection != null)
            {
                ObservableCollection<object> items = new ObservableCollection<object>();
                // The label goes first so that index 0 always means "no item".
                items.Insert(0, C1.Silverlight.Schedule.Resources.MisaVia_Labels.None);
                foreach (object i in _sourceCollection)
                {
                    items.Add(i);
                }

                combo.ItemsSource = items;
                if (_targetCollection != null && _targetCollection.Count > 0)
                {
                    combo.SelectedItem = _targetCollection[0];
                }
                else
                {
                    combo.SelectedIndex = 0;
                }
            }
        }
        void UpdateControls()
        {
            if (_showButton)
            {
                // The button and text are shown while the combo and txt are hidden, and the
                // reverse happens when ShowButton is false.
                btn.Visibility = text.Visibility = System.Windows.Visibility.Visible;
                combo.Visibility = txt.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                btn.Visibility = text.Visibility = System.Windows.Visibility.Collapsed;
                combo.Visibility = txt.Visibility = System.Windows.Visibility.Visible;
            }
        }
    }
}
