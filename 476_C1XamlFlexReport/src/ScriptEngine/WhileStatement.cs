#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class WhileStatement : Statement
    {
        internal Expression _expr;
        internal Statement _body;

        public override void Execute(ScriptEngine scriptEngine)
        {
            // The condition is re-evaluated before every pass; nothing here bounds the count.
            while (scriptEngine.ToDbl(_expr.Evaluate())!=0)
            {
                _body.Execute(scriptEngine);
            }
            base.Execute(scriptEngine);
        }
    }
}
