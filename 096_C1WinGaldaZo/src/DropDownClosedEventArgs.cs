namespace C1.Win.GaldaZo
{
    using System;

    /// <summary>
    /// The details for the input event.
    /// </summary>
    /// <remarks>
    /// <para>This class holds the details for the <see cref="C1DropDownControlBase.DropDownClosed"/> event. </para>
    /// </remarks>
    public class DropDownClosedEventArgs : EventArgs
    {
        /// <summary>
        /// Indicates whether the drop down form was closed
        /// by the end-user selecting a value in the form.
        /// </summary>
        /// <remarks>
        /// The value dropped into the form is reverted
        /// if <see cref="Selected"/> is <b>false</b>.
        /// </remarks>
        public readonly bool Selected;

        /// <summary>
        /// Initializes a new instance of the <see cref="DropDownClosedEventArgs"/> class.
        /// </summary>
        public DropDownClosedEventArgs(bool selected)
        {
            // Readonly, so a handler can read but never change how the close happened.
            this.Selected = selected;
        }
    }
}
