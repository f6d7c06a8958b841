/*
 * Exports a document to PDF by drawing pages through a TorveRex graphics object into a TorveRex
 * document. Init builds that document from the filter options (PDF/A or embedded fonts,
 * compression, document info, security) and creates the graphics wrapper, so it must run before
 * ExportPage and ExportFinished, which use both. Each ExportPage call adds a page, sizes it,
 * applies a scaling transform and draws the page into it. ExportFinished adds bookmarks and saves
 * to the main stream, and Deinit clears the document and disposes the graphics. The option
 * properties are copied to and from a PdfOptionsForm so a dialog can edit them.
 */
using System;
using System.Text;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;
using System.Drawing.Design;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;
using System.Xml.Xsl;
using C1.Win.BeldaTor.Util;
using C1.TorveRex;
using C1.Win.Interop;

namespace C1.Win.BeldaTor.Export
{
    /// <summary>
    /// A filter to export a BeldaTor to PDF format.
    /// </summary>
    public class PdfFilter : GraphicsFilter
    {
        /// <summary>
        /// Option defaults: outlines, compression and PDF/A are on, font embedding is off; they
        /// match the DefaultValue attributes on the properties below.
        /// </summary>
        private bool _outlines = true;
        private bool _embedFonts = false;
        private bool _compress = true;
        private bool _pdfA = true;
        /// <summary>
        /// Stays null until the PdfSecurityOptions getter first runs, and Init applies security
        /// only when it is non-null.
        /// </summary>
        private PdfSecurityOptions _pdfSecurityOptions;

        #region Overridden methods

        /// <summary>
        /// Copies export options from <see cref="ExportOptionsFormBase"/>.
        /// </summary>
        /// <param name="f">Options form to copy options from.</param>
        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            // The cast throws if the form is not a PdfOptionsForm. Reading PdfSecurityOptions
            // below creates the options object, so after this copy Init will always apply security
            // settings.
            var pdfOptionForm = (PdfOptionsForm)f;
            this.PdfACompatible = pdfOptionForm.PdfACompatible;
            this.UseCompression = pdfOptionForm.UseCompression;
            this.UseOutlines = pdfOptionForm.UseOutlines;
            this.EmbedFonts = pdfOptionForm.EmbedFonts;
            this.PdfSecurityOptions.EncryptionType = pdfOptionForm.EncryptionType;
            this.PdfSecurityOptions.OwnerPassword = pdfOptionForm.SecurityOwnerPassword;
            this.PdfSecurityOptions.UserPassword = pdfOptionForm.SecurityUserPassword;
            this.PdfSecurityOptions.AllowCopyContent = pdfOptionForm.SecurityAllowCopyContent;
            this.PdfSecurityOptions.AllowEditAnnotations = pdfOptionForm.SecurityAllowEditAnnotations;
            this.PdfSecurityOptions.AllowPrint = pdfOptionForm.SecurityAllowPrint;
            this.PdfSecurityOptions.AllowEditContent = pdfOptionForm.SecurityAllowEditContent;
        }

