/*
 * Holds the component's name and description as compile-time constants.
 */
using System.ComponentModel;

namespace C1.Util.Licensing
{
    /// <summary>
    /// Hides the class from property grids and code completion lists.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    [Browsable(false)]
    static class ProductInfo
    {
        public const string ComponentName = "C1.Win.C1SuperTooltip";
        public const string ProductDescription = "SuperTooltip for .NET";
    }
}
