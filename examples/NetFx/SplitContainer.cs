using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1SplitContainer;

namespace Examples
{
    /// <summary>
    /// 573_C1WinC1SplitContainer (with 123 and 487): puts a C1SplitContainer with a left, a top and a filling panel
    /// on a form, then resizes, collapses and closes them; and loads the container and a panel into a DesignSurface
    /// for their designers. The container runs its licence check first, and with no licence it is refused; the
    /// panel and its designer need none.
    /// </summary>
    public static class SplitContainer
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1SplitContainer", ClientSize = new Size(400, 300) };
            try
            {
                var sc = new C1SplitContainer { Dock = DockStyle.Fill };
                var left = new C1SplitterPanel { Text = "Left", Dock = PanelDockStyle.Left, Collapsible = true };
                var top = new C1SplitterPanel { Text = "Top", Dock = PanelDockStyle.Top, ShowCloseButton = true };
                var rest = new C1SplitterPanel { Text = "Rest" };
                sc.Panels.Add(left);
                sc.Panels.Add(top);
                sc.Panels.Add(rest);
                form.Controls.Add(sc);
                left.Width = 120;
                top.Height = 80;
                Console.WriteLine("panels: left " + left.Bounds + ", top " + top.Bounds + ", rest " + rest.Bounds);
                left.Collapsed = true;
                top.Visible = false;
                Console.WriteLine("left collapsed, top closed: rest " + rest.Bounds);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1SplitContainer refused by the licence check: " + e.Message);
            }

            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    var sc = (C1SplitContainer)host.CreateComponent(typeof(C1SplitContainer));
                    Console.WriteLine("designer: " + host.GetDesigner(sc).GetType().Name);
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1SplitContainer refused by the licence check: " + e.GetType().Name);
                }

                // a panel's designer and its smart tag, which sets the panel's properties through the designer host
                var panel = (C1SplitterPanel)host.CreateComponent(typeof(C1SplitterPanel));
                var designer = (System.Windows.Forms.Design.ControlDesigner)host.GetDesigner(panel);
                var list = designer.ActionLists[0];
                Console.Write(designer.GetType().Name + " smart tag:");
                foreach (DesignerActionItem item in list.GetSortedActionItems()) Console.Write(" [" + item.DisplayName + "]");
                Console.WriteLine();
                list.GetType().GetProperty("Dock").SetValue(list, PanelDockStyle.Right);
                list.GetType().GetProperty("ShowCloseButton").SetValue(list, true);
                Console.WriteLine("panel set through the smart tag: Dock " + panel.Dock + ", ShowCloseButton " + panel.ShowCloseButton);
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }
    }
}
