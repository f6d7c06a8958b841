/*
 * Multi-select editor for a report parameter: one checkable Item per valid value, a three-state
 * AllValues flag, and a Caption that summarizes the selection. OnParameterChanged builds the
 * items, checking those whose value is already in Parameter.Values. Each Item's Checked change
 * calls back into the owner, which recomputes AllValues and Caption. Setting AllValues to true or
 * false checks or unchecks every item, under a guard flag that suppresses those per-item
 * callbacks. InternalUpdateParameterValue rebuilds Parameter.Values from the checked items unless
 * the null box is checked.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;

namespace C1.LightSwitch.PdfViewer.Classes.Controls
{
    public partial class MultiValueParameterControl : ParameterControl
    {
        /// <summary>
        /// A dependency object so the list's checkboxes can bind to Checked. It holds its owner so
        /// every change of Checked can be reported back.
        /// </summary>
        public class Item : DependencyObject
        {
            #region Public members

            /// <summary>
            /// Defaults to false, so items that stay unchecked while being built raise no callback.
            /// </summary>
            public static readonly DependencyProperty CheckedProperty = DependencyProperty.Register(
               "Checked",
               typeof(bool),
               typeof(MultiValueParameterControl.Item),
               new PropertyMetadata(false, OnCheckedPropertyChanged)
            );

            public Item(MultiValueParameterControl owner)
            {
                _owner = owner;
            }

            private static void OnCheckedPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
            {
                ((MultiValueParameterControl.Item)d).OnCheckedPropertyChanged((bool)e.OldValue, (bool)e.NewValue);
            }

            /// <summary>
            /// Only the fact of a change matters; the owner rescans all items itself.
            /// </summary>
            private void OnCheckedPropertyChanged(bool oldValue, bool newValue)
            {
                _owner.OnItemCheckedChanged(this);
            }

            #endregion

            #region Public properties

            public bool Checked
            {
                get
                {
                    return (bool)GetValue(CheckedProperty);
                }
                set
                {
                    SetValue(CheckedProperty, value);
                }
            }

            public MultiValueParameterControl Owner
            {
                get
                {
                    return _owner;
                }
            }
            public ReportParameter.ValidValue Info
            {
                get
                {
                    return _info;
                }
                set
                {
                    _info = value;
                }
            }

            public string Caption
            {
                get
                {
                    // Read through _info, so it throws if Info has not been assigned.
                    return _info.Info.Label;
                }
            }

            public object Value
            {
                get
                {
                    return _info.Value;
                }
            }

            #endregion

            #region Private fields

            MultiValueParameterControl _owner;
            ReportParameter.ValidValue _info;

            #endregion
        }

        public MultiValueParameterControl()
        {
            InitializeComponent();
        }

        #region Public members

        /// <summary>
        /// Summary text shown for the current selection; it is kept in step by UpdateCaption.
        /// </summary>
        public static readonly DependencyProperty CaptionProperty = DependencyProperty.Register(
           "Caption",
           typeof(string),
           typeof(MultiValueParameterControl),
           new PropertyMetadata(string.Empty, null)
        );

        /// <summary>
        /// Three-state select-all flag: true means every item is checked, false means none are, and
        /// null means a mix or an empty list.
        /// </summary>
        public static readonly DependencyProperty AllValuesProperty = DependencyProperty.Register(
           "AllValues",
           typeof(bool?),
           typeof(MultiValueParameterControl),
           new PropertyMetadata(null, OnAllValuesPropertyChanged)
        );

        #endregion

        #region Private fields

        List<Item> _items;
        /// <summary>
        /// True while OnAllValuesPropertyChanged is setting every item. During that time item
        /// callbacks are ignored, so a half-updated list is never read back into AllValues.
        /// </summary>
        bool _inAllValuesChecked;

        #endregion

        #region Private members

        /// <summary>
        /// Null matches only null, and other values are compared with Equals. This lets a null
        /// entry in Values match a null valid value.
        /// </summary>
        private int IndexOfValue(List<object> values, object value)
        {
            for (int i = 0; i < values.Count; i++)
            {
                if (value == null && values[i] == null)
                    return i;
                if (value != null && values[i] != null && value.Equals(values[i]))
                    return i;
            }
            return -1;
        }

        /// <summary>
        /// With a mixed selection the checked captions are joined, and the trailing "; " is cut
        /// off. Example: checked A and C give "A; C; ", which becomes "A; C".
        /// </summary>
        private void UpdateCaption()
        {
            StringBuilder sb;
            if (AllValues == null)
            {
                sb = new StringBuilder();

                foreach (var item in _items)
                {
                    if (item.Checked)
                    {
                        sb.Append(item.Caption);
                        sb.Append("; ");
                    }
                }

                // If none are checked, or the list is empty, the text is "Values not selected".
                if (sb.Length > 0)
                {
                    sb.Remove(sb.Length - 2, 2);
                    Caption = sb.ToString();
                }
                else
                    Caption = "Values not selected";
            }
            else
            {
                if (AllValues.Value)
                    Caption = "All values";
                else
                    Caption = "Values not selected";
            }
        }

        // update AllValues property:
        // AllValue == true, if all items are checked
        // AllValue == false, if no one items checked
        // Otherwise AllValues == null
        private void UpdateAllValues()
        {
            // Items are never null, so a null from FirstOrDefault means no item matched.
            var hasChecked = _items.FirstOrDefault(n => n.Checked) != null;
            var hasUnchecked = _items.FirstOrDefault(n => !n.Checked) != null;

            if (hasChecked && hasUnchecked)
                AllValues = null;
            else if (hasChecked)
                AllValues = true;
            else if (hasUnchecked)
                AllValues = false;
            else
                AllValues = null;
        }

        private void OnItemCheckedChanged(Item item)
        {
            // Skips the work while a select-all or clear-all is in progress;
            // OnAllValuesPropertyChanged updates the caption once at the end.
            if (_inAllValuesChecked)
                return;

            UpdateAllValues();
            UpdateCaption();
        }

        #endregion

        #region Overrides

        protected override void OnParameterChanged()
        {
            // _items is replaced before the loop, so a callback raised by an item checked in the
            // loop sees only the items added so far. The calls at the end of the method overwrite
            // those partial results.
            _items = new List<Item>();

            foreach (var value in this.Parameter.ValidValues)
            {
                var item = new Item(this);
                item.Info = value;
                item.Checked = IndexOfValue(this.Parameter.Values, value.Value) >= 0;
                _items.Add(item);
            }

            if (this.Parameter.Info.Nullable)
            {
                cbNull.Visibility = Visibility.Visible;
                // An empty Values list is shown as null.
                cbNull.IsChecked = (this.Parameter.Values.Count <= 0);
            }
            else
            {
                cbNull.Visibility = Visibility.Collapsed;
                cbNull.IsChecked = false;
            }

            // Assigning ItemsSource after the loop lets the list show the finished set of items.
            lbItems.ItemsSource = _items;

            UpdateAllValues();
            UpdateCaption();
        }

        protected override void InternalUpdateParameterValue()
        {
            // Values is cleared even when the null box is checked, so a null result is stored as
            // an empty list.
            this.Parameter.Values.Clear();
            if (!cbNull.IsChecked.Value)
            {
                foreach (var item in _items)
                {
                    if (item.Checked)
                        this.Parameter.Values.Add(item.Value);
                }
            }
        }

        #endregion

        #region Ctrl prop

        public string Caption
        {
            get
            {
                return (string)GetValue(CaptionProperty);
            }
            set
            {
                SetValue(CaptionProperty, value);
            }
        }

        private static void OnAllValuesPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((MultiValueParameterControl)d).OnAllValuesPropertyChanged((bool?)e.OldValue, (bool?)e.NewValue);
        }

        private void OnAllValuesPropertyChanged(bool? oldValue, bool? newValue)
        {
            // A null AllValues, set either by UpdateAllValues or by the user's indeterminate
            // state, leaves the items as they are.
            if (!newValue.HasValue)
                return;

            // Without the flag, the first item change would recompute AllValues from a
            // half-updated list and set it to null.
            _inAllValuesChecked = true;
            foreach (var item in _items)
            {
                item.Checked = newValue.Value;
            }
            UpdateCaption();
            _inAllValuesChecked = false;
        }

        public bool? AllValues
        {
            get
            {
                return (bool?)GetValue(AllValuesProperty);
            }
            set
            {
                SetValue(AllValuesProperty, value);
            }
        }
        #endregion
    }
}
