using System;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.TalleRen
{
    //================================================================================
	// ExportFilter

    /// <summary>
    /// Base class for report exporters.
    /// </summary>
    public abstract class ExportFilter : IDisposable
    {
        /// <summary>
        /// This flag is set and read elsewhere by the rendering pipeline.
        /// </summary>
        internal bool _started;
        internal bool _disposed;
        internal bool _paged;

        /// <summary>
        /// Initializes a new instance of the export filter.
        /// </summary>
        public ExportFilter()
        {
        }

        /// <summary>
		/// Dispose any allocated resources.
		/// </summary>
        public virtual void Dispose() { _disposed = true; }

        /// <summary>
        /// Start report rendering.
        /// </summary>
        /// <param name="report">Report to be rendered.</param>
        public virtual void StartReport(TalleRen report) { }

        /// <summary>
        /// Start section rendering.
        /// </summary>
        /// <param name="section">Section to be rendered.</param>
        /// <param name="x">X-coordinate of the top left corner of the section (in Twips).</param>
        /// <param name="y">Y-coordinate of the top left corner of the section (in Twips).</param>
        public virtual void StartSection(Section section, double x, double y)
        {
        }

        /// <summary>
        /// Render a report field.
        /// </summary>
        /// <param name="field">Field to be rendered.</param>
        /// <param name="rc">Field location and size.</param>
        /// <param name="text">Field text value.</param>
        /// <param name="img">Field image (picture or bound picture fields).</param>
        public virtual void RenderField(Field field, System.Drawing.Rectangle rc,
            string text, System.Drawing.Image img) { }
        
        /// <summary>
        /// End section rendering.
        /// </summary>
        /// <param name="section">Section to be rendered.</param>
        public virtual void EndSection(Section section) { }
        
        /// <summary>
        /// End report rendering.
        /// </summary>
        public virtual void EndReport() { }
        
        /// <summary>
        /// Start new page (for paged reports).
        /// </summary>
        public virtual void NewPage() { }

        /// <summary>
        /// Start new overlay fields (for paged reports).
        /// </summary>
        public virtual void StartOverlays() { }

        /// <summary>
        /// Add an outline entry (for paged reports).
        /// </summary>
        /// <param name="heading">Heading for the outline entry.</param>
        /// <param name="level">Outline level (indicates the number of tabs for text/csv exports).</param>
        /// <param name="x">Page X-coordinate for the outline entry.</param>
        /// <param name="y">Page Y-coordinate for the outline entry.</param>
        public virtual void AddOutlineEntry(string heading, int level, double x, double y) { }

        /// <summary>
        /// Determines whether this export filter generates paged output (pdf, tif)
        /// or not (html, text, csv, rtf, xls).
        /// </summary>
        /// <returns>True if paged, false otherwise.</returns>
        public virtual bool IsPaged() { return true; }

        /// <summary>
        /// Determines whether this export filter generates images as output (graphic formats).
        /// </summary>
        /// <returns>True if it renders images, false otherwise.</returns>
        public virtual bool UsesImages() { return true; }

        /// <summary>
        /// Fields rendered without an image go through this overload. Subclasses override only the
        /// four-argument form, and this one passes a null image.
        /// </summary>
        internal void RenderField(Field field, System.Drawing.Rectangle rc, string text)
        {
            RenderField(field, rc, text, null);
        }
	}
}
