namespace SmartAssembly.Attributes
{
    #region Using directives
    using System;
    #endregion

    /// <summary>
    /// Used to protect a class or a method from being obfuscated with control flow.
    /// </summary>
    /// <remarks>
    /// This attribute can be applied to a class or a method.
    /// "|" syntax can be used to combine multiple types (ie: Class|Constructor|Method).
    /// The attribute cannot be inherited by classes using it, but you can change the settings in SmartAssembly.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct | AttributeTargets.Constructor | AttributeTargets.Method)]
    [DoNotObfuscateType()]
    sealed internal class DoNotObfuscateControlFlowAttribute : Attribute
    {
        #region Construction
        /// <summary>
        /// Attribute constructor.
        /// </summary>
        public DoNotObfuscateControlFlowAttribute()
        {
        }
        #endregion
    }
}
