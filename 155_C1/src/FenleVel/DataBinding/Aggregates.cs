// In no part: the document's named aggregates (C1.FenleVel.DataBinding.Aggregate and AggregateCollection, the data
// schema's Aggregates), written from their callers: 015's RenderTable resets an aggregate's value when a group of
// its binding starts (Running Group: the aggregate's binding or one under it; Running Document: a render object of
// the group holding the aggregate's binding), 015's render object scripts read the schema's Aggregates, 019's
// document names the type in its serialization aliases, 018's document clears the schema's temporary values
// before a generation. An aggregate's value is its function (015's AggregateFuncEnum) over the expression's value
// at each row (or group) of its binding, as 017's script aggregates compute theirs, kept until it is reset.
// The aggregate functions themselves are C1.FenleVel.DataBinding.AggregateFunctions (src/FenleVel/DataBinding/AggregateFunctions/AggregateFunctions.cs).
using System;
using System.Collections.ObjectModel;
using C1.FenleVel.DataBinding.AggregateFunctions;
using C1.FenleVel.Scripting;

namespace C1.FenleVel.DataBinding
{
    /// <summary>A named aggregate of the document's data: a function over an expression at each row of a binding.</summary>
    public class Aggregate
    {
        private string _name;
        private string _expressionText;
        private C1DataBinding _dataBinding;
        private RunningEnum _running = RunningEnum.Group;
        private AggregateFuncEnum _aggregateType = AggregateFuncEnum.Sum;
        private bool _ignoreNullValues = true;
        private bool _calculated;
        private object _value;

        public Aggregate()
        {
        }

        public Aggregate(string name, string expressionText, C1DataBinding dataBinding, AggregateFuncEnum aggregateType)
        {
            _name = name;
            _expressionText = expressionText;
            _dataBinding = dataBinding;
            _aggregateType = aggregateType;
        }

        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        /// <summary>The script expression whose values are aggregated.</summary>
        public string ExpressionText
        {
            get { return _expressionText; }
            set { _expressionText = value; ResetValue(); }
        }

        /// <summary>The binding whose rows (or groups) the aggregate runs over.</summary>
        public C1DataBinding DataBinding
        {
            get { return _dataBinding; }
            set { _dataBinding = value; ResetValue(); }
        }

        /// <summary>When the value starts again: with each group of the binding, or once for the document.</summary>
        public RunningEnum Running
        {
            get { return _running; }
            set { _running = value; }
        }

        public AggregateFuncEnum AggregateType
        {
            get { return _aggregateType; }
            set { _aggregateType = value; ResetValue(); }
        }

        /// <summary>Whether rows whose expression is null are left out (Count counts only the others).</summary>
        public bool IgnoreNullValues
        {
            get { return _ignoreNullValues; }
            set { _ignoreNullValues = value; ResetValue(); }
        }

        /// <summary>The aggregate over its binding's current rows; calculated on the first read after a reset.</summary>
        public object Value
        {
            get
            {
                if (!_calculated)
                {
                    _value = Calculate();
                    _calculated = true;
                }
                return _value;
            }
        }

        /// <summary>Drops the value: the next read calculates it again (a new group of the binding).</summary>
        public void ResetValue()
        {
            _calculated = false;
            _value = null;
        }

        internal static AggFuncBase CreateFunction(AggregateFuncEnum aggregateType)
        {
            switch (aggregateType)
            {
                case AggregateFuncEnum.Sum: return new AggSum();
                case AggregateFuncEnum.Average: return new AggAverage();
                case AggregateFuncEnum.Count: return new AggCount();
                case AggregateFuncEnum.Min: return new AggMin();
                case AggregateFuncEnum.Max: return new AggMax();
                case AggregateFuncEnum.CountDistinct: return new AggCountDistinct();
                case AggregateFuncEnum.First: return new AggFirst();
                case AggregateFuncEnum.Last: return new AggLast();
                case AggregateFuncEnum.Var: return new AggVar();
                case AggregateFuncEnum.VarP: return new AggVarP();
                case AggregateFuncEnum.StDev: return new AggStDev();
                case AggregateFuncEnum.StDevP: return new AggStDevP();
                default: throw new ArgumentOutOfRangeException("aggregateType");
            }
        }

        /// <summary>The function over the expression at each row (each group where the binding groups) of the
        /// binding; the binding's enumeration is left where it was.</summary>
        private object Calculate()
        {
            if (_dataBinding == null || string.IsNullOrEmpty(_expressionText))
                return null;
            IDataHandler handler = _dataBinding.DataHandler;
            if (handler == null)
                return null;
            AggFuncBase func = CreateFunction(_aggregateType);
            bool groups = _dataBinding.Grouping.Defined;
            DataHandlerPosition initPosition = null;
            if (handler.DataEnumerationStarted)
            {
                initPosition = handler.GetPosition();
                if (groups)
                    handler.GroupFirst();
                else
                    handler.First();
            }
            else
                handler.BeginDataEnumeration();
            try
            {
                func.Reset();
                while (groups ? handler.GroupMoveNext() : handler.MoveNext())
                    func.Iterate(CalculateExpression(_dataBinding), _ignoreNullValues);
                return func.GetValue();
            }
            finally
            {
                if (initPosition != null)
                    handler.SetPosition(initPosition);
                else
                    handler.EndDataEnumeration();
            }
        }

        private object CalculateExpression(IScriptContext context)
        {
            C1PrintDocument document = _dataBinding.Document;
            object value;
            DependenciesEnum dependencies;
            if (document != null && document.ScriptEngine.Calculate(_expressionText, context, out value, out dependencies))
                return value;
            return null;
        }
    }

    /// <summary>The data schema's aggregates, found by index or by name (ignoring case).</summary>
    public class AggregateCollection : Collection<Aggregate>
    {
        public Aggregate this[string name]
        {
            get
            {
                foreach (Aggregate aggregate in this)
                    if (string.Compare(aggregate.Name, name, StringComparison.OrdinalIgnoreCase) == 0)
                        return aggregate;
                return null;
            }
        }

        /// <summary>Drops every aggregate's value.</summary>
        internal void ResetValues()
        {
            foreach (Aggregate aggregate in this)
                aggregate.ResetValue();
        }
    }

    public partial class C1DataSchema
    {
        private AggregateCollection _aggregates;

        public AggregateCollection Aggregates
        {
            get
            {
                if (_aggregates == null)
                    _aggregates = new AggregateCollection();
                return _aggregates;
            }
        }

        /// <summary>Drops what a generation calculated: the aggregates' values.</summary>
        internal void ClearTemporaryInfo()
        {
            if (_aggregates != null)
                _aggregates.ResetValues();
        }
    }
}

namespace C1.FenleVel
{
    public abstract partial class RenderObject
    {
        /// <summary>Whether this object or one of its children is bound to the aggregate's binding (its value then
        /// runs with the object's groups).</summary>
        internal virtual bool ChildrenContainsAggregate(DataBinding.Aggregate aggregate)
        {
            if (aggregate == null || aggregate.DataBinding == null)
                return false;
            if (DataBindingDefined && DataBinding == aggregate.DataBinding)
                return true;
            if (Children != null)
                foreach (RenderObject child in Children)
                    if (child.ChildrenContainsAggregate(aggregate))
                        return true;
            return false;
        }
    }
}
