using System;
using System.Collections.Generic;
using System.Diagnostics;
using C1.FenleVel;
using System.Windows;
using System.Windows.Documents;
using System.Text.RegularExpressions;
using System.Reflection;
using System.Drawing;
using C1.TalleRen;
using FontHolder = C1.TalleRen.Util.FontHolder;
using C1.FenleVel.Export;
using System.Collections;

namespace C1.FenleVel.Scripting.TalleRenScript.Wrappers
{
    /// <summary>
    /// Wrapper for TalleRen objects.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
        [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class TalleRen
    {
        #region fields
        // The underlying render report
        private RenderReport _renderReport;
        // if this is a subreport of another TalleRen - store parent here
        private TalleRen _parentReport;
        // document this report belongs to
        private C1PrintDocument _document;
        // report info
        private ReportInfo _reportInfo;
        // default font
        FontHolder _font;
        // sorted fields
        List<Field> _fieldList;
        // collections
        FieldCollection _fields;
        SectionCollection _sections;
        GroupCollection _groups;
        // layout
        Layout _layout;
        // data source
        DataSource _dataSource;

        #endregion

        #region constructors

        /// <summary>
        /// Shared setup for both wrapper kinds; the font is set by the public constructors because
        /// it depends on whether the style comes from a render report or a document.
        /// </summary>
        private TalleRen()
        {
            _reportInfo = new ReportInfo(this);

            _fieldList = new List<Field>();

            _fields = new FieldCollection(this);
            _sections= new SectionCollection();
            _groups = new GroupCollection();
            _layout = new Layout(this);
            _dataSource = new DataSource(this);
        }

        /// <summary>
        /// Used for a parent report or a subreport; _document stays null, so every property that
        /// checks _document falls back to the render report's own members.
        /// </summary>
        private TalleRen(RenderReport renderReport, TalleRen parentReport):this()
        {
            _renderReport = renderReport;
            _parentReport = parentReport;
            _font = renderReport.Style.CreateFontHolder();
        }

        /// <summary>
        /// Used for the top-level document of a loaded report; _renderReport stays null, so the
        /// RenderReport property returns null for this wrapper.
        /// </summary>
        private TalleRen(C1PrintDocument document)
            : this()
        {
            _document = document;
            _font = document.Style.CreateFontHolder();
        }
        #endregion

        #region methods

        /// <summary>
        /// Wraps the field and, when it hosts a subreport, wraps that subreport first with this
        /// report as its parent, so subreports nest to any depth.
        /// </summary>
        private void ParseRenderField(RenderField renderField, Section section)
        {
            TalleRen subReport=null;
            if (renderField.SubReport != null)
            {
                subReport = FromRenderReport(renderField.SubReport, this);
            }

            // create new field and add it to the collections.
            Field field = new Field(renderField, section, subReport);
            _fields.Add(field);
        }

        /// <summary>
        /// Adds the section before its fields, so each field can refer to a section that is already
        /// registered.
        /// </summary>
        private void ParseRenderSection(RenderSection renderSection)
        {
            // create the new Section object
            Section section = new Section(renderSection, this);

            // add to collections
            _sections.Add(section);

            // iterate fields
            if (renderSection.HasChildren)
            {
                for (int i = 0; i < renderSection.Children.Count; i++)
                {
                    // The cast assumes that every child of a section is a RenderField; any other
                    // child type throws an InvalidCastException.
                    ParseRenderField((RenderField)renderSection.Children[i], section);
                }
            }
        }

        /// <summary>
        /// Walks a group area recursively: only Detail and GroupHeader/GroupFooter 1 to 4 sections
        /// are wrapped, and nested areas become nested groups.
        /// </summary>
        private void ParseRenderArea(RenderArea renderArea)
        {
            // create the new Group object
            Group group = new Group(renderArea, this);

            // add to collections
            _groups.Add(group);

            // Groups are added in the order they are met, parent before child, so the group list
            // is in depth-first order.
            foreach (RenderObject child in renderArea.Children)
            {
                RenderSection renderSection = child as RenderSection;
                if (renderSection != null)
                {
                    if (renderSection.Type == SectionTypeEnum.Detail ||
                        renderSection.Type == SectionTypeEnum.GroupHeader1 ||
                        renderSection.Type == SectionTypeEnum.GroupFooter1 ||
                        renderSection.Type == SectionTypeEnum.GroupHeader2 ||
                        renderSection.Type == SectionTypeEnum.GroupFooter2 ||
                        renderSection.Type == SectionTypeEnum.GroupHeader3 ||
                        renderSection.Type == SectionTypeEnum.GroupFooter3 ||
                        renderSection.Type == SectionTypeEnum.GroupHeader4 ||
                        renderSection.Type == SectionTypeEnum.GroupFooter4)
                    {
                        ParseRenderSection(renderSection);
                    }
                }
                else
                {
                    // Any non-section child is taken to be a RenderArea; other object types throw
                    // an InvalidCastException here.
                    ParseRenderArea((RenderArea)child);
                }
            }
        }

        /// <summary>
        /// Only Detail, Header and Footer sections are wrapped at report level; page header and
        /// footer are handled only in FromDocument.
        /// </summary>
        private void ParseRenderReport(RenderReport renderReport)
        {
            foreach (RenderObject child in renderReport.Children)
            {
                RenderSection renderSection = child as RenderSection;
                if (renderSection != null)
                {
                    if (renderSection.Type == SectionTypeEnum.Detail ||
                        renderSection.Type == SectionTypeEnum.Header ||
                        renderSection.Type == SectionTypeEnum.Footer)
                    {
                        ParseRenderSection(renderSection);
                    }
                }
                else
                {
                    ParseRenderArea((RenderArea)child);
                }
            }

            // sort the objects by tree order
            _sections.Sort(SectionsComparer.Instance);
            // _fieldList is sorted here, but it is not filled in this file, so the sort affects
            // only what the field collection adds to it.
            _fieldList.Sort(FieldsComparer.Instance);

            // keep a link to this TalleRen from the underlying RenderReport.
            renderReport.Wrapper = this;
        }

        /// <summary>
        /// Parses an upper level C1PrintDocument created from a previously loaded
        /// .flxr file.
        /// </summary>
        internal static TalleRen FromDocument(C1PrintDocument document)
        {
            // The assertion only fires in debug builds; in a release build a null document throws
            // in the constructor instead.
            System.Diagnostics.Debug.Assert(document != null);
            TalleRen report = new TalleRen(document);

            // PageHeader is accepted here as well, unlike in ParseRenderReport, because the
            // document body holds the page header directly.
            foreach (RenderObject child in document.Body.Children)
            {
                RenderSection renderSection = child as RenderSection;
                if (renderSection != null)
                {
                    if ( renderSection.Type == SectionTypeEnum.Detail ||
                         renderSection.Type == SectionTypeEnum.Header ||
                         renderSection.Type == SectionTypeEnum.Footer ||
                         renderSection.Type == SectionTypeEnum.PageHeader)
                    {
                        report.ParseRenderSection(renderSection);
                    }
                }
                else
                {
                    report.ParseRenderArea((RenderArea)child);
                }
            }

            // page footer is taken from the document's default layout
            if (document.PageLayouts.Default.PageFooter != null)
                report.ParseRenderSection((RenderSection)document.PageLayouts.Default.PageFooter);

            // Sorting after the page footer is added puts that footer in its type order, not in
            // the order it was parsed.
            report._sections.Sort(SectionsComparer.Instance);
            report._fieldList.Sort(FieldsComparer.Instance);
            return report;
        }

        /// <summary>
        /// Creates a wrapper for a RenderReport; the parent report is given
        /// when the render report is a subreport.
        /// </summary>
        internal static TalleRen FromRenderReport(RenderReport renderReport, TalleRen parentReport)
        {
            // The assertion only fires in debug builds; in a release build a null render report
            // throws in the constructor when it reads Style.
            System.Diagnostics.Debug.Assert(renderReport != null, "Must have a render report");

            // create a new Report object
            TalleRen report = new TalleRen(renderReport, parentReport);
            report.ParseRenderReport(renderReport);

            return report;
        }
        #endregion

        #region public script methods and properties

        // underlying render report
        internal RenderReport RenderReport
        {
            get { return _renderReport; }
        }

        // underlying document
        internal C1PrintDocument Document
        {
            get 
            {
                if (_document != null)
                    return _document;

                // Subreport wrappers have no document of their own and use the one their render
                // report belongs to.
                return _renderReport.Document;
            }
        }

        // sorted fields
        internal List<Field> FieldList
        {
            get { return _fieldList; } 
        }

        /// <summary>
        /// Defines the name of the report
        /// Used to identify reports in the cache
        /// </summary>
        public string ReportName
        {
            get
            {
                if (_document == null)
                    return _renderReport.Name;
                // For the top-level report the name is kept as a document tag, and it is an empty
                // string if that tag was never set.
                return (string)_document.GetTagValue("ImportedDataName", string.Empty);
            }
            set
            {
                if (_document == null)
                    _renderReport.Name = value;
                else
                    _document.SetTagValue("ImportedDataName", value);
            }
        }

        /// <summary>
        /// Gets the report information.
        /// </summary>
        public ReportInfo ReportInfo
        {
            get { return _reportInfo; }
        }

        /// <summary>
        /// Gets the <see cref="DataSource"/> that supplies data to this report.
        /// </summary>
        public DataSource DataSource
        {
            get { return _dataSource; }
        }

        /// <summary>
        /// Gets the <see cref="Layout"/> object of the report.
        /// </summary>
        public Layout Layout
        {
            get { return _layout; }
        }

        /// <summary>
        /// Gets the default <see cref="FontHolder"/> to be used in this report and its controls. 
        /// </summary>
        public FontHolder Font
        {
            get { return _font; }
        }

        /// <summary>
        /// Gets or sets the maximum number of pages that can be generated.
        /// </summary>
        public int MaxPages
        {
            get
            {
                // The document stores "no limit" as a non-positive value; scripts always see that
                // case as 0.
                return Document.MaxPages > 0 ? Document.MaxPages : 0;
            }
            set
            {
                // Any value of zero or less is stored as -1, meaning no page limit, so setting -5
                // and then reading gives 0.
                Document.MaxPages = value <= 0 ? -1 : value;
            }
        }

        /// <summary>
        /// Gets or sets whether the document should handle other events.
        /// </summary>
        public bool DoEvents
        {
            get { return Document.DoEvents; }
            set { Document.DoEvents = value; }
        }

        /// <summary>
        /// Gets or sets the script executed when the report starts.
        /// </summary>
        public string OnOpen
        {
            get 
            {
                if (_document == null)
                    return _renderReport.DataProcessingStartingScript;
                return _document.DocumentStartingScript;                
            }
            set
            {
                if (_document == null)
                    _renderReport.DataProcessingStartingScript = value;
                else
                    _document.DocumentStartingScript = value;
            }
        }

        /// <summary>
        /// Gets or sets the script executed when the report finishes.
        /// </summary>
        public string OnClose
        {
            get
            {
                if (_document == null)
                    return _renderReport.DataProcessingFinishedScript;
                return _document.DocumentEndedScript; 
            }
            set
            {
                if (_document == null)
                    _renderReport.DataProcessingFinishedScript = value;
                else
                    _document.DocumentEndedScript = value;
            }
        }

        /// <summary>
        /// Gets or sets the current page number.
        /// </summary>
        public int Page
        {
            // If there is no current page this throws a NullReferenceException, whereas the setter
            // skips that case silently.
            get { return Document.CurrentPage.PageNo; }
            set
            {
                var currentPage = Document.CurrentPage;
                // Sets the page number from the current page onward instead of only relabelling
                // the one page, so the pages that follow are renumbered too.
                if (currentPage != null)
                    Document.ChangePageNumbering(currentPage.Index, new PageNumberingChange(PageNumberingChangeModeEnum.Set, value));
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the document generation should be cancelled. 
        /// </summary>
        public bool Cancel
        {
            get { return Document.Cancel; }
            set { Document.Cancel = value; }
        }

        /// <summary>
        /// Returns whether document is executing. 
        /// </summary>
        public bool IsBusy
        {
            get { return Document.BusyState != BusyStateEnum.Idle; }
        }

        /// <summary>
        /// Gets or sets user data associated with the report.
        /// </summary>
        public object Tag
        {
            get
            {
                if (_document == null)
                    return _renderReport.UserData;
                return _document.GetTagValue("ImportedDataTag", null);
            }
            set
            {
                if (_document == null)
                    _renderReport.UserData = value;
                else
                    _document.SetTagValue("ImportedDataTag", value);
            }
        }

        /// <summary>
        /// If <see cref="TalleRen"/> is a subreport, this property points to its parent report.
        /// </summary>
        public TalleRen ParentReport
        {
            get { return _parentReport; }
        }

        /// <summary>
        /// Gets the collection of Group objects for a report.
        /// </summary>
        public GroupCollection Groups
        {
            get { return _groups; }
        }

        /// <summary>
        /// Gets the collection of Section objects for a report.
        /// </summary>
        public SectionCollection Sections
        {
            get { return _sections; }
        }

        /// <summary>
        /// Gets the collection of Field objects for a report.
        /// </summary>
        public FieldCollection Fields
        {
            get { return _fields; }
        }

        /// <summary>
        /// Gets or sets whether the printer page size should be used when creating the report.
        /// </summary>
        public bool UsePrinterResolution
        {
            get
            {
                return Document.PageLayouts.Default.PageSettings.UsePrinterPaperSize;
            }
            set
            {
                Document.PageLayouts.Default.PageSettings.UsePrinterPaperSize = value;

                // Turning printer sizing on measures with a printer information context; if no
                // printer qualifies, or turning it off, layout falls back to bitmap-based
                // measuring.
                if (value)
                {
                    // create a screen-compatible DC using printer metrics.
                    string printerName = PrinterUtil.FindBestPrinter(300F);
                    if (printerName != null)
                    {
                        // If the information context cannot be created, the creation graphics are
                        // left as they were.
                        IntPtr hdc = PrinterUtil.CreatePrinterIC(printerName);
                        if (hdc != IntPtr.Zero)
                        {
                            Document.CreationGraphicsHolder = GraphicsHolder.FromDC(hdc);
                        }
                    }
                    else
                    {
                        Document.CreationGraphicsHolder = GraphicsHolder.FromBitmap();
                    }
                }
                else
                {
                    Document.CreationGraphicsHolder = GraphicsHolder.FromBitmap();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the script objects ("This", "DateField", "PageField") should be exposed.
        /// </summary>
        public bool ExposeScriptObjects
        {
            get
            {
                if (_document == null)
                    return _renderReport.ExposeScriptObjects;
                // For the top-level report the tag defaults to true when it is missing.
                return (bool)_document.GetTagValue("ImportedDataExposeScriptObjects", true);                
            }
            set
            {
                if (_document == null)
                    _renderReport.ExposeScriptObjects = value;
                else
                    _document.SetTagValue("ImportedDataExposeScriptObjects", value);
            }
        }

        #endregion

        #region private classes

        /// <summary>
        /// Orders sections by the numeric value of their type enumeration.
        /// </summary>
        private class SectionsComparer : IComparer<Section>
        {
            public static SectionsComparer Instance = new SectionsComparer();

            int IComparer<Section>.Compare(Section x, Section y)
            {
                // Subtraction is used as the comparison; enum values are small, so the result
                // cannot overflow.
                return ((int)x.Type) - ((int)y.Type);
            }
        }
        
        private class FieldsComparer : IComparer<Field>
        {
            public static FieldsComparer Instance = new FieldsComparer();

            /// <summary>
            /// Print order: section first, then fields that overlap vertically by KeepTogether and
            /// ZOrder, then top position, anchor, non-transparent before transparent background,
            /// and finally left position.
            /// </summary>
            int IComparer<Field>.Compare(Field x, Field y)
            {
                int retVal;
                retVal = ((int)x.Section) - ((int)y.Section);
                if (retVal != 0)
                    return retVal;
                // Fields overlap when either top lies within the other's vertical span; touching
                // edges count as overlap, for example a top of 1.0 with height 0.5 against a top
                // of 1.5.
                if ((x.Top >= y.Top && x.Top <= (y.Top + y.Height)) || (y.Top >= x.Top && y.Top <= (x.Top + x.Height)))
                {
                    // if they overlap vertically, sort according to their ZOrder property
                    // unless one of them has to stay on one page (KeepTogether is true,
                    // the other doesn't).
                    if (!x.ParentSection.KeepTogether && x.KeepTogether != y.KeepTogether)
                    {
                        // A field that keeps together is placed before one that does not, but only
                        // when the section itself does not keep together.
                        return (x.KeepTogether ? -1 : 1);
                    }

                    retVal = x.ZOrder - y.ZOrder;
                    if (retVal != 0)
                        return retVal;
                }

                // Positions are scaled by 100 before truncation, so differences under 0.01 compare
                // as equal; for example, 1.234 against 1.236 gives 0.
                retVal = (int)(100 * x.Top - 100 * y.Top);
                if (retVal != 0)
                    return retVal;
                retVal = (int)x.Anchor - (int)y.Anchor;
                if (retVal != 0)
                    return retVal;

                // fields that have their BackColor set to transparent go last
                if (x.BackColor != y.BackColor)
                {
                    // When both colors differ and both are transparent, the comparison falls
                    // through to the left position.
                    if (Utils.IsColorTransparent(x.BackColor))
                        return 1;
                    if (Utils.IsColorTransparent(y.BackColor))
                        return -1;
                }

                retVal = (int)(100 * x.Left - 100 * y.Left);
                return retVal;
            }
        }
        #endregion
    }
}
