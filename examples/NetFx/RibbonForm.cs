using System;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.Ribbon;

namespace Examples
{
    /// <summary>
    /// 486_C1 (C1.Win.Ribbon.4.8): the ribbon form C1RibbonForm. On Mono its type does not load (it overrides
    /// Form.OnDpiChanged, which Mono's Windows Forms lacks), so the example plays the form's part on the ribbon as the
    /// form calls it: it hands the ribbon its state (title, activation, caption buttons), drives the key tips with Alt
    /// and F10, turns the mouse wheel into a tab switch, and draws the close button's glyph as the form's caption
    /// button does (PathIconRenderer over the style's glyph set). The ribbon itself stands behind its licence check.
    /// </summary>
    public static class RibbonForm
    {
        const BindingFlags All = BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic;

        [MethodImpl(MethodImplOptions.NoInlining)]
        static void NewForm()
        {
            using (var form = new C1RibbonForm())
                Console.WriteLine("C1RibbonForm created: " + form.Text);
        }

        static object Call(object target, string name, params object[] args)
        {
            var type = target as Type ?? target.GetType();
            var m = type.GetMethods(All).First(x => x.Name == name && x.GetParameters().Length == args.Length);
            return m.Invoke(target is Type ? null : target, args);
        }

        static object Get(object target, string name)
        {
            return target.GetType().GetProperty(name, All).GetValue(target);
        }

        public static void Run(string[] args)
        {
            try
            {
                NewForm();
            }
            catch (TypeLoadException e)
            {
                Console.WriteLine("C1RibbonForm: " + e.Message);
            }

            var ribbon = (C1Ribbon)FormatterServices.GetUninitializedObject(typeof(C1Ribbon));
            try
            {
                typeof(C1Ribbon).GetConstructor(Type.EmptyTypes).Invoke(ribbon, null);
            }
            catch (TargetInvocationException e)
            {
                Console.WriteLine("C1Ribbon: " + e.InnerException.Message);
            }
            typeof(C1Ribbon).GetMethod("InitializeRibbon", All).Invoke(ribbon, null);
            var home = ribbon.Tabs.Add("Home");
            ribbon.Tabs.Add("Insert");
            ribbon.Tabs.Add("View");
            ribbon.SelectedTab = home;

            // the form attaches the ribbon (as C1RibbonForm.OnControlAdded does) and hands on its state
            Call(ribbon, "m_bo", null, true, FormWindowState.Normal, FormBorderStyle.Sizable, null, "Report.txt",
                false, true, true, true, true, true, true);
            Console.WriteLine("ribbon shows the title '" + Get(ribbon, "DocumentTitle") + "', form active: " + Get(ribbon, "FormActive"));
            Call(ribbon, "m_bu", false);
            Console.WriteLine("form deactivated, ribbon active: " + Get(ribbon, "FormActive"));

            // Alt pressed and released alone shows the key tips; the next Alt hides them
            var tips = Get(ribbon, "p_ac");
            Call(tips, "bcn");
            Call(tips, "hxd");
            Console.WriteLine("Alt: key tips shown: " + Get(tips, "Shown"));
            Call(tips, "bcn");
            Console.WriteLine("Alt again: key tips shown: " + Get(tips, "Shown"));

            // the window buttons the ribbon shows for a maximized MDI child follow that form's boxes
            var windowButtons = (C1.Framework.Element)Activator.CreateInstance(typeof(RibbonBase).Assembly.GetType("RibbonWindowButtons", true),
                All, null, new object[] { ribbon }, null);
            using (var child = new Form { MinimizeBox = false })
            {
                Call(windowButtons, "AddWindowButtons", child);
                Console.WriteLine("MDI child's window buttons: " + string.Join(", ",
                    windowButtons.Children.Cast<C1.Framework.ButtonElement>().Select(b => b.ToolTipText)));
            }

            // the mouse wheel over the ribbon (C1RibbonForm.OnMouseWheel) selects the next tab
            Call(ribbon, "m_bg", true, false);
            Console.WriteLine("wheel down: selected tab " + ribbon.SelectedTab.Text);

            // the close button's glyph, as CaptionButton draws it when the glyph set has no bitmap
            var icon = ribbon.RibbonStyle.GlyphSet.CreateIcon(StyleGlyph.CloseButton);
            var rendererType = typeof(RibbonBase).Assembly.GetType("C1.Win.Ribbon.PathIconRenderer", true);
            var renderer = Activator.CreateInstance(rendererType, All, null, new object[] { icon, 96 }, null);
            rendererType.GetProperty("Color", All).SetValue(renderer, Color.Black);
            rendererType.GetProperty("DeviceDpi", All).SetValue(renderer, 144);
            var glyph = (Bitmap)Call(renderer, "GetImage");
            int inked = 0;
            for (int y = 0; y < glyph.Height; y++)
                for (int x = 0; x < glyph.Width; x++)
                    if (glyph.GetPixel(x, y).A > 0)
                        inked++;
            Console.WriteLine("close glyph at 144 dpi: " + glyph.Width + "x" + glyph.Height + ", " + inked + " pixels inked");
        }
    }
}
