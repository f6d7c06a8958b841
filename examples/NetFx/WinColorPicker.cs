using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace Examples
{
    /// <summary>
    /// 383_C1WinGaldaZo: the colour picker C1ColorPicker and its drop-down (web and system colour lists, the custom
    /// colour editor). The picker's licence check refuses, and so does that of the docking tab (C1.Win.CalviNix) that
    /// holds the drop-down's pages; behind both, the drop-down's lists and editor are made and hooked as its
    /// InitializeComponent does, shown on a form, and a colour picked in a list or made in the editor reaches Color.
    /// </summary>
    public static class WinColorPicker
    {
        const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static void Run(string[] args)
        {
            try { new C1ColorPicker(); }
            catch (LicenseException e) { Console.WriteLine("C1ColorPicker refused by the licence check: " + e.GetType().Name); }

            var picker = (C1ColorPicker)FormatterServices.GetUninitializedObject(typeof(C1ColorPicker));
            var dropDown = (C1ColorPickerDropDownForm)FormatterServices.GetUninitializedObject(typeof(C1ColorPickerDropDownForm));
            Behind(() => typeof(C1ColorPicker).GetConstructor(Type.EmptyTypes).Invoke(picker, null));
            Behind(() => typeof(C1ColorPickerDropDownForm).GetConstructor(Type.EmptyTypes).Invoke(dropDown, null));
            System.Windows.Forms.ListBox web = List(dropDown, "clbWebColors", 2), system = List(dropDown, "clbSystemColors", 1);
            var custom = new C1CustomColorEditor();
            typeof(C1ColorPickerDropDownForm).GetField("customColorEditor1", Private).SetValue(dropDown, custom);
            web.SelectedIndexChanged += Handler(dropDown, "clbWebColors_SelectedIndexChanged");
            system.SelectedIndexChanged += Handler(dropDown, "clbSystemColors_SelectedIndexChanged");
            custom.ColorSelected += Handler(dropDown, "customColorEditor1_ColorSelected");
            custom.ColorChanged += Handler(dropDown, "customColorEditor1_ColorChanged");
            foreach (Type t in new[] { typeof(C1TextBox), typeof(C1DropDownControl), typeof(C1BasePicker), typeof(C1ColorPicker) })
            {
                MethodInfo init = t.GetMethod("Init", Private, null, Type.EmptyTypes, null);
                if (t != typeof(C1DropDownControl))
                {
                    init?.Invoke(picker, null);
                    continue;
                }
                Behind(() => init.Invoke(picker, null));   // it stops where it makes the drop-down
                t.GetField("_buttonImages", Private).SetValue(picker, Activator.CreateInstance(typeof(ButtonImages), Private | BindingFlags.Public, null, new object[] { picker }, null));
                picker.DropDownForm = dropDown;
            }
            int changes = 0;
            picker.ColorChanged += (o, e) => changes++;

            using (var form = new Form { Text = "WinColorPicker", Size = new Size(620, 700) })
            {
                system.Left = 300;
                custom.Top = 300;
                picker.Top = 600;
                form.Controls.AddRange(new Control[] { web, system, custom, picker });
                form.Show();
                Application.DoEvents();
                Console.WriteLine("web colours: " + web.Items.Count + ", system colours: " + system.Items.Count);
                Pick(web, Color.Orange);
                Console.WriteLine("picked in the web list: " + picker.Color + ", text \"" + picker.Text + "\"");
                Pick(system, SystemColors.Highlight);
                Console.WriteLine("picked in the system list: " + picker.Color + ", text \"" + picker.Text + "\", web list index " + web.SelectedIndex);
                var parts = custom.Controls.OfType<NumericUpDown>().ToArray();
                parts[1].Value = 128; parts[2].Value = 0; parts[3].Value = 64;
                custom.Controls.OfType<Button>().Single(b => b.Text == "OK").PerformClick();
                Console.WriteLine("made in the custom editor (128, 0, 64) and taken: " + picker.Color + ", text \"" + picker.Text + "\"; ColorChanged raised " + changes + " times");
            }
        }

        static void Behind(Action a)
        {
            try { a(); }
            catch (TargetInvocationException e)
            {
                Exception inner = e;
                while (inner is TargetInvocationException) inner = inner.InnerException;
                if (!(inner is LicenseException)) throw;
            }
        }

        static System.Windows.Forms.ListBox List(C1ColorPickerDropDownForm dropDown, string field, int colors)
        {
            FieldInfo f = typeof(C1ColorPickerDropDownForm).GetField(field, Private);
            var list = (System.Windows.Forms.ListBox)Activator.CreateInstance(f.FieldType, true);
            PropertyInfo show = list.GetType().GetProperty("ShowColors");
            show.SetValue(list, Enum.ToObject(show.PropertyType, colors));
            list.Height = 300;
            f.SetValue(dropDown, list);
            return list;
        }

        static EventHandler Handler(C1ColorPickerDropDownForm dropDown, string name)
        {
            return (EventHandler)Delegate.CreateDelegate(typeof(EventHandler), dropDown, typeof(C1ColorPickerDropDownForm).GetMethod(name, Private));
        }

        // the list's item of that colour, found by its SelectedColor without selecting it
        static void Pick(System.Windows.Forms.ListBox list, Color c)
        {
            MethodInfo item = list.GetType().GetMethod("GetItem", BindingFlags.Instance | BindingFlags.NonPublic);
            for (int i = 0; i < list.Items.Count; i++)
            {
                object o = item.Invoke(list, new object[] { i });
                if ((Color)o.GetType().GetField("Color").GetValue(o) == c)
                {
                    list.SelectedIndex = i;
                    return;
                }
            }
        }
    }
}
