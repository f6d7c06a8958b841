using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = true)]
internal sealed class ClassLicenseAttribute : Attribute
{
    public ClassLicenseAttribute()
    {
    }
}
