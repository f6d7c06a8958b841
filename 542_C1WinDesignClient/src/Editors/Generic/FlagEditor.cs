/*
 * Edits a flags enum, given as an EnumProxy, in a drop-down CheckedListBox. EditValue lists every
 * non-zero name and checks those whose bits are all set in the current value. After the drop-down
 * closes, unless Esc was pressed, it joins the checked names with ", " and turns that string back
 * into a value through the property's type converter. The ItemCheck handler recomputes the
 * combined bits and re-syncs every check box, so overlapping or composite flags stay consistent.
 * The handlers share _edSvc, _enumProxyTypeInfo and _cancel, which EditValue sets.
 */
using Microsoft.DotNet.DesignTools.Client.Proxies;
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.Design.Client.Editors.Generic
{
    /// <summary>
    /// UITypeEditor that allows to set several flags using CheckedListBox.
    /// </summary>
    internal class FlagEditor
          : UITypeEditor
    {
        #region ** ctor
        /// <summary>
        /// One list box is created per editor instance, and its handlers are wired once. Each
        /// EditValue call then refills it.
        /// </summary>
        public FlagEditor()
        {
            _listBox = new CheckedListBox();
            _listBox.BorderStyle = BorderStyle.None;
            _listBox.CheckOnClick = true;
            _listBox.ThreeDCheckBoxes = false;
            _listBox.KeyPress += new KeyPressEventHandler(_listBox_KeyPress);
            _listBox.ItemCheck += new ItemCheckEventHandler(_listBox_ItemCheck);
        }
        #endregion ** ctor

        #region ** implementation
        #region Activation
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }
        #endregion Activation

        #region Editing
        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            _edSvc = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));

            // Without an editor service no drop-down can be shown, so the value comes back
            // unchanged.
            if (_edSvc == null) return value;

            // do nothing if the value isn't an enum proxy:
            if (value is not EnumProxy e) return value;

            // get current value:
            ulong currValue = e.Value;

            // Kept in a field so ItemCheck can map item names to their bit values.
            _enumProxyTypeInfo = e.GetTypeInfo();

            // populate the list with items and check/uncheck the item according to current value:
            _listBox.Items.Clear();

            foreach (var name in _enumProxyTypeInfo.Names)
            {
                ulong nameValue = _enumProxyTypeInfo.NamesToValues[name];

                // don't show items that having zero values:
                if (nameValue == 0)
                    continue;

                // An item is checked only if all its bits are present. With a current value of 3,
                // a name of value 2 is checked, but a name of value 6 is not.
                bool isChecked = (currValue & nameValue) == nameValue;

                _listBox.Items.Add(name, isChecked);
            }

            // Reset before showing the list; only the Esc key handler sets it back to true.
            _cancel = false;

            // show control:
            _edSvc.DropDownControl(_listBox);

            //  do nothing if user pressed Esc:
            if (_cancel == true)
                return value;

            // prepare a result value string:
            StringBuilder sb = new StringBuilder();

            foreach (string name in _listBox.CheckedItems)
            {
                if (sb.Length > 0)
                    sb.Append(", ");

                sb.Append(name);
            }

            // With nothing checked, "0" is converted, which yields the zero value of the enum.
            string resultString = sb.Length > 0 ? sb.ToString() : "0";

            // use editor's facilities to convert result string back to FlagType:
            value = context.PropertyDescriptor.Converter.ConvertFrom(resultString);

            return value;
        }
        #endregion Editing

        #region Process keys
        private void _listBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            switch (e.KeyChar)
            {
                // Enter closes the drop-down and keeps the current checks.
                case '\r':
                    {
                        if (_edSvc != null)
                            _edSvc.CloseDropDown();
                    }
                    break;

                // Character 27 is Esc. It flags the edit as cancelled so EditValue returns the
                // original value.
                case (char)27:
                    {
                        _cancel = true;
                        if (_edSvc != null)
                            _edSvc.CloseDropDown();
                    }
                    break;
            }
        }
        #endregion Process keys

        #region Check items
        private void _listBox_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            // _checking blocks re-entry, because SetItemChecked in the loop below raises ItemCheck
            // again.
            if (_checking) return;

            string checkedValue = _listBox.Items[e.Index] as string;
            if (checkedValue == null) return;

            if (string.IsNullOrEmpty(checkedValue)) return;

            _checking = true;


            // get current value:
            ulong currValue = 0;

            // ORs the bits of all other checked items. The clicked item is skipped because
            // ItemCheck fires before its state changes; its coming state is e.NewValue.
            for (int i = 0; i < _listBox.Items.Count; i++)
            {
                if (i != e.Index && _listBox.GetItemChecked(i) == true)
                {
                    string itemName = _listBox.Items[i] as string;
                    if (itemName == null) continue;

                    if (string.IsNullOrEmpty(itemName)) continue;

                    ulong itemValue = _enumProxyTypeInfo.NamesToValues[itemName];

                    currValue |= itemValue;
                }
            }

            ulong checkedItemValue = _enumProxyTypeInfo.NamesToValues[checkedValue];

            // Example with A=1, B=2 and AB=3, all checked: unchecking A gives (B|AB)=3, and 3 & ~1
            // = 2. The loop below then leaves only B checked and also unchecks AB.
            currValue = e.NewValue == CheckState.Checked
                ? currValue | checkedItemValue               // item checked: use OR to add new flag
                : currValue & ~checkedItemValue;           // item unchecked: use AND NOT to remove the flag

            for (int i = 0; i < _listBox.Items.Count; i++)
            {
                string itemName = _listBox.Items[i] as string;
                if (itemName == null) continue;

                if (string.IsNullOrEmpty(itemName)) continue;

                ulong itemValue = _enumProxyTypeInfo.NamesToValues[itemName];

                bool isChecked = (currValue & itemValue) == itemValue;

                _listBox.SetItemChecked(i, isChecked);
            }

            _checking = false;
        }
        #endregion Check items

        #endregion ** implementation

        #region ** fields
        /// <summary>
        /// Set by EditValue and used by the key handler to close the drop-down.
        /// </summary>
        IWindowsFormsEditorService _edSvc;
        CheckedListBox _listBox;
        EnumProxyTypeInfo _enumProxyTypeInfo;
        bool _cancel;
        bool _checking;
        #endregion ** fields
    }
}
