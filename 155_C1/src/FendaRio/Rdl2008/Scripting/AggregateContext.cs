/*
 * Supplies the script contexts in which aggregate expressions are evaluated. A context installs
 * itself as the aggregate host's Context, evaluates the host's expression, then puts the previous
 * context back. The base class forwards globals, user, parameters, data sources, data sets,
 * variables and page numbers to an owning report context, while subclasses supply Fields,
 * ReportItems and the current record position. Field reads go through an inner fields collection
 * that asks the context for its Records and RecordIndex. Iterating subclasses therefore move the
 * index and then call GetExpressionValue to read each row. By default, an aggregate nested inside
 * another adds a warning and returns null; PreviousContext overrides this to compute over a
 * located scope.
 */
using System;
using System.Linq;
using C1.FendaRio.Rdl2008.Scripting;
using System.Windows.Forms;

namespace C1.FendaRio.Rdl2008.Scripting
{
    /// <summary>
    /// Provides runtime context for aggregates
    /// </summary>
    internal abstract class AggregateContextBase : IScriptContext
    {
        /// <summary>
        /// Host whose expression is evaluated; CalculateAggregate sets this host's Context to this
        /// object for the duration of the calculation.
        /// </summary>
        ExpressionAggregateHostBase _aggregate;
        /// <summary>
        /// Report context behind page numbers, Report and every IScriptContext member except Fields
        /// and ReportItems.
        /// </summary>
        ReportContextBase _owner;

        public AggregateContextBase(ReportContextBase owner, ExpressionAggregateHostBase aggregate)
        {
            _owner = owner;
            _aggregate = aggregate;
        }

        #region ** abstract part
        /// <summary>
        /// Subclass computation, run only while this context is installed on the aggregate host
        /// (see CalculateAggregate).
        /// </summary>
        protected abstract object InternalCalculateAggregate();

        public abstract FieldsBase Fields { get; }

        public abstract ReportItemsBase ReportItems { get; }
        #endregion

        #region ** virtuals
        /// <summary>
        /// An aggregate called from within this aggregate's expression lands here: a warning is
        /// added to the report and null is returned. PreviousContext overrides this and the
        /// CountRows, First and Last variants.
        /// </summary>
        public virtual object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculateCountRows(string scope, AggregateRecursive recursive)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculateLast(ExpressionAggregateHostBase aggregate, string scope)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculatePrevious(PreviousHostBase aggregate, string scope)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculateRunningValue(RunningValueHostBase aggregate, string function, string scope)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        public virtual object CalculateRowNumber(string scope)
        {
            Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.AggregateCannotBeUsedWithinAnotherAggregate);
            return null;
        }

        /// <summary>
        /// Inside aggregate evaluation, Level defaults to 0 and InScope to false, with no warning.
        /// </summary>
        public virtual int CalculateLevel(string scope)
        {
            return 0;
        }

        public virtual bool CalculateInScope(string scope)
        {
            return false;
        }

        public virtual int GetPageNumber()
        {
            return _owner.GetPageNumber();
        }


        public virtual int GetTotalPages()
        {
            return _owner.GetTotalPages();
        }

        #endregion

        /// <summary>
        /// Saves the host's current context, installs this one, runs the subclass computation and
        /// reinstates the saved one. Because of this save and restore, a context created during
        /// evaluation, such as the one made by PreviousContext.CalculateFirst, hands control back
        /// to the context that was active before it.
        /// </summary>
        public object CalculateAggregate()
        {
            IScriptContext oldContext = Aggregate.Context;
            Aggregate.Context = this;

            object ret = InternalCalculateAggregate();

            Aggregate.Context = oldContext;

            return ret;
        }

        /// <summary>
        /// Get owner context
        /// </summary>
        public ReportContextBase Owner
        {
            get { return _owner; }
        }

        /// <summary>
        /// Get aggregate
        /// </summary>
        public ExpressionAggregateHostBase Aggregate
        {
            get { return _aggregate; }
        }

