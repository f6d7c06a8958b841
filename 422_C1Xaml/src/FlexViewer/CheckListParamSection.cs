/*
 * Edits a parameter that takes several values, picked in a multiple-selection list box whose items
 * carry their values in Tag. The Tags of the selected items are written to the parameter as an
 * object array, in the order of SelectedItems.
 */
using System;
using System.Collections.Generic;
using Windows.UI.Xaml;
using Style = Windows.UI.Xaml.Style;
using Windows.UI.Xaml.Controls;
using C1.Xaml.Document;

namespace C1.Xaml.FlexViewer
{
    internal partial class CheckListParamSection : BaseParamSection
    {
        int _nullIndex;

        ListBox ListBox
        {
            get
            {
                return(_inputElement as ListBox);
            }
        }

        internal override FrameworkElement CreateInputElement()
        {
            ListBox lb = new ListBox();
            lb.Style = (Style)_pView.Resources["rpTextCombo"];
            lb.SelectionMode = SelectionMode.Multiple;

            // A selection change clears any error but does not call OnValueChanged.
            lb.SelectionChanged += (sender, e) =>
            {
                HideErrText();
            };

            return (lb);
        }

        internal override bool IsNull
        {
            get
            {
                return _p.Nullable && ListBox.SelectedItems.Count == 0;
            }
        }

        /// <summary>
        /// Never rejects the input. With nothing selected on a non-nullable parameter it only sets
        /// the message, so CheckValue shows it and CopyValueToParameter then leaves the parameter
        /// unchanged.
        /// </summary>
        internal override bool InternalCheckValue(ref string errMsg)
        {
            if(!_p.Nullable)
            {
                if(ListBox.SelectedItems.Count == 0)
                {
                    errMsg = C1.Xaml.FlexViewer.Resources.C1_UWP_FlexViewer.ValueIsNotSelected;
                }
            }
            return (true);
        }

        internal override void CopyValueToParameter()
        {
            IList<object> items = ListBox.SelectedItems;
            int count = items.Count;
            if (count == 0)
            {
                if (_p.Nullable)
                {
                    _p.Value = null;
                }
                return;
            }
            object[] values = new object[count];
            for (int i = 0; i < count; i++)
            {
                // Each selected item must be a ListBoxItem; its Tag holds the value.
                ListBoxItem lbi = (ListBoxItem)items[i];
                values[i] = lbi.Tag;
            }
            _p.Value = values;
        }
    }
}
