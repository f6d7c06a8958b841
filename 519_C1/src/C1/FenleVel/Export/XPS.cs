using System;
using System.Collections.Generic;
using System.Windows.Xps.Packaging;
using System.Globalization;

using C1.FenleVel;

namespace C1.FenleVel.Export
{
#if PRINT_CORE
    // the engine's long operation (C1.FenleVel's, which the document and exporters raise), not C1.Win's
    using Win = C1.FenleVel;
#endif
    public class XpsExportProvider : ExportProvider
    {
        /// <summary>
        /// Gets a value indicating whether the specified document can be exported by this export provider.
        /// </summary>
        /// <param name="obj">a document to export.</param>
        /// <returns>true if the document can be exported.</returns>
        public override bool CanExportObject(object obj)
        {
            return Utils.IsC1PrintDocument(obj);
        }

        /// <summary>
        /// Gets the value indicating whether the exporter can export documents of a specified type.
        /// </summary>
        /// <param name="documentType">Document type to be exported.</param>
        /// <returns>true if exporter can export the specified document type.</returns>
        public override bool CanExportType(Type documentType)
        {
            return Utils.IsC1PrintDocumentType(documentType);
        }

        /// <summary>
        /// Creates an instance of the exporter that can export documents supported by the provider.
        /// </summary>
        /// <returns>an instance of the exporter.</returns>
        public override Exporter NewExporter()
        {
            return new XpsExporter();
        }

        /// <summary>
        /// Gets an export format name.
        /// </summary>
        public override string FormatName
        {
            get { return C1.FenleVel.Localization.Strings.Export.XpsFormatName; }
        }

        /// <summary>
        /// Gets a preferred order of the export format in the list of export formats.
        /// </summary>
        public override int PreferredOrdinal
        {
            get { return 200; }
        }

        /// <summary>
        /// Gets a default extension for the export format.
        /// </summary>
        public override string DefaultExtension
        {
            get { return "xps"; }
        }

        /// <summary>
        /// Gets the value indicating whether the document can be exported to the specified output stream. 
        /// </summary>
        public override bool CanExportToStream
        {
            get { return false; }
        }

        /// <summary>
        /// Gets the value indicating whether the document can be exported as a range of pages.
        /// </summary>
        /// <returns>false.</returns>
        public override bool CanExportRange(OutputRangeTypeEnum range)
        {
            return false;
        }

        /// <summary>
        /// XPS export always embeds the actual fonts; InternalExport switches the document to this
        /// mode for the duration of the export.
        /// </summary>
        internal static FontHandling FontHandlingMode
        {
            get { return FontHandling.EmbedActualFonts; }
        }

        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected internal override bool ShouldEnsureGeneratedDocument
        {
            get { return false; }
        }
    }

    public class XpsExporter : Exporter
    {
        /// <summary>
        /// Processes a given page image.
        /// </summary>
        /// <param name="pageImage">The image of an added page.</param>
        /// <param name="metafileInfo">An image information.</param>
        /// <param name="pageNo">The index of the current page.</param>
        /// <param name="firstPage">Is this the first page.</param>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void ProcessPage(System.Drawing.Imaging.Metafile pageImage, C1MetafileInfo metafileInfo, int pageNo, bool firstPage)
        {
            throw new NotImplementedException("Not supported in XPS export.");
        }
        /// <summary>
        /// Resets the exporter.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Reset()
        {
            base.Reset();
        }

        /// <summary>
        /// Cleans up all the state that may be left after the previous export.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void Clear()
        {
            base.Clear();
        }

