/*
 * Tracks where report body evaluation currently stands and answers script expressions against that
 * position. The position is a pair of structure nodes (outer and inner data region, or both
 * crosstab axes) plus a pair of data nodes. From the data nodes it derives the current data set,
 * whose field list backs Fields, and the current record set, which backs field values and
 * aggregates. Callers build it with Create and call Reset before descending with SetNode1,
 * SetNode2 or the SetDataNode methods, bracketing nested work with SaveState and RestoreState.
 * Named-scope aggregates walk data node parent chains, and document map labels are kept on a
 * separate stack.
 */
using System;
using System.Collections.Generic;
using C1.TalleRen;
using C1.FenleVel;
using static C1.FenleVel.Localization.Strings;
using FendaRioReportStrings = C1.FenleVel.Localization.Strings.FendaRioReportStrings;

namespace C1.FendaRio.Rdl2008.Scripting
{
    internal class BodyContext : ReportContextBase
    {
        // node for outer data region (or node for report body when report body is in scope)
        StructureNode _node1;

        // node for inner data region
        StructureNode _node2;

        /// <summary>
        /// Current data nodes paired with _node1 and _node2; either or both may be null, and
        /// SetDataNodes derives _dataSet and _records from them.
        /// </summary>
        DataNode _dataNode1;
        DataNode _dataNode2;

        /// <summary>
        /// Data set of _dataNode1 if set, otherwise of _dataNode2; Fields is rebuilt only when this
        /// reference changes.
        /// </summary>
        DataSetRuntimeBase _dataSet;

        // null if both current data nodes are null
        DataRecordsBase _records;

        /// <summary>
        /// Label that new document map labels are nested under; null means new labels go to the top
        /// level of the document outline.
        /// </summary>
        OutlineNode _currentDocumentMapLabel;

        /// <summary>
        /// Stack of saved positions: SaveState pushes and RestoreState pops the last entry.
        /// </summary>
        List<State> _states = new List<State>();
        /// <summary>
        /// Stack of the labels that were current before each SetCurrentDocumentMapLabel call;
        /// entries may be null for the top level.
        /// </summary>
        List<OutlineNode> _outlineNodes = new List<OutlineNode>();

        /// <summary>
        /// Protected so that instances come from Create, which runs Init before the context is
        /// used.
        /// </summary>
        protected BodyContext(FendaRioReport owner)
            : base(owner)
        {
        }

        /// <summary>
        /// Tree of report item links for the whole body, built in Init; Reset makes it the starting
        /// _node1.
        /// </summary>
        StructureNode _root;

        /// <summary>
        /// The outer data node's data set wins when both data nodes are set; null when neither is.
        /// </summary>
        DataSetRuntimeBase GetDataSet()
        {
            if (_dataNode1 == null)
            {
                if (_dataNode2 == null)
                {
                    return null;
                }
                return _dataNode2.DataSet;
            }
            return _dataNode1.DataSet;
        }

        /// <summary>
        /// Rebuilds the field list from the current data set's definition, or empties it when there
        /// is no data set.
        /// </summary>
        void UpdateFields()
        {
            if (_dataSet == null)
            {
                Fields.Clear();
            }
            else
            {
                Fields.BuildFieldsList(_dataSet.DataSetDef.Fields);
            }
        }

        /// <summary>
        /// Crosstab items are refreshed only when the current inner node itself holds them, and
        /// other items only when no inner node is active. All applicable values are reset first so
        /// that no Calculate call sees a value left from the previous position. Assumes _node1 is
        /// not null, so Reset must have run.
        /// </summary>
        void UpdateReportItemsValues()
        {
            for (int i = 0; i < _node1.Items.Count; i++)
            {
                if (_node1.Items[i].Crosstab)
                {
                    if (_node2 != null && _node2.Contains(_node1.Items[i]))
                    {
                        _node1.Items[i].ResetValue();
                    }
                }
                else
                {
                    if (_node2 == null)
                    {
                        _node1.Items[i].ResetValue();
                    }
                }
            }

            // Second pass applies the same selection rule as the first and calculates the values.
            for (int i = 0; i < _node1.Items.Count; i++)
            {
                if (_node1.Items[i].Crosstab)
                {
                    if (_node2 != null && _node2.Contains(_node1.Items[i]))
                    {
                        _node1.Items[i].Calculate();
                    }
                }
                else
                {
                    if (_node2 == null)
                    {
                        _node1.Items[i].Calculate();
                    }
                }
            }
        }

