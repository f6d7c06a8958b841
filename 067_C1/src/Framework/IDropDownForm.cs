using System;
using C1.Win.Themes;

namespace C1.Framework
{
    /// <summary>
    /// Represents drop down which supports basic actions -
    /// opening, closing and disposing.
    /// </summary>
    public interface IDropDownForm : IDisposable
    {
        /// <summary>
        /// Determines whether the drop down is visible or not.
        /// </summary>
        bool Visible { get; set; }
        /// <summary>
        /// Determines whether drop down will be focusable or not.
        /// Some controls require to be always focusable, i.e. FlexGrid editor.
        /// </summary>
        bool Focusable { get; set; }
        /// <summary>
        /// Determines whether there is an internal focus movement happening.
        /// Sometimes drop down has child controls which might cause focus movement that should not closed it.
        /// </summary>
        bool InternalFocusMovement { get; set; }
        /// <summary>
        /// Tells whether drop down is disposed or not.
        /// </summary>
        bool IsDisposed { get; }
        /// <summary>
        /// Applies style to drop down.
        /// </summary>
        /// <param name="style">Style to apply.</param>
        /// <param name="dpi">DPI to be applied.</param>
        void ApplyStyle(BaseStyle style, int dpi);
        /// <summary>
        /// Closes the drop down.
        /// </summary>
        void Close();
        /// <summary>
        /// Closes the drop down and may also dispose associated resources (uses Close method of <see cref="IDropDownOwner"/> interface).
        /// </summary>
        void CloseForm();
        /// <summary>
        /// Opens the drop down.
        /// </summary>
        void OpenForm();
    }
}
