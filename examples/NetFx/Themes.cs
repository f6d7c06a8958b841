using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using C1.Win.C1ScrollBar;
using C1.Win.C1Themes;

namespace Examples
{
    /// <summary>
    /// A theme made from the template, saved as compressed XML and loaded back, registered, applied to a form
    /// with a button, a label and a C1HScrollBar; then the theme controller, behind its licence check.
    /// </summary>
    public static class Themes
    {
        public static void Run(string[] args)
        {
            // a theme from the template: the properties the controller applies, all empty
            var theme = (C1Theme)C1Theme.Template.Clone();
            theme.Name = "Ocean";
            ((ColorProp)theme.Children.GetItemByPath(@"WinForms\Containers\BackColor")).Value = Color.LightSteelBlue;
            ((ColorProp)theme.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor")).Value = Color.Navy;
            ((ColorProp)theme.Children.GetItemByPath(@"WinForms\Buttons\Button\ForeColor")).Value = Color.White;
            // the label's fore color refers to the button's
            theme.Children.GetItemByPath(@"WinForms\Labels\ForeColor").Ref = theme.Children.GetItemByPath(@"WinForms\Buttons\Button\BackColor");
            ((FontProp)theme.Children.GetItemByPath(@"WinForms\Labels\Font")).Value = new Font("Arial", 12f, FontStyle.Bold);
            // a section read by the scroll bar's own ThemeChanged
            var scrollBar = new ThemeItem("C1ScrollBar");
            scrollBar.Children.AddInt(new BoolProp { Name = "UseSystemStyle", Value = false });
            scrollBar.Children.AddInt(new BoolProp { Name = "SmoothTransitions", Value = true });
            theme.Children.AddInt(scrollBar);

            string file = Path.Combine(Path.GetTempPath(), "Ocean.c1themez");
            theme.Save(file);
            Console.WriteLine("saved " + Path.GetFileName(file) + " (" + new FileInfo(file).Length + " bytes), theme name in file: " + C1Theme.GetThemeName(file));

            var loaded = new C1Theme();
            loaded.Load(file);
            Console.WriteLine("loaded '" + loaded.Name + "' version " + loaded.OriginalThemeVersion
                + ": label fore color (by reference) = " + loaded.GetColor(@"WinForms\Labels\ForeColor").Name
                + ", label font = " + loaded.GetFont(@"WinForms\Labels\Font").Name + " " + loaded.GetFont(@"WinForms\Labels\Font").SizeInPoints
                + ", fonts used: " + string.Join(",", loaded.GetUsedFonts()));

            string registered = C1ThemeController.RegisterTheme(file);
            Console.WriteLine("registered: " + registered + "; themes: " + string.Join(", ", C1ThemeController.GetThemes()));

            var form = new Form { Text = "Themes", ClientSize = new Size(320, 160) };
            var button = new Button { Text = "Button", Left = 10, Top = 10 };
            var label = new Label { Text = "Label", Left = 10, Top = 50, AutoSize = true };
            var bar = new C1HScrollBar { Left = 10, Top = 100, Width = 280 };
            form.Controls.AddRange(new Control[] { button, label, bar });
            form.Shown += (s, e) =>
            {
                C1ThemeController.ApplyThemeToControlTree(form, C1ThemeController.GetThemeByName("Ocean", true));
                Console.WriteLine("applied: form back color " + form.BackColor.Name + ", button " + button.BackColor.Name + "/" + button.ForeColor.Name
                    + ", label " + label.ForeColor.Name + " " + label.Font.Name + " " + label.Font.SizeInPoints
                    + ", scroll bar system style " + bar.UseSystemStyle + ", smooth " + bar.SmoothTransitions);
                try
                {
                    new C1ThemeController();
                }
                catch (LicenseException ex)
                {
                    Console.WriteLine("C1ThemeController: " + ex.Message);
                }
                var timer = new Timer { Interval = 300 };
                timer.Tick += (s2, e2) => { timer.Stop(); form.Close(); };
                timer.Start();
            };
            Application.Run(form);
            File.Delete(file);
        }
    }
}