        /// <summary>
        /// Every position change ends here: it stores the pair, refreshes fields if the data set
        /// changed, picks the record set and recalculates the report items in scope.
        /// </summary>
        void SetDataNodes(DataNode dataNode1, DataNode dataNode2)
        {
            _dataNode1 = dataNode1;
            _dataNode2 = dataNode2;

            DataSetRuntimeBase ds = GetDataSet();

            // Comparing by reference avoids rebuilding the field list when moving between nodes of
            // the same data set.
            if (!Object.ReferenceEquals(ds, _dataSet))
            {
                _dataSet = ds;
                UpdateFields();
            }

            // With one data node its records are used; with none, _records stays null, which
            // GetScope treats as having no current scope.
            if (_dataNode1 == null)
            {
                _records = _dataNode2 == null ? null : _dataNode2.Records;
            }
            else if (_dataNode2 == null)
            {
                _records = _dataNode1.Records;
            }
            else
            {
                // When the outer node is an ancestor of the inner one, the inner records are
                // already the narrower set; otherwise, as for the two axes of a crosstab, both
                // record sets are combined with MixWith.
                if (_dataNode1.IsParentFor(_dataNode2))
                {
                    _records = _dataNode2.Records;
                }
                else
                {
                    _records = _dataNode1.Records.MixWith(_dataNode2.Records);
                }
            }

            UpdateReportItemsValues();
        }

        /// <summary>
        /// Resets values depth-first for the node's own items and then for every descendant node.
        /// </summary>
        void ResetNodeReportItems(StructureNode node)
        {
            node.Items.ResetValues();
            for (int i = 0; i < node.Children.Count; i++)
            {
                ResetNodeReportItems(node.Children[i]);
            }
        }

        #region State

        /// <summary>
        /// Snapshot of every positional field except the document map label, which has its own
        /// stack.
        /// </summary>
        private struct State
        {
            public State(
                StructureNode node1,
                StructureNode node2,
                DataNode dataNode1,
                DataNode dataNode2, 
                DataSetRuntimeBase dataSet,
                DataRecordsBase records)
            {
                Node1 = node1;
                Node2 = node2;
                DataNode1 = dataNode1;
                DataNode2 = dataNode2;
                DataSet = dataSet;
                Records = records;
            }
            public StructureNode Node1;
            public StructureNode Node2;
            public DataNode DataNode1;
            public DataNode DataNode2;
            public DataSetRuntimeBase DataSet;
            public DataRecordsBase Records;
        }
        #endregion

        #region Fields
        /// <summary>
        /// Field access bound to the owner's current position, so a field's value changes whenever
        /// the context moves.
        /// </summary>
        class FieldsInt : FieldsImplBase
        {
            internal FieldsInt(BodyContext owner)
            {
                _owner = owner;
            }

            /// <summary>
            /// Reads row 0 of the current records; yields null when no scope is active.
            /// </summary>
            internal override object GetDataFieldValue(FieldImplBase field)
            {
                if (_owner.Records == null)
                {
                    return null;
                }
                else
                {
                    return _owner.Records.GetDataFieldValue(field.FieldDef.Name, 0);
                }
            }

            /// <summary>
            /// A field counts as missing when it has no DataField name or no data set is current;
            /// otherwise the data set decides.
            /// </summary>
            internal override bool GetIsMissing(FieldImplBase field)
            {
                if (string.IsNullOrEmpty(field.FieldDef.DataField))
                {
                    return true;
                }

                if (_owner.DataSet == null)
                {
                    return true;
                }

                return _owner.DataSet.IsDataFieldMissing(field.FieldDef.DataField);
            }

            /// <summary>
            /// Field expressions are evaluated in this body context.
            /// </summary>
            internal override IScriptContext FieldScriptContext
            {
                get
                {
                    return _owner;
                }
            }

            BodyContext _owner;
        }

        /// <summary>
        /// Hides the base property to expose the FieldsInt instance that CreateFields returns.
        /// </summary>
        private new FieldsInt Fields
        {
            get
            {
                return (FieldsInt)base.Fields;
            }
        }
        #endregion

