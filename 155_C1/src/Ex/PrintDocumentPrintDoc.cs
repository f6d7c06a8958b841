// In no part: C1PrintDocument's print document field (018's Document makes it): 019's PrintDocumentSource
// (the Windows Forms print document over a C1PrintDocument, over 019's PreviewPrintDocument), which 155's
// C1.FenleVel.PrintDoc is under another recovery. Compiled only with -p:TryCore=1.
namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>The Windows Forms print document of the document, made when first asked for (Document).</summary>
        private PrintDocumentSource _printDoc;
    }
}
