using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly that exceptions thrown by this method should be reported.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method )]
    internal sealed class ReportExceptionAttribute : Attribute
    {
    }
#endif
}
