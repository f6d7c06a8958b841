using System;
using System.Drawing;
using System.IO;
using System.Xml;
using C1.Framework;

namespace Examples
{
    /// <summary>
    /// The icon classes: bitmap, font, path, polygon and composite icons and the templates drawn at
    /// the sizes asked through their elements; an IconSet chooses by size and goes through xml.
    /// </summary>
    public static class Icons
    {
        // Draws the icon's element into a bitmap of the given size and counts the pixels it coloured.
        static int Draw(C1Icon icon, int size)
        {
            IconElement element = IconElement.CreateElement(icon);
            element.Size = new Size(size, size);
            using (var bmp = new Bitmap(size, size))
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.White);
                element.Layout(g);
                element.Render(g, new Rectangle(0, 0, size, size));
                int inked = 0;
                for (int y = 0; y < size; y++)
                    for (int x = 0; x < size; x++)
                        if (bmp.GetPixel(x, y).ToArgb() != Color.White.ToArgb())
                            inked++;
                return inked;
            }
        }

        public static void Run(string[] args)
        {
            var red = new Bitmap(8, 8);
            using (var g = Graphics.FromImage(red))
                g.Clear(Color.Red);
            C1Icon[] icons =
            {
                new C1BitmapIcon("bitmap", new Size(16, 16), Color.Empty, red),
                new C1FontIcon("font", new Size(16, 16), Color.Black, "A", new Font(FontFamily.GenericSansSerif, 7)),
                new C1PathIcon("path", new Size(16, 16), Color.Blue, C1IconTemplate.ErrorInfoCircle),
                new C1PolygonIcon("polygon") { Points = new[] { new PointF(0, 8), new PointF(8, 0), new PointF(16, 8) }, Color = Color.Green, Size = new Size(16, 16) },
                C1IconTemplate.Star5.CreateIcon(new Size(16, 16)),
            };
            var composite = new C1CompositeIcon { Key = "composite", Size = new Size(16, 16) };
            composite.Icons.Add(icons[2]);
            composite.Icons.Add(icons[3]);
            foreach (C1Icon icon in icons)
                Console.WriteLine(icon.GetType().Name + " " + icon.Key + ": " + Draw(icon, 16) + " px at 16, " + Draw(icon, 32) + " px at 32");
            Console.WriteLine("C1CompositeIcon of path+polygon: " + Draw(composite, 24) + " px at 24");

            var set = new IconSet();
            set.Add(new C1PathIcon("s16", new Size(16, 16), Color.FromArgb(255, 0, 0, 0), C1IconTemplate.Checked));
            set.Add(new C1PathIcon("s32", new Size(32, 32), Color.FromArgb(255, 0, 0, 0), C1IconTemplate.Unchecked));
            Console.WriteLine("IconSet by size 32: " + set[new Size(32, 32)].Key);
            var sb = new StringWriter();
            using (var w = XmlWriter.Create(sb))
            {
                w.WriteStartElement("icons");
                set.WriteXml(w);
                w.WriteEndElement();
            }
            var doc = new XmlDocument();
            doc.LoadXml(sb.ToString());
            var copy = new IconSet();
            copy.ReadXml(doc.DocumentElement.FirstChild);
            Console.WriteLine("IconSet through xml: " + copy.Count + " icons, equal: " + set.Equals(copy));
        }
    }
}
