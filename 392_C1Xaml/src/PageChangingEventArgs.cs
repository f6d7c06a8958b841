using System;
using Windows.UI.Xaml.Data;
using Windows.UI.Xaml;
using Windows.Foundation.Collections;
using Windows.UI;
using Windows.UI.Xaml.Media;

namespace C1.Xaml
{
    /// <summary>
    /// Provides data for the <see cref="C1CollectionView.PageChanging"/> event.
    /// </summary>
    public class PageChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageChangingEventArgs"/> class.
        /// </summary>
        /// <param name="newPageIndex">The index of the new page the view will display.</param>
        public PageChangingEventArgs(int newPageIndex)
        {
            // NewPageIndex is fixed here. Cancel starts false, so the page changes unless a
            // handler sets it to true.
            NewPageIndex = newPageIndex;
        }

        /// <summary>
        /// Gets the index of the new page the view will display.
        /// </summary>
        public int NewPageIndex { get; private set; }

        /// <summary>
        /// Gets or sets a value indicating whether the page transition should be stopped.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
