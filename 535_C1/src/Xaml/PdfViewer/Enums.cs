// Written from their callers (PdfParser, TorveRexDocument, TorveRexViewer and their navigation; 041_C1XamlPdfViewer's
// XAML type info names ViewMode's four values): the UWP viewer's public enums. The WPF viewer's have no System
// rendering and no Fitted view (175_C1's C1Zip/MiscFile1.cs).
namespace C1.Xaml.PdfViewer
{
    /// <summary>How the viewer draws a document's pages.</summary>
    public enum RenderMode
    {
        /// <summary>The viewer's own renderer.</summary>
        Default,
        /// <summary>The viewer's renderer, text drawn as glyph outlines.</summary>
        Extended,
        /// <summary>Windows' PDF renderer (Windows.Data.Pdf) draws each page as an image.</summary>
        System
    }

    /// <summary>How pages are laid out in the viewer.</summary>
    public enum ViewMode
    {
        /// <summary>Pages one under another, scrolled continuously.</summary>
        Normal,
        /// <summary>One page at a time.</summary>
        OnePage,
        /// <summary>The page width fits the viewer.</summary>
        FitWidth,
        /// <summary>The whole page fits the viewer.</summary>
        Fitted
    }

    /// <summary>Tiles of a page, rows and columns from start to end.</summary>
    internal class Range
    {
        public int StartRow { get; set; }
        public int EndRow { get; set; }
        public int StartColumn { get; set; }
        public int EndColumn { get; set; }

        public Range(int startRow, int endRow, int startColumn, int endColumn)
        {
            StartRow = startRow;
            EndRow = endRow;
            StartColumn = startColumn;
            EndColumn = endColumn;
        }
    }
}
