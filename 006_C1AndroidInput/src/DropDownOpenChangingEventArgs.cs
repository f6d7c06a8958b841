using C1.Android.Core;
using System;

namespace C1.Android.Input
{
    /// <summary>
    /// Provides data for the control's DropDownOpenChanging event.
    /// </summary>
    public class DropDownOpenChangingEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownOpenChangingEventArgs"/>
        /// class.
        /// </summary>
        public DropDownOpenChangingEventArgs()
        {
        }
    }
}