        #region ReportItems
        /// <summary>
        /// Name lookup of report items, limited to the items visible from the owner's current
        /// structure nodes.
        /// </summary>
        class ReportItemsInt : ReportItemsBase
        {
            internal ReportItemsInt(BodyContext owner)
            {
                _owner = owner;
                // Walks _root, so Init must build the tree before this collection is created.
                AddNode(_owner._root);
            }

            /// <summary>
            /// Assigns the owner as each item's context and collects the links depth-first;
            /// duplicates across nodes are stored once.
            /// </summary>
            void AddNode(StructureNode node)
            {
                for (int i = 0; i < node.Items.Count; i++)
                {
                    node.Items[i].ReportContext = _owner;

                    if (_data.Contains(node.Items[i]) == false)
                    {
                        _data.Add(node.Items[i]);
                    }
                }
                for (int i = 0; i < node.Children.Count; i++)
                {
                    AddNode(node.Children[i]);
                }
            }

            internal List<ReportItemLinkBase> Items
            {
                get
                {
                    return _data;
                }
            }

            /// <summary>
            /// Name matching ignores case, and the first link with that name decides the outcome. A
            /// crosstab item is visible only when both current nodes, or their ancestors, hold it.
            /// Any other item needs only one of them.
            /// </summary>
            public override ReportItemBase this[string name]
            {
                get
                {
                    foreach (ReportItemLinkBase ril in _data)
                    {
                        if (String.Compare(ril.Name, name, true) == 0)
                        {
                            if (ril.Crosstab)
                            {
                                if (_owner.Node1 != null && _owner.Node2 != null &&
                                    _owner.Node1.SelfOrParentContains(ril) && _owner.Node2.SelfOrParentContains(ril))
                                {
                                    return ril;
                                }
                            }
                            else
                            {
                                if (_owner.Node1 != null && _owner.Node1.SelfOrParentContains(ril))
                                {
                                    return ril;
                                }
                                if (_owner.Node2 != null && _owner.Node2.SelfOrParentContains(ril))
                                {
                                    return ril;
                                }
                            }
                            // A known name that is out of scope throws, which is distinct from an
                            // unknown name.
                            throw new Exception(
                                string.Format(FendaRioReportStrings.RdlReportScriptEngine.Errors.ReportItemInaccessible, name));
                        }
                    }
                    // Unknown names return a shared link with a null item instead of throwing.
                    return s_NullReportItem;
                }
            }

            static readonly ReportItemLink s_NullReportItem = new ReportItemLink(null);

            List<ReportItemLinkBase> _data = new List<ReportItemLinkBase>();

            BodyContext _owner;
        }

        private new ReportItemsInt ReportItems
        {
            get
            {
                return (ReportItemsInt)base.ReportItems;
            }
        }
        #endregion

        #region initialization

        /// <summary>
        /// The structure tree has to exist before base initialization, because the ReportItemsInt
        /// constructor walks it.
        /// </summary>
        protected override void Init()
        {
            // The root carries no linked object; top-level body items hang directly under it or in
            // its children.
            _root = new StructureNode(null);

            // add sheet-level report items
            foreach (ReportItem ri in Report.Body.ReportItems)
            {
                ri.BuildStructure(_root);
            }

            // do what base does
            base.Init();
        }

        protected override ReportItemsBase CreateReportItems()
        {
            return new ReportItemsInt(this);
        }


        protected override FieldsBase CreateFields()
        {
            return new FieldsInt(this);
        }

        #endregion

        #region Factory
        /// <summary>
        /// Single entry point that builds the context and its structure tree; Reset must still be
        /// called before any SetNode call.
        /// </summary>
        public static BodyContext Create(FendaRioReport owner)
        {
            BodyContext context = new BodyContext(owner);
            context.Init();
            return context;
        }
        #endregion

        #region External methods
        /// <summary>
        /// Resets ReportItemLinks for node1 (current context)
        /// </summary>
        public void ResetNodeReportItems1(object linkedObject1)
        {
            // Searches only the direct children of the current outer node, so the call must come
            // while the parent region is current.
            StructureNode node1 = _node1.Children.FindByLinkedObject(linkedObject1);
            if (node1 == null)
            {
                throw new ShouldNeverBeHereException();
            }
            ResetNodeReportItems(node1);
        }

