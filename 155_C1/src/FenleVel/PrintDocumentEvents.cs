// C1PrintDocument's raisers of its page and forms-style events and its progress and page lookups, in none of its
// halves: 018's page collection callbacks, page count update, FormsStyle setter, saving (progress over the pages'
// fragments) and PageAsMetafile call them; its events (PageAdded, PageDeleted, PagesClear, BeforePagesClear,
// FormsStyleChanged, InputValueChanged, LongOperation) hold the handlers; the progress stage's steps (015's RenderTable adds to them)
// and the printer's paper size (519's pages); the generation's warnings (015's page areas and tables,
// 017's script manager, 019/519's layout helpers) go to its Warnings. Written from them, as 018's own OnDefaultUnitChanged and
// GeneratingComplete are.
using System;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Raises PageAdded for a page added to the document.</summary>
        protected virtual void OnPageAdded(C1Page page)
        {
            if (_pageAdded != null)
                _pageAdded(this, new PageEventArgs(page));
        }

        /// <summary>The generation tells of a page it completed (each as the flow leaves it, the last when the
        /// generation ends): PageAdded.</summary>
        internal void OnPageCompleted(C1Page page)
        {
            OnPageAdded(page);
        }

        /// <summary>Raises PageDeleted for a page taken out of the document.</summary>
        /// <summary>Raises PageChanged for a page already generated whose number, count or settings changed.</summary>
        protected internal virtual void OnPageChanged(C1Page page)
        {
            if (_pageChanged != null)
                _pageChanged(this, new PageEventArgs(page));
        }

        /// <summary>A page tells the document of its change (015's C1Page's setters).</summary>
        internal void OnPageChangedInt(C1Page page)
        {
            OnPageChanged(page);
        }

        protected virtual void OnPageDeleted(C1Page page)
        {
            if (_pageDeleted != null)
                _pageDeleted(this, new PageEventArgs(page));
        }

        /// <summary>Raises BeforePagesClear: the pages are about to be removed.</summary>
        protected virtual void OnBeforePagesClear()
        {
            if (_beforePagesClear != null)
                _beforePagesClear(this, EventArgs.Empty);
        }

        /// <summary>Raises PagesClear: all pages were removed.</summary>
        protected virtual void OnPagesClear()
        {
            if (_pagesClear != null)
                _pagesClear(this, EventArgs.Empty);
        }

        protected virtual void OnFormsStyleChanged()
        {
            if (_formsStyleChanged != null)
                _formsStyleChanged(this, EventArgs.Empty);
        }

        /// <summary>Raises InputValueChanged for an input object whose value the user changed (519's
        /// RenderInputBase.OnValueChanged).</summary>
        protected internal virtual void OnInputValueChanged(RenderInputBase renderObject)
        {
            if (_inputValueChanged != null)
                _inputValueChanged(this, new InputValueChangedEventArgs(renderObject));
        }

        /// <summary>Starts a stage of the generation's progress with <paramref name="max"/> steps.</summary>
        private void InitProgress(ProgressStageEnum stage, int max)
        {
            _progressStage = stage;
            _progressCur = 0;
            _progressMax = Math.Max(0, max);
        }

        /// <summary>The steps of the generation's current progress stage: a table's data binding adds the copies
        /// its rows and columns make (015's RenderTable).</summary>
        internal int ProgressMax
        {
            get { return _progressMax; }
            set { _progressMax = Math.Max(0, value); }
        }

        /// <summary>The paper size of the printer the document is made for (the creation printer's, else the
        /// default printer's, else the locale's default paper; 018's UpdatePrinterPaperSize), in resolved units:
        /// 519's pages that use the printer's paper take it. Read once.</summary>
        internal double PrinterPaperWidth
        {
            get
            {
                EnsurePrinterPaperSize();
                return _printerPaperWidth;
            }
        }

        internal double PrinterPaperHeight
        {
            get
            {
                EnsurePrinterPaperSize();
                return _printerPaperHeight;
            }
        }

        private void EnsurePrinterPaperSize()
        {
            if (_printerPaperWidth <= 0 || _printerPaperHeight <= 0)
                UpdatePrinterPaperSize();
        }

        /// <summary>Tells the LongOperation handlers how far the generation is (GeneratingComplete).</summary>
        private void GenerateProgressEvent(bool canCancel)
        {
            OnLongOperation(GeneratingComplete, canCancel);
        }

        /// <summary>The page whose number (C1Page.PageNo) is <paramref name="pageNo"/>, or null.</summary>
        private C1Page FindPageByPageNo(int pageNo)
        {
            foreach (C1Page page in _pages)
            {
                if (page.PageNo == pageNo)
                    return page;
            }
            return null;
        }

        /// <summary>Adds the fragments of a tree (every level) to <paramref name="count"/>.</summary>
        private static void CalcFragments(RenderFragmentCollection fragments, ref int count)
        {
            foreach (RenderFragment fragment in fragments)
            {
                count++;
                if (fragment.HasChildren)
                    CalcFragments(fragment.Children, ref count);
            }
        }

        /// <summary>Adds a warning of the generation to the document's Warnings: its kind, the object it is
        /// about (a render object, a fragment, a page column or none) and what went wrong.</summary>
        internal void AddWarning(GenerateErrorEnum code, object source, string description)
        {
            _warnings.Add(new Warning(code, description, source));
        }
    }
}
