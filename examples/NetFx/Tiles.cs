using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Tile;

namespace Examples
{
    /// <summary>
    /// 248_C1WinC1Tile (with 256, 347, 588): builds a template with a text element and a slide, two groups of tiles,
    /// and puts them into a C1TileControl on a form, which lays them out, checks and clicks a tile. The control runs
    /// its licence check first, and with no licence it is refused; the groups, tiles and templates need none.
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
                groups[i % 2].Tiles.Add(new Tile { Text = "Tile " + i, HorizontalSize = 1 + i % 2 });
            Console.WriteLine("groups: " + groups[0].Text + " " + groups[0].Tiles.Count + " tiles, "
                + groups[1].Text + " " + groups[1].Tiles.Count + " tiles; template with "
                + template.Elements.Count + " element and " + template.Slides.Count + " slide");

            var form = new Form { Text = "C1TileControl", ClientSize = new Size(600, 400) };
            try
            {
                var tc = new C1TileControl { Dock = DockStyle.Fill, AllowChecking = true };
                tc.Templates.Add(template);
                tc.DefaultTemplate = template;
                foreach (var g in groups) tc.Groups.Add(g);
                tc.TileClicked += (s, e) => Console.WriteLine("clicked " + e.Tile.Text);
                form.Controls.Add(tc);
                form.Show();
                var t = groups[0].Tiles[0];
                Console.WriteLine("first tile at " + t.X + "," + t.Y + " size " + t.Width + "x" + t.Height);
                t.Checked = true;
                t.PerformClick();
                form.Close();
            }
            catch (LicenseException e)
            {
                Console.WriteLine("C1TileControl refused by the licence check: " + e.Message);
            }
        }
    }
}