        /// <summary>
        /// Resets ReportItemLinks for node2 (tablix or matrix rows in crosstab)
        /// </summary>
        public void ResetNodeReportItems2(object linkedObject2)
        {
            // An inner node must already be active; resetting an inner child without one is
            // treated as impossible.
            if (_node2 == null)
            {
                throw new ShouldNeverBeHereException();
            }
            StructureNode node2 = _node2.Children.FindByLinkedObject(linkedObject2);
            if (node2 == null)
            {
                throw new ShouldNeverBeHereException();
            }
            ResetNodeReportItems(node2);
        }

        /// <summary>
        /// Restores context to initial state
        /// </summary>
        public void Reset()
        {
            // Returns to the report body with no data scope: outer node is the root and every
            // other positional field is cleared.
            _node1 = _root;
            _node2 = null;
            _dataNode1 = null;
            _dataNode2 = null;
            _dataSet = null;
            _records = null;

            Fields.Clear();
            
            // reset all values (whichever available)
            for (int i = 0; i < _node1.Items.Count; i++)
            {
                if (_node2 == null|| _node2.Items.Contains(_node1.Items[i]))
                {
                    _node1.Items[i].ResetValue();
                }
            }
        }

        /// <summary>
        /// Moves the outer node down one level to the child linked to linkedObject1 and keeps the
        /// current inner data node.
        /// </summary>
        public void SetNode1(object linkedObject1, DataNode dataNode1)
        {
            StructureNode node = _node1.Children.FindByLinkedObject(linkedObject1);
            if (node == null)
            {
                throw new ShouldNeverBeHereException();
            }
            _node1 = node;
            SetDataNodes(dataNode1, _dataNode2);
        }

        /// <summary>
        /// The first inner node is searched under rootNode, or under _root when rootNode is null;
        /// after that, each call descends from the current inner node.
        /// </summary>
        public void SetNode2(object linkedObject2, DataNode dataNode2, StructureNode rootNode)
        {
            StructureNode node = _node2 == null
                ? ((rootNode == null ? _root : rootNode).Children.FindByLinkedObject(linkedObject2))
                : (_node2.Children.FindByLinkedObject(linkedObject2));

            if (node == null)
            {
                throw new ShouldNeverBeHereException();
            }
            _node2 = node;
            SetDataNodes(_dataNode1, dataNode2);
        }

        /// <summary>
        /// Sets data node based on node in this context. 
        /// "GroupLabel" for Tablix
        /// </summary>
        public void SetDataNode1(DataNode dataNode1)
        {
            SetDataNodes(dataNode1, _dataNode2);
        }

        /// <summary>
        /// Sets data node based on node in this context
        /// Label for Matrix Row/Column
        /// </summary>
        public void SetDataNode2(DataNode dataNode2)
        {
            SetDataNodes(_dataNode1, dataNode2);
        }
        #endregion

        #region ScriptContext Overrides

        /// <summary>
        /// Must be paired with RestoreState in last-in, first-out order.
        /// </summary>
        public override void SaveState()
        {
            _states.Add(new State(_node1, _node2, _dataNode1, _dataNode2, _dataSet, _records));
        }

        /// <summary>
        /// Calling this with no saved state throws ArgumentOutOfRangeException from the list index.
        /// Unlike the SetNode methods, it does not recalculate report items; it only rebuilds
        /// fields when the data set differs.
        /// </summary>
        public override void RestoreState()
        {
            State s = _states[_states.Count - 1];
            _states.RemoveAt(_states.Count - 1);

            _node1 = s.Node1;
            _node2 = s.Node2;
            _dataNode1 = s.DataNode1;
            _dataNode2 = s.DataNode2;
            _records = s.Records;
            if (!Object.ReferenceEquals(_dataSet, s.DataSet))
            {
                _dataSet = s.DataSet;
                UpdateFields();
            }
        }

