/*
 * Handles a multi-document item whose content is a stored C1PrintDocument. GetDocument and
 * SetDocument move the document in and out of DocumentStorage, and SetDocument caches the page
 * count, rendering settings, anchors and outlines so later queries need not load the document.
 * Generation runs in steps. The parameters step loads the document only to read its parameter
 * values. The first pass reloads it, applies those values and the multi-document's rendering
 * options, regenerates it and saves it back. The second pass does nothing. Progress and added
 * pages are forwarded to the MultiDocument, and page numbers come from the owner item unless the
 * document keeps its own numbering.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel.Serialization;
using System.Collections.Generic;

namespace C1.FenleVel
{
    internal class C1PrintDocumentHandler : C1PrintDocumentBasedHandler
    {
        /// <summary>
        /// Set by SetDocument when the stored pages are not numbered 1..N of N. When it is true and
        /// the owner has no numbering change, the document's own page numbers are kept instead of
        /// the owner's.
        /// </summary>
        [XmlAttribute("DocPageNumberingChanged")]
        private bool _docPageNumberingChanged;
        /// <summary>
        /// Copied from the document in SetDocument. When false, GenerationNeeded reports false, so
        /// a non-reflowable document is not regenerated. It starts as true, so an item that was
        /// never saved follows the base rule.
        /// </summary>
        [XmlAttribute("Reflowable")]
        private bool _reflowable = true;

        /// <summary>
        /// Slice of the step's progress range used for the document's LongOperation events during
        /// the first pass; the leading load share and the trailing save share are left out.
        /// </summary>
        private ProgressRange _docLongOperationProgressRange;
        /// <summary>
        /// Loaded document, held between InternalPrepare and InternalUnprepare and during
        /// generation steps; Doc returns it.
        /// </summary>
        private C1PrintDocument _doc;
        /// <summary>
        /// Parameter values read in InternalGeneratePrepareParameters and applied before Generate
        /// in the first pass.
        /// </summary>
        private Dictionary<string, object> _parametersValues;

        #region Construction
        internal C1PrintDocumentHandler()
        {
        }

        public C1PrintDocumentHandler(C1MultiDocumentItem owner)
            : base(owner)
        {
        }
        #endregion

        #region Serialize page numbering
        /// <summary>
        /// LastPageNo is written only when the document keeps its own page numbering.
        /// </summary>
        protected bool ShouldSerializeLastPageNo() 
        {
            return _docPageNumberingChanged;
        }
        #endregion

        #region Page numbers
        private bool IsDocPageNumberingChanged(C1PrintDocument doc)
        {
            // Returns true at the first page whose number is not its 1-based position or whose
            // page count differs from the real count. Example: pages numbered 5, 6, 7 of 7 return
            // true at the first page; 1, 2, 3 of 3 return false; an empty document returns false.
            int pageNo = 1;
            for (int i = 0; i < doc.Pages.Count; ++i)
            {
                if (doc.Pages[i].PageNo != pageNo || doc.Pages[i].PageCount != doc.Pages.Count)
                    return true;
                ++pageNo;
            }
            return false;
        }
        #endregion

        #region Prepare
        private void DocLongOperation(object sender, LongOperationEventArgs e)
        {
            // Maps the document's completion into this step's slice before reporting it. A cancel
            // request on the MultiDocument is passed back only when the operation allows
            // cancelling.
            double percent = _docLongOperationProgressRange.ScaleComplete(e.Complete);
            MultiDocument.OnLongOperation(percent, e.CanCancel);
            if (e.CanCancel && MultiDocument.Cancel)
                e.Cancel = true;
        }

        private void DocPageAdded(C1PrintDocument sender, PageEventArgs e)
        {
            // e.Page.Index is local to this document, so the owner's first page index is added to
            // get the global position; each event reports one page.
            MultiDocument.OnPagesAddedInt(Owner.FirstPageIndex + e.Page.Index, 1);
        }

        /// <summary>
        /// Gives the global page number for a local page index. An explicit numbering change on the
        /// owner wins. Otherwise a document with its own numbering gets int.MinValue, which callers
        /// treat as "keep the page's own number".
        /// </summary>
        private int GetMultiDocumentPageNo(int itemPageIndex)
        {
            if (Owner.PageNumberingChange != null)
                return Owner.GetPageNumber(itemPageIndex);
            if (_docPageNumberingChanged)
                return int.MinValue;
            return Owner.GetPageNumber(itemPageIndex);
        }

        /// <summary>
        /// Applies the same precedence as GetMultiDocumentPageNo to the total page count.
        /// </summary>
        private int GetMultiDocumentPageCount()
        {
            if (Owner.PageNumberingChange != null)
                return Owner.GetLastPageNumber();
            if (_docPageNumberingChanged)
                return int.MinValue;
            return Owner.GetLastPageNumber();
        }

        protected override void InternalPrepare()
        {
            // Loads the stored document only once, without reporting progress.
            if (_doc == null)
                _doc = GetDocument(ProgressRange.Empty) as C1PrintDocument;
        }

        protected override void InternalUnprepare()
        {
            // While parameter preparation or either pass is running, the document is left in place
            // and not disposed here.
            switch (GenerationState)
            {
                case GenerationStateEnum.PrepareParameters:
                case GenerationStateEnum.FirstPass:
                case GenerationStateEnum.SecondPass:
                    return;
            }
            if (_doc != null)
            {
                _doc.Dispose();
                _doc = null;
            }
        }

        public override void PrepareForGeneration()
        {
            base.PrepareForGeneration();
            // Cleared so that values from an earlier run are not applied again;
            // InternalGeneratePrepareParameters fills it again when parameters exist.
            _parametersValues = null;
        }

        protected override bool InternalGeneratePrepareParameters()
        {
            // When the last save found no editable parameters, there is nothing to ask for, and
            // returning true lets generation go on.
            if (!m_ParametersExist)
                return true;

            // The document is loaded only to read its parameters and is disposed in finally, so
            // _doc is null after this step. A null document or a null parameter set returns false.
            _doc = GetDocument(GenerateData.ProgressRange) as C1PrintDocument;
            try
            {
                if (_doc == null)
                    return false;
                _parametersValues = _doc.GetParameters();
                return _parametersValues != null;
            }
            finally
            {
                if (_doc != null)
                    _doc.Dispose();
                _doc = null;
            }
        }

        protected override void InternalGenerateFirstPass()
        {
            // Splits the step's range into three parts: 20% for loading, the middle for Generate
            // and 20% for saving. Example: a range of 0..100 gives loading 0..20, generating
            // 20..80 and saving 80..100.
            _docLongOperationProgressRange = new ProgressRange(GenerateData.ProgressRange.Min + GenerateData.ProgressRange.Delta * c_DeserializeProgressPercent, GenerateData.ProgressRange.Max - GenerateData.ProgressRange.Delta * c_SerializeProgressPercent);
            _doc = GetDocument(new ProgressRange(GenerateData.ProgressRange.Min, _docLongOperationProgressRange.Min)) as C1PrintDocument;
            try
            {
                if (_doc != null)
                {
                    // A non-reflowable document is not regenerated; only the owner's page count is
                    // updated from the cached value.
                    if (_doc.Reflowable)
                    {
                        MultiDocument.OnItemLoaded(Owner, _doc);

                        if (MultiDocument.UseGdiPlusTextRendering != null)
                            _doc.UseGdiPlusTextRendering = MultiDocument.UseGdiPlusTextRendering.Value;

                        if (MultiDocument.EmfType != null)
                            _doc.EmfType = MultiDocument.EmfType.Value;

                        _doc.LongOperation += DocLongOperation;
                        _doc.PageAdded += DocPageAdded;
                        // The dialog setting is saved, turned off during Generate and restored in
                        // finally. The event handlers are also removed there, even if Generate
                        // throws.
                        bool updateMode = _doc.ShowTagsInputDialog;
                        try
                        {
                            if (_parametersValues != null)
                                _doc.SetParameters(_parametersValues);
                            _doc.ShowTagsInputDialog = false;
                            _doc.Generate();
                        }
                        finally
                        {
                            _doc.LongOperation -= DocLongOperation;
                            _doc.PageAdded -= DocPageAdded;
                            _doc.ShowTagsInputDialog = updateMode;
                        }
                        // Saving the regenerated document also refreshes the cached page count,
                        // anchors and outlines that are used below.
                        SetDocument(_doc, new ProgressRange(_docLongOperationProgressRange.Max, GenerateData.ProgressRange.Max));
                    }

                    // the following code provides correct last page no in the document if there are some files without reflow.
                    Owner.PageCount = m_DocPageCount;
                }
            }
            finally
            {
                // When Prepared is false, the loaded document is disposed here; when it is true,
                // the document is kept as Doc.
                if (_doc != null && !Prepared)
                {
                    _doc.Dispose();
                    _doc = null;
                }
            }
        }

        /// <summary>
        /// All work happens in the first pass, which already sets the owner's page count.
        /// </summary>
        protected override void InternalGenerateSecondPass()
        {
        }
        #endregion

        #region Update
        protected override C1PrintDocument Doc
        {
            get { return _doc; }
        }

        protected override bool GenerationNeeded
        {
            get
            {
                // A non-reflowable document cannot be regenerated, so the base checks for missing
                // pages or a changed text rendering mode are skipped.
                if (!_reflowable)
                    return false;
                return base.GenerationNeeded;
            }
        }

        public override int GetPageNo(C1Page page)
        {
            // While generation is in any state other than NotStarted, int.MinValue makes the
            // document use its own numbers.
            if (GenerationState != GenerationStateEnum.NotStarted)
                return int.MinValue;
            return GetMultiDocumentPageNo(page.Index);
        }

        public override int GetPageCount(C1Page page)
        {
            if (GenerationState != GenerationStateEnum.NotStarted)
                return int.MinValue;
            return GetMultiDocumentPageCount();
        }
        #endregion

        #region DocHandlerBase Abstract Overrides
        public override void ClearGeneratedInfo()
        {
            base.ClearGeneratedInfo();
            _docPageNumberingChanged = false;
        }

        public override void SetDocument(object document, ProgressRange pr)
        {
            // Stores the document first, then caches what later queries need. If there are pages,
            // parameters count as answered, and numbering, rendering settings, anchors and
            // outlines are read from the document. If there are no pages, parameters exist only
            // when a tags dialog would show and editable tags exist, and the cached navigation
            // data is cleared.
            C1PrintDocument doc = (C1PrintDocument)document;
            System.IO.Stream stream = DocumentStorage.GetWriteStream();
            try
            {
                SaveC1PrintDocument(doc, stream, pr);
            }
            finally
            {
                DocumentStorage.CloseWriteStream(stream);
            }
            m_DocPageCount = doc.Pages.Count;
            _reflowable = doc.Reflowable;
            if (m_DocPageCount > 0)
            {
                m_ParametersExist = false;
                _docPageNumberingChanged = IsDocPageNumberingChanged(doc);
                m_EmfType = doc.EmfType;
                m_UseGdiPlusTextRendering = doc.UseGdiPlusTextRendering;
                BuildAnchors(doc, m_Anchors);
                BuildOutlines(doc);
            }
            else
            {
                m_ParametersExist = doc.ShowTagsInputDialog && doc.HasEditableTags();
                _docPageNumberingChanged = false;
                m_Anchors.Clear();
                m_Outlines.Clear();
            }
        }

        public override object GetDocument(ProgressRange pr)
        {
            System.IO.Stream stream = DocumentStorage.GetReadStream();
            // Returns null when nothing has been stored; the stream is closed even if loading
            // throws.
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

        public override System.Drawing.Imaging.Metafile PageAsMetafile(int itemPageIndex, PageDrawParams pdp)
        {
            return _doc.Pages[itemPageIndex].AsMetafile(_doc.CreationGraphics, pdp);
        }

        public override DocumentLocation ItemDocumentLocationToGlobal(DocumentLocation documentLocation)
        {
            // Converts an item-local location to the multi-document: the page index is offset by
            // the owner's first page index, and an int.MinValue page number falls back to the
            // document's own. Example: local index 2 with first page index 10 gives global index
            // 12.
            int pageNo = GetMultiDocumentPageNo(documentLocation.PageIndex);
            if (pageNo == int.MinValue)
                pageNo = documentLocation.PageNo;
            return new DocumentLocation(pageNo, documentLocation.PageIndex + Owner.FirstPageIndex, documentLocation.Bounds, documentLocation.Units, documentLocation.Dpi);
        }
        #endregion
    }
}
