// In no part under C1.FenleVel: the multi-document item handlers' base that 155's handlers derive from
// (C1PrintDocumentBasedHandler, C1PrintDocumentHandler, ReportBasedHandler and the report handlers), written from
// their overrides and calls and from the generation steps 018's C1MultiDocument asks of its items. It joins 519's
// DocumentHandler (another recovery of the same base: the storage, the loading and saving of a document, the
// page lookups), adding the generation protocol (prepare, parameters, first and second pass, finish) under the
// names 155's handlers override; DocumentData (a handler's stored data as a part of the multi-document's file),
// DocumentLoader (the progress range a load or save reports into) and the item's generation steps as 018 names
// them.
using System;
using System.IO;
using System.Drawing.Imaging;

namespace C1.FenleVel
{
    /// <summary>A handler's stored data (the bytes of a document or report, or the file that holds them), as the
    /// multi-document's serializer writes it.</summary>
    internal class DocumentData : C1.FenleVel.Serialization.IC1SerializableObject
    {
        private byte[] _data;
        private string _fileName;

        /// <summary>For the XML serializer (the C1dx form of a multi-document), which reads the data as text.</summary>
        private DocumentData()
        {
        }

        public DocumentData(byte[] data, string fileName)
        {
            _data = data;
            _fileName = fileName;
        }

        public byte[] Data
        {
            get { return _data; }
        }

        public string FileName
        {
            get { return _fileName; }
        }

        // the C1dx form keeps the stored document itself (its bytes, or the file's), as base64 text
        void C1.FenleVel.Serialization.IC1SerializableObject.SetParent(object parent)
        {
        }

        void C1.FenleVel.Serialization.IC1SerializableObject.AfterDeserialization(SerializerBase serializer)
        {
        }

        string C1.FenleVel.Serialization.IC1SerializableObject.Text
        {
            get
            {
                using (Stream stream = Stream)
                {
                    if (stream == null)
                        return null;
                    MemoryStream copy = new MemoryStream();
                    stream.CopyTo(copy);
                    return Convert.ToBase64String(copy.ToArray());
                }
            }
            set
            {
                _data = string.IsNullOrEmpty(value) ? null : Convert.FromBase64String(value.Trim());
                _fileName = null;
            }
        }

        /// <summary>The data to read: the bytes where there are any, else the file (null where neither is).</summary>
        public Stream Stream
        {
            get
            {
                if (_data != null && _data.Length > 0)
                    return new MemoryStream(_data, false);
                if (!string.IsNullOrEmpty(_fileName) && File.Exists(_fileName))
                    return new FileStream(_fileName, FileMode.Open, FileAccess.Read, FileShare.Read);
                return null;
            }
        }
    }

    /// <summary>A TalleRen report definition's data.</summary>
    internal class TalleRenData : DocumentData
    {
        public TalleRenData(byte[] data, string fileName)
            : base(data, fileName)
        {
        }
    }

    /// <summary>An RDL report definition's data.</summary>
    internal class FendaRioReportData : DocumentData
    {
        public FendaRioReportData(byte[] data, string fileName)
            : base(data, fileName)
        {
        }
    }

    /// <summary>How a document is loaded or saved by a handler: the part of the multi-document's progress the
    /// load reports into, or none.</summary>
    internal class DocumentLoader
    {
        /// <summary>A load or save that reports no progress.</summary>
        public static readonly DocumentLoader Default = new DocumentLoader(ProgressRange.Empty);

        private readonly ProgressRange _range;

        public DocumentLoader(ProgressRange range)
        {
            _range = range;
        }

        public bool SuppressProgress
        {
            get { return _range.IsEmpty; }
        }

        /// <summary>The multi-document's progress where the load is <paramref name="complete"/> (0 to 1) done.</summary>
        public double ScaleProgress(double complete)
        {
            return _range.ScaleComplete(complete);
        }
    }

    /// <summary>The base of 155's item handlers: 519's DocumentHandler with the generation steps the
    /// multi-document takes each item through, and the names 155's handlers call.</summary>
    internal abstract class DocHandlerBase : DocumentHandler
    {
        private DataStorage _documentStorage;
        private GenerationStateEnum _generationState;
        private bool _prepared;

        internal DocHandlerBase()
        {
        }

        protected DocHandlerBase(C1MultiDocumentItem owner)
            : base(owner)
        {
        }