        /// <summary>
        /// Returns true if the link for the ReportItem is found and its value is calculated;
        /// the value is returned in the out parameter
        /// </summary>
        public override bool GetReportItemValue(ReportItem ri, out object v)
        {
            v = null;
            // Matching is by item reference; an item whose value is not yet calculated reports
            // false just like an unknown one.
            foreach (ReportItemLinkBase ril in ReportItems.Items)
            {
                if (Object.ReferenceEquals(ril.Item, ri))
                {
                    if (ril.ValueCalculated == false) return false;
                    v = ril.Value;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Returns the link for the given item by reference, or null when the body has none.
        /// </summary>
        public ReportItemLinkBase GetLink(ReportItem ri)
        {
            foreach (ReportItemLinkBase ril in ReportItems.Items)
            {
                if (Object.ReferenceEquals(ril.Item, ri))
                {
                    return ril;
                }
            }
            return null;
        }
        /// <summary>
        /// Walks from the starting node up through its parents, comparing scope names without
        /// regard to case; a null start yields null.
        /// </summary>
        DataNode GetScopeDataNode(DataNode startingDataNode, string scope)
        {
            for (DataNode dn = startingDataNode; dn != null; dn = dn.Parent)
            {
                if (String.Compare(dn.ScopeName, scope, true) == 0)
                {
                    return dn;
                }
            }
            return null;
        }

        /// <summary>
        /// Looks for the scope in the outer data node's ancestry, then the inner one's, then among
        /// global scopes. curDataNode is the current node whose ancestry contains the scope, and
        /// null for a global scope. A warning is added and false is returned when nothing matches.
        /// </summary>
        bool GetNamedScope(string scope, out DataNode scopeDataNode, out DataNode curDataNode)
        {
            curDataNode = null;

            scopeDataNode = GetScopeDataNode(_dataNode1, scope);

            if (scopeDataNode != null)
            {
                curDataNode = _dataNode1;
                return true;
            }

            scopeDataNode = GetScopeDataNode(_dataNode2, scope);

            if (scopeDataNode != null)
            {
                curDataNode = _dataNode2;
                return true;
            }

            // Falls back to a scope found outside the current data node chains.
            scopeDataNode = GetGlobalScopeDataNode(scope);

            if (scopeDataNode == null)
            {
                Report.AddWarning(
                    this, FendaRioReportStrings.RdlReportScriptEngine.Errors.DataScopeNotFound, scope);
                return false;
            }

            curDataNode = null;
            return true;
        }

        /// <summary>
        /// Resolves the records and data set an aggregate works on. With no scope name the current
        /// records are used. scopeDataNode and curDataNode are set only when exactly one data node
        /// is current, so functions that need a scope node reject a crosstab cell. With a name, the
        /// records and data set come from the named node.
        /// </summary>
        bool GetScope(string scope, out DataRecordsBase records, out DataSetRuntimeBase dataSet, out DataNode scopeDataNode, out DataNode curDataNode)
        {
            records = null;
            dataSet = null;
            scopeDataNode = null;
            curDataNode = null;

            if (string.IsNullOrEmpty(scope))
            {
                if (_records == null || _dataSet == null)
                {
                    Report.AddWarning(
                        this, FendaRioReportStrings.RdlReportScriptEngine.Errors.CurrentDataScopeNotExists, scope);
                    return false;
                }
                records = _records;
                dataSet = _dataSet;

                // When both data nodes are set, the records are a combination, so no single node
                // can stand for the scope.
                if (_dataNode1 == null || _dataNode2 == null)
                {
                    scopeDataNode = _dataNode1 == null ? _dataNode2 : _dataNode1;
                    curDataNode = scopeDataNode;
                }
            }
            else
            {
                if (!GetNamedScope(scope, out scopeDataNode, out curDataNode)) return false;

                records = scopeDataNode.Records;
                dataSet = scopeDataNode.DataSet;
            }
            return true;
        }

        /// <summary>
        /// Simple aggregates run over the resolved records, while recursive ones need a scope node
        /// to walk its hierarchy.
        /// </summary>
        public override object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            FieldsAggregateContextBase context;

            // Any value other than Simple is handled as recursive.
            if (recursive == AggregateRecursive.Simple)
            {
                context = new DataAggregateContext(this, aggregate, dataSet, records);
            }
            else
            {
                // recursive aggregate requires scope name
                if (scopeDataNode == null)
                {
                    Report.AddWarning(
                        this, FendaRioReportStrings.RdlReportScriptEngine.Errors.RecursiveAggregateCanNotBeUsed);
                    return null;
                }

                context = new RecursiveDataAggregateContext(this, aggregate, dataSet, scopeDataNode);
            }

            return context.CalculateAggregate();
        }

        /// <summary>
        /// A simple count is just the number of resolved records; a recursive count is delegated to
        /// GetCountRows with the scope node.
        /// </summary>
        public override object CalculateCountRows(string scope, AggregateRecursive recursive)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            if (recursive == AggregateRecursive.Simple)
            {
                // Returned boxed as an int; for example, a group holding 7 records yields 7.
                return records.Count;
            }
            
            // recursive aggregate requires scope name
            if (scopeDataNode == null)
            {
                Report.AddWarning(
                    this, FendaRioReportStrings.RdlReportScriptEngine.Errors.RecursiveAggregateCanNotBeUsed);
                return null;
            }

            return GetCountRows(scopeDataNode);
        }

        /// <summary>
        /// Evaluates the expression on the first resolved record.
        /// </summary>
        public override object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            // An empty scope gives null instead of an out-of-range index.
            if (records.Count <= 0) return null;

            FirstLastAggregateContext context = new FirstLastAggregateContext(this, aggregate, dataSet, records, 0);

            return context.CalculateAggregate();
        }

