using System.Collections.Generic;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class IfStatement : Statement
    {
        internal List<Expression> _tests = new List<Expression>();
        internal List<Statement> _blocks = new List<Statement>();

        /// <summary>
        /// Tests run in order and only the first nonzero one runs its block; _blocks[i] pairs with
        /// _tests[i].
        /// </summary>
        public override void Execute(ScriptEngine scriptEngine)
        {
            int nTest = _tests.Count;

            for (int i = 0; i < nTest; i++)
            {
                if (scriptEngine.ToDbl(_tests[i].Evaluate()) != 0)
                {
                    _blocks[i].Execute(scriptEngine);
                    break;
                }
            }
            base.Execute(scriptEngine);
        }
    }
}
