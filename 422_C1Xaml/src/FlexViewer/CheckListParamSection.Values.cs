// The half of CheckListParamSection (CheckListParamSection.cs) that the part lacks: InternalCopyValueToSection,
// which the base class declares abstract. Written from the half that exists (its list box of ListBoxItems whose Tag is
// the value, with null for the null entry, and its _nullIndex field) after the Windows Forms viewer's check list
// (268_C1WinFlexViewer/src/CheckListParamSection.cs).
using System.Collections.Generic;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal partial class CheckListParamSection
    {
        /// <summary>
        /// Fills the list with the parameter's allowed values (a value that repeats an earlier one, after coercion to
        /// the parameter's type, is shown once; so is null) and selects the items of the parameter's value, a single
        /// value or an array. When some values of the parameter match no item, the parameter is rewritten with those
        /// that matched.
        /// </summary>
        internal override void InternalCopyValueToSection()
        {
            ListBox lb = ListBox;
            var items = lb.Items;
            items.Clear();
            _nullIndex = -1;
            LabeledValues values = _p.AllowedValues;
            for (int i = 0; i < values.Count; i++)
            {
                LabeledValue lv = values[i];
                object value = CoerceValue(lv.Value);
                if (IndexOfValue(items, value) >= 0)
                    continue;
                var lbi = new ListBoxItem();
                lbi.Content = lv.Label;
                if (value == null)
                    _nullIndex = items.Count;
                else
                    lbi.Tag = value;
                items.Add(lbi);
            }
            lb.IsEnabled = items.Count > 0;

            lb.SelectedItems.Clear();
            object current = CoerceValue(_p.Value);
            if (current == null)
                return;
            object[] vs = current as object[] ?? new object[] { current };
            int matched = 0;
            for (int i = 0; i < vs.Length; i++)
            {
                int index = IndexOfValue(items, CoerceValue(vs[i]));
                if (index >= 0 && !lb.SelectedItems.Contains(items[index]))
                {
                    lb.SelectedItems.Add(items[index]);
                    matched++;
                }
            }
            if (matched != vs.Length)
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
