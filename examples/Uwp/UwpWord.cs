using System;
using System.IO;
using System.Linq;
using C1.Xaml.Word;
using C1.Xaml.Word.Objects;
using Color = Windows.UI.Color;
using Point = Windows.Foundation.Point;

namespace Examples
{
    /// <summary>
    /// The UWP word library (362_C1XamlWord, C1.UWP.Word): builds a document in code - a title, a paragraph of runs
    /// in two fonts and colours, a table with a merged cell, a hyperlink, a picture and a polyline and a curve drawn
    /// on its canvas - saves it as RTF and as DOCX in args[0]
    /// (default: the temp folder) and reads both files back, printing what each holds. The document and its core
    /// are built by 362_C1XamlWord.csproj.
    /// </summary>
    public static class UwpWord
    {
        public static void Run(string[] args)
        {
            string folder = args.Length > 0 ? args[0] : Path.GetTempPath();
            var navy = Color.FromArgb(255, 0, 0, 128);
            var red = Color.FromArgb(255, 200, 0, 0);

            var doc = new ElbeLioDocument();
            doc.AddParagraph("Quarterly report", new Font("Arial", 18, RtfFontStyle.Bold), navy, RtfHorizontalAlignment.Center);
            var paragraph = doc.AddParagraph("Sales rose ", new Font("Times New Roman", 12), navy);
            paragraph.Add(new RtfString("in every region.", new Font("Times New Roman", 12, RtfFontStyle.Italic)) { ForeColor = red });
            var table = new RtfTable(3, 3);
            string[,] cells = { { "Region", "Q1", "Q2" }, { "North", "10", "12" }, { "Total", "", "22" } };
            for (int r = 0; r < 3; r++)
                for (int c = 0; c < 3; c++)
                {
                    var p = new RtfParagraph();
                    p.Add(new RtfString(cells[r, c]));
                    table[r, c].Add(p);
                }
            table[2, 0].SetMerged(1, 2, true);
            doc.Add(table);
            doc.AddLink("https://www.example.com/report");
            // a picture (4x3 pixels) and a drawing on the document's canvas: a polyline and a Bezier curve
            var bitmap = new C1.Xaml.Imaging.C1Bitmap();
            bitmap.Import(new byte[4 * 3 * 4], 4, 3, C1.Xaml.Imaging.PixelFormat.Bgr32);
            doc.AddPicture(bitmap);
            var pen = new Pen(red, 1);
            doc.DrawPolyline(pen, new[] { new Point(10, 10), new Point(60, 10), new Point(60, 40) });
            doc.DrawBeziers(pen, new[] { new Point(10, 50), new Point(30, 90), new Point(50, 20), new Point(70, 60) });

            foreach (var format in new[] { FileFormat.Rtf, FileFormat.OpenXml })
            {
                string file = Path.Combine(folder, format == FileFormat.Rtf ? "UwpWord.rtf" : "UwpWord.docx");
                using (var stream = File.Create(file))
                    doc.Save(stream, format);
                var copy = new ElbeLioDocument();
                using (var stream = File.OpenRead(file))
                {
                    if (format == FileFormat.Rtf)
                        copy.LoadFromRtf(stream);
                    else
                        copy.LoadFromOpenXml(stream);
                }
                Console.WriteLine("{0}: {1} bytes", file, new FileInfo(file).Length);
                foreach (RtfObject obj in copy.MainSection.Content)
                    Print(obj);
            }
        }

        static void Print(RtfObject obj)
        {
            var paragraph = obj as RtfParagraph;
            if (paragraph != null)
            {
                foreach (RtfObject item in paragraph.Content)
                {
                    var run = item as RtfString;
                    if (run != null && run.Text.Length > 0)
                        Console.WriteLine("  run \"{0}\" {1} {2}pt{3} #{4:X2}{5:X2}{6:X2}", run.Text, run.Font.Name, run.Font.Size,
                            run.Font.Bold ? " bold" : run.Font.Italic ? " italic" : "", run.ForeColor.R, run.ForeColor.G, run.ForeColor.B);
                    else if (item is RtfHyperlink || item is RtfPicture || item is RtfDrawingCanvas)
                        Print(item);
                }
                return;
            }
            var table = obj as RtfTable;
            if (table != null)
            {
                Console.WriteLine("  table {0}x{1}", table.Rows.Count, table.ColumnCount);
                foreach (RtfRow row in table.Rows)
                    Console.WriteLine("    | " + string.Join(" | ", row.Cells.OfType<RtfCell>().Select(cell =>
                        !cell.IsVisible ? "(merged)" : string.Concat(cell.Content.OfType<RtfParagraph>()
                            .SelectMany(p => p.Content.OfType<RtfString>()).Select(s => s.Text)))));
                return;
            }
            if (obj is RtfHyperlink)
                Console.WriteLine("  link {0}", ((RtfHyperlink)obj).Target);
            if (obj is RtfPicture)
                Console.WriteLine("  picture {0}x{1} pixels", ((RtfPicture)obj).Image.PixelWidth, ((RtfPicture)obj).Image.PixelHeight);
            var canvas = obj as RtfDrawingCanvas;
            if (canvas != null)
                foreach (RtfShape shape in canvas.Shapes)
                    Console.WriteLine("  shape {0} at {1} (twips)", shape.DrawingShape.GetType().Name, shape.DrawingShape.Rectangle);
        }
    }
}
