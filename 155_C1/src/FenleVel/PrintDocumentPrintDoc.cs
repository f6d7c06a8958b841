// In no part: C1PrintDocument's print document field (018's Document makes it) and the document as a location
// (the IDocumentLocation members the chosen interface adds to 018's half). The field holds 019's PrintDocumentSource
// (the Windows Forms print document over a C1PrintDocument, over 019's PreviewPrintDocument), which 155's
// C1.FenleVel.PrintDoc is under another recovery.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The Windows Forms print document of the document, made when first asked for (Document).</summary>
        private PrintDocumentSource _printDoc;
    }
}

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The document as a location: its first page (018's half gives its index, number and bounds),
        /// or null without pages.</summary>
        C1Page IDocumentLocation.Page
        {
            get { return _pages.Count > 0 ? _pages[0] : null; }
        }

        /// <summary>The whole document as a location ("All" pages).</summary>
        string IDocumentLocation.Description
        {
            get { return Localization.Strings.OutputRange.AllPages; }
        }
    }
}
