using System;
using System.Drawing;
using System.IO;

namespace Examples
{
    /// <summary>
    /// 016_C1 (C1.C1PrintDocument's RTF writer C1.C1Rtf): reads an RTF file into the writer's document, draws a
    /// rectangle, an ellipse and a line onto it as shapes, writes it out and reads it back. The writer measures the fonts
    /// it adds through gdi32, which Mono lacks, so here the font table comes from the file read.
    /// </summary>
    public static class PrintDocumentRtf
    {
        public static void Run(string[] args)
        {
            string source = Path.Combine(Path.GetTempPath(), "PrintDocumentRtf-in.rtf");
            string written = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "PrintDocumentRtf.rtf");
            File.WriteAllText(source, "{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0\\fswiss Arial;}}{\\info{\\title Shapes}}" +
                "\\pard\\f0\\fs24 Three shapes\\par}\r\n");

            var rtf = new C1.C1Rtf.RtfDocument();
            rtf.ReadFile(source);
            rtf.DrawRectangle(Pens.Blue, new RectangleF(72, 72, 144, 72));
            rtf.DrawEllipse(Pens.Red, new RectangleF(252, 72, 72, 72));
            rtf.DrawLine(Pens.Green, 72, 180, 324, 180);
            rtf.WriteFile(written);
            string text = File.ReadAllText(written);
            Console.WriteLine("wrote {0}: {1} bytes, {2} shapes", written, text.Length, Count(text, "{\\shp{"));

            var back = new C1.C1Rtf.RtfDocument();
            back.ReadFile(written);
            back.WriteFile(source);
            Console.WriteLine("read back and written again: {0} shapes", Count(File.ReadAllText(source), "{\\shp{"));
            File.Delete(source);
        }

        static int Count(string text, string what)
        {
            int n = 0;
            for (int i = text.IndexOf(what); i >= 0; i = text.IndexOf(what, i + 1)) n++;
            return n;
        }
    }
}
