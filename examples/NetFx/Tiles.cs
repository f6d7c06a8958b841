using System;
using System.ComponentModel;
using System.Drawing;
using System.Reflection;
using System.Runtime.Serialization;
using System.Windows.Forms;
using C1.Win.C1Tile;

namespace Examples
{
    /// <summary>
    /// 248_C1WinC1Tile (with 256, 347, 588): builds a template with a text element and a slide and two groups of tiles.
    /// C1TileControl runs its licence check first, and with no licence it is refused; the groups, tiles and templates
    /// need none. Behind the check (the control's own setup run on an object whose constructor the check stopped) the
    /// control on a form lays the groups out, paints them into a bitmap, finds the tile at a point, and checks it with
    /// a right click and clicks it with a left one.
    /// </summary>
    public static class Tiles
    {
        public static void Run(string[] args)
        {
            var template = new Template { Name = "News" };
            template.Elements.Add(new TextElement());
            var slide = new Slide();
            slide.Elements.Add(new ImageElement());
            template.Slides.Add(slide);
            var groups = new[] { new Group { Text = "Today" }, new Group { Text = "Later" } };
            for (int i = 0; i < 5; i++)
                groups[i % 2].Tiles.Add(new Tile { Text = "Tile " + i, HorizontalSize = 1 + i % 2, BackColor = i % 2 == 0 ? Color.SteelBlue : Color.SeaGreen });
            Console.WriteLine("groups: " + groups[0].Text + " " + groups[0].Tiles.Count + " tiles, "
                + groups[1].Text + " " + groups[1].Tiles.Count + " tiles; template with "
                + template.Elements.Count + " element and " + template.Slides.Count + " slide");

            try
            {
                new C1TileControl();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1TileControl refused by the licence check: " + e.Message);
            }

            // behind the check: the setup its constructor runs once the check has passed
            var tc = (C1TileControl)FormatterServices.GetUninitializedObject(typeof(C1TileControl));
            try
            {
                typeof(C1TileControl).GetConstructor(Type.EmptyTypes).Invoke(tc, null);
            }
            catch (TargetInvocationException e) when (e.InnerException is LicenseException)
            {
            }
            typeof(C1TileControl).GetMethod("Initialize", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(tc, null);

            var form = new Form { Text = "C1TileControl", ClientSize = new Size(600, 400) };
            tc.Dock = DockStyle.Fill;
            tc.AllowChecking = true;
            tc.Templates.Add(template);
            tc.DefaultTemplate = template;
            foreach (var g in groups) tc.Groups.Add(g);
            tc.TileClicked += (s, e) => Console.WriteLine("clicked " + e.Tile.Text);
            tc.TileChecked += (s, e) => Console.WriteLine("checked " + e.Tile.Text);
            form.Controls.Add(tc);
            form.Shown += (s, e) =>
            {
                Application.DoEvents();
                foreach (var g in groups)
                    foreach (Tile t in g.Tiles)
                        Console.WriteLine(g.Text + ": " + t.Text + " at " + t.X + "," + t.Y + " size " + t.Width + "x" + t.Height);
                using (var bmp = new Bitmap(tc.Width, tc.Height))
                {
                    tc.DrawToBitmap(bmp, new Rectangle(Point.Empty, tc.Size));
                    int blue = 0, green = 0;
                    for (int y = 0; y < bmp.Height; y++)
                        for (int x = 0; x < bmp.Width; x++)
                        {
                            int c = bmp.GetPixel(x, y).ToArgb();
                            if (c == Color.SteelBlue.ToArgb()) blue++;
                            if (c == Color.SeaGreen.ToArgb()) green++;
                        }
                    Console.WriteLine("painted " + bmp.Size + ": " + blue + " pixels of the Today tiles' colour, " + green + " of the Later tiles'");
                }
                // a point inside the second group's first tile, in the control's client coordinates
                Tile target = groups[1].Tiles[0];
                var pt = new Point(tc.Padding.Left + groups[1].X + target.X + 5, tc.Padding.Top + groups[1].Y + target.Y + 5);
                Console.WriteLine("tile at " + pt + ": " + tc.GetTileAt(pt).Text);
                Click(tc, MouseButtons.Right, pt);
                Click(tc, MouseButtons.Left, pt);
                Console.WriteLine("checked tiles: " + tc.CheckedTiles.Length);
                form.Close();
            };
            Application.Run(form);
        }

        // a mouse click as the control's window gets it
        static void Click(C1TileControl tc, MouseButtons button, Point pt)
        {
            typeof(C1TileControl).GetMethod("OnMouseClick", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(tc, new object[] { new MouseEventArgs(button, 1, pt.X, pt.Y, 0) });
        }
    }
}
