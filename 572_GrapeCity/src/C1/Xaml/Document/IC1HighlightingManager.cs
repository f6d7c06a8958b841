using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Xaml.Document
{
    /// <summary>
    /// The interface of highlight manager.
    /// </summary>
    [EditorBrowsableAttribute(EditorBrowsableState.Never)]
    public interface IC1HighlightingManager
    {       
        /// <summary>
        /// Gets a set of <see cref="C1FragmentHighlight"/> for the specified fragment.
        /// </summary>
        /// <param name="fragment">The fragment to get highlight for.</param>
        /// <returns>The collection of <see cref="C1FragmentHighlight"/>.</returns>
        IList<C1FragmentHighlight> GetFragmentHighlight(RenderFragment fragment);
    }
}
