using System;

namespace C1.UWP.Input
{
    /// <summary>
    /// Provides data for the <see cref="C1DropDown.DropDownOpened"/> event.
    /// </summary>
    public class DropDownOpenChangedEventArgs : EventArgs
    {
    }

    /// <summary>
    /// Provides data for the <see cref="C1DropDown.DropDownOpening"/> event.
    /// </summary>
    public class DropDownOpenChangingEventArgs : EventArgs
    {
    }
}
