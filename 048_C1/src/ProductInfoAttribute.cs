using System;
using C1.Util.Licensing;

/// <summary>
/// Former product information attribute of all C1
/// products.
/// </summary>
[AttributeUsage(
    AttributeTargets.Class | 
    AttributeTargets.Assembly,
     Inherited = false, AllowMultiple = true),
 Obsolete("This is no longer used, just remove it.", true)
]
internal class LegacyProductInfoAttribute : Attribute
{
    internal readonly string Title;
    internal readonly string Version;
    internal readonly string Edition;

    public LegacyProductInfoAttribute(string title, string version, string edition)
    {
        this.Title = string.IsNullOrEmpty(title) ? string.Empty : title;
        this.Version = string.IsNullOrEmpty(version) ? string.Empty : version;
        this.Edition = string.IsNullOrEmpty(edition) ? string.Empty : edition;
    }
}

/// <summary>
/// Former attribute of all C1
/// licensed products.
/// </summary>
[AttributeUsage(
    AttributeTargets.Class |  
    AttributeTargets.Assembly,
    Inherited = false, AllowMultiple = true)
]
[Obsolete("Replace with a C1ProductInfoAttribute.", true)]
internal class ReplacedProductInfoAttribute : C1ProductInfoAttribute
{
    /// <summary>
    /// Assures that a C1 control is available as a trial or trial ready.
    /// </summary>
    /// <param name="productName">
    /// Product to be checked.
    /// </param>
    public ReplacedProductInfoAttribute(string productName) : base(null, productName)
    {
    }
}
