namespace C1.Win.GaldaZo
{
    using System;

    /// <summary>
    /// Contains State information for the DropDownItemClicked event.
    /// </summary>
    public class DropDownItemClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Set once in the constructor; handlers cannot replace the clicked item.
        /// </summary>
        private readonly DropDownItem m_clickedItem;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownItemClickedEventArgs"/> class.
        /// </summary>
        /// <param name="clickedItem">The <see cref="DropDownItem"/> that was clicked</param>
        public DropDownItemClickedEventArgs(DropDownItem clickedItem)
        {
            // Stored as given; a null item is not rejected.
            this.m_clickedItem = clickedItem;
        }

        /// <summary>
        /// Gets the <see cref="DropDownItem"/> that was clicked.
        /// </summary>
        public DropDownItem ClickedItem
        {
            get
            {
                return this.m_clickedItem;
            }
        }
    }
}
