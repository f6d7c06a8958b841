// In no part under C1.FenleVel: the document's generation, written from its callers (155's report Layout and
// multi-document handler, 018's document halves): Generate (the body's objects laid out on pages anew), Reflow,
// the StartDoc ... EndDoc mode (RenderBlock, NewPage, ResumeDoc) and what a regeneration clears on each object.
using System.Collections.Generic;

namespace C1.FenleVel
{
    public partial class C1PrintDocument
    {
        /// <summary>Makes the document's pages anew: the pages of the last generation cleared, the body's objects
        /// laid out one after the other from the top of a first page of the current page layout.</summary>
        public void Generate()
        {
            CheckNotGenerating();
            _creationMode = DocumentCreationMode.Generate;
            ClearGeneratedInfo(true, false);
            SetBusyState(BusyStateEnum.Generating);
            try
            {
                OnDocumentStarting();
                if (!StartFlow())
                    return;
                if (_body.HasChildren)
                {
                    List<RenderObject> objects = new List<RenderObject>();
                    foreach (RenderObject ro in _body.Children)
                        objects.Add(ro);
                    _body.Generate(_body.CurDocPoint, objects);
                }
                OnPageCompleted(Pages[Pages.Count - 1]);
                FinishGeneration();
            }
            finally
            {
                _body.ClearTemporaryInfo();
                SetBusyState(BusyStateEnum.None);
            }
        }

        /// <summary>Generates a reflowable document anew (its pages laid out again from its objects).</summary>
        public void Reflow()
        {
            Generate();
        }

        /// <summary>Starts making the document by code: its pages cleared and a first page added; RenderBlock and
        /// NewPage then add to it until EndDoc.</summary>
        public void StartDoc()
        {
            CheckNotGenerating();
            _creationMode = DocumentCreationMode.StartEndDoc;
            ClearGeneratedInfo(true, false);
            _body.Clear();
            SetBusyState(BusyStateEnum.Generating);
            OnDocumentStarting();
            StartFlow();
        }

        /// <summary>Goes on making a document that EndDoc ended, from where its flow stood.</summary>
        public void ResumeDoc()
        {
            CheckNotGenerating();
            _creationMode = DocumentCreationMode.StartEndDoc;
            SetBusyState(BusyStateEnum.Generating);
            if (_body.CurDocPoint == null)
                StartFlow();
        }

        /// <summary>Ends the making of the document that StartDoc began.</summary>
        public void EndDoc()
        {
            CheckStartEndDocMode();
            if (Pages.Count > 0)
                OnPageCompleted(Pages[Pages.Count - 1]);
            FinishGeneration();
            SetBusyState(BusyStateEnum.None);
        }

        /// <summary>Adds the object to the document's body and lays it out where the flow stands (StartDoc mode).</summary>
        public void RenderBlock(RenderObject ro)
        {
            CheckStartEndDocMode();
            _body.RenderBlock(ro);
        }

        /// <summary>Goes on on a new page (StartDoc mode).</summary>
        public void NewPage()
        {
            CheckStartEndDocMode();
            PageAreaBase area;
            new LayoutPageArranger(PageDirectionEnum.Default, null).Arrange(_body, null, out area);
            if (area != null)
                _body.CurDocPoint = new DocPoint((PageColumn)area, area.Bounds.Left, area.Bounds.Top);
        }

        /// <summary>The objects the document's generation reports progress by, cleared with each generation.</summary>
        internal sealed class ProgressObjectInfoCollection : List<RenderObject>
        {
        }

        private ProgressObjectInfoCollection _progressObjs;

        /// <summary>The objects the generation added beside the body's (made on first use).</summary>
        internal System.Collections.ArrayList AdditionalObjects
        {
            get
            {
                if (_additionalObjects == null)
                    _additionalObjects = new System.Collections.ArrayList();
                return _additionalObjects;
            }
        }

        /// <summary>Adds the first page of the current page layout and sets the flow at its top (false where the
        /// document may have no page).</summary>
        private bool StartFlow()
        {
            p_m = false;
            m_ca(null, null);
            C1Page page;
            _body.m_aj(PageDirectionEnum.Default, null, out page);
            if (p_m || page == null)
                return false;
            PageColumn column = page.ResolvedPage.Body[0];
            _body.CurDocPoint = new DocPoint(column, column.Bounds.Left, column.Bounds.Top);
            return true;
        }
    }

    public abstract partial class RenderObject
    {
        /// <summary>Drops what the last generation made of the object and its children: their fragments and
        /// resolved sizes, and (where <paramref name="clearCopies"/>) the copies its data binding made.</summary>
        internal void ClearGeneratedInfo(bool clearCopies, bool clearCalculatedValues)
        {
            if (HasFragments)
                Fragments.Clear();
            if (clearCopies)
                Copies = null;
            if (clearCalculatedValues)
                InternalClearCalculatedValues(clearCopies);
            FragmentResolvedInfo info = ResolvedInfo;
            if (info != null)
                info.ResetDim(LayoutDimensions);
            if (HasChildren)
                foreach (RenderObject child in Children)
                    child.ClearGeneratedInfo(clearCopies, clearCalculatedValues);
        }
    }
}
