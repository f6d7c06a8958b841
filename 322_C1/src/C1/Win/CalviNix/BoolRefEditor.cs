/*
 * Edits a CalviNixMenu's ShowToolTips flag in the designer through a drop-down list of the three
 * CalviNixMenu.TriStateNames entries. Index 0 stands for the default, 1 for false and 2 for true.
 * The chosen index is written back by resetting or setting the menu property, after which the
 * designer is notified.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.CalviNix
{
    internal class BoolRefEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.DropDown;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            if (provider == null || context == null)
            {
                return value;
            }
            if (!(provider.GetService(typeof(IWindowsFormsEditorService)) is IWindowsFormsEditorService editorService))
            {
                return value;
            }
            if (!(context.Instance is CalviNixMenu calviNixMenu))
            {
                return value;
            }
            bool flag = (bool)value;
            using (ListBox listBox = new ListBox())
            {
                listBox.Items.AddRange(CalviNixMenu.TriStateNames);
                // Preselects the current state: 0 if the menu reports its default, otherwise 2 for
                // true and 1 for false (a non-default true value selects 2).
                int selectedIndex = (listBox.SelectedIndex = (calviNixMenu.IsShowToolTipsDefault() ? 0 : (flag ? 2 : 1)));
                listBox.BorderStyle = BorderStyle.None;
                // DropDownControl blocks until CloseDropDown runs, so a click both picks the item
                // and ends the edit.
                listBox.Click += delegate
                {
                    editorService.CloseDropDown();
                };
                listBox.Enter += delegate
                {
                    // Sizes the list to its preferred height so all three entries show without
                    // scrolling.
                    listBox.Height = listBox.PreferredHeight;
                };
                editorService.DropDownControl(listBox);
                // Leaving the selection unchanged returns the original value without raising a
                // component change.
                if (selectedIndex == listBox.SelectedIndex)
                {
                    return value;
                }
                if (listBox.SelectedIndex == 0)
                {
                    calviNixMenu.ResetShowToolTips();
                }
                else
                {
                    calviNixMenu.ShowToolTips = listBox.SelectedIndex == 2;
                }
                context.OnComponentChanged();
                // Reads the property back so that after a reset the returned value is whatever the
                // menu now reports.
                return calviNixMenu.ShowToolTips;
            }
        }

        public override bool IsDropDownResizable => false;
    }
}
