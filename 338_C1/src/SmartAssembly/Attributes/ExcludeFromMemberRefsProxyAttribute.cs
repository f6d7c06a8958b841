using System;
namespace SmartAssembly.Attributes
{
#if !XBAP
    /// <summary>
    /// Attribute that tells SmartAssembly to never make this assembly, class, struct, constructor or method use member proxies.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Module |
        AttributeTargets.Class |
        AttributeTargets.Struct |
        AttributeTargets.Constructor |
        AttributeTargets.Method )]
    internal sealed class ExcludeFromMemberRefsProxyAttribute : Attribute
    {
    }
#endif
}
