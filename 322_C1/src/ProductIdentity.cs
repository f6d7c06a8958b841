using System.ComponentModel;

/// <summary>
/// Provides product identification.
/// </summary>
/// <exclude />
[EditorBrowsable(EditorBrowsableState.Never)]
[Browsable(false)]
internal static class ProductIdentity
{
    /// <summary>
    /// Gets the output name of this component.
    /// </summary>
    public const string ProductId = "C1.Win.CalviNix";

    /// <summary>
    /// Short description paired with ProductId to identify this component.
    /// </summary>
    public const string ProductDescription = "Menus and Toolbars for .NET";
}
