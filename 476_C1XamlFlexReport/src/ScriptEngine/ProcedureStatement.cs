using System.Collections;


#if WINFORMS
namespace C1.Win.FlexReport.ScriptEngine
#else
namespace C1.Xaml.FlexReport.ScriptEngine
#endif
{
    internal class ProcedureStatement : Statement
    {
        internal string Name;
        internal ArrayList Params;
        internal Statement Body;

        /// <summary>
        /// Runs the body with the call's arguments; the last element of parameters, when an
        /// ArrayList, holds the argument expressions.
        /// </summary>
        public void Call(ScriptEngine scriptEngine, ArrayList parameters)
        {
            ArrayList outputParameters = parameters != null &&
                parameters.Count > 0 &&
                (parameters[parameters.Count - 1] is ArrayList) ?
                parameters[parameters.Count - 1] as ArrayList :
                new ArrayList();

            // Arguments bind to Params by position; more arguments than parameters throws.
            for (int i = 0; i < outputParameters.Count; i++)
            {
                object value = (outputParameters[i] as Expression).Evaluate();
                (Params[i] as UserExpression).SetObjectValue(value);
            }

            Body.Execute(scriptEngine);

            // Copies parameter values back only to arguments that are identifiers and whose
            // parameter is ByRef or unspecified, so unspecified means by reference.
            for (int i = 0; i < outputParameters.Count; i++)
            {
                Expression paramExpression = Params[i] as Expression;
                if (outputParameters[i] is UserExpression && (paramExpression._argPassType == ArgPassTypeEnum.ByRef || (paramExpression._argPassType == ArgPassTypeEnum.NotSpecified)))
                {
                    object returnValue = paramExpression.Evaluate();
                    (outputParameters[i] as UserExpression).SetObjectValue(returnValue);
                }
            }
        }
    }
}
