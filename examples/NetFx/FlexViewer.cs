using System;
using System.Drawing;
using C1.Win.DxToolkit;
using C1.Win.FlexViewer;

namespace Examples
{
    /// <summary>
    /// 268_C1WinFlexViewer (C1.Win.FlexViewer.4): the viewer pane and the viewer need their core halves, in no part;
    /// what runs is the element toolkit the pane stands on: a control hosting pages as elements of 268's stack panel,
    /// laid out at two zoom factors and painted through GDI+, a scroll bar over them, and the viewer's strings.
    /// </summary>
    public static class FlexViewer
    {
        // a page of the given size in points, drawn as the viewer draws a page frame: white with a grey border
        private class Page : DxElement
        {
            public Page(float w, float h) { TargetWidth = w; TargetHeight = h; }

            internal override void Render(Graphics g, float offsetX, float offsetY)
            {
                g.FillRectangle(Brushes.White, offsetX + PixelLeft, offsetY + PixelTop, PixelWidth, PixelHeight);
                g.DrawRectangle(Pens.Gray, offsetX + PixelLeft, offsetY + PixelTop, PixelWidth - 1, PixelHeight - 1);
            }
        }

        public static void Run(string[] args)
        {
            using (var host = new DxControl { Size = new Size(400, 900), BackColor = Color.DimGray })
            {
                var pages = new DxStackPanel { Orientation = DxOrientation.Vertical, VerticalSpacing = 8,
                    HorizontalAlignment = DxAlignment.Center };
                for (int i = 0; i < 3; i++)
                    pages.Elements.Add(new Page(170, 220));   // a letter page at a quarter of its points
                host.RootElement = pages;
                foreach (float zoom in new[] { 1f, 1.5f })
                {
                    host.ZoomFactor = zoom;
                    host.UpdateLayout();
                    Console.Write("zoom {0:P0}:", zoom);
                    for (int i = 0; i < pages.Elements.Count; i++)
                    {
                        var p = pages.Elements[i];
                        Console.Write(" page {0} at ({1},{2}) {3}x{4};", i + 1, p.PixelLeft, p.PixelTop, p.PixelWidth, p.PixelHeight);
                    }
                    Console.WriteLine();
                }
                using (var bmp = new Bitmap(host.Width, host.Height))
                {
                    host.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
                    var second = pages.Elements[1];
                    Color inPage = bmp.GetPixel((int)(second.PixelLeft + 20), (int)(second.PixelTop + 20));
                    Color between = bmp.GetPixel(5, (int)second.PixelTop - 4);
                    Console.WriteLine("painted: inside page 2 {0}, beside it {1}", inPage.Name, between.Name);
                }
                var bar = new DxVScrollBar { Maximum = pages.Elements[2].PixelTop + pages.Elements[2].PixelHeight, ViewSize = 600 };
                bar.Value = 10000;
                Console.WriteLine("scroll bar over {0} px in a 600 px view goes to {1} at most", bar.Maximum, bar.Value);
            }
            Console.WriteLine("zoom dialog: \"{0}\", \"{1}\"; parameters: \"{2}\"", new ZoomDialogStrings().DialogCaption,
                new ZoomDialogStrings().PageWidthOption, new ParameterStrings().ApplyParameters);
        }
    }
}
