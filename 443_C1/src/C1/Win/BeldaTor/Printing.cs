// Written from the callers (371's BraneLia prints through a C1DXPrintManager with C1PrintOptions): a source's pages
// printed through System.Drawing.Printing, each page drawn through the GDI+ surface at the printer's resolution; the
// options name the printer and the pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using C1.Win.BeldaTor.Util;

namespace C1.Win.BeldaTor
{
    /// <summary>What to print: the printer's settings and the pages.</summary>
    public class C1PrintOptions
    {
        OutputRange _range = OutputRange.All;

        /// <summary>The printer and its settings; null for the default printer.</summary>
        public PrinterSettings PrinterSettings { get; set; }

        /// <summary>The pages printed.</summary>
        public OutputRange Range
        {
            get { return _range; }
            set { _range = value ?? OutputRange.All; }
        }
    }

    /// <summary>Prints a document source's generated pages.</summary>
    public class C1DXPrintManager
    {
        public BeldaTorSource DocumentSource { get; set; }

        public C1PrintOptions Options { get; set; }

        /// <summary>The pages of the source that the options' range takes, in order.</summary>
        internal IList<C1Page> GetPages()
        {
            var source = DocumentSource;
            if (source == null)
                throw new InvalidOperationException();
            var range = Options == null ? OutputRange.All : Options.Range;
            var pages = new List<C1Page>();
            var e = range.GetEnumerator(1, source.PageCount);
            while (e.MoveNext())
            {
                var page = source.GetLoadedPage(e.Current - 1);
                if (page != null)
                    pages.Add(page);
            }
            return pages;
        }

        /// <summary>Prints the pages, one printed page each, drawn at the printer's resolution from its top left.</summary>
        public void Print()
        {
            var pages = GetPages();
            if (pages.Count == 0)
                return;
            using (var pd = new PrintDocument())
            {
                if (Options != null && Options.PrinterSettings != null)
                    pd.PrinterSettings = Options.PrinterSettings;
                pd.OriginAtMargins = false;
                int next = 0;
                pd.PrintPage += (s, e) =>
                {
                    using (var gdi = new C1GdiGraphics(e.Graphics))
                        pages[next].Draw(gdi, new C1.Win.Interop.Point(0, 0), null, null, DrawAttrs.Whiten);
                    next++;
                    e.HasMorePages = next < pages.Count;
                };
                pd.Print();
            }
        }
    }

    partial class BeldaTorSource
    {
        /// <summary>Prints the generated pages.</summary>
        internal virtual void InternalPrint(C1PrintOptions options, IExecutionContext context)
        {
            new C1DXPrintManager { DocumentSource = this, Options = options }.Print();
        }

        /// <summary>Prints the generated pages with the options (all pages on the default printer when null).</summary>
        public void Print(C1PrintOptions options)
        {
            if (IsBusy) throw new InvalidOperationException();
            InternalPrint(options ?? new C1PrintOptions(), this);
        }
    }
}
