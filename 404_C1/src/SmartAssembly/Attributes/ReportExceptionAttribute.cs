/*
 * Marker attribute with no state, allowed only on methods; warning 1591, missing XML
 * documentation, is disabled for it.
 */
using System;
using System.Reflection;
#pragma warning disable 1591

namespace SmartAssembly.Attributes
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscate()]
    [global::System.AttributeUsage(AttributeTargets.Method)]
    internal sealed class ReportExceptionAttribute : global::System.Attribute
   {
       public ReportExceptionAttribute()
        {
        }
    }
}
#pragma warning restore 1591
