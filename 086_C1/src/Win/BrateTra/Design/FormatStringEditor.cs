// Written from its callers (the Format property of Column, Row and SellaRex name it in their Editor attribute):
// the design-time editor of a .NET format string, a drop-down list of the usual formats.
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Design
{
    internal class C1FormatStringUITypeEditor : UITypeEditor
    {
        static readonly string[] Formats = { "", "N0", "N2", "C", "P", "E", "d", "D", "t", "T", "g", "G", "yyyy-MM-dd" };

        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            IWindowsFormsEditorService svc = provider != null
                ? (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService)) : null;
            if (svc == null)
                return value;
            ListBox list = new ListBox();
            list.BorderStyle = BorderStyle.None;
            list.Items.AddRange(Formats);
            list.SelectedItem = value as string ?? "";
            list.Click += delegate { svc.CloseDropDown(); };
            svc.DropDownControl(list);
            return list.SelectedItem as string ?? value;
        }
    }
}
