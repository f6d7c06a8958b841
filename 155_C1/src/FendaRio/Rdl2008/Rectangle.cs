/*
 * Defines a container report item that holds child ReportItems. Data building, structure building,
 * visibility updates, enumeration and report registration are all forwarded to each child in
 * order. The forwarding methods that return bool stop at the first child that fails. An empty
 * rectangle renders as a background-styled RenderEmpty. Otherwise a FreeLayoutRenderer lays out
 * the children within a size taken from the rectangle itself or from its tablix cell. The page
 * break and keep-together settings are applied to whichever result is produced.
 */
using System;
using System.Xml.Serialization;
using C1.FenleVel;
using C1.FenleVel.Serialization;
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008
{
    public class Rectangle : ReportItem, IReportElementOwner
    {
        #region Constants
        /// <summary>
        /// Default values matching the DefaultValue attributes below; KeepTogether defaults to
        /// true.
        /// </summary>
        private const bool c_DefKeepTogether = true;
        private const bool c_DefOmitBorderOnPageBreak = false;
        #endregion

        #region Fields and properties

        /// <summary>
        /// Child items owned by this rectangle; the collection is created in the constructor with
        /// this rectangle as owner.
        /// </summary>
        [XmlElement("ReportItems"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        private ReportItems _reportItems;

        [XmlElement("PageBreak")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        private PageBreak _pageBreak;

        [XmlElement("KeepTogether"), DefaultValue(true)]
        private bool _keepTogether = c_DefKeepTogether;

        [XmlElement("OmitBorderOnPageBreak"), DefaultValue(false)]
        private bool _omitBorderOnPageBreak;

        [XmlElement("LinkToChild")]
        private string _linkToChild;
        #endregion

        #region Ctor

        public Rectangle()
        {
            _reportItems = new ReportItems(this);
        }

        #endregion

        #region ** private functions

        /// <summary>
        /// Used when there are no children, so the box still shows its background style.
        /// </summary>
        RenderResult RenderAsEmpty(IProgressNotify progressNotify)
        {
            RenderEmpty ro = new RenderEmpty(Doc);
            C1.FenleVel.Style style = StyleCache.GetStyle(new ReportItemBackgroundStyleRec(Style, CurrentContext));
            ro.Style.Parents = style;

            return new RenderResult(ro, SizingFlags.None, TablixBehavior.Default, FLRBehavior.Default);
        }

        /// <summary>
        /// The layout size comes from the rectangle's own Width and Height when both are set;
        /// otherwise from the owning tablix when the rectangle sits in a cell; otherwise it is
        /// SizeD.Empty.
        /// </summary>
        RenderResult RenderAsContainer(IProgressNotify progressNotify)
        {
            SizeD size;
            if (Width != null && Height != null)
            {
                size = new SizeD(ToRU(Width), ToRU(Height));
            }
            else if (Owner is CellContents)
            {
                CellContents cellContents = Owner as CellContents;
                size = cellContents.Tablix.GetChildSize(this);
            }
            else
            {
                size = SizeD.Empty;
            }

            FreeLayoutRenderer fl = new FreeLayoutRenderer(_reportItems, size, progressNotify);
            RenderResult result = fl.Build();
            // A null render object is returned as is, with no style attached.
            if (result.RenderObject == null)
            {
                return result;
            }

            // Only the background style of the rectangle is applied to the laid-out container.
            C1.FenleVel.Style style = StyleCache.GetStyle(new ReportItemBackgroundStyleRec(Style, CurrentContext));
            result.RenderObject.Style.Parents = style;

            return result;
        }

        #endregion

        #region ReportElement overrides
        protected override void ScriptHostOwnerGetChildren(System.Collections.Generic.List<Scripting.IScriptHostOwner> children)
        {
            base.ScriptHostOwnerGetChildren(children);
            foreach(ReportItem i in _reportItems)
            {
                children.Add(i);
            }
        }

        /// <summary>
        /// Every child uses the same parent data node, so the rectangle adds no data scope of its
        /// own.
        /// </summary>
        internal override bool BuildData(DataNode parentDataNode)
        {
            foreach (ReportItem item in _reportItems)
            {
                if (!item.BuildData(parentDataNode))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Children are added directly under the parent structure node, because the rectangle
        /// creates no StructureNode for itself.
        /// </summary>
        internal override bool BuildStructure(Scripting.StructureNode parent)
        {
            foreach (ReportItem item in _reportItems)
            {
                if (!item.BuildStructure(parent))
                {
                    return false;
                }
            }

            return true;
        }

        internal override bool InternalUpdateDataVisibility()
        {
            foreach (ReportItem item in _reportItems)
            {
                if (!item.UpdateDataVisibility()) return false;
            }

            return true;
        }

        /// <summary>
        /// Progress is counted as one iteration per direct child.
        /// </summary>
        internal override int GetProgressIterationCount()
        {
            return ReportItems.Count;
        }

        internal override RenderResult InternalRender(IProgressNotify progressNotify)
        {
            RenderResult result;
            // An empty collection selects the empty rendering, and any child selects the
            // free-layout container.
            if (ReportItems.Count <= 0)
            {
                result = RenderAsEmpty(progressNotify);
            }
            else
            {
                result = RenderAsContainer(progressNotify);
            }
            Utils.SetPageBreak(result.RenderObject, this, _pageBreak);
            Utils.SetKeepTogether(result.RenderObject, KeepTogether);

            return result;
        }

        /// <summary>
        /// Keeps the report's item registry in step with this rectangle's children when the
        /// rectangle is removed from or added to a report.
        /// </summary>
        internal override void RemoveChildrenFromReport(FendaRioReport report)
        {
            base.RemoveChildrenFromReport(report);

            foreach(ReportItem i in _reportItems)
            {
                report.RemoveReportItem(i);
            }
        }

        internal override void AddChildrenToReport(FendaRioReport report)
        {
            base.AddChildrenToReport(report);

            foreach(ReportItem i in _reportItems)
            {
                report.AddReportItem(i);
            }
        }

        /// <summary>
        /// Visits only the direct children and passes each one to the callback with the caller's
        /// data.
        /// </summary>
        internal override void EnumerateChildren(EnumerateReportItemDelegate method, object callbackData)
        {
            foreach(ReportItem i in _reportItems)
            {
                method(i, callbackData);
            }
        }

        public override void AssignFrom(ReportElement source)
        {
            base.AssignFrom(source);
            Rectangle o = source as Rectangle;
            if (o != null)
            {
                // Children are copied through the collection's AssignFrom, so this rectangle keeps
                // its own ReportItems instance.
                _reportItems.AssignFrom(o._reportItems);
                _pageBreak = o._pageBreak;
                _keepTogether = o._keepTogether;
                _omitBorderOnPageBreak = o._omitBorderOnPageBreak;
                _linkToChild = o._linkToChild;
            }
        }

        #endregion

        #region Public properties

        public ReportItems ReportItems
        {
            get { return _reportItems; }
        }

        public PageBreak PageBreak
        {
            get { return _pageBreak; }
            set { _pageBreak = value; }
        }

        public bool KeepTogether
        {
            get { return _keepTogether; }
            set { _keepTogether = value; }
        }

        public bool OmitBorderOnPageBreak
        {
            get { return _omitBorderOnPageBreak; }
            set { _omitBorderOnPageBreak = value; }
        }

        public string LinkToChild
        {
            get { return _linkToChild; }
            set { _linkToChild = value; }
        }
        #endregion
    }
}