        public override object CalculateLast(ExpressionAggregateHostBase aggregate, string scope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;
            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;
            if (records.Count <= 0) return null;
            // Index Count - 1 selects the last record; for 5 records that is index 4.
            FirstLastAggregateContext context = new FirstLastAggregateContext(this, aggregate, dataSet, records, records.Count - 1);
            return context.CalculateAggregate();
        }

        /// <summary>
        /// Evaluates against the data node that precedes the scope node. When both axes are
        /// current, the axis other than the one the scope was found on is passed as the holding
        /// node.
        /// </summary>
        public override object CalculatePrevious(PreviousHostBase aggregate, string previousScope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(previousScope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            // previous requires non empty scope name
            if (scopeDataNode == null)
            {
                Report.AddWarning(
                    this, FendaRioReportStrings.RdlReportScriptEngine.Errors.PreviousCanNotBeUsed);
                return null;
            }

            // A global scope leaves curDataNode null, so the scope node itself stands in as the
            // current node.
            if (curDataNode == null)
            {
                curDataNode = scopeDataNode;
            }

            // GetPrevious may give null, for example at the first node.
            DataNode prevNode = scopeDataNode.GetPrevious();

            DataNode holdingNode = null;
            // The holding node stays null unless both data nodes are current and curDataNode is
            // one of them.
            if (this.DataNode1 != null && this.DataNode2 != null)
            {

                if (Object.ReferenceEquals(curDataNode, this.DataNode1))
                {
                    holdingNode = this.DataNode2;
                }
                else if (Object.ReferenceEquals(curDataNode, this.DataNode2))
                {
                    holdingNode = this.DataNode1;
                }
            }

            PreviousContext context = new PreviousContext(this, aggregate, scopeDataNode.DataSet, prevNode, curDataNode.Holder, holdingNode);

            return context.CalculateAggregate();
        }

        /// <summary>
        /// With a global scope the scope node is also the current node. With no scope name, the
        /// current node's data set becomes the scope, so the running value spans the whole data
        /// set.
        /// </summary>
        public override object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            if (scopeDataNode == null)
            {
                Report.AddWarning(
                    this, FendaRioReportStrings.RdlReportScriptEngine.Errors.RunningValueCanNotBeUsed);
                return null;
            }

            if (curDataNode == null)
            {
                curDataNode = scopeDataNode;
            }
            else if (string.IsNullOrEmpty(scope))
            {
                scopeDataNode = curDataNode.DataSet;
            }

            RunningValueContext context = new RunningValueContext(this, aggregate, curDataNode.DataSet, function, curDataNode, scopeDataNode);

            return context.CalculateAggregate();
        }

