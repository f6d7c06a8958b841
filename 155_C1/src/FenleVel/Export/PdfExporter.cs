using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.FenleVel;
using C1.FenleVel.Localization;
#if PRINT_CORE
using PDF = C1.TorveRex;
#else
using PDF = C1.WPF.Pdf;
#endif

#if WPF
using C1.WPF.Document;
using C1.WPF.Document.Export;
#elif !PRINT_CORE
using C1.Win.Document;
using C1.Win.Document.Export;
#endif

namespace C1.FenleVel.Export
{
    /// <summary>
    ///     PdfExporter.
    /// </summary>
    public class PdfExporter : PagesExporter
    {
        bool _pdfA2b;
        bool _formFields = true;
        bool _useCompression = true;
        bool _embedTrueTypeFonts = true;
        PdfSecurity _security = new PdfSecurity();
        PdfViewerPreferences _viewerPreferences = new PdfViewerPreferences();
        Type _pdfViewerPreferencesFormClass;
        PDF.TorveRexDocument _torveRexDoc;
        int _pageNo;
        C1PrintDocument.UniqueFonts _fonts;
        float _metafileHorizontalResolution, _metafileVerticalResolution;

        C1MetafileInfo _metafileInfo;
        Stack<PdfExportUtils.PendingHyperlink> _pendingLinks;
        List<PDF.PdfPushButton.Action> _pendingPdfPushButtonActions;

        private int PageCount
        {
            get
            {
                if (Utils.IsC1PrintDocument(Document as object))
                    return Utils.AsC1PrintDocument(Document as object).Pages.Count;
                else
                {
                    var count = 0;
                    var document = this.Document as System.Collections.IEnumerable;
                    if (document != null)
                        foreach (var pageImage in document)
                        {
                            if (pageImage is System.Drawing.Imaging.Metafile)
                            {
                                count++;
                            }
                        }
                    return count;
                }
            }
        }


        private void AddOutlines(OutlineNodeCollection nodes, int level)
        {
            if (Range != null)
            {
                switch (Range.Type)
                {
                    case OutputRangeTypeEnum.PageList:
                        return;
                    case OutputRangeTypeEnum.PageRange:
                        if (Range.FromPage != 1)
                            return;
                        break;
                }
            }
            C1PrintDocument doc = Utils.AsC1PrintDocument(Document as object);
            C1MultiDocument multiDoc = doc == null ? Document as C1MultiDocument : null;
            foreach (OutlineNode node in nodes)
            {
                if (node.LinkTarget != null)
                {
                    var linkTarget = node.LinkTarget;
                    DocumentLocation location;
                    if (doc != null)
                        location = linkTarget.GetDocumentLocation(-1, doc);
                    else
                        location = linkTarget.GetDocumentLocation(-1, multiDoc);

                    if (location != null && location.PageIndex >= 0)
                    {
                        float top;
                        if (doc != null)
                            top = (float)doc.ConvertUnit(location.Bounds.Y, location.Units, UnitTypeEnum.Point, 0f);
                        else
                        {
                            if (location.Units == UnitTypeEnum.Document)
                                top = 0;
                            else
                                top = (float)Utils.ConvertUnits(location.Bounds.Y, location.Units, UnitTypeEnum.Point, location.Dpi, 0f);
                        }

                        int pageIndex = location.PageIndex;
                        if (Range != null)
                        {
                            var found = false;

                            switch (Range.Type)
                            {
                                case OutputRangeTypeEnum.All:
                                    if (Range.Inverted)
                                    {
                                        pageIndex = ((doc != null) ? doc.Pages.Count : multiDoc.PageCount) - pageIndex - 1;
                                    }
                                    found = true;
                                    break;
                                case OutputRangeTypeEnum.PageList:
                                    for (int i = 0; i < Range.PageNumbers.Length; i++)
                                    {
                                        if (pageIndex == Range.PageNumbers[i])
                                        {
                                            pageIndex = Range.Inverted ? Range.PageNumbers.Length - i - 1 : i;
                                            found = true;
                                            break;
                                        }
                                    }
                                    break;
                                case OutputRangeTypeEnum.PageRange:
                                    if (pageIndex >= Range.FromPage - 1 && pageIndex <= Range.ToPage - 1)
                                    {
                                        pageIndex = pageIndex - Range.FromPage + 1;
                                        if (Range.Inverted)
                                        {
                                            pageIndex = (Range.ToPage - Range.FromPage) - pageIndex;
                                        }
                                        found = true;
                                    }
                                    break;
                            }

                            if (!found)
                                continue;
                        }

                        pageIndex = Math.Max(0, Math.Min(pageIndex, _torveRexDoc.Pages.Count - 1));
                        _torveRexDoc.AddBookmark(node.Caption, level, pageIndex, top);
                    }
                }

                if (node.HasChildren)
                    AddOutlines(node.Children, level + 1);
            }
        }

#if !PRINT_CORE // the EMF record callback of the metafile converter (not built, see PdfExportUtils)
        private bool PdfCallback(PDF.TorveRexDocument doc, PDF.PdfMetafileConverter meta, System.Drawing.Imaging.EmfPlusRecordType recordType, int flags, BinaryReader br)
        {
            PdfExportUtils.PdfExportProcessGdiComment(doc, meta, recordType, flags, br, _formFields, _metafileHorizontalResolution,
                _metafileVerticalResolution, _metafileInfo, Utils.AsC1PrintDocument(this.Document), this._security.AllowCopyContent,
                PageCount, _pageNo, ref _pendingLinks, ref _pendingPdfPushButtonActions, ref _fonts);
            return true;
        }
#endif
        protected override void PreparePageDrawParams(ref PageDrawParams pdp)
        {
            base.PreparePageDrawParams(ref pdp);
            C1PrintDocument doc = Utils.AsC1PrintDocument(Document as object);
            if (doc != null)
            {
                pdp.UseGdiToDrawLinesWhenPossible = doc.CompatibilityOptions.UseGdiLinesInPdfExport;
            }
        }