        /// <summary>
        /// Raises and processes the export.
        /// </summary>
        [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
        protected override void InternalExport()
        {
            C1PrintDocument doc = Utils.AsC1PrintDocument(Document);

            if (m_LongOperation != null)
            {
                doc.LongOperation += m_LongOperation;
            }

            // The original font handling is saved so the finally block can put it back after the
            // export forces embedded actual fonts.
            var oldFH = doc.FontHandling;
            if (doc.FontHandling != XpsExportProvider.FontHandlingMode)
            {
                doc.FontHandling = XpsExportProvider.FontHandlingMode;
                // Passing the changed font mode on here, before EnsureGeneratedDocument, lets
                // generation run with the XPS font mode rather than the caller's.
                doc.PropertyChanged(false, false);
            }

            EnsureGeneratedDocument();

            try
            {
                // Only file output is supported, which matches CanExportToStream returning false;
                // a set stream fails inside the try so the document state is still restored.
                if (OutputStream != null)
                    throw new NotSupportedException();

                if (m_LongOperation != null)
                {
                    m_LongOperation(this, new Win.LongOperationEventArgs(0, false));
                }

                // Any existing file is removed first so the package is always written fresh
                // instead of opening an old one.
                if (System.IO.File.Exists(OutputFileName))
                    System.IO.File.Delete(OutputFileName);

                OutputFiles.Add(OutputFileName);
                Export.Xps.XpsC1Doc xps = new Export.Xps.XpsC1Doc(doc, OutputFileName);
                xps.LongOperationEventHandler = m_LongOperation;
                xps.LongOperationEventSender = this;
                xps.Commit();

                if (m_LongOperation != null)
                {
                    m_LongOperation(this, new Win.LongOperationEventArgs(1, false));
                }
            }
            finally
            {
                if (m_LongOperation != null)
                {
                    doc.LongOperation -= m_LongOperation;
                }

                // Restores the caller's font mode even when the export throws; the change is not
                // passed on again here, unlike when it was applied.
                if (doc.FontHandling != oldFH)
                {
                    doc.FontHandling = oldFH;
                }
            }
        }

        public override ExportProvider ExportProvider { get { return new XpsExportProvider(); } }
    }
}




namespace C1.FenleVel.Export.Xps
{
#if PRINT_CORE
    // the engine's long operation (C1.FenleVel's, which the document and exporters raise), not C1.Win's
    using Win = C1.FenleVel;
#endif
    /// <summary>
    /// Intermediary class providing a way to export a C1PrintDocument as an XPS Document.
    /// </summary>
    public class XpsC1Doc : IDisposable
    {
        /// <summary>
        /// Handler for long operations during export.
        /// </summary>
        private Win.LongOperationEventHandler LongOperationEventHandlerField;

        /// <summary>
        /// Sender for long operations during export.
        /// </summary>
        private Object LongOperationEventSenderField;

        /// <summary>
        /// The C1PrintDocument that will be exported.
        /// </summary>
        private C1PrintDocument DocumentField = null;

        /// <summary>
        /// The local XPS packaging wrapper class for generating the XPS Document parts and document structure.
        /// </summary>
        private XpsPackageWriter XpsPackageField;

        /// <summary>
        /// The catalog of the fonts used by the document pages.
        /// </summary>
        private FontCatalog FontCatalogField;

        /// <summary>
        /// The collector of the images used by the document pages.
        /// </summary>
        private ImageCollector ImageCollectorField;

        private Dictionary<EmbeddedFont, XpsFont> embeddedFonts = new Dictionary<EmbeddedFont, XpsFont>();
        private Dictionary<object, PageObject> embeddedImages = new Dictionary<object, PageObject>();

        private Dictionary<string, string> anchorsToLinks = new Dictionary<string, string>();

        public XpsC1Doc(C1PrintDocument c1doc)
            : base()
        {
            DocumentField = c1doc;
            XpsPackageField = new XpsPackageWriter();
            LongOperationEventSender = this;
        }

        public XpsC1Doc(C1PrintDocument c1doc, string filename)
        {
            DocumentField = c1doc;
            XpsPackageField = new XpsPackageWriter(filename);
            LongOperationEventSender = this;
        }

        #region IDisposable Members
        public void Dispose()
        {
            Dispose(true);
        }
        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (XpsPackageField != null)
                {
                    XpsPackageField.Dispose();
                    XpsPackageField = null;
                    DocumentField = null;
                }
            }
        }
        #endregion

        /// <summary>
        /// The C1PrintDocument that this XpsDoc wraps.
        /// </summary>
        public C1PrintDocument Document
        {
            get
            {
                return DocumentField;
            }
        }

        /// <summary>
        /// The resolution at which the XPS Document will be exported.
        /// </summary>
        public Single XpsDpi
        {
            get
            {
                return DocumentField.CreationDpi;
            }
        }

        /// <summary>
        /// The exported XPS document.
        /// </summary>
        public XpsDocument XpsDocument
        {
            get
            {
                return XpsPackageField.XpsDocument;
            }
        }

        /// <summary>
        /// Event handler for long operations.
        /// </summary>
        public Win.LongOperationEventHandler LongOperationEventHandler
        {
            get
            {
                return LongOperationEventHandlerField;
            }
            set
            {
                LongOperationEventHandlerField = value;
            }
        }

