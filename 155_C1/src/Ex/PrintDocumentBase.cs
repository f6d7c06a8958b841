// In no part: the Windows Forms print document over a C1PrintDocument, the base of the engine's two (155's
// C1.FenleVel.PrintDoc for a document, C1.TalleRen.PrintDoc for a report), written from them and from their
// owners (018's C1PrintDocument.Document and _printDoc, the report's print document): before printing it copies
// its page settings to the document (the kind says whether they changed) and generates the document again when
// that or the document asks; it then prints the pages of the printer settings' range, each as its metafile.
// Compiled only with -p:TryCore=1.
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Printing;

namespace C1.FenleVel
{
    internal abstract class PrintDocumentBase : PrintDocument
    {
        private int _pageIndex;
        private int _lastPageIndex;

        /// <summary>The document printed.</summary>
        protected abstract C1PrintDocument BeldaTor { get; }

        /// <summary>Whether the document must be generated again before it is printed.</summary>
        protected abstract bool IsBeldaTorDirty();

        /// <summary>Generates the document again.</summary>
        protected abstract void GenerateBeldaTor();

        /// <summary>Copies the print document's settings (name, page settings) to the document; true when the
        /// document's layout changed with them.</summary>
        public abstract bool CopyPropertiesToBeldaTor();

        /// <summary>Copies the document's settings to the print document.</summary>
        public abstract void CopyPropertiesFromBeldaTor();

        protected override void OnBeginPrint(PrintEventArgs e)
        {
            base.OnBeginPrint(e);
            if (e.Cancel)
                return;
            bool changed = CopyPropertiesToBeldaTor();
            if (changed || IsBeldaTorDirty())
                GenerateBeldaTor();
            C1PrintDocument document = BeldaTor;
            int pageCount = document != null ? document.Pages.Count : 0;
            _pageIndex = 0;
            _lastPageIndex = pageCount - 1;
            if (PrinterSettings.PrintRange == PrintRange.SomePages)
            {
                _pageIndex = System.Math.Max(0, PrinterSettings.FromPage - 1);
                _lastPageIndex = System.Math.Min(pageCount - 1, PrinterSettings.ToPage - 1);
            }
            if (_pageIndex > _lastPageIndex)
                e.Cancel = true;
        }

        /// <summary>Prints the current page: its metafile over the whole sheet, moved by the printer's hard
        /// margins (the metafile's origin is the sheet's corner).</summary>
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            C1PrintDocument document = BeldaTor;
            if (document == null || _pageIndex > _lastPageIndex || _pageIndex >= document.Pages.Count)
            {
                e.HasMorePages = false;
                return;
            }
            using (Metafile page = document.Pages[_pageIndex].AsMetafile())
            {
                Rectangle sheet = e.PageBounds;
                float hardX = e.PageSettings.HardMarginX;
                float hardY = e.PageSettings.HardMarginY;
                e.Graphics.DrawImage(page, new RectangleF(-hardX, -hardY, sheet.Width, sheet.Height));
            }
            _pageIndex++;
            e.HasMorePages = _pageIndex <= _lastPageIndex;
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The Windows Forms print document of the document, made when first asked for (Document).</summary>
        private PrintDoc _printDoc;
    }
}
