using System;
using System.Drawing;
using C1.ElbeLio.Canvas;

namespace Examples
{
    /// <summary>
    /// 302_C1C1Rtf (C1.ElbeLio, the drawing canvas's shapes of 368_C1ElbeLioCanvas and 021_ElbeLio): makes shapes from
    /// their corners, a text box sized to its text, and places a picture in a table cell with each scaling and
    /// alignment, printing the bounds (in twips) and the crops the shapes work out.
    /// </summary>
    public static class Canvas
    {
        public static void Run(string[] args)
        {
            DrawingShape[] shapes =
            {
                new EllipseShape(new Point(1440, 1440), new Point(0, 0)),
                new StarShape(0, 0, 2880, 2880),
                new LineShape(100, 2000, 3000, 200),
                new TextBoxShape("A text box sized to its text", 200, 300),
                new TextWave1Shape(0, 0, 4000, 1000),
            };
            foreach (DrawingShape shape in shapes)
                Console.WriteLine("{0,-16} from {1} to {2}: bounds {3}", shape.GetType().Name, shape.StartPoint, shape.EndPoint, shape.Rectangle);

            using (var bmp = new Bitmap(192, 96))
            {
                bmp.SetResolution(96, 96);
                var cell = new Size(2000, 1000);
                foreach (ImageScaling scaling in new[] { ImageScaling.Stretch, ImageScaling.Scale, ImageScaling.Clip })
                    foreach (ContentAlignment align in new[] { ContentAlignment.TopLeft, ContentAlignment.MiddleCenter, ContentAlignment.BottomRight })
                    {
                        var picture = new PictureShape(bmp, cell, align, scaling);
                        Console.WriteLine("picture 192x96 px in a {0} cell, {1,-7} {2,-12}: bounds {3}, crops left {4} top {5} right {6} bottom {7}",
                            cell, scaling, align, picture.Rectangle, picture.LeftClip, picture.TopClip, picture.RightClip, picture.BottomClip);
                    }
            }
        }
    }
}
