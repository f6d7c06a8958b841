/*
 * Adds no members to EventArgs, so handlers receive no event state.
 */
using System;
namespace C1.Xamarin.Forms.Input
{
    public class DropDownOpenChangedEventArgs : EventArgs
    {
        public DropDownOpenChangedEventArgs()
        {
        }
    }
}
