using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// Specifies the page's area.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public enum PageArea
    {
        /// <summary>
        /// This area is outside the page.
        /// </summary>
        None,
        /// <summary>
        /// This area is outside the page.
        /// </summary>
        MarginLeftTop,
        /// <summary>
        /// The page's area is the top margin.
        /// </summary>
        MarginTop,
        /// <summary>
        /// This area is outside the page.
        /// </summary>
        MarginRightTop,
        /// <summary>
        /// The page's area is the right margin.
        /// </summary>
        MarginRight,
        /// <summary>
        /// This area is outside the page.
        /// </summary>
        MarginRightBottom,
        /// <summary>
        /// The page's area is the bottom margin.
        /// </summary>
        MarginBottom,
        /// <summary>
        /// This area is outside the page.
        /// </summary>
        MarginLeftBottom,
        /// <summary>
        /// The page's area is the left margin.
        /// </summary>
        MarginLeft,
        /// <summary>
        /// The page's area is inside the specified margins.
        /// </summary>
        PageBody
    }
}