        /// <summary>
        /// Counts records from the start of the scope up to the end of the current node. Without a
        /// scope name, the data set is the scope, as in CalculateRunningValue.
        /// </summary>
        public override object CalculateRowNumber(string scope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return null;

            if (scopeDataNode == null)
            {
                Report.AddWarning(
                    this, FendaRioReportStrings.RdlReportScriptEngine.Errors.RunningValueCanNotBeUsed);
                return null;
            }

            if (curDataNode == null)
            {
                curDataNode = scopeDataNode;
            }
            else if (string.IsNullOrEmpty(scope))
            {
                scopeDataNode = curDataNode.DataSet;
            }

            // If the scope is the current node itself, its own record count is the row number.
            if (Object.ReferenceEquals(scopeDataNode, curDataNode))
            {
                return curDataNode.Records.Count;
            }

            // Finds the first node under the scope that belongs to the same data holder as the
            // current node; null is returned when there is none.
            DataNode n = scopeDataNode.GetFirstNodeForNestedDataHolder(curDataNode.Holder);
            if (n == null)
            {
                return null;
            }

            // Adds record counts of the sibling nodes in order, including the current one, then
            // stops. For siblings of 3, 2 and 4 records with the second current, the result is 5.
            // If the current node is never reached, every sibling is counted.
            int result = 0;
            do
            {
                result += n.Records.Count;
                if (Object.ReferenceEquals(n, curDataNode))
                {
                    break;
                }
                n = n.GetNext();
            }
            while (n != null);

            return result;
        }

        /// <summary>
        /// Counts the recursive parents above the scope node, so a node without one is level 0 and
        /// its child is level 1. With no resolvable scope node the level is 0.
        /// </summary>
        public override int CalculateLevel(string scope)
        {
            DataRecordsBase records;
            DataSetRuntimeBase dataSet;
            DataNode scopeDataNode, curDataNode;

            if (!GetScope(scope, out records, out dataSet, out scopeDataNode, out curDataNode)) return 0;

            if (scopeDataNode == null)
            {
                return 0;
            }

            // Starts at -1 because the loop also counts the scope node itself.
            int result = -1;
            for (DataNode d = scopeDataNode; d != null; d = d.RecursiveParent)
            {
                result++;
            }
            return result;
        }

        /// <summary>
        /// Only the current data node chains are searched, so global scopes count as not in scope.
        /// </summary>
        public override bool CalculateInScope(string scope)
        {
            if (_dataNode1 != null && GetScopeDataNode(_dataNode1, scope) != null)
            {
                return true;
            }

            if (_dataNode2 != null && GetScopeDataNode(_dataNode2, scope) != null)
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Nests the new label under the current one, or adds it to the document outline at the top
        /// level when none is current, then makes it current. The previous label is pushed so
        /// RestoreCurrentDocumentMapLabel can return to it.
        /// </summary>
        public override OutlineNode SetCurrentDocumentMapLabel(string caption)
        {
            OutlineNode label = new OutlineNode(caption);

            if (_currentDocumentMapLabel != null)
            {
                _currentDocumentMapLabel.Children.Add(label);
            }
            else
            {
                Report.Doc.Outlines.Add(label);
            }

            // A null is pushed when the label was top-level, so restoring returns to top-level
            // placement.
            _outlineNodes.Add(_currentDocumentMapLabel);
            _currentDocumentMapLabel = label;

            return label;
        }

        /// <summary>
        /// Pops the previously current label; with an empty stack the current label is left
        /// unchanged.
        /// </summary>
        public override void RestoreCurrentDocumentMapLabel()
        {
           if (_outlineNodes.Count > 0)
            {
                _currentDocumentMapLabel = _outlineNodes[_outlineNodes.Count - 1];
                _outlineNodes.RemoveAt(_outlineNodes.Count - 1);
            }
        }

        public void RemoveReferencesToDocument()
        {
        }

        #endregion

        #region properties

        public StructureNode Root
        {
            get
            {
                return _root;
            }
        }

        public StructureNode Node1
        {
            get
            {
                return _node1;
            }
        }

        public StructureNode Node2
        {
            get
            {
                return _node2;
            }
        }

        /// <summary>
        /// Null-safe, unlike the SetNode methods that dereference _node1 directly.
        /// </summary>
        public object LinkedObject1
        {
            get
            {
                return _node1 == null ? null : (_node1.LinkedObject);
            }
        }
        public object LinkedObject2
        {
            get
            {
                return _node2 == null ? null : (_node2.LinkedObject);
            }
        }

        public DataNode DataNode1
        {
            get
            {
                return _dataNode1;
            }
        }

        public DataNode DataNode2
        {
            get
            {
                return _dataNode2;
            }
        }

        public DataSetRuntimeBase DataSet
        {
            get
            {
                return _dataSet;
            }
        }

        public DataRecordsBase Records
        {
            get
            {
                return _records;
            }
        }
        #endregion
    }
}
