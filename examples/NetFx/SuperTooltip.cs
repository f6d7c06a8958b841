using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1SuperTooltip;

namespace Examples
{
    /// <summary>
    /// 399_C1 (C1.Win.C1SuperTooltip): puts a C1SuperTooltip, a C1SuperLabel and a C1SuperErrorProvider on a
    /// form and loads each into a DesignSurface for its designer. Each component runs its licence check when
    /// it is created; with no licence to be had the check refuses it, and the example prints the refusal.
    /// </summary>
    public static class SuperTooltip
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1SuperTooltip", ClientSize = new Size(320, 160) };
            var button = new Button { Text = "Hover me", Location = new Point(10, 10) };
            var box = new TextBox { Location = new Point(10, 50), Width = 150 };
            form.Controls.Add(button);
            form.Controls.Add(box);

            Try("C1SuperTooltip", () =>
            {
                var tip = new C1SuperTooltip();
                tip.SetToolTip(button, "<b>Save</b><br>Saves the document.");
                Console.WriteLine("tooltip of the button: " + tip.GetToolTip(button));
            });
            Try("C1SuperLabel", () =>
            {
                var label = new C1SuperLabel { Text = "<i>Hello</i>", Location = new Point(10, 90) };
                form.Controls.Add(label);
                Console.WriteLine("label text: " + label.Text);
            });
            Try("C1SuperErrorProvider", () =>
            {
                var errors = new C1SuperErrorProvider(form);
                errors.SetError(box, "<b>Required</b>");
                Console.WriteLine("error of the box: " + errors.GetError(box));
            });

            // design time: the designer host creates each component and its designer
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                foreach (Type type in new[] { typeof(C1SuperTooltip), typeof(C1SuperLabel), typeof(C1SuperErrorProvider) })
                {
                    try
                    {
                        IComponent c = host.CreateComponent(type);
                        Console.WriteLine("designer of " + type.Name + ": " + host.GetDesigner(c).GetType().Name);
                    }
                    catch (Exception e)
                    {
                        while (e.InnerException != null) e = e.InnerException;
                        Console.WriteLine("design-time " + type.Name + " refused by the licence check: " + e.GetType().Name);
                    }
                }
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }

        static void Try(string name, Action action)
        {
            try
            {
                action();
            }
            catch (LicenseException e)
            {
                Console.WriteLine(name + " refused by the licence check: " + e.Message);
            }
        }
    }
}
