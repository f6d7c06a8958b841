/*
 * Base for function sets that registers IsNull and IsNotNull, each taking one object and returning
 * a boolean. Registration happens in the constructor, so a derived set already has them when its
 * own constructor adds the Like definitions.
 */
using System;
namespace C1.C1DataExtender
{
    internal abstract class NullCheckFunctionsBase : CompilerSettings
    {
        public NullCheckFunctionsBase()
        {
            this.RegisterNullFunctions();
            return;
        }

        private void RegisterNullFunctions()
        {
            this.e().Add(new FunctionDefinition("IsNull", new Type[]
            {
                typeof(Object)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.IsNull"));
            this.e().Add(new FunctionDefinition("IsNotNull", new Type[]
            {
                typeof(Object)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.IsNotNull"));
            return;
        }
    }
}