        /// <summary>
        /// Event sender for long operations.
        /// </summary>
        public Object LongOperationEventSender
        {
            get
            {
                return LongOperationEventSenderField;
            }
            set
            {
                LongOperationEventSenderField = value;
            }
        }

        /// <summary>
        /// Converts a value in a RenderObject.Unit (such as inches) to the
        /// corresponding value in points for XPS rendering at the Xps device resolution {@link XpsDpi}.
        /// </summary>
        /// <param name="unit">A value in a RenderObject.Unit (such as inches) to convert</param>
        /// <returns>the corresponding value in points</returns>
        public double UnitToXpsPixel(Unit unit)
        {
            return Document.ConvertUnit(unit, UnitTypeEnum.Pixel, XpsDpi);
        }


        /// <summary>
        /// Converts the specified value in render units (RU) to
        /// the corresponding value in XPS pixels ( at the resolution of the XPS driver {@link XpsDpi}).
        /// </summary>
        /// <param name="ru">A coordinate value given in render units (RU)</param>
        /// <returns>The corresponding value in XPS pixels ( at the resolution of the XPS driver {@link XpsDpi}).</returns>
        public double RuToXpsPixel(double ru)
        {
            return Document.FromRU(ru, UnitTypeEnum.Pixel, XpsDpi);
        }


        /// <summary>
        /// Writes the document to an XPS file, overwriting it if it already exists.
        /// </summary>
        public void Commit()
        {
            // A document that is still generating may have an incomplete page list, so committing
            // is refused outright.
            if (Document.IsGenerating)
            {
                throw new Exception("Cannot commit while the document is generating.");
            }

            // create XPS package
            XpsPackageField.Create();
            XpsPackageField.CreateDocument();

            // Outline entries are written before any page, using page indexes found through each
            // node's link target.
            if (Document.Outlines != null && Document.Outlines.Count > 0)
            {
                CreateOutlineLevel(Document.Outlines, 1);
            }


            this.FontCatalogField = new FontCatalog(Document);
            this.ImageCollectorField = new ImageCollector(Document);

            for (int k = 0; k < Document.Pages.Count; k++)
            {
                // do progress tracking here
                if (LongOperationEventHandlerField != null)
                {
                    // Progress is the fraction of pages already written, so page 5 of 20 reports
                    // 0.25; the second argument is false only for the first page.
                    Win.LongOperationEventArgs logArgs = new Win.LongOperationEventArgs((double)k / (Document.Pages.Count), k > 0);

                    LongOperationEventHandlerField(LongOperationEventSenderField, logArgs);

                    // On cancel the loop stops, but the package is still finished and closed, so
                    // the file holds only the pages written so far.
                    if (logArgs.Cancel)
                    {
                        break;
                    }
                }

                PageRenderer xpsRenderer = new PageRenderer(this, k);
                xpsRenderer.WritePage();
            }

            // The closing steps run in this order after all pages, and Close must come last
            // because it flushes and closes the package.
            XpsPackageField.CreateEndDocumentSequence();

            XpsPackageField.CreateFixedDocument();

            CoreDocumentPropertiesPart();

            // Complete the writing process by flushing and closing the package, XpsDocument, & XpsPackage.
            XpsPackageField.Close();

            if (LongOperationEventHandlerField != null)
            {
                LongOperationEventHandlerField(LongOperationEventSenderField, new Win.LongOperationEventArgs(1.0, false));
            }
        }

        internal XpsPackageWriter Package
        {
            get
            {
                return this.XpsPackageField;
            }
        }

        internal FontCatalog Fonts
        {
            get
            {
                return this.FontCatalogField;
            }
        }

        internal ImageCollector Resources
        {
            get
            {
                return this.ImageCollectorField;
            }
        }

        internal Dictionary<EmbeddedFont, XpsFont> EmbeddedFontMap
        {
            get
            {
                return this.embeddedFonts;
            }
        }

        internal Dictionary<object, PageObject> PageObjectMap
        {
            get
            {
                return this.embeddedImages;
            }
        }

        internal Dictionary<string, string> LinkTargetMap
        {
            get
            {
                return this.anchorsToLinks;
            }
        }

