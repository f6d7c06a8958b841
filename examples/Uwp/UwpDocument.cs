using System;
using C1.Xaml.Document;

namespace Examples
{
    /// <summary>
    /// The UWP document library (572_GrapeCity with 446_C1XamlDocument, C1.UWP.Document): builds a document in code
    /// (a section with an area holding a paragraph), finds its objects by name from the document and copies one. (The
    /// library's PDF reader is internal to the assembly: its public entry, the PDF document source, is out of the
    /// build; laying a document out into pages measures text through DirectWrite, which needs Windows.)
    /// </summary>
    public static class UwpDocument
    {
        public static void Run(string[] args)
        {
            var doc = new BeldaTor();
            var section = new RenderSection { Name = "Report" };
            doc.Body.Sections.Add(section);
            var area = new RenderArea { Name = "Summary" };
            section.Children.Add(area);
            var para = new RenderParagraph { Name = "Greeting" };
            para.Content.Add(new RenderParagraphText { Text = "Sales rose in every region." });
            area.Children.Add(para);

            var found = (RenderParagraph)doc.FindRenderObject("Greeting");
            var copy = (RenderParagraph)found.CreateSame();
            copy.AssignFrom(found);
            Console.WriteLine("UwpDocument: built {0} section(s); \"{1}\" found in {2} of {3}; its copy reads \"{4}\"",
                doc.Body.Sections.Count, found.Name, found.Parent.Name, found.Document == doc ? "this document" : "another",
                ((RenderParagraphText)copy.Content[0]).Text);
        }
    }
}
