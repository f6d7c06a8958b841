using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Design
{
    /// <summary>
    /// Written from its callers (no part holds it): the drop-down editor that the scheduler's EditOptions property
    /// names ("C1.Design.FlagsUITypeEditor, C1.Win.MisaVia.4.Design") and its smart tag uses. It edits a
    /// [Flags] enumeration in a checked list, one box for each single-bit value.
    /// </summary>
    internal class FlagsUITypeEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService service = provider == null ? null :
                (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
            if (service == null || value == null || !value.GetType().IsEnum)
                return value;
            Type type = value.GetType();
            using (CheckedListBox list = new CheckedListBox())
            {
                list.BorderStyle = BorderStyle.None;
                list.CheckOnClick = true;
                FillList(list, type, Convert.ToInt64(value));
                list.Height = Math.Min(list.Items.Count, 12) * list.ItemHeight + 4;
                service.DropDownControl(list);
                return Enum.ToObject(type, GetCheckedValue(list, type));
            }
        }

        // one item for each value that holds exactly one bit, checked when the current value has that bit
        internal static void FillList(CheckedListBox list, Type type, long current)
        {
            foreach (object item in Enum.GetValues(type))
            {
                long bit = Convert.ToInt64(item);
                if (bit != 0 && (bit & (bit - 1)) == 0)
                    list.Items.Add(item, (current & bit) == bit);
            }
        }

        internal static long GetCheckedValue(CheckedListBox list, Type type)
        {
            long result = 0;
            foreach (object item in list.CheckedItems)
                result |= Convert.ToInt64(item);
            return result;
        }
    }
}
