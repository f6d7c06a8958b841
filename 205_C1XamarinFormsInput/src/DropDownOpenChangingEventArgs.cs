/*
 * Adds no members to EventArgs, so handlers get nothing to set.
 */
using System;
namespace C1.Xamarin.Forms.Input
{
    public class DropDownOpenChangingEventArgs : EventArgs
    {
        public DropDownOpenChangingEventArgs()
        {
        }
    }
}
