using Android.Graphics;
using Android.Views;
using System;

namespace C1.Android.Input
{
    /// <summary>
    /// Provides data for DropDownOpenChanged event.
    /// </summary>
    public class DropDownOpenChangedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownOpenChangedEventArgs"/>
        /// class.
        /// </summary>
        public DropDownOpenChangedEventArgs()
        {
        }
    }
}
