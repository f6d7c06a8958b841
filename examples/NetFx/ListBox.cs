using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GaldaZo;

namespace Examples
{
    /// <summary>
    /// C1ListBox on a form: adds text and image items, renders the list, removes and replaces items.
    /// The list scrolls through the window's own scroll bars (Windows user32 SetScrollInfo, ...), which
    /// Mono does not provide: there the example stops at creating the control and says so.
    /// </summary>
    public static class ListBox
    {
        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1ListBox", ClientSize = new Size(260, 200) };
            C1ListBox list;
            try
            {
                list = new C1ListBox { Dock = DockStyle.Fill };
            }
            catch (EntryPointNotFoundException ex)
            {
                Console.WriteLine("C1ListBox needs the Windows scroll bar API, missing here: " + ex.Message);
                return;
            }
            form.Controls.Add(list);
            form.Shown += (s, e) =>
            {
                list.Items.Add("First");
                list.Items.Add("Second");
                var swatch = new Bitmap(16, 16);
                using (var g = Graphics.FromImage(swatch))
                    g.Clear(Color.Red);
                list.Items.Add(swatch);
                list.Items.Add(42);
                Console.WriteLine("items: " + list.Items.Count);
                list.Refresh();
                Application.DoEvents();
                using (var bmp = new Bitmap(list.Width, list.Height))
                {
                    list.DrawToBitmap(bmp, new Rectangle(Point.Empty, list.Size));
                    int dark = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                            if (bmp.GetPixel(x, y).GetBrightness() < 0.5f)
                                dark++;
                    Console.WriteLine("rendered " + bmp.Size + ", dark pixels (text, border): " + dark);
                }
                list.Items.RemoveAt(0);
                list.Items[0] = "Second (edited)";
                Console.WriteLine("after remove/replace: " + string.Join(", ", System.Linq.Enumerable.Cast<object>(list.Items)));
                form.Close();
            };
            Application.Run(form);
        }
    }
}
