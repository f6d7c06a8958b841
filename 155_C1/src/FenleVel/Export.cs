// The export framework's bases, in no part: written from their callers (the engine's providers and exporters
// in 155/519/015 Export, C1MultiDocument's Export and the options forms).
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using C1.Win;

namespace C1.FenleVel
{
    /// <summary>The pages an export or print covers: all, a list of page numbers, or a range.</summary>
    public partial class OutputRange
    {
        /// <summary>Every page.</summary>
        public static readonly OutputRange All = new OutputRange();

        private readonly OutputRangeTypeEnum _type;
        private readonly int _fromPage;
        private readonly int _toPage;
        private readonly int[] _pageNumbers;
        private bool _inverted;

        private OutputRange()
        {
            _type = OutputRangeTypeEnum.All;
        }

        /// <summary>The pages from <paramref name="fromPage"/> to <paramref name="toPage"/> (1-based, both in).</summary>
        public OutputRange(int fromPage, int toPage)
        {
            if (fromPage < 1 || toPage < fromPage)
                throw new ArgumentOutOfRangeException(fromPage < 1 ? "fromPage" : "toPage");
            _type = OutputRangeTypeEnum.PageRange;
            _fromPage = fromPage;
            _toPage = toPage;
        }

        /// <summary>All the pages of a document of <paramref name="pageCount"/> pages (the preview's print of all
        /// its pages): the pages from 1 to <paramref name="pageCount"/>.</summary>
        public OutputRange(int pageCount)
            : this(1, pageCount)
        {
        }

        /// <summary>The listed pages (1-based), in the given order.</summary>
        public OutputRange(int[] pageNumbers)
        {
            if (pageNumbers == null)
                throw new ArgumentNullException("pageNumbers");
            _type = OutputRangeTypeEnum.PageList;
            _pageNumbers = (int[])pageNumbers.Clone();
        }

        public OutputRangeTypeEnum Type { get { return _type; } }
        public int FromPage { get { return _fromPage; } }
        public int ToPage { get { return _toPage; } }
        public int[] PageNumbers { get { return _pageNumbers; } }

        /// <summary>Whether the pages go out last to first.</summary>
        public bool Inverted
        {
            get { return _inverted; }
            set
            {
                if (ReferenceEquals(this, All))
                    throw new InvalidOperationException();
                _inverted = value;
            }
        }

        /// <summary>Whether the range holds the 1-based page <paramref name="pageNo"/>.</summary>
        public bool Contains(int pageNo)
        {
            switch (_type)
            {
                case OutputRangeTypeEnum.PageRange:
                    return pageNo >= _fromPage && pageNo <= _toPage;
                case OutputRangeTypeEnum.PageList:
                    return Array.IndexOf(_pageNumbers, pageNo) >= 0;
                default:
                    return pageNo >= 1;
            }
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>The document properties an export format keeps (flags).</summary>
    [Flags]
    public enum DocumentInfoFields
    {
        None = 0,
        Title = 0x1,
        Author = 0x2,
        Operator = 0x4,
        Manager = 0x8,
        Company = 0x10,
        Subject = 0x20,
        Comment = 0x40,
        CreationTime = 0x80,
        RevisionTime = 0x100,
        Creator = 0x200,
        Keywords = 0x400,
        Producer = 0x800,
        All = 0xfff,
    }

    /// <summary>Handles a multi-document's pages being added or changed.</summary>
    public delegate void PagesEventHandler(object sender, PagesEventArgs e);
}

namespace C1.FenleVel.Export
{
    /// <summary>Describes one export format and makes its exporters.</summary>
    public abstract partial class ExportProvider
    {
        /// <summary>The format's name, shown in the Save As dialog.</summary>
        public abstract string FormatName { get; }

        /// <summary>The format's file extension, without the dot.</summary>
        public abstract string DefaultExtension { get; }

        /// <summary>A new exporter of this format.</summary>
        public abstract Exporter NewExporter();

        /// <summary>Whether the provider exports <paramref name="obj"/>: a print document or a report by default.</summary>
        public virtual bool CanExportObject(object obj)
        {
            return obj != null && CanExportType(obj.GetType());
        }

