namespace SmartAssembly.Attributes
{
    #region Using directives
    using System;
    #endregion

    /// <summary>
    /// Used to protect a method not to re-throw an exception, but directly report it.
    /// </summary>
    /// <remarks>
    /// This attribute must be applied to a method.
    /// The attribute cannot be inherited by classes using it, but you can change the settings in SmartAssembly.
    /// </remarks>
    [AttributeUsage(AttributeTargets.Method)]
    [DoNotObfuscateType()]
    sealed internal class ReportExceptionAttribute : Attribute
    {
        #region Construction
        /// <summary>
        /// Attribute constructor.
        /// </summary>
        public ReportExceptionAttribute()
        {
        }
        #endregion
    }
}
