/*
 * Base handling for items that hold a report definition and its rendered C1PrintDocument, kept in
 * two stores: m_ReportStorage for the report and DocumentStorage for the rendered document.
 * Generation loads the report and prepares its parameters. A first pass then renders and saves a
 * provisional document and page count. A second pass reloads that document, renders again with the
 * final total page number, and saves it with anchors and outlines. Subclasses supply report
 * loading, saving, data wrapping and setup before rendering. m_Doc is shared between preparation
 * and generation, and which code disposes it depends on GenerationState and Prepared.
 */
using System.Reflection;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.Windows;
using C1.TalleRen;
using C1.FendaRio;
using C1.FendaRio.Rdl2008;

namespace C1.FenleVel
{
    internal abstract class ReportBasedHandler : C1PrintDocumentBasedHandler
    {
        protected DataStorage m_ReportStorage;

        /// <summary>
        /// Progress slice for the report's LongOperation events; each generation step sets it
        /// again.
        /// </summary>
        private ProgressRange _reportLongOperationRange;
        /// <summary>
        /// Report used for generation, loaded during parameter preparation and released by the
        /// second pass or InternalFinishGeneration.
        /// </summary>
        protected ITalleRen m_Report;
        /// <summary>
        /// Rendered document returned by Doc; it is set by InternalPrepare or taken from the report
        /// during a pass.
        /// </summary>
        protected C1PrintDocument m_Doc;

        internal ReportBasedHandler()
        {
            m_ReportStorage = new DataStorage(this);
        }

        public ReportBasedHandler(C1MultiDocumentItem owner)
            : base(owner)
        {
            m_ReportStorage = new DataStorage(this);
        }