        /// <summary>
        /// Return report instance
        /// </summary>
        public FendaRioReport Report
        {
            get { return _owner.Report; }
        }

        #region IScriptContext
        /// <summary>
        /// Explicit IScriptContext members: Fields and ReportItems come from this class's abstract
        /// members, all others from the owner.
        /// </summary>
        GlobalsBase IScriptContext.Globals
        {
            get { return _owner.Globals; }
        }

        UserBase IScriptContext.User
        {
            get { return _owner.User; }
        }

        FieldsBase IScriptContext.Fields
        {
            get { return this.Fields; }
        }

        ParametersBase IScriptContext.Parameters
        {
            get { return _owner.Parameters; }
        }

        ReportItemsBase IScriptContext.ReportItems
        {
            get { return this.ReportItems; }
        }

        DataSourcesBase IScriptContext.DataSources
        {
            get { return _owner.DataSources; }
        }

        DataSetsBase IScriptContext.DataSets
        {
            get { return _owner.DataSets; }
        }

        VariablesBase IScriptContext.Variables
        {
            get { return _owner.Variables; }
        }
        #endregion
    }

    /// <summary>
    /// Adds per-record field access to the base context. The Fields collection reads each data
    /// field from Records at RecordIndex, both supplied by subclasses, and report items come from
    /// the owner.
    /// </summary>
    internal abstract class FieldsAggregateContextBase : AggregateContextBase
    {
        FieldsInt _fields;
        DataSetRuntimeBase _dataSet;

        public FieldsAggregateContextBase(ReportContextBase owner, ExpressionAggregateHostBase aggregate, DataSetRuntimeBase dataSet)
            : base(owner, aggregate)
        {
            _dataSet = dataSet;
            // FieldsInt's constructor reads DataSet.DataSetDef.Fields, so _dataSet must already be
            // assigned here and must not be null.
            _fields = new FieldsInt(this);
        }

        #region ** public
        public DataSetRuntimeBase DataSet { get { return _dataSet; } }
        #endregion

        #region ** abstract
        /// <summary>
        /// Position in Records that field reads use; iterating subclasses change it between
        /// expression evaluations.
        /// </summary>
        public abstract int RecordIndex { get; }

        public abstract DataRecordsBase Records { get; }
        #endregion

        #region overrides
        public override FieldsBase Fields { get { return _fields; } }

        public override ReportItemsBase ReportItems
        {
            get { return Owner.ReportItems; }
        }
        #endregion

        /// <summary>
        /// Fields collection bound to one aggregate context; values are looked up on each access,
        /// so they follow the context's current record.
        /// </summary>
        class FieldsInt : FieldsImplBase
        {
            public FieldsInt(FieldsAggregateContextBase owner)
                : base(owner.DataSet.DataSetDef.Fields)
            {
                _owner = owner;
            }

            FieldsAggregateContextBase _owner;

            /// <summary>
            /// Reads the field by its definition name from the owner's Records at the owner's
            /// RecordIndex; with no records the value is null.
            /// </summary>
            internal override object GetDataFieldValue(FieldImplBase field)
            {
                if (_owner.Records == null)
                    return null;

                return _owner.Records.GetDataFieldValue(field.FieldDef.Name, _owner.RecordIndex);
            }

            /// <summary>
            /// A field counts as missing when its DataField is null or empty, when the context has
            /// no data set, or when the data set reports that data field as missing.
            /// </summary>
            internal override bool GetIsMissing(FieldImplBase field)
            {
                if (string.IsNullOrEmpty(field.FieldDef.DataField))
                    return true;

                if (_owner.DataSet == null)
                    return true;

                return _owner.DataSet.IsDataFieldMissing(field.FieldDef.DataField);
            }

            /// <summary>
            /// Expressions inside field definitions evaluate against the owning aggregate context.
            /// </summary>
            internal override IScriptContext FieldScriptContext
            {
                get { return _owner; }
            }
        }
    }

    /// <summary>
    /// Provides runtime context for Running Value aggregates
    /// </summary>
    internal class RunningValueContext : FieldsAggregateContextBase
    {
        /// <summary>
        /// Function name from the RunningValue call, compared case-insensitively; "First" and
        /// "Last" are handled without a DataAggregateFunction.
        /// </summary>
        string _function;
        DataNode _dataNode;
        /// <summary>
        /// Node of the requested scope, from which the running range starts.
        /// </summary>
        DataNode _scopeNode;
        /// <summary>
        /// Node currently being read; Records returns its records.
        /// </summary>
        DataNode _curDataNode;
        /// <summary>
        /// Index into _curDataNode.Records used by field reads.
        /// </summary>
        int _recordIndex;

        public RunningValueContext(BodyContext owner, ExpressionAggregateHostBase aggregate, DataSetRuntimeBase dataSet, string function, DataNode dataNode, DataNode scopeNode)
            : base(owner, aggregate, dataSet)
        {
            _function = function;
            _dataNode = dataNode;
            _scopeNode = scopeNode;
        }

        #region ** private
        /// <summary>
        /// Maps the function name to a new aggregate function; an unrecognised name adds a warning
        /// and returns null.
        /// </summary>
        DataAggregateFunction GetAggregateFunction()
        {
            switch (_function.ToLower())
            {
                case "sum":
                    return new SumAgg();
                case "avg":
                    return new AvgAgg();
                case "max":
                    return new MaxAgg();
                case "min":
                    return new MinAgg();
                case "count":
                    return new CountAgg();
                case "countdistinct":
                    return new CountDistinctAgg();
                case "stdev":
                    return new StDevAgg();
                case "stdevp":
                    return new StDevPAgg();
                case "var":
                    return new VarAgg();
                case "varp":
                    return new VarPAgg();
                default:
                    Owner.Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.UnknownAggregateFunctioninRunningValue, _function);
                    return null;
            }
        }
        #endregion

        #region overrides
        /// <summary>
        /// "Last" evaluates the expression at the final record of _dataNode. Otherwise the start
        /// node is _dataNode itself when the scope node is the data node, or else the first node
        /// for the data node's holder nested under the scope node. "First" evaluates record 0 of
        /// that start node. Any other function reads every record of each node from the start node
        /// onward, following GetNext, up to and including _dataNode, and returns the function's
        /// result. Example: if GetNext leads from start node A to B and then to C = _dataNode, a
        /// running Sum adds the expression over all records of A, then B, then C.
        /// </summary>
        protected override object InternalCalculateAggregate()
        {
            if (string.Compare(_function, "Last", true) == 0)
            {
                _curDataNode = _dataNode;
                _recordIndex = _dataNode.Records.Count - 1;
                return Aggregate.GetExpressionValue();
            }

            if (_scopeNode == _dataNode)
            {
                _curDataNode = _dataNode;
            }
            else
            {
                // Locates where the running range begins under the scope node; a null result makes
                // the whole aggregate null.
                _curDataNode = _scopeNode.GetFirstNodeForNestedDataHolder(_dataNode.Holder);
            }

            if (_curDataNode == null)
                return null;

            if (string.Compare(_function, "First", true) == 0)
            {
                _recordIndex = 0;
                return Aggregate.GetExpressionValue();
            }

            // Null here means the function name was not recognised and a warning has already been
            // added.
            DataAggregateFunction daf = GetAggregateFunction();
            if (daf == null)
                return null;

            daf.Reset();

            // iterate
            do
            {
                // Each node's records are read from index 0; _recordIndex is what field reads see,
                // so it must be set before each GetExpressionValue.
                int recordCount = _curDataNode.Records.Count;
                _recordIndex = 0;
                while (_recordIndex < recordCount)
                {
                    daf.Iterate(Aggregate.GetExpressionValue());
                    _recordIndex++;
                }

                // Stops after _dataNode's records, so later nodes are not included; a null from
                // GetNext also ends the loop.
                if (_curDataNode == _dataNode)
                    break;

                _curDataNode = _curDataNode.GetNext();
            }
            while (_curDataNode != null);

            // return the value
            return daf.Finish();
        }
        #endregion

        #region overrides
        /// <summary>
        /// _curDataNode is assigned only inside InternalCalculateAggregate, so field reads work
        /// only during that calculation.
        /// </summary>
        public override DataRecordsBase Records
        {
            get { return _curDataNode.Records; }
        }

        public override int RecordIndex { get { return _recordIndex; } }
        #endregion
    }

    /// <summary>
    /// Provides runtime context for Previous aggregates
    /// </summary>
    internal class PreviousContext : FieldsAggregateContextBase
    {
        /// <summary>
        /// Node searched for scopes; when null, every scope lookup fails without a warning.
        /// </summary>
        DataNode _dataNode;
        /// <summary>
        /// Holder whose LinkedObject identifies the scope used when no scope name is given.
        /// </summary>
        DataHolder _curDataHolder;
        /// <summary>
        /// Optional node whose records are combined with the found scope's records through MixWith.
        /// </summary>
        DataNode _mixNode;

        public PreviousContext(BodyContext owner, PreviousHostBase aggregate, DataSetRuntimeBase dataSet, DataNode dataNode, DataHolder curDataHolder, DataNode mixNode)
            : base(owner, aggregate, dataSet)
        {
            _dataNode = dataNode;
            _curDataHolder = curDataHolder;
            _mixNode = mixNode;
        }

        #region ** for current scope
        /// <summary>
        /// Depth-first search. It returns startingDataNode if its holder shares _curDataHolder's
        /// LinkedObject; otherwise it descends into the last node of each child holder in turn.
        /// Null means no match was found.
        /// </summary>
        DataNode GetMostNestedScope(DataNode startingDataNode)
        {
            if (startingDataNode.Holder.LinkedObject == _curDataHolder.LinkedObject)
                return startingDataNode;

            for (int i = 0; i < startingDataNode.Holders.Count; i++)
            {
                var holder = startingDataNode.Holders[i];
                var res = GetMostNestedScope(holder.Nodes[holder.Nodes.Count - 1]);
                if (res != null)
                    return res;
            }

            // failed
            return null;
        }
        #endregion

        #region ** nested scope
        /// <summary>
        /// Same walk as GetMostNestedScope, but matches ScopeName against scope case-insensitively;
        /// only the last node of each holder is visited.
        /// </summary>
        DataNode GetNamedNestedScope(DataNode startingDataNode, string scope)
        {
            if (string.Compare(startingDataNode.ScopeName, scope, true) == 0)
                return startingDataNode;

            for (int i = 0; i < startingDataNode.Holders.Count; i++)
            {
                var holder = startingDataNode.Holders[i];
                var res = GetNamedNestedScope(holder.Nodes[holder.Nodes.Count - 1], scope);
                if (res != null)
                    return res;
            }

            // failed
            return null;
        }

        #endregion

        /// <summary>
        /// Resolves the records for an aggregate nested in a Previous expression. An empty scope
        /// picks the node for the current data holder, and a named scope picks the node with that
        /// name. If no node is found, a warning is added and false is returned with both outputs
        /// null. When _mixNode is set, the records are the found node's records mixed with
        /// _mixNode's.
        /// </summary>
        bool GetScope(string scope, out DataNode dataNode, out DataRecordsBase records)
        {
            dataNode = null;
            records = null;

            if (_dataNode == null)
                return false;

            if (string.IsNullOrEmpty(scope))
            {
                dataNode = GetMostNestedScope(_dataNode);
            }
            else
            {
                dataNode = GetNamedNestedScope(_dataNode, scope);
            }

            if (dataNode == null)
            {
                Owner.Report.AddWarning(this, C1.FenleVel.Localization.Strings.FendaRioReportStrings.RdlReportScriptEngine.Errors.CanNotDetermineScopeForAggregateInNested);
                return false;
            }

            if (_mixNode != null)
            {
                records = dataNode.Records.MixWith(_mixNode.Records);
            }
            else
            {
                records = dataNode.Records;
            }

            return true;
        }

        #region overrides
        /// <summary>
        /// Evaluates the Previous expression once; aggregates inside it reach the overrides below
        /// instead of the base warnings.
        /// </summary>
        protected override object InternalCalculateAggregate()
        {
            return Aggregate.GetExpressionValue();
        }

        /// <summary>
        /// Runs the nested data aggregate over the resolved scope's records in a new
        /// DataAggregateContext, which installs itself as that aggregate's context while it runs.
        /// </summary>
        public override object CalculateDataAggregate(DataAggregateHostBase aggregate, string scope, AggregateRecursive recursive)
        {
            DataNode dataNode;
            DataRecordsBase records;
            if (!GetScope(scope, out dataNode, out records))
                return null;

            var context = new DataAggregateContext(Owner, aggregate, dataNode.DataSet, records);
            return context.CalculateAggregate();
        }

        /// <summary>
        /// Row count of the resolved scope, or null when the scope cannot be resolved.
        /// </summary>
        public override object CalculateCountRows(string scope, AggregateRecursive recursive)
        {
            DataNode dataNode;
            DataRecordsBase records;
            if (!GetScope(scope, out dataNode, out records))
                return null;

            return records.Count;
        }

        /// <summary>
        /// Evaluates the given expression at record 0 of the resolved scope; null when the scope
        /// fails or holds no records.
        /// </summary>
        public override object CalculateFirst(ExpressionAggregateHostBase aggregate, string scope)
        {
            DataNode dataNode;
            DataRecordsBase records;
            if (!GetScope(scope, out dataNode, out records))
                return null;

            if (records.Count <= 0)
                return null;

            var context = new FirstLastAggregateContext(Owner, aggregate, dataNode.DataSet, records, 0);
            return context.CalculateAggregate();
        }

        /// <summary>
        /// As CalculateFirst, but at index Count - 1; for example, with 5 records it reads record
        /// 4.
        /// </summary>
        public override object CalculateLast(ExpressionAggregateHostBase aggregate, string scope)
        {
            DataNode dataNode;
            DataRecordsBase records;
            if (!GetScope(scope, out dataNode, out records))
                return null;

            if (records.Count <= 0)
                return null;

            var context = new FirstLastAggregateContext(Owner, aggregate, dataNode.DataSet, records, records.Count - 1);
            return context.CalculateAggregate();
        }

        #endregion

        #region overrides
        /// <summary>
        /// Direct field reads use _dataNode's own records at index 0, not the mixed records built
        /// by GetScope.
        /// </summary>
        public override DataRecordsBase Records
        {
            get
            {
                if (_dataNode != null)
                    return _dataNode.Records;

                return null;
            }
        }

        public override int RecordIndex { get { return 0; } }
        #endregion
    }

    /// <summary>
    /// Provides runtime context for Data aggregates
    /// </summary>
    internal abstract class DataAggregateContextBase : FieldsAggregateContextBase
    {
        /// <summary>
        /// Fixed record set supplied by the creator of the context.
        /// </summary>
        DataRecordsBase _records;

        public DataAggregateContextBase(ReportContextBase owner, ExpressionAggregateHostBase aggregate, DataSetRuntimeBase dataSet, DataRecordsBase records)
            : base(owner, aggregate, dataSet)
        {
            _records = records;
        }

        #region overrides
        public override DataRecordsBase Records { get { return _records; } }
        #endregion
    }

    /// <summary>
    /// Provides runtime context for Data aggregates
    /// </summary>
    internal class FirstLastAggregateContext : DataAggregateContextBase
    {
        /// <summary>
        /// The single record position at which the expression is read.
        /// </summary>
        int _recordIndex;

        public FirstLastAggregateContext(ReportContextBase owner, ExpressionAggregateHostBase aggregate, DataSetRuntimeBase dataSet, DataRecordsBase records, int recordIndex)
            : base(owner, aggregate, dataSet, records)
        {
            _recordIndex = recordIndex;
        }

        #region overrides
        protected override object InternalCalculateAggregate()
        {
            return Aggregate.GetExpressionValue();
        }

        public override int RecordIndex { get { return _recordIndex; } }
        #endregion
    }

    /// <summary>
    /// Provides runtime context for Data aggregates
    /// </summary>
    internal class DataAggregateContext : DataAggregateContextBase
    {
        /// <summary>
        /// Record currently fed to the aggregate function; set to 0 only in the constructor and
        /// advanced to Records.Count by InternalCalculateAggregate.
        /// </summary>
        int _curRecordIndex;

        public DataAggregateContext(ReportContextBase owner, DataAggregateHostBase aggregate, DataSetRuntimeBase dataSet, DataRecordsBase records)
            : base(owner, aggregate, dataSet, records)
        {
            _curRecordIndex = 0;
        }

        #region overrides
        /// <summary>
        /// With no records, returns the function's empty value without iterating. Otherwise it
        /// resets the function and feeds the expression value of each record from _curRecordIndex
        /// to the end, then returns Finish. Example: for 3 records whose expression values are 2, 5
        /// and 1, Iterate receives 2, 5 and 1 in that order before Finish is called.
        /// </summary>
        protected override object InternalCalculateAggregate()
        {
            var a = (DataAggregateHostBase)Aggregate;

            var daf = a.GetAggregateFunction();

            int recordCount = Records.Count;
            if (recordCount <= 0)
                return daf.GetEmptyValue();

            daf.Reset();

            while (_curRecordIndex < recordCount)
            {
                daf.Iterate(a.GetExpressionValue());
                _curRecordIndex++;
            }
            return daf.Finish();
        }

        public override int RecordIndex { get { return _curRecordIndex; } }
        #endregion
    }

    /// <summary>
    /// Aggregates over a node and all of its RecursiveChildren, depth first, with each parent's
    /// records fed before its children's.
    /// </summary>
    class RecursiveDataAggregateContext : FieldsAggregateContextBase
    {
        DataNode _dataNode;
        DataNode _curDataNode;
        int _curRecordIndex;

        public RecursiveDataAggregateContext(ReportContextBase owner, DataAggregateHostBase aggregate, DataSetRuntimeBase dataSet, DataNode dataNode)
            : base(owner, aggregate, dataSet)
        {
            _dataNode = dataNode;
        }

        /// <summary>
        /// Points the current node and index at this node so field reads hit its records, then
        /// feeds each record and recurses into the children. All of the parent's records are
        /// consumed before recursion changes _curDataNode, so the parent's values are unaffected.
        /// </summary>
        void IterateDataNode(DataNode dataNode, DataAggregateFunction daf)
        {
            _curDataNode = dataNode;
            _curRecordIndex = 0;

            // iterate cur records
            int recordCount = _curDataNode.Records.Count;
            while (_curRecordIndex < recordCount)
            {
                daf.Iterate(Aggregate.GetExpressionValue());
                _curRecordIndex++;
            }

            // iterate recursive children
            if (dataNode.RecursiveChildren != null)
            {
                foreach (var childNode in dataNode.RecursiveChildren)
                {
                    IterateDataNode(childNode, daf);
                }
            }
        }

        protected override object InternalCalculateAggregate()
        {
            // Takes a new aggregate function from the host, walks the whole tree from _dataNode
            // and returns Finish; there is no separate empty-value path here.
            var daf = ((DataAggregateHostBase)Aggregate).GetAggregateFunction();

            IterateDataNode(_dataNode, daf);

            return daf.Finish();
        }

        /// <summary>
        /// Valid only while IterateDataNode is running, since _curDataNode is assigned there.
        /// </summary>
        public override DataRecordsBase Records
        {
            get { return _curDataNode.Records; }
        }

        public override int RecordIndex { get { return _curRecordIndex; } }
    }
}
