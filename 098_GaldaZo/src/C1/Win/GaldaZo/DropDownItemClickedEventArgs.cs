/*
 * Carries the clicked drop-down item to event handlers, plus a settable CancelClosing flag that
 * starts false.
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

        public DropDownItem ClickedItem { get; }
        public bool CancelClosing { get; set; }
    }
}
