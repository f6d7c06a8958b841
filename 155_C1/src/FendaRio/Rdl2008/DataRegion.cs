/*
 * Defines the abstract base for report items that are bound to a data set. BuildData resolves the
 * parent data node, or finds the data set by _dataSetName when the region is top-level, and
 * registers a DataHolder that carries the region's filters and sort expressions. It then passes
 * the holder's first node to the subclass. InternalUpdateDataVisibility and InternalRender later
 * find that same holder again, through the body context's current node or the data set name, so
 * BuildData must run before either of them. Each step makes the region's node current in the
 * BodyContext and then delegates to an abstract subclass hook. When the node has no records, a
 * non-empty NoRowsMessage is rendered in place of the region.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using C1.FendaRio.Rdl2008.Scripting;
using C1.FenleVel;
using C1.FenleVel.Localization;
using C1.FenleVel.Serialization;
using System.ComponentModel;
using StringTable = C1.FenleVel.Localization.Strings.FendaRioReportStrings;

namespace C1.FendaRio.Rdl2008
{
    public abstract class DataRegion : ReportItem, ICollectionOwner, IDataObject
    {
        #region Fields and properties 

        /// <summary>
        /// Expression for the text shown instead of the region when its data node has no records;
        /// it is evaluated only at that point, through GetNoRowsMessage.
        /// </summary>
        [XmlElement("NoRowsMessage")]
        RdlString _noRowsMessage;

        /// <summary>
        /// Data set used when the region has no parent data node; BuildData,
        /// InternalUpdateDataVisibility and InternalRender all look it up by name in
        /// DataRuntime.DataSets.
        /// </summary>
        [XmlElement("DataSetName")]
        string _dataSetName;

        [XmlElement("PageBreak")]
        [C1TypeSerialization(C1TypeSerializationEnum.None)]
        PageBreak _pageBreak;

        [XmlElement("Filters"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        Filters _filters;

        [XmlElement("SortExpressions"), C1TypeSerialization(C1TypeSerializationEnum.Content)]
        SortExpressions _sortExpressions;

        /// <summary>
        /// Expression host received through ScriptHostOwnerSetHost; it is handed to the script
        /// engine when NoRowsMessage is evaluated.
        /// </summary>
        DataRegionHostBase _host;

        #endregion

        #region Ctor

        /// <summary>
        /// The filter and sort collections are created here with this region as owner, so they are
        /// never null for BuildData, ScriptHostOwnerGetChildren or AssignFrom.
        /// </summary>
        public DataRegion()
        {
            _filters = new Filters(this);
            _sortExpressions = new SortExpressions(this);
        }

        #endregion

        #region ** virtual functions

        /// <summary>
        /// Subclass hooks. Each one is called by the matching base method only after the base has
        /// resolved the region's data node or created its structure node.
        /// </summary>
        internal abstract bool InternalBuildData(DataNode parentDataNode);
        internal abstract bool InternalBuildStructure(StructureNode parent);
        internal abstract bool InternalUpdateDataRegionDataVisibility();
        internal abstract RenderResult InternalRenderDataRegion(IProgressNotify progressNotify);

        #endregion

        #region ** utils

        /// <summary>
        /// Evaluates the NoRowsMessage expression in the current script context. The
        /// c_NoRowsMessage key selects which host expression to run.
        /// </summary>
        string GetNoRowsMessage()
        {
            return RdlReportScriptEngine.GetString(this, _noRowsMessage, CurrentContext, _host, DataRegionHostBase.c_NoRowsMessage, null);
        }

        #endregion

        #region ReportElement overrides

        /// <summary>
        /// The script engine builds a host of this type for the region, and ScriptHostOwnerSetHost
        /// casts the host it receives back to DataRegionHostBase.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override Type ScriptContextHostType
        {
            get
            {
                return typeof(DataRegionHostBase);
            }
        }

        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerSetHost(ExpressionHostBase host)
        {
            _host = (DataRegionHostBase)host;
        }

        /// <summary>
        /// Filters and sort expressions are appended after the base children, so each of them is
        /// visited as a script host owner with its own expressions.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        protected override void ScriptHostOwnerGetChildren(List<IScriptHostOwner> children)
        {
            base.ScriptHostOwnerGetChildren(children);
            foreach (Filter filter in _filters)
            {
                children.Add(filter);
            }
            foreach (SortExpression exp in _sortExpressions)
            {
                children.Add(exp);
            }
        }

        internal override void ClearTemporaryInfo()
        {
            base.ClearTemporaryInfo();
        }

        /// <summary>
        /// A null parentDataNode marks a top-level region. It then needs a data set name that
        /// resolves in DataRuntime; a missing name or an unknown data set adds a warning and fails
        /// the build. A nested region instead uses the node its container passes in.
        /// </summary>
        internal override bool BuildData(DataNode parentDataNode)
        {
            DataRuntime dataRuntime = DataRuntime;
            if (parentDataNode == null)
            {
                if (string.IsNullOrEmpty(_dataSetName))
                {
                    Report.AddWarning(this, StringTable.DataSetNotSpecified, Name);
                    return false;
                }

                parentDataNode = dataRuntime.DataSets.FindByName(_dataSetName);
                if (parentDataNode == null)
                {
                    Report.AddWarning(this, StringTable.DataSetNotFound, _dataSetName);
                    return false;
                }
            }
            // Registers this region's data view on the parent node, with its filters and sort
            // order applied; a null holder fails the build.
            DataHolder dataHolder = dataRuntime.AddDataHolder(parentDataNode, this, _filters, _sortExpressions);
            if (dataHolder == null)
            {
                return false;
            }

            // The subclass builds its own data from the first node of the new holder.
            return InternalBuildData(dataHolder.Nodes[0]);
        }

        internal override bool BuildStructure(StructureNode parent)
        {
            // A node for the region is added under the parent first, so everything the subclass
            // adds is nested beneath it.
            StructureNode dataRegionNode = new StructureNode(this);
            parent.Children.Add(dataRegionNode);

            return InternalBuildStructure(dataRegionNode);
        }

        internal override bool InternalUpdateDataVisibility()
        {
            // The node is resolved the same way as in BuildData: the current body node, or else
            // the named data set. If neither that node nor the holder BuildData linked to this
            // region is found, an ArgumentException is thrown.
            DataNode pnode = BodyContext.DataNode1;
            if (pnode == null)
            {
                pnode = DataRuntime.DataSets.FindByName(_dataSetName);
                if (pnode == null)
                {
                    throw new ArgumentException();
                }
            }

            DataHolder holder = pnode.Holders.FindByLinkedObject(this);
            if (holder == null)
            {
                throw new ArgumentException();
            }

            // A holder with no nodes leaves nothing to update, so this counts as success.
            if (holder.Nodes.Count <= 0) return true;

            DataNode node = holder.Nodes[0];

            // When the visibility expression evaluates to hidden, the node is marked invisible and
            // the subclass is skipped; InternalRender then returns an empty result for it. A
            // failed evaluation fails the update.
            if (Visibility.Defined)
            {
                bool hidden;
                if (!Visibility.GetHidden(CurrentContext, out hidden))
                {
                    return false;
                }

                if (hidden)
                {
                    node.Visible = false;
                    return true;
                }
            }

            // The region's node becomes the current node, so expressions evaluated in the subclass
            // see this region's data.
            BodyContext.SetNode1(this, node);

            return InternalUpdateDataRegionDataVisibility();
        }

        internal override RenderResult InternalRender(IProgressNotify progressNotify)
        {
            // A data region renders only inside a body context; anywhere else it adds a warning
            // and produces nothing.
            BodyContext bodyContext = CurrentContext as BodyContext;
            if (bodyContext == null)
            {
                Report.AddWarning(this, StringTable.DataRegionNotInBody);
                return RenderResult.Empty;
            }

            DataNode pnode = bodyContext.DataNode1;
            if (pnode == null)
            {
                pnode = DataRuntime.DataSets.FindByName(_dataSetName);
                if (pnode == null)
                {
                    throw new ShouldNeverBeHereException();
                }
            }
            DataHolder holder = pnode.Holders.FindByLinkedObject(this);
            if (holder == null)
            {
                throw new ShouldNeverBeHereException();
            }
            // Exactly one node is expected in the holder at render time; any other count throws.
            if (holder.Nodes.Count != 1)
            {
                throw new ShouldNeverBeHereException();
            }
            DataNode node = holder.Nodes[0];
            if (!node.Visible)
            {
                return RenderResult.Empty;
            }

            RenderResult result;
            string noRowsMessage = null;
            // The message expression is evaluated only when the node has no records. If it yields
            // null or an empty string, the empty region is rendered by the subclass as usual.
            if (node.Records.Count <= 0 &&
                !string.IsNullOrEmpty(noRowsMessage = GetNoRowsMessage()))
            {
                var ro = new RenderText(Doc);
                ro.Text = noRowsMessage;
                // The message text takes the region's no-rows style, and StyleCache returns a
                // shared style for equal style records.
                var noRowsStyleRec = new NoRowsStyleRec(Style, CurrentContext);
                ro.Style.Parents = StyleCache.GetStyle(noRowsStyleRec);
                result = new RenderResult(ro, SizingFlags.CanGrowShrink, TablixBehavior.Textbox, FLRBehavior.Textbox);
            }
            else
            {
                bodyContext.SetNode1(this, node);
                result = InternalRenderDataRegion(progressNotify);
            }

            // Both the message and the subclass output are tagged with this item and receive the
            // region's page break; a null render object is left untouched.
            if (result.RenderObject != null)
            {
                result.RenderObject.UserData = new RenderObjectUserData(this);

                Utils.SetPageBreak(result.RenderObject, this, _pageBreak);
            }

            return result;
        }

        /// <summary>
        /// The scalar fields are copied by reference. Filters and sort expressions are filled
        /// through their own AssignFrom, so this region keeps the collection instances it owns.
        /// </summary>
        public override void AssignFrom(ReportElement source)
        {
            base.AssignFrom(source);
            DataRegion o = source as DataRegion;
            if (o != null)
            {
                _noRowsMessage = o._noRowsMessage;
                _dataSetName = o._dataSetName;
                _pageBreak = o._pageBreak;
                _filters.AssignFrom(o._filters);
                _sortExpressions.AssignFrom(o._sortExpressions);
            }
        }
        #endregion

        #region Public properties

        public RdlString NoRowsMessage
        {
            get { return _noRowsMessage; }
            set { _noRowsMessage = value; }
        }

        public string DataSetName
        {
            get { return _dataSetName; }
            set { _dataSetName = value; }
        }

        public PageBreak PageBreak
        {
            get { return _pageBreak; }
            set { _pageBreak = value; }
        }

        /// <summary>
        /// There is no setter, because the collection instance is fixed at construction and owned
        /// by this region.
        /// </summary>
        public Filters Filters
        {
            get { return _filters; }
        }

        public SortExpressions SortExpressions
        {
            get { return _sortExpressions; }
        }
        #endregion

        #region ICollectionOwner implemenation
        /// <summary>
        /// Collection change notifications received as ICollectionOwner take no action here.
        /// </summary>
        void ICollectionOwner.OnClear(object sender)
        {
        }

        void ICollectionOwner.OnClearComplete(object sender)
        {
        }

        void ICollectionOwner.OnInsert(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnInsertComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemove(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnRemoveComplete(object sender, int index, object item)
        {
        }

        void ICollectionOwner.OnSet(object sender, int index, object oldValue, object newValue)
        {
        }

        void ICollectionOwner.OnSetComplete(object sender, int index, object oldValue, object newValue)
        {
        }
        #endregion

        #region IDataObject implementation
        /// <summary>
        /// As a data scope, the region is known by its item Name and has the DataRegion scope type.
        /// </summary>
        string IDataObject.ScopeName
        {
            get { return Name; }
        }

        ScopeTypeEnum IDataObject.ScopeType
        {
            get { return ScopeTypeEnum.DataRegion; }
        }
        #endregion
    }
}
