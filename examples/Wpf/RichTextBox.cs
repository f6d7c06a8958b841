using System;
using System.ComponentModel;
using System.Windows;
using C1.WPF.RichTextBox;
using C1.WPF.RichTextBox.Documents;

namespace Examples
{
    /// <summary>
    /// C1RichTextBox with a document loaded from HTML: the example makes the whole text bold, undoes it through the
    /// document history, and prints the document saved as HTML and as RTF before it shows the box. The box meets
    /// its licence check first, which refuses without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class RichTextBox
    {
        public static void Run(string[] args)
        {
            try
            {
                var box = new C1RichTextBox
                {
                    Document = new HtmlFilter().ConvertToDocument(
                        "<h1>Notes</h1><p>Plain and <b>bold</b> text.</p><ul><li>one</li><li>two</li></ul>"),
                };
                box.TextChanged += (s, e) => Console.WriteLine("changed: " + e.Action);
                box.Document.ContentRange.FontWeight = FontWeights.Bold;
                Console.WriteLine("can undo: " + box.DocumentHistory.CanUndo);
                box.DocumentHistory.Undo();
                Console.WriteLine("text: " + box.Document.ContentRange.Text);
                Console.WriteLine("html: " + new HtmlFilter().ConvertFromDocument(box.Document));
                Console.WriteLine("rtf: " + new RtfFilter().ConvertFromDocument(box.Document));
                new Application().Run(new Window { Title = "C1RichTextBox", Content = box, Width = 480, Height = 360 });
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