        public virtual bool CanExportType(Type documentType)
        {
            return Utils.IsC1PrintDocumentType(documentType) || typeof(C1.TalleRen.TalleRen).IsAssignableFrom(documentType);
        }

        public virtual bool CanExportToStream { get { return false; } }

        public virtual bool CanExportRange(OutputRangeTypeEnum rangeType)
        {
            return true;
        }

        public virtual bool CanShowOptions { get { return DefaultOptionsFormClass != null; } }

        /// <summary>The options form the exporter shows when ShowOptions is set, or null.</summary>
        public virtual Type DefaultOptionsFormClass { get { return null; } }

        /// <summary>Orders the formats in the Save As dialog, lower first.</summary>
        public virtual int PreferredOrdinal { get { return 1000; } }

        public virtual bool PreviewOutputFileByDefault { get { return false; } }

        /// <summary>The document properties (title, author ...) the format keeps: none by default.</summary>
        public virtual DocumentInfoFields SupportedDocumentInfoFields { get { return DocumentInfoFields.None; } }

        /// <summary>Whether the document is generated before an export of this format starts.</summary>
        protected internal virtual bool ShouldEnsureGeneratedDocument { get { return true; } }

        /// <summary>The file filter line of the format for a file dialog.</summary>
        public string FileFilter
        {
            get { return string.Format("{0} (*.{1})|*.{1}", FormatName, DefaultExtension); }
        }

        /// <summary>The provider's unique key (its class's name, as 016's engine has it), under which the preview
        /// saves and restores its export settings (106's ExportOptions).</summary>
        public virtual string FormatKey
        {
            get { return GetType().Name; }
        }
    }

    /// <summary>The registered providers, by extension and in the dialogs' order.</summary>
    public class ExportProviderCollection : IEnumerable<ExportProvider>
    {
        private readonly List<ExportProvider> _list = new List<ExportProvider>();

        internal void Add(ExportProvider provider)
        {
            _list.Add(provider);
            _list.Sort((a, b) => a.PreferredOrdinal.CompareTo(b.PreferredOrdinal));
        }

        public int Count { get { return _list.Count; } }

        public ExportProvider this[int index] { get { return _list[index]; } }

        /// <summary>The first provider of the extension (with or without its dot, any case), or null.</summary>
        public ExportProvider this[string extension]
        {
            get
            {
                if (string.IsNullOrEmpty(extension))
                    return null;
                string ext = extension.TrimStart('.');
                foreach (ExportProvider p in _list)
                    if (string.Equals(p.DefaultExtension, ext, StringComparison.OrdinalIgnoreCase))
                        return p;
                return null;
            }
        }

        public IEnumerator<ExportProvider> GetEnumerator()
        {
            return _list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return _list.GetEnumerator();
        }
    }

    /// <summary>The export formats the engine knows (a collection of them: RegisteredProviders is the one the
    /// documents share).</summary>
    public partial class ExportProviders : ExportProviderCollection
    {
        public static readonly C1dExportProvider C1dExportProvider = new C1dExportProvider();
        public static readonly C1dbExportProvider C1dbExportProvider = new C1dbExportProvider();
        public static readonly C1dxExportProvider C1dxExportProvider = new C1dxExportProvider();
        public static readonly C1mdxExportProvider C1mdxExportProvider = new C1mdxExportProvider();
        public static readonly XlsExportProvider XlsExportProvider = new XlsExportProvider();
        public static readonly XlsxExportProvider XlsxExportProvider = new XlsxExportProvider();
        public static readonly XpsExportProvider XpsExportProvider = new XpsExportProvider();

        private static ExportProviders _registered;

        /// <summary>The provider of <paramref name="formatKey"/> (an exact match), or null.</summary>
        public ExportProvider FindExportProviderByFormatKey(string formatKey)
        {
            foreach (ExportProvider p in this)
                if (p.FormatKey == formatKey)
                    return p;
            return null;
        }