        /// <summary>
        /// Copies export options to <see cref="ExportOptionsFormBase"/>.
        /// </summary>
        /// <param name="f">Options form to copy options to.</param>
        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            var pdfOptionsForm = (PdfOptionsForm)f;
            pdfOptionsForm.UseCompression = this.UseCompression;
            pdfOptionsForm.EmbedFonts = this.EmbedFonts;
            pdfOptionsForm.PdfACompatible = this.PdfACompatible;
            pdfOptionsForm.UseOutlines = this.UseOutlines;
            // The EncryptionType getter turns NotPermit into Standard128, so the form never
            // receives NotPermit from here.
            pdfOptionsForm.EncryptionType = this.PdfSecurityOptions.EncryptionType;
            pdfOptionsForm.SecurityOwnerPassword = this.PdfSecurityOptions.OwnerPassword;
            pdfOptionsForm.SecurityUserPassword = this.PdfSecurityOptions.UserPassword;
            pdfOptionsForm.SecurityAllowCopyContent = this.PdfSecurityOptions.AllowCopyContent;
            pdfOptionsForm.SecurityAllowEditAnnotations = this.PdfSecurityOptions.AllowEditAnnotations;
            pdfOptionsForm.SecurityAllowPrint = this.PdfSecurityOptions.AllowPrint;
            pdfOptionsForm.SecurityAllowEditContent = this.PdfSecurityOptions.AllowEditContent;
        }
        #endregion

        #region Init
        /// <summary>
        /// Pages written so far; zero means the next page can use the page the new document already
        /// starts with.
        /// </summary>
        private int _pageCount;

        private TorveRexDocument _pdf;
        private TorveRexGraphics _graphics;

        internal override void Init()
        {
            // first page in new document
            this._pageCount = 0;

            // init PDF engine
            this._pdf = new TorveRexDocument();

            // conformance
            if (this.PdfACompatible)
            {
                // This is an if/else chain, so EmbedFonts has no effect while PdfACompatible is
                // true.
                _pdf.ConformanceLevel = PdfAConformanceLevel.PdfA1a;
            }
            else if (this.EmbedFonts == true)
            {
                _pdf.FontType = FontTypeEnum.Embedded;
            }
            // compression
            _pdf.Compression = this.UseCompression ? CompressionEnum.Default : CompressionEnum.None;
            // create PDF document info
            C1.TorveRex.DocumentInfo pdfInfo = _pdf.GetDocumentInfo();
            pdfInfo.Producer = "GrapeCity BraneLia";
            // apply document info fields
            DocumentInfo docInfo = this.DocumentInfo != null ?
                this.DocumentInfo : base.Document.DocumentInfo;
            if (docInfo != null)
            {
                pdfInfo.Title = docInfo.Title;
                pdfInfo.Author = docInfo.Author;
                pdfInfo.Subject = docInfo.Subject;
                if (docInfo.Keywords != null && docInfo.Keywords.Length != 0)
                {
                    StringBuilder keywords = new StringBuilder();
                    foreach (string s in docInfo.Keywords)
                    {
                        // Each keyword entry may hold several keywords separated by tabs or line
                        // breaks; they are trimmed, blanks dropped and the rest joined with ", ",
                        // e.g. {"a\tb", " c "} gives "a, b, c".
                        foreach (string ss in s.Split('\t', '\n', '\r'))
                        {
                            string kw = ss.Trim();
                            if (kw != string.Empty)
                            {
                                if (keywords.Length > 0)
                                {
                                    keywords.Append(", ");
                                }
                                keywords.Append(kw);
                            }
                        }
                    }
                    // If every entry was blank, the PDF keywords field is left unset rather than
                    // set to an empty string.
                    if (keywords.Length > 0)
                    {
                        pdfInfo.Keywords = keywords.ToString();
                    }
                }
                pdfInfo.Creator = docInfo.Creator;
            }
            if (_pdfSecurityOptions != null)
            {
                SecurityProfile security = _pdf.Security;
                PdfSecurityOptions options = this.PdfSecurityOptions;
                security.AllowCopyContent = options.AllowCopyContent;
                security.AllowEditAnnotations = options.AllowEditAnnotations;
                security.AllowEditContent = options.AllowEditContent;
                security.AllowPrint = options.AllowPrint;
                security.OwnerPassword = options.OwnerPassword;
                security.UserPassword = options.UserPassword;
                security.Encryption = options.EncryptionType;
            }
            this._graphics = new TorveRexGraphics(this._pdf);
        }

        /// <summary>
        /// Runs after Init; it clears the document and disposes the graphics, so ExportPage must
        /// not be called again without a new Init.
        /// </summary>
        internal override void Deinit()
        {
            this._pdf.Clear();
            this._graphics.Dispose();
            this._graphics = null;
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Walks the outline tree depth first, adding a bookmark at each node's level. A node whose
        /// link target is not a C1LinkTarget adds nothing, and its children are not visited.
        /// </summary>
        private void AddOutlines(OutlineNodeCollection onc)
        {
            foreach (OutlineNode item in onc)
            {
                if (item.LinkTarget is C1LinkTarget)
                {
                    String destination = ((C1LinkTarget)item.LinkTarget).Bookmark;

                    _pdf.AddBookmark(item.Caption, item.Level, destination);

                    if (item.HasChildren)
                    {
                        this.AddOutlines(item.Children);
                    }
                }
            }
        }
        #endregion

        #region Export

        internal override void ExportFinished()
        {
            //Add outlines if any and save Pdf to the main stream
            if (this.UseOutlines)
            {
                // Bookmarks are added after all pages exist and just before saving, so every
                // destination has been drawn.
                this.AddOutlines(this.Document.Outlines);
            }
            this._pdf.Save(this.GetMainStream());
        }

        internal override void ExportPage(C1Page page)
        {
            // create new page in PDF document if current page is not first
            if (this._pageCount > 0)
            {
                // The first page reuses the document's initial page; later pages each need a new
                // one.
                this._pdf.NewPage();
            }

            // calculate scale factors
            this._pdf.PageSize = new SizeF(
                (float)Unit.Convert(page.FullWidth, this.Document.MeasurementUnits, UnitTypeEnum.Point),
                (float)Unit.Convert(page.FullHeight, this.Document.MeasurementUnits, UnitTypeEnum.Point));
            // The scale maps the page's DIP coordinates onto PDF points, e.g. a page 612 points
            // and 816 DIPs wide gives sx = 0.75.
            double sx = this._pdf.PageSize.Width
                / Unit.Convert(page.FullWidth, this.Document.MeasurementUnits, UnitTypeEnum.Dip);
            double sy = this._pdf.PageSize.Height
                / Unit.Convert(page.FullHeight, this.Document.MeasurementUnits, UnitTypeEnum.Dip);

            // initialize transformation
            this._pdf.Write("q\r\n{0} 0 0 {1} {2} {3} cm\r\n",
                this.FmtDouble(sx), this.FmtDouble(sy),
                this.FmtDouble(0), this.FmtDouble(0 + this._pdf.PageRectangle.Height * (1 - sy)));
            // The graphics object gets the same factors as the cm matrix and is reset before
            // drawing, so each page starts from the same drawing state.
            this._graphics.PageScale(sx, sy);
            this._graphics.Reset();

            page.Draw(this._graphics, new C1.Win.Interop.Point(0, 0), default(C1.Win.Interop.Rect?), null, DrawAttrs.Default);

            this._pdf.Write("Q\r\n");

            // increment count of pages in the PDF document
            this._pageCount++;
        }
        /// <summary>
        /// Formats numbers for PDF operators with a dot separator in every locale and at most three
        /// decimals, e.g. 0.75 gives "0.75", 1/3 gives "0.333", and 2.0 gives "2".
        /// </summary>
        internal string FmtDouble(double d)
        {
            return d.ToString("0.###", System.Globalization.CultureInfo.InvariantCulture);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets a value indicating whether PDF filter can export/preview the specified range.
        /// </summary>
        /// <param name="rangeType">Value from <see cref="OutputRangeType"/> to check support for.</param>
        /// <returns></returns>
        public override bool CanExportRange(OutputRangeType rangeType)
        {
            // Every range type is reported as supported.
            return true;
        }

        /// <summary>
        /// Gets or sets a value determining whatever to embed fonts into the PDF document.
        /// </summary>
        [C1Category("Category.Appearance")]
        [DefaultValue(false)]
        [C1Description("PdfFilter.EmbedFonts")]
        public bool EmbedFonts
        {
            get { return this._embedFonts; }
            set { this._embedFonts = value; }
        }

        /// <summary>
        /// Gets or sets a value determining whatever to use bookmarks (outlines) in the PDF document.
        /// </summary>
        [C1Category("Category.Options")]
        [DefaultValue(true)]
        [C1Description("PdfFilter.UseOutlines")]
        public bool UseOutlines
        {
            get { return this._outlines; }
            set { this._outlines = value; }
        }

        /// <summary>
        /// Gets or sets a value determining whatever to use PDF compatible with PDF/A
        /// </summary>
        [C1Category("Category.Options")]
        [DefaultValue(true)]
        [C1Description("PdfFilter.PdfACompatible")]
        public bool PdfACompatible
        {
            get { return this._pdfA; }
            set { this._pdfA = value; }
        }

        /// <summary>
        /// Gets or sets a value determining whatever to compress page contents when exporting to PDF.
        /// Compressions may significantly reduce PDF file size.
        /// </summary>
        [C1Category("Category.Options")]
        [DefaultValue(true)]
        [C1Description("PdfFilter.UseCompression")]
        public bool UseCompression
        {
            get { return this._compress; }
            set { this._compress = value; }
        }

        /// <summary>
        /// Gets or sets PDF encryption/security options.
        /// </summary>
        [C1Category("Category.Security")]
        [C1Description("PdfFilter.PdfSecurityOptions")]
        [DynamicPropertyFilter("this", "C1.Win.BeldaTor.PdfFilter")]
        public PdfSecurityOptions PdfSecurityOptions
        {
            get
            {
                // Created lazily and never replaced, since there is no setter; callers edit this
                // one instance in place.
                if (_pdfSecurityOptions == null)
                {
                    _pdfSecurityOptions = new PdfSecurityOptions();
                }
                return _pdfSecurityOptions;
            }
        }
        #endregion

        /// <summary>
        /// Gets reference to export provider that created this export filter.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            // Returns the shared PDF provider rather than the instance that created the filter.
            get { return ExportProvider.PdfExportProvider; }
        }
    }
}
