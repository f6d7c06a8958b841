#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class AssignStatement : Statement
    {
        internal UserExpression _lValue;
        internal Expression _expr;

        /// <summary>
        /// With no target the expression runs only for its side effects.
        /// </summary>
        public override void Execute(ScriptEngine scriptEngine)
        {
            if (_lValue != null)
                _lValue.SetObjectValue(_expr.Evaluate());
            else
                _expr.Evaluate();
            base.Execute(scriptEngine);
        }
    }
}
