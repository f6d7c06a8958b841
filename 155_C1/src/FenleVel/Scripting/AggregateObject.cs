// In no part: the object a report script's aggregate name (Sum, Avg, Count, Min, Max, ... : the names of
// AggregateFuncEnum) stands for, written from its caller (155's TalleRenScriptEngine.Engine.GetObject). The script
// engine calls its Value method with the argument unevaluated ("Sum(Freight)"); it is evaluated on each row of the
// data binding's handler (each group where the binding is grouped) through the aggregate functions of
// C1.FenleVel.DataBinding.AggregateFunctions, the handler's position kept, as 017's ScriptManagerBase.CalculateAggregate
// does.
using C1.FenleVel.DataBinding;
using C1.FenleVel.DataBinding.AggregateFunctions;
using Expression = C1.TalleRen.Util.ScriptEngine.Expression;

namespace C1.FenleVel.Scripting
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class AggregateObject
    {
        private readonly C1DataBinding _dataBinding;
        private readonly AggregateFuncEnum _func;

        internal AggregateObject(C1DataBinding dataBinding, AggregateFuncEnum func)
        {
            _dataBinding = dataBinding;
            _func = func;
        }

        /// <summary>The aggregate of the expression over the binding's rows (nulls skipped); the function's value
        /// over no rows where there is no data binding.</summary>
        public object Value(Expression expression)
        {
            AggFuncBase func = CreateFunc(_func);
            func.Reset();
            IDataHandler handler = _dataBinding != null ? _dataBinding.DataHandler : null;
            if (handler == null)
                return func.GetValue();

            bool grouped = _dataBinding.Grouping != null && _dataBinding.Grouping.Defined;
            DataHandlerPosition initPosition = null;
            if (handler.DataEnumerationStarted)
            {
                initPosition = handler.GetPosition();
                if (grouped)
                    handler.GroupFirst();
                else
                    handler.First();
            }
            else
                handler.BeginDataEnumeration();
            try
            {
                while (grouped ? handler.GroupMoveNext() : handler.MoveNext())
                    func.Iterate(expression.Evaluate(), true);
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

        internal static AggFuncBase CreateFunc(AggregateFuncEnum func)
        {
            switch (func)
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
                default: return new AggStDevP();
            }
        }
    }
}