        /// <summary>
        /// Returns the link for an anchor and removes it from the map, so each anchor yields its
        /// link target once and later calls return null.
        /// </summary>
        internal string TakeLinkTarget(string anchor)
        {
            if (anchorsToLinks.ContainsKey(anchor))
            {
                string link = anchorsToLinks[anchor];
                anchorsToLinks.Remove(anchor);
                return link;
            }
            return null;
        }

        /// <summary>
        /// Recurses through the outline tree, with level 1 at the top; a node with no target or no
        /// location is written with page index -1.
        /// </summary>
        private void CreateOutlineLevel(OutlineNodeCollection nodes, int level)
        {
            foreach (OutlineNode node in nodes)
            {
                int pageIndex = -1;
                if (node.LinkTarget != null)
                {
                    DocumentLocation loc = node.LinkTarget.GetDocumentLocation(-1, Document);
                    if (loc != null)
                    {
                        pageIndex = loc.PageIndex;
                    }
                }
                Package.CreateOutlineEntry(level, node.Caption, pageIndex);

                if (node.HasChildren)
                {
                    CreateOutlineLevel(node.Children, level + 1);
                }
            }
        }

        private void CoreDocumentPropertiesPart()
        {
            System.IO.Packaging.PackageProperties props = Package.Document.CoreDocumentProperties;
            DocumentInfo info = Document.DocumentInfo;
            // The comment is first used as the content type and may be replaced below by a
            // ContentType entry in the user data.
            props.ContentType = info.Comment;
            props.Created = info.CreationTime;
            // Author is preferred; Creator is used only when Author is null or empty.
            props.Creator = !string.IsNullOrEmpty(info.Author) ? info.Author : info.Creator;
            props.Description = info.Comment;
            System.Text.StringBuilder sb = new System.Text.StringBuilder();
            // Keywords are joined with single spaces and no trailing space; an empty array gives
            // an empty string.
            for (int i = 0; i < info.Keywords.Length; i++)
            {
                sb.Append(info.Keywords[i]);
                if (i < (info.Keywords.Length -1))
                {
                    sb.Append(' ');
                }
            }
            props.Keywords = sb.ToString();
            props.LastModifiedBy = info.Operator;
            props.Modified = info.RevisionTime;
            props.Subject = info.Subject;
            props.Title = info.Title;

            // Entries in the user data override the values set above from the document info, key
            // by key.
            if (info.UserData != null)
            {
                Dictionary<string, string> dic = info.UserData;
                if (dic.ContainsKey("Category"))
                {
                    props.Category = dic["Category"];
                }
                if (dic.ContainsKey("ContentStatus"))
                {
                    props.ContentStatus = dic["ContentStatus"];
                }
                if (dic.ContainsKey("ContentType"))
                {
                    props.ContentType = dic["ContentType"];
                }
                DateTime pdt;
                // Date entries are parsed with the invariant culture; an entry that fails to parse
                // is ignored and the earlier value stays.
                if (dic.ContainsKey("Created") && DateTime.TryParse(dic["Created"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out pdt))
                {
                    props.Created = pdt;
                }
                if (dic.ContainsKey("Creator"))
                {
                    props.Creator = dic["Creator"];
                }
                if (dic.ContainsKey("Description"))
                {
                    props.Description = dic["Description"];
                }
                if (dic.ContainsKey("Identifier"))
                {
                    props.Identifier = dic["Identifier"];
                }
                if (dic.ContainsKey("Keywords"))
                {
                    props.Keywords = dic["Keywords"];
                }
                if (dic.ContainsKey("Language"))
                {
                    props.Language = dic["Language"];
                }
                if (dic.ContainsKey("LastModifiedBy"))
                {
                    props.LastModifiedBy = dic["LastModifiedBy"];
                }
                if (dic.ContainsKey("LastPrinted") && DateTime.TryParse(dic["LastPrinted"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out pdt))
                {
                    props.LastPrinted = pdt;
                }
                if (dic.ContainsKey("Modified") && DateTime.TryParse(dic["Modified"], System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out pdt))
                {
                    props.Modified = pdt;
                }
                if (dic.ContainsKey("Revision"))
                {
                    props.Revision = dic["Revision"];
                }
                if (dic.ContainsKey("Subject"))
                {
                    props.Subject = dic["Subject"];
                }
                if (dic.ContainsKey("Version"))
                {
                    props.Version = dic["Version"];
                }
                if (dic.ContainsKey("Title"))
                {
                    props.Title = dic["Title"];
                }
            }
        }
    }
}
