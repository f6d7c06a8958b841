/*
 * Event data carrying the C1Icon a tab reports as chosen, read by IconPicker.
 */
using C1.Framework;
using System;

namespace C1.Win.Ribbon.Design.Forms.InnerElements
{
    internal class IconEventArgs : EventArgs
    {
        internal IconEventArgs(C1Icon c1Icon)
        {
            C1Icon = c1Icon;
        }

        internal C1Icon C1Icon { get; }
    }
}
