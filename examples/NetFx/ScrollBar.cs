using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1ScrollBar;
using C1.Win.Design;

namespace Examples
{
    /// <summary>
    /// C1VScrollBar and C1HScrollBar on a form: value, arrow and track clicks (mouse down/up on the
    /// parts), styles, painting; then C1ScrollBar on a DesignSurface under a C1ControlDesigner.
    /// </summary>
    public static class ScrollBar
    {
        // Lets the example press the mouse on the bar as a user would.
        class ClickableVScrollBar : C1VScrollBar
        {
            public void Click(int x, int y)
            {
                var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        class ClickableHScrollBar : C1HScrollBar
        {
            public void Click(int x, int y)
            {
                var e = new MouseEventArgs(MouseButtons.Left, 1, x, y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        // The designer a scroll bar gets on the design surface.
        public class ScrollBarDesigner : C1ControlDesigner
        {
            public override void ShowAboutBox() { Console.WriteLine("about box"); }
            // Mono's ControlDesigner leaves this property unimplemented; a control made on the surface is not inherited.
            protected override InheritanceAttribute InheritanceAttribute => InheritanceAttribute.NotInherited;
        }

        // The designer of scrollable controls, tried on the horizontal bar.
        public class ScrollableDesigner : C1ScrollableControlDesigner
        {
            public override void ShowAboutBox() { Console.WriteLine("about box"); }
            protected override InheritanceAttribute InheritanceAttribute => InheritanceAttribute.NotInherited;
        }

        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1ScrollBar", ClientSize = new Size(300, 240) };
            var v = new ClickableVScrollBar { Left = 10, Top = 10, Height = 200, Minimum = 0, Maximum = 100, SmallChange = 1, LargeChange = 10 };
            var h = new ClickableHScrollBar { Left = 40, Top = 10, Width = 240, Minimum = 0, Maximum = 50, SmallChange = 5, LargeChange = 10 };
            v.ValueChanged += (s, e) => Console.WriteLine("vertical value -> " + v.Value);
            v.Scroll += (s, e) => Console.WriteLine("vertical scroll " + e.Type + " " + e.OldValue + " -> " + e.NewValue);
            h.ValueChanged += (s, e) => Console.WriteLine("horizontal value -> " + h.Value);
            form.Controls.Add(v);
            form.Controls.Add(h);
            form.Shown += (s, e) =>
            {
                Console.WriteLine("vertical bar " + v.Size + ", horizontal bar " + h.Size);
                v.Refresh();                                 // paint lays the parts out
                h.Refresh();
                Application.DoEvents();
                v.Value = 40;
                v.Click(v.Width / 2, v.Height - 3);          // down arrow: + SmallChange
                v.Click(v.Width / 2, 3);                     // up arrow: - SmallChange
                v.Click(v.Width / 2, v.Height - 30);         // track below the thumb: + LargeChange
                h.Click(h.Width - 3, h.Height / 2);          // right arrow
                h.Value = 50;                                // code may go up to Maximum, users to Maximum - LargeChange + 1
                Console.WriteLine("horizontal value after Value=50: " + h.Value);
                h.Style.ConstSet[C1.Win.C1ScrollBar.Style.StyleConst.MarginOuter] = 2;
                using (var bmp = new Bitmap(v.Width, v.Height))
                {
                    v.DrawToBitmap(bmp, new Rectangle(Point.Empty, v.Size));
                    Console.WriteLine("vertical bar painted, pixel at thumb area: " + bmp.GetPixel(v.Width / 2, v.Height / 2));
                }
                form.Close();
            };
            Application.Run(form);

            // design time: the scroll bar on a design surface, with its designer's actions
            TypeDescriptor.AddAttributes(typeof(C1VScrollBar), new DesignerAttribute(typeof(ScrollBarDesigner)));
            using (var surface = new DesignSurface(typeof(Form)))
            {
                var host = (IDesignerHost)surface.GetService(typeof(IDesignerHost));
                var bar = (C1VScrollBar)host.CreateComponent(typeof(C1VScrollBar), "scrollBar1");
                ((Form)host.RootComponent).Controls.Add(bar);
                var designer = (ScrollBarDesigner)host.GetDesigner(bar);
                Console.WriteLine("designer " + designer.GetType().Name + " for " + bar.Site.Name);
                foreach (DesignerActionList list in designer.ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                        Console.WriteLine("designer action: " + item.DisplayName);
                designer.SetPropertyValue(bar, 30, "Value", "Set Value");
                Console.WriteLine("value set through the designer: " + bar.Value);

                TypeDescriptor.AddAttributes(typeof(C1HScrollBar), new DesignerAttribute(typeof(ScrollableDesigner)));
                var hbar = (C1HScrollBar)host.CreateComponent(typeof(C1HScrollBar), "scrollBar2");
                ((Form)host.RootComponent).Controls.Add(hbar);
                var scrollable = (ScrollableDesigner)host.GetDesigner(hbar);
                foreach (DesignerActionList list in scrollable.ActionLists)
                    foreach (DesignerActionItem item in list.GetSortedActionItems())
                        Console.WriteLine("scrollable designer action: " + item.DisplayName);
                scrollable.SetPropertyValue(60, "Maximum", "Set Maximum");
                Console.WriteLine("maximum set through " + scrollable.GetType().BaseType.Name + ": " + hbar.Maximum);
            }
        }
    }
}
