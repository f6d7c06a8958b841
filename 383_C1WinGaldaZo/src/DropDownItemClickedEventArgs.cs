/*
 * Event data carrying the clicked drop-down item, fixed at construction, plus a settable
 * CancelClosing flag.
 */
using System;

namespace C1.Win.GaldaZo
{
    public class DropDownItemClickedEventArgs : EventArgs
    {
        public DropDownItemClickedEventArgs(DropDownItem clickedItem)
        {
            this.ClickedItem = clickedItem;
        }

        public DropDownItem ClickedItem { get; private set; }
        public bool CancelClosing { get; set; }
    }
}
