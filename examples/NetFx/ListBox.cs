using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.GaldaZo;

namespace Examples
{
    /// <summary>
    /// C1ListBox on a form: adds text and image items, shows them, scrolls a page and to the last item (off Windows
    /// the framework's ScrollableControl keeps its scroll bars' range, page and position itself), names the items in
    /// view from their elements' bounds in the view, draws itself into a bitmap, and removes and replaces items.
    /// (The list box has no selection of its own: its items' elements are neither hit-testable nor focusable.)
    /// </summary>
    public static class ListBox
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1ListBox", ClientSize = new Size(260, 120) };
            var list = new C1ListBox { Dock = DockStyle.Fill };
            form.Controls.Add(list);
            for (int i = 1; i <= 20; i++)
                list.Items.Add("Item " + i);
            var swatch = new Bitmap(16, 16);
            using (var g = Graphics.FromImage(swatch))
                g.Clear(Color.Red);
            list.Items.Add(swatch);
            list.Items.Add(42);
            form.Shown += (s, e) =>
            {
                Application.DoEvents();
                Console.WriteLine("items: " + list.Items.Count + ", content " + list.ScrollSize.Height + " px high in a " + list.ClientSize.Height + " px view");
                Console.WriteLine("in view: " + InView(list));
                list.ScrollVertical(false, false);
                Console.WriteLine("a page down (scroll position " + list.ScrollPosition.Y + "), in view: " + InView(list));
                list.ScrollIntoView(list.Element.Children[list.Items.Count - 1]);
                Console.WriteLine("last item scrolled into view (scroll position " + list.ScrollPosition.Y + "), in view: " + InView(list));
                using (var bmp = new Bitmap(list.Width, list.Height))
                {
                    list.DrawToBitmap(bmp, new Rectangle(Point.Empty, list.Size));
                    int dark = 0, red = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (c.GetBrightness() < 0.5f) dark++;
                            if (c.R == 255 && c.G == 0 && c.B == 0) red++;
                        }
                    Console.WriteLine("rendered " + bmp.Size + ": dark (text) pixels " + dark + ", red (the image item) pixels " + red);
                }
                list.ScrollPosition = Point.Empty;
                list.Items.RemoveAt(0);
                list.Items[0] = "Item 2 (edited)";
                Application.DoEvents();
                Console.WriteLine("after remove/replace, back at the top, in view: " + InView(list));
                form.Close();
            };
            Application.Run(form);
        }

        // the items whose elements lie wholly in the view, by their bounds in it (through the scroll position)
        static string InView(C1ListBox list)
        {
            var names = new System.Collections.Generic.List<string>();
            for (int i = 0; i < list.Items.Count; i++)
                if (list.ClientRectangle.Contains(list.GetBounds(list.Element.Children[i])))
                    names.Add(list.Items[i] is Image ? "(image)" : list.Items[i].ToString());
            return string.Join(", ", names);
        }
    }
}
