using System;
using CoreGraphics;
using Foundation;
using UIKit;

using C1.iOS.Core;

namespace C1.iOS.Grid
{
    /// <summary>
    /// Represents an element in the <see cref="GridCellsPanel"/>.
    /// </summary>
    public class GridCellView : C1Border
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="GridCellView"/> class.
        /// </summary>
        public GridCellView()
        {
        }

        /// <summary>
        /// The range the cell covers, which is the merged and clipped extended range of its holder;
        /// the panel uses it both as the position to arrange and as the recycling key.
        /// </summary>
        internal GridCellsPanelRange Range { get; set; }
    }
}