        /// <summary>Every provider above and the report's formats, in PreferredOrdinal order.</summary>
        public static ExportProviders RegisteredProviders
        {
            get
            {
                if (_registered == null)
                {
                    ExportProviders c = new ExportProviders();
                    c.Add(C1dExportProvider);
                    c.Add(C1dbExportProvider);
                    c.Add(C1dxExportProvider);
                    c.Add(C1mdxExportProvider);
                    c.Add(XlsExportProvider);
                    c.Add(XlsxExportProvider);
                    c.Add(XpsExportProvider);
                    c.Add(PdfExportProvider);
                    c.Add(HtmlExportProvider);
                    c.Add(RtfExportProvider);
                    c.Add(DocxExportProvider);
                    // the report's formats by name (a scan of the assembly's types fails where a WPF-typed field cannot load)
                    foreach (ExportProvider p in new ExportProvider[] { new ReportHTMLDrillDownExportProvider(), new ReportHTMLPagedExportProvider(),
                        new ReportHTMLExportProvider(), new ReportPDFEmbedFontsExportProvider(), new ReportPDFExportProvider(),
                        new ReportPDFProtectedExportProvider(), new ReportPDFPrintUtilExportProvider(), new ReportRTFExportProvider(),
                        new ReportRTFLabelsExportProvider(), new ReportTextExportProvider(), new ReportTextSinglePageExportProvider(),
                        new ReportMetafileExportProvider(), new ReportExcelExportProvider(), new ReportOpenXmlExportProvider(),
                        new ReportTIFFExportProvider() })
                        c.Add(p);
                    _registered = c;
                }
                return _registered;
            }
        }
    }

    /// <summary>Exports a document to a file or stream in one format.</summary>
    public abstract partial class Exporter
    {
        private object _document;
        private OutputRange _range = OutputRange.All;
        private bool _showOptions = true;
        private bool _preview;
        private string _outputFileName;
        private Stream _outputStream;
        private readonly List<string> _outputFiles = new List<string>();

        /// <summary>The progress handler of the running export, handed on to the document.</summary>
        protected LongOperationEventHandler m_LongOperation;

        /// <summary>The provider of this exporter's format.</summary>
        public abstract ExportProvider ExportProvider { get; }

        /// <summary>The document to export (a print document, a report or a multi-document).</summary>
        public object Document
        {
            get { return _document; }
            set { _document = value; }
        }

        public OutputRange Range
        {
            get { return _range; }
            set { _range = value ?? OutputRange.All; }
        }

        /// <summary>Whether Export shows the format's options form first.</summary>
        public bool ShowOptions
        {
            get { return _showOptions; }
            set { _showOptions = value; }
        }

        /// <summary>Whether the written file is opened after the export.</summary>
        public bool Preview
        {
            get { return _preview; }
            set { _preview = value; }
        }

        private string _optionsFormClassName;

        /// <summary>The full name of the options form's class (an ExportOptionsFormBase) that ShowOptions shows
        /// instead of the format's own (the preview's per-format export settings); null or empty for the format's
        /// own form.</summary>
        public string OptionsFormClassName
        {
            get { return _optionsFormClassName; }
            set { _optionsFormClassName = value; }
        }

        public string OutputFileName
        {
            get { return _outputFileName; }
            protected set { _outputFileName = value; }
        }

        public Stream OutputStream
        {
            get { return _outputStream; }
        }

        /// <summary>The files the last export wrote.</summary>
        public List<string> OutputFiles
        {
            get { return _outputFiles; }
        }

        /// <summary>Occurs as the export goes on.</summary>
        public event LongOperationEventHandler LongOperation
        {
            add { m_LongOperation += value; }
            remove { m_LongOperation -= value; }
        }

        /// <summary>Exports the document to a file; false when the options form was cancelled.</summary>
        public bool Export(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                throw new ArgumentNullException("fileName");
            return DoExport(fileName, null);
        }

        /// <summary>Exports the document to a stream, for the formats that can.</summary>
        public bool Export(Stream stream)
        {
            if (stream == null)
                throw new ArgumentNullException("stream");
            ExportProvider provider = ExportProvider;
            if (provider != null && !provider.CanExportToStream)
                throw new NotSupportedException();
            return DoExport(null, stream);
        }

