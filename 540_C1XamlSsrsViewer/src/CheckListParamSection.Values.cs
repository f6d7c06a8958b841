// The half of CheckListParamSection (ParameterControl_Sections.WinRT.cs) that the part lacks: InternalCopyValueToSection,
// which BaseParamSection declares abstract. Written from the half that exists (a multi-select list box of ListBoxItems
// whose Tag is the value, no Tag for the null entry, whose index _nullIndex keeps) and the combo section beside it,
// which fills its items from the allowed values the same way; after the UWP FlexViewer's check list (422).
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.SsrsViewer
{
    partial class CheckListParamSection
    {
        /// <summary>
        /// Fills the list with the parameter's allowed values (a label and value that repeat an earlier one are shown
        /// once) and selects the items of the parameter's value, a single value or an array. When some of the values
        /// match no item, the parameter is rewritten with those that matched.
        /// </summary>
        internal override void InternalCopyValueToSection()
        {
            ListBox lb = ListBox;
            ItemCollection items = lb.Items;
            items.Clear();
            _nullIndex = -1;
            LabeledValues avalues = _p.AllowedValues;
            for (int i = 0; i < avalues.Count; i++)
            {
                LabeledValue lbv = avalues[i];
                bool repeated = false;
                for (int j = 0; j < i && !repeated; j++)
                    repeated = avalues[j].Label == lbv.Label && Equals(avalues[j].Value, lbv.Value);
                if (repeated)
                    continue;
                var item = new ListBoxItem();
                item.Content = lbv.Label;
                if (lbv.Value == null)
                    _nullIndex = items.Count;
                else
                    item.Tag = lbv.Value;
                items.Add(item);
            }
            lb.IsEnabled = items.Count > 0;

            lb.SelectedItems.Clear();
            object value = _p.Value;
            if (value == null)
                return;
            object[] values = value as object[] ?? new object[] { value };
            int matched = 0;
            foreach (object v in values)
            {
                int index = IndexOfValue(items, v);
                if (index >= 0 && !lb.SelectedItems.Contains(items[index]))
                {
                    lb.SelectedItems.Add(items[index]);
                    matched++;
                }
            }
            if (matched != values.Length)
                CopyValueToParameter();
        }

        // The index of the item holding the value: the null entry for null, else the item whose Tag equals it; -1 if none.
        private int IndexOfValue(IList<object> items, object value)
        {
            if (value == null)
                return _nullIndex;
            for (int j = 0; j < items.Count; j++)
            {
                if (value.Equals(((ListBoxItem)items[j]).Tag))
                    return j;
            }
            return -1;
        }
    }
}
