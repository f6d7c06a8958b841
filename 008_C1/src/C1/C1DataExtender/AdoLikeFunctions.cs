/*
 * Registers Like and NotLike, each in a two-argument form and a three-argument form with an extra
 * string, mapped to ADO-style implementations. The base constructor has already added IsNull and
 * IsNotNull before this constructor runs. One shared instance, built when the type is first used,
 * is returned by Instance.
 */
using System;
namespace C1.C1DataExtender
{
    internal class AdoLikeFunctions : NullCheckFunctionsBase
    {
        /// <summary>
        /// Built once by the static initializer, so Instance hands out the same registered set to
        /// every caller.
        /// </summary>
        private static AdoLikeFunctions instance = new AdoLikeFunctions();

        public AdoLikeFunctions()
        {
            this.RegisterLikeFunctions();
            return;
        }

        public static AdoLikeFunctions Instance()
        {
            return AdoLikeFunctions.instance;
        }

        private void RegisterLikeFunctions()
        {
            this.e().Add(new FunctionDefinition("Like", new Type[]
            {
                typeof(Object),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.ADOExprLike"));
            // Both arities name the same implementation, ADOExprLike.
            this.e().Add(new FunctionDefinition("Like", new Type[]
            {
                typeof(Object),
                typeof(String),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.ADOExprLike"));
            this.e().Add(new FunctionDefinition("NotLike", new Type[]
            {
                typeof(Object),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.ADOExprNotLike"));
            // The three-argument NotLike also shares one implementation, ADOExprNotLike.
            this.e().Add(new FunctionDefinition("NotLike", new Type[]
            {
                typeof(Object),
                typeof(String),
                typeof(String)
            }, typeof(Boolean), "C1.C1DataExtender.VDLExprFuncImpl.ADOExprNotLike"));
            return;
        }
    }
}
