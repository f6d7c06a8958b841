/*
 * Registers Like and NotLike in two- and three-argument forms, mapped to the VDL implementations
 * instead of the ADO ones. IsNull and IsNotNull come from the base constructor. The single static
 * instance is the default set used by RowExpressionEvaluator's parameterless constructor.
 */
using System;
namespace C1.C1DataExtender
{
    internal class VdlLikeFunctions : NullCheckFunctionsBase
    {
        /// <summary>
        /// Created once by the static initializer and shared by all callers of Instance.
        /// </summary>
        private static VdlLikeFunctions instance = new VdlLikeFunctions();

        public VdlLikeFunctions()
        {
            this.RegisterLikeFunctions();
            return;
        }

        public static VdlLikeFunctions Instance()
        {
            return VdlLikeFunctions.instance;
        }

        private void RegisterLikeFunctions()
        {
            this.e().Add(new FunctionDefinition("Like", new Type[]
            {
                typeof(Object),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.VDLLike"));
            // Both Like arities resolve to the same implementation, VDLLike.
            this.e().Add(new FunctionDefinition("Like", new Type[]
            {
                typeof(Object),
                typeof(String),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.VDLLike"));
            this.e().Add(new FunctionDefinition("NotLike", new Type[]
            {
                typeof(Object),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.VDLNotLike"));
            // Both NotLike arities resolve to VDLNotLike.
            this.e().Add(new FunctionDefinition("NotLike", new Type[]
            {
                typeof(Object),
                typeof(String),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.VDLNotLike"));
            return;
        }
    }
}