        protected override void ProcessPage(System.Drawing.Imaging.Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
            if (!firstPage)
                _torveRexDoc.NewPage();

            _metafileHorizontalResolution = pageImage.HorizontalResolution;
            _metafileVerticalResolution = pageImage.VerticalResolution;

            _metafileInfo = metafileInfo;

            _torveRexDoc.PageSize = GraphicsUtils.GetImageSize(pageImage, UnitTypeEnum.Point, 0f, 0f);
            C1PrintDocument doc = Utils.AsC1PrintDocument(Document as object);
            if (doc != null)
            {
                int minPageNo = doc.Pages.MinPageNo;
            }
            _torveRexDoc.AddTarget("page" + pageNo.ToString(), _torveRexDoc.CurrentPage, new System.Drawing.RectangleF(10f, 10f, 1f, 1f));

            _pageNo = pageNo;

            System.Drawing.RectangleF rect = _torveRexDoc.PageRectangle;
#if !PRINT_CORE // 014's DrawMetafile plays no EMF records back (no record callback): links and form fields are not read from the page
            _torveRexDoc.CustomCallback = new PDF.TorveRexDocument.MetafileCallback(PdfCallback);
#endif
            _torveRexDoc.DrawMetafile(pageImage, rect, rect, (pageImage.GetMetafileHeader().Type != System.Drawing.Imaging.MetafileType.Emf), System.Drawing.GraphicsUnit.Pixel);
        }

        protected override void InternalExport()
        {
            _torveRexDoc = new PDF.TorveRexDocument();
            try
            {
                _torveRexDoc.Compression = _useCompression ? PDF.CompressionEnum.Default : PDF.CompressionEnum.None;
                _torveRexDoc.FontType = _embedTrueTypeFonts ? PDF.FontTypeEnum.Embedded : PDF.FontTypeEnum.TrueType;

                _torveRexDoc.ImageQuality = PDF.ImageQualityEnum.High;

                _torveRexDoc.ConformanceLevel = _pdfA2b
                    ? PDF.PdfAConformanceLevel.PdfA2b : PDF.PdfAConformanceLevel.None;

                _torveRexDoc.ParseEmfPlus = this.ParseEmfPlus;

                if (DocumentInfo != null)
                {
                    _torveRexDoc.DocumentInfo.Author = DocumentInfo.Author;
                    _torveRexDoc.DocumentInfo.Creator = DocumentInfo.Creator;
                    _torveRexDoc.DocumentInfo.Producer = DocumentInfo.Producer;
                    _torveRexDoc.DocumentInfo.Subject = DocumentInfo.Subject;
                    _torveRexDoc.DocumentInfo.Title = DocumentInfo.Title;
                    _torveRexDoc.DocumentInfo.Keywords = DocumentInfo.GetKeywordsAsText();
                }

                _security.CopyTo(_torveRexDoc.Security);
                this._viewerPreferences.CopyTo(_torveRexDoc.ViewerPreferences);

                EnumeratePages();

                C1PrintDocument doc = Utils.AsC1PrintDocument(Document as object);
                if (doc != null && doc.Outlines.Count > 0)
                {
                    AddOutlines(doc.Outlines, 1);
                }

                var multDoc = this.Document as C1MultiDocument;
                if (multDoc != null)
                {
                    _torveRexDoc.Bookmarks.Clear();
                    var outlines = multDoc.MakeOutlines();
                    if (outlines.Count > 0)
                    {
                        AddOutlines(outlines, 1);
                    }
                }

                if (_pendingPdfPushButtonActions != null)
                {
                    foreach (PDF.PdfPushButton.Action a in _pendingPdfPushButtonActions)
                    {
                        if (a.ActionType == PDF.ButtonAction.GotoPage)
                        {
                            a.PageNo = Math.Min(a.PageNo, _torveRexDoc.Pages.Count);
                        }
                    }
                }

                if (OutputStream != null)
                    _torveRexDoc.Save(OutputStream);
                else
                {
                    OutputFiles.Add(OutputFileName);
                    _torveRexDoc.Save(OutputFileName);
                }
            }
            finally
            {
                _torveRexDoc = null;
                _metafileInfo = null;
                _pendingLinks = null;
                _pendingPdfPushButtonActions = null;
            }
        }

