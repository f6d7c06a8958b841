using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using C1.Win.BeldaTor.Design;

namespace Examples
{
    /// <summary>
    /// 079_C1 (C1.Win.BeldaTor.Design): a document source's designer offers its About box on the smart tag, and a
    /// drop-down editor built on the library's editor bases edits a property value: the example plays the designer
    /// host's editor service, which shows the editor's control in a drop-down window, and the user, who types a
    /// value and presses Enter (accepted) or Escape (the old value kept).
    /// </summary>
    public static class BeldaTorDesign
    {
        internal class NameControl : DropDownEditorControlBase
        {
            public readonly TextBox Box = new TextBox();
            public NameControl()
            {
                var ok = new Button { Text = "OK" };
                var cancel = new Button { Text = "Cancel" };
                Controls.AddRange(new Control[] { Box, ok, cancel });
                AcceptButton = ok;
                CancelButton = cancel;
            }
            protected override void OnValueChanged() { Box.Text = (string)Value; }
            protected override object GetValue() { return Box.Text; }
            public void Type(string text, Keys key) { Box.Text = text; ProcessDialogKey(key); }
        }

        class NameEditor : DropDownEditorBase
        {
            protected override Type GetControlType() { return typeof(NameControl); }
        }

        class Host : IWindowsFormsEditorService, IServiceProvider
        {
            public string Text;
            public Keys Key;
            public void DropDownControl(Control control)
            {
                using (var dropDown = new Form { ShowInTaskbar = false })
                {
                    dropDown.Controls.Add(control);
                    dropDown.Show();
                    ((NameControl)control).Type(Text, Key);
                    dropDown.Controls.Remove(control);
                }
            }
            public void CloseDropDown() { Console.WriteLine("  the control closes the drop-down"); }
            public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
            public object GetService(Type serviceType) { return serviceType == typeof(IWindowsFormsEditorService) ? this : null; }
        }

        public static void Run(string[] args)
        {
            using (var source = new Component())
            using (var designer = new TorveRexDocumentSourceDesigner())
            {
                designer.Initialize(source);
                foreach (DesignerActionList list in designer.ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                    {
                        Console.WriteLine("smart tag: \"{0}\" (also a verb: {1})", item.DisplayName, ((DesignerActionMethodItem)item).IncludeAsDesignerVerb);
                        list.GetType().GetMethod(((DesignerActionMethodItem)item).MemberName).Invoke(list, null);
                    }
            }

            var editor = new NameEditor();
            Console.WriteLine("edit style: " + editor.GetEditStyle(null));
            Console.WriteLine("typed \"Sales\" + Enter: " + editor.EditValue(null, new Host { Text = "Sales", Key = Keys.Return }, "Report1"));
            Console.WriteLine("typed \"Sales\" + Escape: " + editor.EditValue(null, new Host { Text = "Sales", Key = Keys.Escape }, "Report1"));
            Console.WriteLine("no editor service: " + editor.EditValue(null, new ServiceContainer(), "Report1"));
        }
    }
}
