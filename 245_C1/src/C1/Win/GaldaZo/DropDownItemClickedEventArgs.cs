/*
 * Event data holding the clicked drop-down item, fixed at construction, plus a CancelClosing flag
 * that starts false.
 */
using System;

namespace C1.Win.GaldaZo
{
    public class DropDownItemClickedEventArgs : EventArgs
    {
        public DropDownItemClickedEventArgs(DropDownItem clickedItem)
        {
            ClickedItem = clickedItem;
        }

        public DropDownItem ClickedItem { get; } = null;
        public bool CancelClosing { get; set; } = false;
    }
}
