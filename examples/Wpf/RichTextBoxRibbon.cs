using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using C1.WPF.Ribbon;
using C1.WPF.RichTextBox;
using C1.WPF.RichTextBox.Documents;
using C1.WPF.RichTextBox.Ribbon;

namespace Examples
{
    /// <summary>
    /// C1RichTextBox under a C1RichTextBoxToolStrip joined to it: bold, italic, underline, the alignments, the font
    /// size and family, bullets and numbering, font colour, copy, cut, paste, undo and redo apply to the box's
    /// selection, and each tool follows the selection (its checked state and value). Every change of the document is
    /// printed, and its HTML when the window closes. The tool strip meets its licence check first, which refuses
    /// without a licence; the refusal is printed and the window is not shown.
    /// </summary>
    public static class RichTextBoxRibbon
    {
        public static void Run(string[] args)
        {
            try
            {
                var box = new C1RichTextBox
                {
                    Document = new HtmlFilter().ConvertToDocument("<p>Select some of this text and format it from the strip.</p>"),
                };
                var strip = new C1RichTextBoxToolStrip { RichTextBox = box };
                foreach (var tool in new FrameworkElement[]
                {
                    new C1BoldTool(), new C1ItalicTool(), new C1UnderlineTool(), new C1ToolSeparator(),
                    new C1LeftAlignTool(), new C1CenterAlignTool(), new C1RightAlignTool(), new C1JustifyTool(), new C1ToolSeparator(),
                    new C1FontFamilyTool(), new C1FontSizeTool(), new C1FontColorTool(), new C1BulletsTool(), new C1NumberingTool(),
                    new C1ToolSeparator(), new C1CopyTool(), new C1CutTool(), new C1PasteTool(), new C1UndoTool(), new C1RedoTool(),
                })
                    strip.Items.Add(tool);
                box.TextChanged += (s, e) => Console.WriteLine("changed: " + e.Action);

                var panel = new DockPanel();
                DockPanel.SetDock(strip, Dock.Top);
                panel.Children.Add(strip);
                panel.Children.Add(box);
                var window = new Window { Title = "C1RichTextBoxToolStrip", Content = panel, Width = 640, Height = 360 };
                window.Closed += (s, e) => Console.WriteLine("html: " + new HtmlFilter().ConvertFromDocument(box.Document));
                new Application().Run(window);
            }
            catch (LicenseException e)
            {
                Console.WriteLine("licence check: " + e.Message);
            }
        }
    }
}