        protected override void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesToOptionsForm(f);
            PdfOptionsForm form = (PdfOptionsForm)f;
            form.PdfACompatible = PdfACompatible;
            form.UseCompression = UseCompression;
            form.EmbedTrueTypeFonts = EmbedTrueTypeFonts;
            form.FormFields = FormFields;
            form.Encryption = Security.Encryption;
            form.SecurityOwnerPassword = Security.OwnerPassword;
            form.SecurityUserPassword = Security.UserPassword;
            form.SecurityAllowCopyContent = Security.AllowCopyContent;
            form.SecurityAllowEditAnnotations = Security.AllowEditAnnotations;
            form.SecurityAllowPrint = Security.AllowPrint;
            form.SecurityAllowEditContent = Security.AllowEditContent;

            if (_viewerPreferences != null)
            {
                form.ViewerPreferences = _viewerPreferences.Clone();
            }
        }

        protected override void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
            base.CopyPropertiesFromOptionsForm(f);
            PdfOptionsForm form = (PdfOptionsForm)f;
            PdfACompatible = form.PdfACompatible;
            UseCompression = form.UseCompression;
            EmbedTrueTypeFonts = form.EmbedTrueTypeFonts;
            FormFields = form.FormFields;
            Security.Encryption = form.Encryption;
            Security.OwnerPassword = form.SecurityOwnerPassword;
            Security.UserPassword = form.SecurityUserPassword;
            Security.AllowCopyContent = form.SecurityAllowCopyContent;
            Security.AllowEditAnnotations = form.SecurityAllowEditAnnotations;
            Security.AllowPrint = form.SecurityAllowPrint;
            Security.AllowEditContent = form.SecurityAllowEditContent;

            if (form.ViewerPreferences != null)
            {
                if (_viewerPreferences != null)
                    _viewerPreferences.AssignFrom(form.ViewerPreferences);
                else
                    _viewerPreferences = form.ViewerPreferences.Clone();
            }
        }
        /// <summary>
        /// Gets the provider.
        /// </summary>
        public override ExportProvider ExportProvider
        {
            get
            {
                return ExportProviders.PdfExportProvider;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the exporter should compress the output file.
        /// </summary>
        public bool UseCompression
        {
            get { return _useCompression; }
            set { _useCompression = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output should be compatible with the PDF/A standard.
        /// </summary>
        public bool PdfACompatible
        {
            get { return _pdfA2b; }
            set { _pdfA2b = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether True Type fonts should be embedded into the output file.
        /// </summary>
        public bool EmbedTrueTypeFonts
        {
            get { return _embedTrueTypeFonts; }
            set { _embedTrueTypeFonts = value; }
        }

        /// <summary>
        /// A value indicating whether digital forms should be generated (unfilled forms).
        /// </summary>
        public bool FormFields
        {
            get { return _formFields; }
            set { _formFields = value; }
        }

        /// <summary>
        /// Gets the PDF security settings.
        /// </summary>
        public PdfSecurity Security
        {
            get { return _security; }
        }

        /// <summary>
        /// Gets the PDF viewer preferences.
        /// </summary>
        public PdfViewerPreferences ViewerPreferences
        {
            get { return _viewerPreferences; }
        }
        /// <summary>
        /// Gets or sets the dialog form inheriting PdfViewerPreferencesForm class.
        /// Using functions like ShowSettings() method take this form into account.
        /// </summary>
        public Type PdfViewerPreferencesFormClass
        {
            get { return _pdfViewerPreferencesFormClass; }
            set
            {
                if (value != null && !typeof(PdfViewerPreferencesForm).IsAssignableFrom(value))
                    throw new Exception(string.Format(Strings.InvalidClass, value,
                        typeof(PdfViewerPreferencesForm)));

                _pdfViewerPreferencesFormClass = value;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether export should parse EmfPlus records when converting GraphicsPaths to PDF if set to true.
        /// Otherwise this will only be done for the part where the path is set in a comment before passing the image as gdi emf.
        /// </summary>
        public bool ParseEmfPlus { get; set; }
    }
}
