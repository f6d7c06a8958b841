using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.SuperTooltip;

namespace Examples
{
    /// <summary>
    /// C1SuperLabelBase on a form: renders its HTML text (bold, table, image from its Images),
    /// measures it, and raises LinkClicked when the link is clicked.
    /// </summary>
    public static class SuperLabel
    {
        // Lets the example press the mouse on the label as a user would.
        class ClickableLabel : C1SuperLabelBase
        {
            public void Click(Point p)
            {
                var e = new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0);
                OnMouseDown(e);
                OnMouseUp(e);
            }
        }

        public static void Run(string[] args)
        {
            var form = new Form { Text = "C1SuperLabel", ClientSize = new Size(320, 200) };
            var label = new ClickableLabel { Location = new Point(10, 10), Size = new Size(300, 180), BackColor = Color.White };
            var dot = new Bitmap(12, 12);
            using (var g = Graphics.FromImage(dot))
                g.Clear(Color.Green);
            label.Images.Add("dot", dot);
            label.Text = "<a href='https://example.org/docs' target='_blank'>Open the docs</a>" +
                         "<p><b>Bold</b> and <i>italic</i> <img src='dot'></p>" +
                         "<table border=1><tr><td>A1</td><td>B1</td></tr></table>";
            label.LinkClicked += (s, e) => Console.WriteLine("LinkClicked: " + e.HRef + " target " + e.Target + " button " + e.Button);
            form.Controls.Add(label);
            form.Shown += (s, e) =>
            {
                Size size = label.Measure();
                Console.WriteLine("measured html: " + size);
                using (var bmp = new Bitmap(label.Width, label.Height))
                {
                    label.DrawToBitmap(bmp, new Rectangle(Point.Empty, label.Size));
                    int dark = 0, green = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            Color c = bmp.GetPixel(x, y);
                            if (c.GetBrightness() < 0.5f) dark++;
                            if (c.G > 100 && c.R < 50 && c.B < 50) green++;
                        }
                    Console.WriteLine("rendered: dark pixels " + dark + ", image pixels " + green);
                }
                label.Click(new Point(12, 6));                // on the link text
                label.Click(new Point(200, 170));             // below the content: no link
                form.Close();
            };
            Application.Run(form);
        }
    }
}