        #region what the handlers call
        /// <summary>The item the handler makes the document of.</summary>
        protected C1MultiDocumentItem Owner
        {
            get { return DocumentItem; }
        }

        /// <summary>The generated document's storage.</summary>
        protected DataStorage DocumentStorage
        {
            get
            {
                if (_documentStorage == null)
                    _documentStorage = new DataStorage(Storage);
                return _documentStorage;
            }
        }

        /// <summary>The multi-document's current generation (its item and progress range).</summary>
        internal GenerateData GenerateData
        {
            get { return MultiDocument.GenerateData; }
        }

        public GenerationStateEnum GenerationState
        {
            get { return _generationState; }
        }

        public bool Prepared
        {
            get { return _prepared; }
        }

        protected C1PrintDocument LoadC1PrintDocument(Stream stream, ProgressRange pr)
        {
            return LoadPrintDocument(stream, new DocumentLoader(pr));
        }

        protected void SaveC1PrintDocument(C1PrintDocument doc, Stream stream, ProgressRange pr)
        {
            SavePrintDocument(doc, stream, new DocumentLoader(pr));
        }

        protected void BuildAnchors(C1PrintDocument doc, C1AnchorInfoCollection anchors)
        {
            FillAnchorInfo(doc, anchors);
        }
        #endregion

        #region the generation steps
        public void Prepare()
        {
            if (_prepared)
                return;
            InternalPrepare();
            _prepared = true;
        }

        public void Unprepare()
        {
            if (!_prepared)
                return;
            InternalUnprepare();
            _prepared = false;
        }

        public virtual void PrepareForGeneration()
        {
            _generationState = GenerationStateEnum.NotStarted;
        }

        /// <summary>Asks the item's parameters (false where the user cancelled).</summary>
        public bool GeneratePrepareParameters()
        {
            _generationState = GenerationStateEnum.PrepareParameters;
            return InternalGeneratePrepareParameters();
        }

        /// <summary>Generates the item's pages where they are outdated, else counts the stored ones in.</summary>
        public void GenerateFirstPass()
        {
            _generationState = GenerationStateEnum.FirstPass;
            if (GenerationNeeded)
                InternalGenerateFirstPass();
            else
                Owner.PageCount = DocPageCount;
        }

        public void GenerateSecondPass()
        {
            _generationState = GenerationStateEnum.SecondPass;
            InternalGenerateSecondPass();
        }

        public void FinishGeneration()
        {
            try
            {
                InternalFinishGeneration();
            }
            finally
            {
                _generationState = GenerationStateEnum.NotStarted;
            }
        }

        public virtual void UpdateOutlines()
        {
        }

        public virtual void ClearGeneratedInfo()
        {
            _generationState = GenerationStateEnum.NotStarted;
        }

        protected abstract void InternalPrepare();

        protected abstract void InternalUnprepare();

        protected abstract bool InternalGeneratePrepareParameters();

        protected abstract void InternalGenerateFirstPass();

        protected abstract void InternalGenerateSecondPass();

        protected virtual void InternalFinishGeneration()
        {
        }

        /// <summary>The number of pages the stored document has (0 where none is generated).</summary>
        protected abstract int DocPageCount { get; }

        /// <summary>Whether the item's document must be generated anew.</summary>
        protected abstract bool GenerationNeeded { get; }
        #endregion

        #region the document, its pages and their links
        /// <summary>Stores the document (a C1PrintDocument or a report) as the item's; <paramref name="pr"/> is
        /// the part of the progress the save reports into.</summary>
        public abstract void SetDocument(object document, ProgressRange pr);

        /// <summary>The stored document, loaded anew (null where none is stored).</summary>
        public abstract object GetDocument(ProgressRange pr);

        /// <summary>A location within the item's document as a location of the multi-document.</summary>
        public virtual DocumentLocation ItemDocumentLocationToGlobal(DocumentLocation documentLocation)
        {
            return TranslateLocation(documentLocation);
        }

        public abstract C1HyperlinkInfoCollection GetPageHyperlinks(int itemPageIndex, float dpiX, float dpiY);

        /// <summary>The page count shown on the page (int.MinValue where the handler does not change it).</summary>
        public virtual int GetPageCount(C1Page page)
        {
            return int.MinValue;
        }

        public override void LoadDocument(object inDocument, DocumentLoader loader)
        {
            SetDocument(inDocument, loader == DocumentLoader.Default ? ProgressRange.Empty : ProgressRange.Full);
        }

