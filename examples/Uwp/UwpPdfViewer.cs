using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using C1.Xaml.PdfViewer;

namespace Examples
{
    /// <summary>
    /// The UWP PDF viewer's reading path (535_C1, built by 175_C1's UWP target as C1.UWP.PdfViewer, over 291_C1XamlPdf's
    /// PdfObject): opens the PDF file args[0] (default: UwpPdf.pdf in the temp folder, which the example UwpPdf saves)
    /// as the viewer does, and prints its pages and their sizes, its document information, its outline and the text
    /// each page shows, decoded through the page's fonts. Drawing the pages needs the Windows runtime (XAML elements).
    /// </summary>
    public static class UwpPdfViewer
    {
        public static void Run(string[] args)
        {
            string file = args.Length > 0 ? args[0] : Path.Combine(Path.GetTempPath(), "UwpPdf.pdf");
            using (var parser = new PdfParser())
            {
                using (var stream = File.OpenRead(file))
                    parser.Parse(stream);
                Console.WriteLine("UwpPdfViewer: {0}: {1} pages", file, parser.Pages.Count);
                if (parser.Info != null)
                {
                    var info = new DocumentInfo(parser.Info);
                    Console.WriteLine("  title: {0}; author: {1}; producer: {2}", info.Title, info.Author, info.Producer);
                }
                foreach (var page in parser.Pages)
                {
                    Console.WriteLine("  page {0}: {1}x{2} pt", page.PageIndex + 1, page.PageRectangle.Width, page.PageRectangle.Height);
                    foreach (var text in ShownText(parser, page))
                        Console.WriteLine("    text: {0}", text);
                }
                PrintOutline(parser.Outline, "  ");
            }
        }

        static void PrintOutline(List<PdfOutlineNode> nodes, string indent)
        {
            foreach (var node in nodes)
            {
                var target = node.TargetPage;
                Console.WriteLine("{0}bookmark: {1} -> page {2}", indent, node.Title, target != null ? (target.PageIndex + 1).ToString() : "?");
                PrintOutline(node.Children, indent + "  ");
            }
        }

        // the strings the page's content stream shows (Tj and TJ), decoded through the font that Tf set, as the
        // viewer's text state does when it draws them
        static IEnumerable<string> ShownText(PdfParser parser, PdfPage page)
        {
            string font = null;
            var operands = new List<object>();
            var shown = new List<string>();
            using (var br = page.GetContent())
            {
                object token;
                while ((token = parser.GetObject(br)) != null)
                {
                    var op = token as string;
                    if (op == null || !PdfParser.Operators.ContainsKey(op))
                    {
                        operands.Add(token);
                        continue;
                    }
                    var fontObject = font != null ? page.GetFont(font) : null;
                    if (op == "Tf" && operands.Count >= 2)
                        font = operands[operands.Count - 2] as string;
                    else if ((op == "Tj" || op == "'") && operands.LastOrDefault() is byte[] bytes)
                        shown.Add(parser.DecodeString(bytes, fontObject));
                    else if (op == "TJ" && operands.LastOrDefault() is List<object> parts)
                        shown.Add(string.Concat(parts.OfType<byte[]>().Select(b => parser.DecodeString(b, fontObject))));
                    operands.Clear();
                }
            }
            return shown;
        }
    }
}
