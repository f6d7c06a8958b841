using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Win7Pack;

namespace Examples
{
    /// <summary>
    /// 267_C1 (C1.Win.C1Win7Pack, with 441, 576 and 135): puts a C1TaskbarButton and a C1TaskDialog on a form.
    /// The taskbar button runs its licence check when it is created; with no licence to be had the check
    /// refuses it (and with it its jump list, progress indicator and thumbnail), and the example prints the
    /// refusal. The jump list items and tasks, the task dialog with its custom and radio buttons, and the
    /// task dialog designer (through a DesignSurface, with its collection editor) run; the Windows task
    /// dialog and taskbar are not here, which the components report.
    /// </summary>
    public static class Win7Pack
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "Win7Pack", ClientSize = new Size(320, 160) };

            try
            {
                var taskbarButton = new C1TaskbarButton(form);
                taskbarButton.ProgressIndicator.Show();
                taskbarButton.JumpList.Tasks.Add(new C1JumpTask { Title = "New document", Arguments = "/new" });
                taskbarButton.JumpList.Apply();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1TaskbarButton refused by the licence check: " + e.Message);
            }
            Console.WriteLine("taskbar supported here: " + C1TaskbarButton.IsPlatformSupported);

            // jump list items and tasks: values are kept as the shell takes them
            var link = new C1JumpLink { Title = "Open log", Arguments = null, IconIndex = -5, CustomCategory = "Tools" };
            var path = new C1JumpPath { Path = "readme.txt", CustomCategory = "Recent files" };
            var task = new C1JumpTask { Title = "New document", Arguments = "/new", IconIndex = 2 };
            var copy = (C1JumpLink)((ICloneable)link).Clone();
            Console.WriteLine("link: title '" + link.Title + "', arguments '" + link.Arguments + "', icon index " + link.IconIndex + ", category " + link.CustomCategory);
            Console.WriteLine("copy of the link: title '" + copy.Title + "', category " + copy.CustomCategory + ", owner " + (copy.Owner == null ? "none" : "set"));
            Console.WriteLine("path item: " + path.Path + " in " + path.CustomCategory + "; task: " + task.Title + " " + task.Arguments + " icon " + task.IconIndex);

            // the task dialog: custom and radio buttons get ids and generated names
            var dialog = new C1TaskDialog { WindowTitle = "Save", MainInstruction = "Save changes?", UseCommandLinks = true,
                CommonButtons = TaskDialogCommonButtons.Cancel };
            dialog.CustomButtons.Add(new C1CustomButton { Note = "Writes the file" });
            dialog.CustomButtons.Add(new C1CustomButton { Name = "discard", Text = "Don't save" });
            dialog.CustomButtons.Add(new C1CustomButton());
            dialog.RadioButtons.Add(new C1RadioButton());
            dialog.RadioButtons.Add(new C1RadioButton { Text = "Ask me later" });
            foreach (C1CustomButton b in dialog.CustomButtons)
                Console.WriteLine("custom button " + b.ID + ": " + b.Name + " '" + b.Text + "'");
            foreach (C1RadioButton b in dialog.RadioButtons)
                Console.WriteLine("radio button " + b.ID + ": " + b.Name + " '" + b.Text + "'");
            try
            {
                Console.WriteLine("dialog result: " + dialog.Show(false));
            }
            catch (PlatformNotSupportedException e)
            {
                Console.WriteLine("task dialog not shown: " + e.Message);
            }

            // design time: the designer host creates each component and its designer
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1TaskbarButton));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1TaskbarButton refused by the licence check: " + e.GetType().Name);
                }
                var designed = (C1TaskDialog)host.CreateComponent(typeof(C1TaskDialog));
                var designer = (ComponentDesigner)host.GetDesigner(designed);
                Console.WriteLine("designer of C1TaskDialog: " + designer.GetType().Name);
                DesignerActionList actions = designer.ActionLists[0];
                foreach (DesignerActionItem item in actions.GetSortedActionItems())
                    Console.Write(item.DisplayName + "; ");
                Console.WriteLine();
                TypeDescriptor.GetProperties(actions)["WindowTitle"].SetValue(actions, "Designed");
                TypeDescriptor.GetProperties(actions)["CommonButtons"].SetValue(actions, TaskDialogCommonButtons.Ok | TaskDialogCommonButtons.Cancel);
                Console.WriteLine("set through the smart tag: title '" + designed.WindowTitle + "', buttons " + designed.CommonButtons);
                designed.CustomButtons.Add(new C1CustomButton());

                // the collection editor of the custom buttons, closed with OK by a timer
                var close = new Timer { Interval = 500 };
                close.Tick += (s, e) =>
                {
                    foreach (Form f in Application.OpenForms)
                        if (f.Modal)
                        {
                            close.Stop();
                            Console.WriteLine("collection editor open: " + f.Text);
                            f.DialogResult = DialogResult.OK;
                            break;
                        }
                };
                close.Start();
                actions.GetType().GetMethod("EditCustomButtons").Invoke(actions, null);
                close.Stop();
                Console.WriteLine("custom buttons after the editor: " + designed.CustomButtons.Count + " (" + designed.CustomButtons[0].Name + ")");
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }
    }
}