        [XmlElement("ReportData")]
        [C1OpenXmlOnlySerializable]
        [C1OpenXmlSerialization(true, "reports")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        private DocumentData SerializeReportData
        {
            get
            {
                // Wraps the stored report bytes and file name through the subclass; the setter
                // puts received data back into m_ReportStorage.
                return CreateDocumentData(m_ReportStorage.Data, m_ReportStorage.FileName);
            }
            set
            {
                m_ReportStorage.SetDocumentData(value);
            }
        }


        #region DoNotObfuscate methods
        [Obfuscation(Exclude = true)]
        [SmartAssembly.Attributes.DoNotObfuscate]
        private bool ShouldSerializeDocumentData()
        {
            // True only when report data has been stored.
            return !m_ReportStorage.IsEmpty;
        }
        #endregion

        protected abstract DocumentData CreateDocumentData(byte[] data, string fileName);

        private ITalleRen GetTalleRen()
        {
            // Returns null when no report is stored. The loaded report's document is linked back
            // to this handler, and the stream is closed even if loading fails.
            System.IO.Stream stream = m_ReportStorage.GetReadStream();
            if (stream == null) return null;
            try
            {
                ITalleRen report = ReportFromStream(stream);
                report.BeldaTorInternal.DocHandler = this;
                return report;
            }
            finally
            {
                m_ReportStorage.CloseReadStream(stream);
            }
        }

        protected abstract void PrepareReport(ITalleRen report);

        protected abstract ITalleRen ReportFromStream(System.IO.Stream stream);

        private C1PrintDocument GetC1PrintDocument(ProgressRange pr)
        {
            System.IO.Stream stream = DocumentStorage.GetReadStream();
            if (stream == null) return null;
            try
            {
                return LoadC1PrintDocument(stream, pr);
            }
            finally
            {
                DocumentStorage.CloseReadStream(stream);
            }
        }

        private void SetTalleRen(ITalleRen report)
        {
            // The report is written through the subclass, and the write stream is closed in
            // finally.
            System.IO.Stream l_stream = m_ReportStorage.GetWriteStream();
            try
            {
                ReportToStream(report, l_stream);
            }
            finally
            {
                m_ReportStorage.CloseWriteStream(l_stream);
            }
        }

        private void SetC1PrintDocument(C1PrintDocument doc, ProgressRange pr)
        {
            System.IO.Stream stream = DocumentStorage.GetWriteStream();
            try
            {
                SaveC1PrintDocument(doc, stream, pr);
            }
            finally
            {
                DocumentStorage.CloseWriteStream(stream);
            }
        }

        protected abstract void ReportToStream(ITalleRen report, System.IO.Stream stream);

        private void ReportLongOperation(object sender, LongOperationEventArgs e)
        {
            // Scales the report's progress into the current slice and passes a MultiDocument
            // cancel request back when cancelling is allowed.
            double percent = _reportLongOperationRange.ScaleComplete(e.Complete);
            MultiDocument.OnLongOperation(percent, e.CanCancel);
            if (e.CanCancel && MultiDocument.Cancel)
                e.Cancel = true;
        }

        private void ReportPagesAdded(ITalleRen sender, PagesEventArgs e)
        {
            // Report page indices are local, so the owner's first page index is added before
            // reporting the added range.
            MultiDocument.OnPagesAddedInt(Owner.FirstPageIndex + e.FirstPageIndex, e.PageCount);
        }

        protected override bool InternalGeneratePrepareParameters()
        {
            m_Report = GetTalleRen();
            if (m_Report == null)
                return false;
            // When Doc is already set, it is switched to the newly loaded report's document, so
            // both refer to the same object.
            if (m_Doc != null)
                m_Doc = m_Report.BeldaTorInternal;
            // Parameter preparation reports progress across the whole step range. Any exception
            // counts as failure and returns false, and the handler is removed either way.
            _reportLongOperationRange = GenerateData.ProgressRange;
            m_Report.LongOperation += ReportLongOperation;
            try
            {
                return m_Report.PrepareParameters();
            }
            catch
            {
                return false;
            }
            finally
            {
                m_Report.LongOperation -= ReportLongOperation;
            }
        }

        protected override void InternalGenerateFirstPass()
        {
            PrepareReport(m_Report);
            m_Report.LongOperation += ReportLongOperation;
            m_Report.PagesAdded += ReportPagesAdded;
            // Numbering starts at the owner's number for this item's first page.
            m_Report.StartPageNo = Owner.GetPageNumber(0);

            MultiDocument.OnItemLoaded(Owner, m_Report);

            // The last 20% of the step's range is kept for saving the rendered document. Example:
            // a range of 0..100 gives rendering 0..80 and saving 80..100.
            _reportLongOperationRange = new ProgressRange(GenerateData.ProgressRange.Min, GenerateData.ProgressRange.Max - GenerateData.ProgressRange.Delta * c_SerializeProgressPercent);
            try
            {
                m_Report.RenderFirstPass();
            }
            finally
            {
                m_Report.LongOperation -= ReportLongOperation;
                m_Report.PagesAdded -= ReportPagesAdded;
                // Even if rendering throws, the page count reached so far is given to the owner
                // and the provisional document is saved. The report then drops its reference, so
                // the saved copy is the one the second pass reloads.
                Owner.PageCount = m_Report.BeldaTorInternal.Pages.Count;
                SetC1PrintDocument(m_Report.BeldaTorInternal, new ProgressRange(_reportLongOperationRange.Max, GenerateData.ProgressRange.Max));
                m_Report.BeldaTorInternal = null;
            }
        }

        protected override void InternalGenerateSecondPass()
        {
            _reportLongOperationRange = new ProgressRange(GenerateData.ProgressRange.Min, GenerateData.ProgressRange.Max - GenerateData.ProgressRange.Delta * c_SerializeProgressPercent);
            // Reuses the prepared document when there is one; otherwise it reloads the document
            // saved by the first pass.
            if (m_Doc == null)
                m_Doc = GetC1PrintDocument(ProgressRange.Empty);
            m_Report.BeldaTorInternal = m_Doc;
            PrepareReport(m_Report);
            // The last page number of the whole multi-document is passed to the report before it
            // renders again.
            m_Report.PageCount = Owner.GetLastPageNumber();
            m_Report.LongOperation += ReportLongOperation;
            try
            {
                m_Report.RenderSecondPass();
            }
            finally
            {
                m_Report.LongOperation -= ReportLongOperation;
                // The final page count, anchors and outlines are cached and the document is saved,
                // then the report is cleaned up and released. m_Doc is disposed only when the item
                // is not prepared.
                m_DocPageCount = m_Report.BeldaTorInternal.Pages.Count;
                BuildAnchors(m_Report.BeldaTorInternal, m_Anchors);
                BuildOutlines(m_Report.BeldaTorInternal);
                SetC1PrintDocument(m_Report.BeldaTorInternal, new ProgressRange(_reportLongOperationRange.Max, GenerateData.ProgressRange.Max));
                m_Report.Cleanup();
                m_Report.Dispose();
                m_Report = null;
                if (!Prepared && m_Doc != null)
                {
                    m_Doc.Dispose();
                    m_Doc = null;
                }
            }
        }

        protected override void InternalFinishGeneration()
        {
            // Releases a report that is still held when generation ends.
            if (m_Report != null)
            {
                m_Report.Cleanup();
                m_Report.Dispose();
                m_Report = null;
                if (!Prepared && m_Doc != null)
                {
                    m_Doc.Dispose();
                    m_Doc = null;
                }
            }
        }

        protected override void InternalPrepare()
        {
            if (GenerationNeeded)
            {
                // While a pass is running, the report's own document is used instead of loading
                // the saved copy.
                switch (GenerationState)
                {
                    case GenerationStateEnum.FirstPass:
                    case GenerationStateEnum.SecondPass:
                        m_Doc = m_Report.BeldaTorInternal;
                        return;
                }
            }
            m_Doc = GetC1PrintDocument(ProgressRange.Empty);
        }

        protected override void InternalUnprepare()
        {
            if (GenerationNeeded)
            {
                // During a pass the document is in use by the report, so it is not disposed here.
                switch (GenerationState)
                {
                    case GenerationStateEnum.FirstPass:
                    case GenerationStateEnum.SecondPass:
                        return;
                }
            }
            if (m_Doc != null)
            {
                m_Doc.Dispose();
                m_Doc = null;
            }
        }

        public override void SetDocument(object document, ProgressRange pr)
        {
            // Saves the report. A generated report also stores its document and caches the page
            // count, anchors and outlines. An ungenerated report records only whether it has
            // dialog parameters, and the cached data is cleared.
            ITalleRen report = (ITalleRen)document;
            SetTalleRen(report);
            if (report.IsGenerated)
            {
                m_ParametersExist = false;
                SetC1PrintDocument(report.BeldaTorInternal, pr);
                m_DocPageCount = report.BeldaTorInternal.Pages.Count;
                BuildAnchors(report.BeldaTorInternal, m_Anchors);
                BuildOutlines(report.BeldaTorInternal);
            }
            else
            {
                m_ParametersExist = report.HasDialogParameters();
                m_DocPageCount = 0;
                m_Anchors.Clear();
                m_Outlines.Clear();
            }
        }

        public override object GetDocument(ProgressRange pr)
        {
            // Returns null when no report is stored; otherwise it returns the report, with the
            // saved rendered document attached when one exists.
            ITalleRen report = GetTalleRen();
            if (report == null) return null;
            C1PrintDocument doc = GetC1PrintDocument(pr);
            if (doc != null)
                report.BeldaTorInternal = doc;
            return report;
        }

        protected override C1PrintDocument Doc
        {
            get { return m_Doc; }
        }
    }
}
