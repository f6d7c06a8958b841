using System;

#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class ForStatement : Statement
    {
        internal AssignStatement _for;
        internal Expression _to;
        internal Expression _step;
        internal Statement _body;

        public override void Execute(ScriptEngine scriptEngine)
        {
            _for.Execute(scriptEngine);

            // Step and limit are evaluated once before the loop, so changing them in the body has
            // no effect.
            double stepVal = (_step == null ? 1.0 : scriptEngine.ToDbl(_step.Evaluate()));
            double toVal = scriptEngine.ToDbl(_to.Evaluate());

            // A zero step would never reach the limit.
            if (stepVal == 0.0)
                throw new Exception(Strings.ScriptEngineExceptionInfiniteLoop);

            while (true)
            {
                // The variable is reread each pass, so body assignments to it change the
                // iteration.
                double v = scriptEngine.ToDbl(_for._lValue.Evaluate());
                if (stepVal > 0 && v > toVal || stepVal < 0 && v < toVal)
                    break;
                _body.Execute(scriptEngine);

                // After the loop ends the variable holds the first value past the limit, e.g. from
                // 1 to 3 leaves 4.
                _for._lValue.SetObjectValue(v + stepVal);
            }
            base.Execute(scriptEngine);
        }
    }
}
