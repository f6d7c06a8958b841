// Written from the callers (443's ImageFilter, RasterImageFilter, MetafileFilter, HtmlFilter, PdfFilter; 371's
// FlexReport hands a filter its pages and document and runs it): the base of the export filters. It holds the pages to
// write, the range and document information, and where the output goes: one main file or stream, and, for formats
// that write a file a page, files beside the main file or entries of one zip archive.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Windows.Forms;

namespace C1.Win.BeldaTor.Export
{
    public abstract class ExportFilter : IDisposable
    {
        OutputRange _range = OutputRange.All;
        string _fileName;
        Stream _stream;
        Stream _mainStream;
        ZipArchive _zip;
        readonly List<string> _outputFiles = new List<string>();

        /// <summary>The provider of the filter's format.</summary>
        public abstract ExportProvider ExportProvider { get; }

        /// <summary>Writes the pages; called by <see cref="Export"/>.</summary>
        internal abstract void InternalExport(IExecutionContext context);

        /// <summary>Whether the format keeps the document's pages.</summary>
        internal virtual bool IsPaginated()
        {
            return true;
        }

        /// <summary>Whether a range of this kind can be exported: all pages always, a part of them when paginated.</summary>
        public virtual bool CanExportRange(OutputRangeType rangeType)
        {
            return rangeType == OutputRangeType.All || IsPaginated();
        }

        protected virtual void CopyPropertiesToOptionsForm(ExportOptionsFormBase f)
        {
        }

        protected virtual void CopyPropertiesFromOptionsForm(ExportOptionsFormBase f)
        {
        }

        /// <summary>Whether the source shows the options dialog before it exports.</summary>
        public bool ShowOptions { get; set; }

        /// <summary>Shows the format's options dialog; the settings change only when it is closed with OK.</summary>
        public bool ShowOptionsDialog()
        {
            var type = ExportProvider.OptionsFormClass;
            if (type == null)
                return true;
            using (var f = (ExportOptionsFormBase)Activator.CreateInstance(type))
            {
                CopyPropertiesToOptionsForm(f);
                if (f.ShowDialog() != DialogResult.OK)
                    return false;
                CopyPropertiesFromOptionsForm(f);
                return true;
            }
        }

        /// <summary>Runs the export and closes what it opened, even when it fails or is cancelled.</summary>
        internal void Export(IExecutionContext context)
        {
            try
            {
                InternalExport(context);
            }
            finally
            {
                EndExport();
            }
        }

        /// <summary>The stream of the main output: <see cref="Stream"/> if set, else the file <see cref="FileName"/>.</summary>
        internal Stream GetMainStream()
        {
            if (_stream != null)
                return _stream;
            if (_mainStream == null)
            {
                _mainStream = File.Create(_fileName);
                _outputFiles.Add(_fileName);
            }
            return _mainStream;
        }

        /// <summary>
        /// A stream for the output file <paramref name="fileName"/> (a page's image, a picture of an HTML page): an entry
        /// of one zip archive when <see cref="UseZipForMultipleFiles"/> is set or the output is a stream, else a file
        /// beside <see cref="FileName"/> named after it ("out/rep.html" and "img1.png" give "out/rep_img1.png").
        /// </summary>
        internal Stream GetStream(string fileName)
        {
            if (UseZipForMultipleFiles || _stream != null || string.IsNullOrEmpty(_fileName))
            {
                if (_zip == null)
                    _zip = new ZipArchive(GetMainStream(), ZipArchiveMode.Create, _stream != null);
                return _zip.CreateEntry(fileName).Open();
            }
            string path;
            if (Path.IsPathRooted(fileName))
                path = fileName;
            else if (string.Equals(Path.GetFileName(_fileName), fileName, StringComparison.OrdinalIgnoreCase))
                path = _fileName;
            else
                path = Path.Combine(Path.GetDirectoryName(Path.GetFullPath(_fileName)),
                    string.Format("{0}_{1}", Path.GetFileNameWithoutExtension(_fileName), fileName));
            _outputFiles.Add(path);
            return File.Create(path);
        }

        void EndExport()
        {
            if (_zip != null)
            {
                _zip.Dispose();
                _zip = null;
                _mainStream = null;
            }
            if (_mainStream != null)
            {
                _mainStream.Dispose();
                _mainStream = null;
            }
            if (_stream != null)
                _stream.Flush();
        }

        public virtual void Dispose()
        {
            EndExport();
        }

        /// <summary>The file written; with a format that writes several files, the name the others are named after.</summary>
        public string FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }

        /// <summary>The stream written in place of a file.</summary>
        public Stream Stream
        {
            get { return _stream; }
            set { _stream = value; }
        }

        /// <summary>Whether the files of a format that writes several go into one zip archive.</summary>
        public bool UseZipForMultipleFiles { get; set; }

        /// <summary>The files written by the last export.</summary>
        public List<string> OutputFiles
        {
            get { return _outputFiles; }
        }

        public OutputRange Range
        {
            get { return _range; }
            set { _range = value ?? OutputRange.All; }
        }

        /// <summary>The document information written, in place of the document's own.</summary>
        public DocumentInfo DocumentInfo { get; set; }

        /// <summary>The source the document comes from, when one exports it (HtmlFilter asks it which modes it has).</summary>
        public BeldaTorSource DocumentSource { get; internal set; }

        /// <summary>The document whose pages are written; set by the document's source for the export.</summary>
        public BeldaTor Document { get; internal set; }

        /// <summary>The page settings of the source's document (a report's layout), set by the source for the export.</summary>
        public C1PageSettings PageSettings { get; set; }

        /// <summary>The pages written; set by the document's source for the export.</summary>
        public IList<C1Page> Pages { get; internal set; }

        /// <summary>The number of the last page, when the source knows it before the export.</summary>
        internal int? MaxPageNumber { get; set; }
    }

    /// <summary>The base of the filters that draw the pages one by one: prepare, write each page of the range, finish.</summary>
    public abstract class GraphicsFilter : ExportFilter
    {
        internal virtual void Init() { }
        internal abstract void ExportPage(C1Page page);
        internal virtual void ExportFinished() { }
        internal virtual void Deinit() { }

        internal virtual int GetPageCount()
        {
            return Pages.Count;
        }

        internal override void InternalExport(IExecutionContext context)
        {
            Init();
            try
            {
                int count = GetPageCount();
                int total = Range.GetPageCount(1, count);
                int done = 0;
                var pageNumbers = Range.GetEnumerator(1, count);
                while (pageNumbers.MoveNext())
                {
                    ExportPage(Pages[pageNumbers.Current - 1]);
                    IExecutionContextExt.LongOperationThrowIfCancelled(context, (double)++done / total);
                }
                ExportFinished();
            }
            finally
            {
                Deinit();
            }
        }
    }
}
