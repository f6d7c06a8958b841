using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.TouchToolKit;

namespace Examples
{
    /// <summary>
    /// 595_C1WinTouchToolKit: the zoom, magnifier and touch components run their licence check first, and
    /// with no licence they refuse, at run time and on a DesignSurface; behind them, the zoom of a form's
    /// controls (ZoomSizeHelper over the default zoom policies) scales the bounds and fonts of a form's
    /// controls by 1.5 and back, and the zoom panel that C1Zoom puts on a form takes the form's controls.
    /// </summary>
    public static class TouchToolKit
    {
        public static void Run(string[] args)
        {
            foreach (Type type in new[] { typeof(C1Zoom), typeof(C1ZoomPanel), typeof(C1ApplicationZoom), typeof(C1Magnify), typeof(C1TouchEventProvider) })
            {
                try
                {
                    Activator.CreateInstance(type);
                }
                catch (System.Reflection.TargetInvocationException e) when (e.InnerException is LicenseException)
                {
                    Console.WriteLine(type.Name + " refused by the licence check: " + e.InnerException.Message);
                }
            }
            using (var surface = new DesignSurface())
            {
                surface.BeginLoad(typeof(Form));
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                try
                {
                    host.CreateComponent(typeof(C1Zoom));
                }
                catch (Exception e)
                {
                    while (e.InnerException != null) e = e.InnerException;
                    Console.WriteLine("design-time C1Zoom refused by the licence check: " + e.GetType().Name);
                }
            }

            var form = new Form { Text = "Zoom", ClientSize = new Size(400, 300), Font = new Font(FontFamily.GenericSansSerif, 8f) };
            var button = new Button { Text = "Button", Bounds = new Rectangle(10, 10, 100, 30) };
            var list = new System.Windows.Forms.ListBox { Bounds = new Rectangle(10, 50, 120, 80) };
            list.Items.AddRange(new object[] { "one", "two", "three" });
            var title = new Label { Text = "Title", Bounds = new Rectangle(150, 10, 120, 24), Font = new Font(FontFamily.GenericSansSerif, 12f, FontStyle.Bold) };
            form.Controls.AddRange(new Control[] { button, list, title });

            var zoom = new ZoomSizeHelper(form, new ZoomPolicyStorege(new DefaultZoomPolicyStorege()));
            foreach (float factor in new[] { 1.5f, 1f })
            {
                var sizer = new SizerInfo(form, zoom);
                zoom.ZoomBoth(factor, sizer);
                sizer.Terminate();
                Console.WriteLine("zoom {0}: button {1} font {2}pt, list {3}, title font {4}pt", zoom.CurrentFactor, button.Bounds, button.Font.Size, list.Bounds, title.Font.Size);
            }

            // the zoom panel C1Zoom puts between a form and its controls
            var panel = new ZoomPanel();
            try
            {
                panel.AttachParent(form, new ZoomPolicyStorege(new DefaultZoomPolicyStorege()));
                Console.WriteLine("zoom panel holds " + panel.Controls.Count + " controls of the form");
                panel.ZoomControls(2f, Point.Empty);
                Console.WriteLine("zoom panel at {0}: size {1}, button {2}", panel.CurrentZoomFactor, panel.Size, button.Bounds);
            }
            catch (Exception e) when (e is DllNotFoundException || e is EntryPointNotFoundException)
            {
                Console.WriteLine("zoom panel: the Windows focus API is not here (" + e.GetType().Name + ")");
            }

            var timer = new Timer { Interval = 300 };
            timer.Tick += (s, e) => { timer.Stop(); form.Close(); };
            form.Shown += (s, e) => timer.Start();
            Application.Run(form);
            Console.WriteLine("form closed");
        }
    }
}
