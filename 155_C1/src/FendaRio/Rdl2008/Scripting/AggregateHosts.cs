/*
 * Declares the host base classes for aggregate calls in report expressions, all hidden from the
 * editor. Each GetValue passes the request to the context returned by GetContext, passing the host
 * itself where its expression must be evaluated. Data aggregate hosts also supply a new aggregate
 * function object, which contexts such as DataAggregateContext and RecursiveDataAggregateContext
 * reset or iterate and finish. CodeHostBase runs OnInit from its constructor.
 */
using System.ComponentModel;

namespace C1.FendaRio.Rdl2008.Scripting
{
    /// <summary>
    /// Base class for aggregate hosts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class AggregateHostBase : ScriptHostBase
    {
    }

    /// <summary>
    /// Base class for aggregate hosts that evaluate an expression.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class ExpressionAggregateHostBase : AggregateHostBase
    {
        /// <summary>
        /// Called by aggregate contexts after they have installed themselves on this host and
        /// positioned the current record.
        /// </summary>
        public abstract object GetExpressionValue();
    }

    /// <summary>
    /// Base class for data aggregate hosts.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class DataAggregateHostBase : ExpressionAggregateHostBase
    {
        /// <summary>
        /// Each call returns a new accumulator object, so separate calculations do not share
        /// running state.
        /// </summary>
        internal abstract DataAggregateFunction GetAggregateFunction();

        /// <summary>
        /// Inside another aggregate's context, the base implementation adds a warning and returns
        /// null, while PreviousContext computes the aggregate over a resolved scope.
        /// </summary>
        public object GetValue(string scope, AggregateRecursive recursive)
        {
            return GetContext().CalculateDataAggregate(this, scope, recursive);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class SumHostBase : DataAggregateHostBase
    {
        /// <summary>
        /// Creates a SumAgg; the sibling hosts below differ only in the function class they create.
        /// </summary>
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new SumAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class AvgHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new AvgAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class MaxHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new MaxAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class MinHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new MinAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class CountHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new CountAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class CountDistinctHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new CountDistinctAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class StDevHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new StDevAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class StDevPHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new StDevPAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VarHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new VarAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class VarPHostBase : DataAggregateHostBase
    {
        internal override DataAggregateFunction GetAggregateFunction()
        {
            return new VarPAgg();
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class CountRowsHostBase : AggregateHostBase
    {
        /// <summary>
        /// Asks the context for the row count of the scope; no expression is evaluated.
        /// </summary>
        public object GetValue(string scope, AggregateRecursive recursive)
        {
            return GetContext().CalculateCountRows(scope, recursive);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class FirstHostBase : ExpressionAggregateHostBase
    {
        /// <summary>
        /// Passes this host so the context can evaluate its expression at the first record of the
        /// scope.
        /// </summary>
        public object GetValue(string scope)
        {
            return GetContext().CalculateFirst(this, scope);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class LastHostBase : ExpressionAggregateHostBase
    {
        public object GetValue(string scope)
        {
            return GetContext().CalculateLast(this, scope);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class PreviousHostBase : ExpressionAggregateHostBase
    {
        /// <summary>
        /// The scope name is forwarded unchanged; how it is interpreted depends on the current
        /// context.
        /// </summary>
        public object GetValue(string previousScope)
        {
            return GetContext().CalculatePrevious(this, previousScope);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RunningValueHostBase : ExpressionAggregateHostBase
    {
        /// <summary>
        /// The function name is passed as text; RunningValueContext, for one, compares it
        /// case-insensitively against names such as "Sum" and "First".
        /// </summary>
        public object GetValue(string function, string scope)
        {
            return GetContext().CalculateRunningValue(this, function, scope);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class RowNumberHostBase : AggregateHostBase
    {
        public object GetValue(string scope)
        {
            return GetContext().CalculateRowNumber(scope);
        }
    }

    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class CustomAggregateHostBase : ExpressionAggregateHostBase
    {
        /// <summary>
        /// Returns null for any scope without consulting a context.
        /// </summary>
        public object GetValue(string scope)
        {
            return null;
        }
    }

    /// <summary>
    /// Base class for the custom code host.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public abstract class CodeHostBase : CustomCodeHostBase
    {
        /// <summary>
        /// OnInit runs inside this base constructor, before any derived constructor body, so
        /// overrides cannot rely on fields that a derived constructor sets.
        /// </summary>
        public CodeHostBase()
        {
            OnInit();
        }

        protected virtual void OnInit()
        {
        }
    }
}