        public override object GetDocumentObject(DocumentLoader loader)
        {
            return GetDocument(ProgressRange.Empty);
        }

        public override int GetPageNumberFor(C1Page page)
        {
            return GetPageNo(page);
        }

        public override C1HyperlinkInfoCollection GetHyperlinks(int pageIndex, float x, float y)
        {
            return GetPageHyperlinks(pageIndex, x, y);
        }

        public override void ResetPages()
        {
            ClearGeneratedInfo();
        }

        protected override void OnAcquire()
        {
            Prepare();
        }

        protected override void OnRelease()
        {
            Unprepare();
        }

        protected override bool IsDocumentValid()
        {
            return !GenerationNeeded;
        }

        protected override void GeneratePages()
        {
            GenerateFirstPass();
        }

        protected override void RenderDocumentPages()
        {
            GenerateSecondPass();
        }

        protected override int GeneratedPageCount
        {
            get { return DocPageCount; }
        }

        protected override bool IsPagesGenerated
        {
            get { return !GenerationNeeded; }
        }
        #endregion

        /// <summary>A handler's storage under the names 155's handlers call, over 519's document storage.</summary>
        protected class DataStorage
        {
            private readonly DocumentStorage _storage;

            public DataStorage(DocHandlerBase owner)
                : this(new DocumentStorage(owner))
            {
            }

            public DataStorage(DocumentStorage storage)
            {
                _storage = storage;
            }

            public byte[] Data
            {
                get { return _storage.Data; }
            }

            public string FileName
            {
                get { return _storage.FilePath; }
            }

            public bool IsEmpty
            {
                get { return _storage.IsEmpty; }
            }

            public Stream GetReadStream()
            {
                return _storage.OpenReadStream();
            }

            public void CloseReadStream(Stream stream)
            {
                _storage.DisposeStream(stream);
            }

            public Stream GetWriteStream()
            {
                return _storage.OpenWriteStream();
            }

            public void CloseWriteStream(Stream stream)
            {
                _storage.CloseWriteStream(stream);
            }

            public void SetDocumentData(DocumentData data)
            {
                _storage.WriteData(data);
            }
        }
    }

    public partial class C1PrintDocument
    {
        /// <summary>The handler of the multi-document item the document is generated or loaded for (null for a
        /// document of its own): its links to anchors resolve over the whole multi-document.</summary>
        internal DocumentHandler DocHandler { get; set; }
    }

    /// <summary>The generation steps 018's multi-document takes each item through, by its handler.</summary>
    public partial class C1MultiDocumentItem
    {
        private DocHandlerBase GenerationHandler
        {
            get { return Handler as DocHandlerBase; }
        }

        internal bool Prepared
        {
            get { return GenerationHandler != null && GenerationHandler.Prepared; }
        }

        internal void Prepare()
        {
            if (GenerationHandler != null)
                GenerationHandler.Prepare();
        }

        internal void Unprepare()
        {
            if (GenerationHandler != null)
                GenerationHandler.Unprepare();
        }

        internal void PrepareForGeneration()
        {
            if (GenerationHandler != null)
                GenerationHandler.PrepareForGeneration();
        }

        internal void ClearGeneratedInfo()
        {
            if (GenerationHandler != null)
                GenerationHandler.ClearGeneratedInfo();
        }

        internal bool GeneratePrepareParameters()
        {
            return GenerationHandler == null || GenerationHandler.GeneratePrepareParameters();
        }

        internal void GenerateFirstPass()
        {
            if (GenerationHandler != null)
                GenerationHandler.GenerateFirstPass();
        }

        internal void GenerateSecondPass()
        {
            if (GenerationHandler != null)
                GenerationHandler.GenerateSecondPass();
        }

        internal void FinishGeneration()
        {
            if (GenerationHandler != null)
                GenerationHandler.FinishGeneration();
        }

        internal void UpdateOutlines()
        {
            if (GenerationHandler != null)
                GenerationHandler.UpdateOutlines();
        }

        /// <summary>Moves the stored documents to the multi-document's storage kind (memory or disk).</summary>
        internal void UpdateDocumentStorage()
        {
            if (Handler != null)
                Handler.LoadStorageData();
        }
    }
}

namespace C1.FenleVel
{
    /// <summary>Handles C1MultiDocument.ItemLoaded: an item's document loaded, before it is generated.</summary>
    public delegate void MultiDocumentItemLoadedEventHandler(object sender, MultiDocumentItemLoadedEventArgs e);
}
