/*
 * Edits a parameter restricted to allowed values, shown as a drop-down of labelled items.
 * InternalCopyValueToSection rebuilds the items from AllowedValues, each holding its coerced value
 * in Tag; an item with no Tag stands for no value. It then selects the item that matches the
 * parameter's current value, adding a none entry or a placeholder when needed. User changes reach
 * OnValueChanged once the drop-down closes.
 */
using System;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal class ComboParamSection : BaseParamSection
    {
        /// <summary>
        /// Set by any selection change and cleared when the drop-down closes, so OnValueChanged
        /// fires once per close that followed a change.
        /// </summary>
        bool _valueUpdated;

        ComboBox ComboBox
        {
            get
            {
                return (_inputElement as ComboBox);
            }
        }

        internal override FrameworkElement CreateInputElement()
        {
            ComboBox cb = new ComboBox();
            cb.Style = (Style)_pView.Resources["rpTextCombo"];

            cb.SelectionChanged += (sender, e) =>
            {
                _valueUpdated = true;
                HideErrText();
            };

            cb.DropDownClosed += (sender, e) =>
            {
                if (_valueUpdated)
                {
                    _valueUpdated = false;
                    OnValueChanged();
                }
            };

            return (cb);
        }

        internal override void InternalCopyValueToSection()
        {
            LabeledValues values = _p.AllowedValues;
            ComboBox cb = ComboBox;
            ItemCollection items = cb.Items;
            items.Clear();
            int noneIndex = -1;
            object value = null;

            bool found;
            // An entry is skipped only when an earlier entry has the same label and an equal
            // coerced value. For example, ("A",1), ("A",1), ("A",2) give two items labelled A,
            // holding 1 and 2.
            for (int i = 0; i < values.Count; i++)
            {
                LabeledValue lv = values[i];
                value = CoerceValue(lv.Value);

                bool dupLabel = false;
                for (int j = 0; j < i; j++)
                {
                    LabeledValue llv = values[j];
                    if (lv.Label == llv.Label)
                    {
                        object prevValue = CoerceValue(llv.Value);
                        if (value != null)
                        {
                            dupLabel = value.Equals(prevValue);
                        }
                        else
                        {
                            dupLabel = (prevValue == null);
                        }

                        if (dupLabel)
                        {
                            break;
                        }
                    }
                }

                if (!dupLabel)
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = lv.Label;
                    // A null allowed value becomes an item with no Tag, and its position is
                    // remembered as the none item.
                    if (value == null)
                    {
                        noneIndex = items.Count;
                    }
                    else
                    {
                        cbi.Tag = value;
                    }
                    items.Add(cbi);
                }
            }

            // A nullable parameter gets a none item at the top when the allowed values held no
            // null.
            if (noneIndex < 0 && _p.Nullable)
            {
                ComboBoxItem cbi = new ComboBoxItem();
                cbi.Content = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.NoneLabel;
                items.Insert(0, cbi);
                noneIndex = 0;
            }

            // Evaluated before any placeholder is added below, so a list with no allowed values
            // stays disabled.
            cb.IsEnabled = (items.Count > 0);

            found = false;
            // Matches the first item whose Tag equals the coerced current value; a null value
            // matches the first item with no Tag.
            value = CoerceValue(_p.Value);
            for (int i = 0; i < items.Count; i++)
            {
                if (value == null)
                {
                    if (((ComboBoxItem)items[i]).Tag == null)
                    {
                        found = true;
                    }
                }
                else
                {
                    if (value.Equals(((ComboBoxItem)items[i]).Tag))
                    {
                        found = true;
                    }
                }
                if (found)
                {
                    cb.SelectedIndex = i;
                    break;
                }
            }

            // With no match, CopyValueToParameter first writes back whatever the combo currently
            // selects, storing a null only for a nullable parameter. Then a nullable parameter
            // selects the none item. A non-nullable one gets a placeholder with no Tag at the top,
            // which IsNull treats as null and InternalCheckValue reports as not selected.
            if (!found)
            {
                CopyValueToParameter();

                if (_p.Nullable)
                {
                    cb.SelectedIndex = noneIndex;
                }
                else
                {
                    ComboBoxItem cbi = new ComboBoxItem();
                    cbi.Content = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.SelectorComboSelectText;
                    items.Insert(0, cbi);
                    cb.SelectedIndex = 0;
                }
            }
        }


        /// <summary>
        /// No selection, or an item with no Tag (the none item or the placeholder), counts as null.
        /// </summary>
        internal override bool IsNull
        {
            get
            {
                int i = ComboBox.SelectedIndex;
                return (i < 0 || ((ComboBoxItem)ComboBox.Items[i]).Tag == null);
            }
        }

        /// <summary>
        /// Always returns true. On a non-nullable parameter with no valued item selected, it sets
        /// the message, and CopyValueToParameter then keeps the old value.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            object v = null;
            ComboBox cb = ComboBox;
            int index = cb.SelectedIndex;
            if (index >= 0)
            {
                v = ((ComboBoxItem)cb.Items[index]).Tag;
            }
            if (!_p.Nullable)
            {
                if (v == null)
                {
                    errMsg = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ValueIsNotSelected;
                }
            }
            return (true);
        }

        internal override void CopyValueToParameter()
        {
            int index = ComboBox.SelectedIndex;
            object value = index >= 0 ? ((ComboBoxItem)ComboBox.Items[index]).Tag : null;
            if (value != null || _p.Nullable)
            {
                _p.Value = value;
            }
        }

    }
}