        private bool DoExport(string fileName, Stream stream)
        {
            if (_document == null)
                throw new InvalidOperationException();
            ExportProvider provider = ExportProvider;
            if (provider != null && !provider.CanExportObject(_document))
                throw new ArgumentException(provider.FormatName);
            if (_showOptions && !ShowOptionsDialog())
                return false;
            _outputFiles.Clear();
            _outputFileName = fileName;
            _outputStream = stream;
            Reset();
            try
            {
                InternalExport();
            }
            finally
            {
                _outputStream = null;
                Reset();
            }
            if (_preview && stream == null && CanPreviewOutputFile())
                PreviewOutputFile();
            return true;
        }

        /// <summary>Shows the format's options form over the exporter's settings; false on Cancel.</summary>
        public bool ShowOptionsDialog()
        {
            ExportProvider provider = ExportProvider;
            Type formType = provider == null ? null : provider.DefaultOptionsFormClass;
            if (!string.IsNullOrEmpty(_optionsFormClassName))
            {
                formType = Utils.FindType(_optionsFormClassName);
                if (formType == null || !typeof(ExportOptionsFormBase).IsAssignableFrom(formType))
                    throw new InvalidOperationException("The export options form class '" + _optionsFormClassName + "' is no ExportOptionsFormBase.");
            }
            if (formType == null)
                return true;
            using (ExportOptionsFormBase form = (ExportOptionsFormBase)Activator.CreateInstance(formType))
            {
                CopyPropertiesToOptionsForm(form);
                if (form.ShowDialog() != DialogResult.OK)
                    return false;
                CopyPropertiesFromOptionsForm(form);
                return true;
            }
        }

        /// <summary>Writes the document to OutputStream or OutputFileName.</summary>
        protected abstract void InternalExport();

        /// <summary>Sets the exporter's settings to their defaults (the exporters' constructors call it: 519's
        /// RtfExporter, XlsExporter, 015's HtmlExporter).</summary>
        protected virtual void Clear()
        {
        }

        /// <summary>Readies the exporter for an export (before it, with the output set) and releases what the
        /// export held (when it ends): the exporters' per-export state (015's HtmlExporter's collecting stage, 519's
        /// RtfExporter's lists of written fragments).</summary>
        protected virtual void Reset()
        {
        }

        protected virtual void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
            f.Setup(ExportProvider);
        }

        protected virtual void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
        }

        /// <summary>Generates the document when it has no pages yet and the format asks for it.</summary>
        protected void EnsureGeneratedDocument()
        {
            ExportProvider provider = ExportProvider;
            if (provider != null && !provider.ShouldEnsureGeneratedDocument)
                return;
            C1PrintDocument doc = Utils.AsC1PrintDocument(_document);
            if (_document is C1.TalleRen.TalleRen)
            {
                if (doc == null || doc.Pages.Count == 0)
                    ((C1.TalleRen.TalleRen)_document).Render();
            }
            else if (doc != null && doc.Pages.Count == 0)
                doc.Generate();
        }

        /// <summary>Whether the written file can be opened by the shell.</summary>
        protected virtual bool CanPreviewOutputFile()
        {
            return _outputFileName != null && File.Exists(_outputFileName);
        }

        /// <summary>Opens the written file with the program the shell has for it.</summary>
        protected virtual void PreviewOutputFile()
        {
            System.Diagnostics.Process.Start(_outputFileName);
        }
    }

    /// <summary>The base of the formats' options forms: the provider whose format it sets up.</summary>
    public partial class ExportOptionsFormBase : Form
    {
        private ExportProvider _exportProvider;

        /// <summary>The provider of the format the form sets up (its name titles the form).</summary>
        public ExportProvider ExportProvider
        {
            get { return _exportProvider; }
        }

        /// <summary>Takes the provider and lets the form fill its controls.</summary>
        internal void Setup(ExportProvider provider)
        {
            _exportProvider = provider;
            Init();
        }

        /// <summary>Fills the form's controls for the provider; the exporter's settings come after it.</summary>
        protected virtual void Init()
        {
        }
    }
}
