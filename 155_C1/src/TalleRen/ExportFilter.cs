// C1.TalleRen.ExportFilter, in no part: the base of the report's export filters (155's PdfFilter, RtfFilter,
// TextFilter, XlsFilter, MetafileFilter, TiffFilter, HtmlFilter), written from the filters' overrides and from
// the report's calls (TalleRen.RenderToFilter and RenderReport, Layout, Section, Field, the TalleRen exporters).
// 109's C1.Win.TalleRen.ExportFilter is the classic engine's, over its own TalleRen.
using System;
using System.Drawing;

namespace C1.TalleRen
{
    /// <summary>A target a report renders into: told where the report, its pages and its sections start and
    /// end, and given each field's bounds, text and picture.</summary>
    public abstract class ExportFilter : IDisposable
    {
        /// <summary>Set once the filter is disposed: a report refuses to render into it.</summary>
        internal bool _disposed;

        /// <summary>Releases what the filter holds; the filter takes no more reports.</summary>
        public virtual void Dispose()
        {
            _disposed = true;
        }

        /// <summary>The report starts rendering.</summary>
        public virtual void StartReport(TalleRen report)
        {
        }

        /// <summary>A section starts at (<paramref name="x"/>, <paramref name="y"/>), in twips on the page.</summary>
        public virtual void StartSection(Section section, double x, double y)
        {
        }

        /// <summary>A field is rendered into <paramref name="rc"/> with its text and its picture (either may
        /// be empty).</summary>
        public virtual void RenderField(Field field, Rectangle rc, string text, Image img)
        {
        }

        /// <summary>A field with text only.</summary>
        internal void RenderField(Field field, Rectangle rc, string text)
        {
            RenderField(field, rc, text, null);
        }

        /// <summary>The section is done.</summary>
        public virtual void EndSection(Section section)
        {
        }

        /// <summary>The report is done: the filter writes what it holds.</summary>
        public virtual void EndReport()
        {
        }

        /// <summary>A new page starts.</summary>
        public virtual void NewPage()
        {
        }

        /// <summary>The page's overlay sections follow.</summary>
        public virtual void StartOverlays()
        {
        }

        /// <summary>An outline (bookmark) entry at a level, pointing at (x, y) on the current page.</summary>
        public virtual void AddOutlineEntry(string heading, int level, double x, double y)
        {
        }

        /// <summary>Whether the output is made of pages (page headers and footers repeat); a flowing document
        /// says no.</summary>
        public virtual bool IsPaged()
        {
            return true;
        }

        /// <summary>Whether the filter takes pictures (a text filter says no).</summary>
        public virtual bool UsesImages()
        {
            return true;
        }
    }
}
