// Written from its callers (C1SsrsViewer.cs's ShowNavigationButtons property and UpdateNavigationButtons), as no part
// holds it: when the viewer shows its navigation buttons.
namespace C1.Xaml.SsrsViewer
{
    /// <summary>
    /// Specifies when the <see cref="C1SsrsViewer"/> shows its navigation buttons.
    /// </summary>
    public enum ShowNavigationButtons
    {
        /// <summary>When the report has more than one page and is not shown paginated.</summary>
        Default,
        /// <summary>Never.</summary>
        Never,
        /// <summary>When the report has more than one page.</summary>
        Always,
    }
}
