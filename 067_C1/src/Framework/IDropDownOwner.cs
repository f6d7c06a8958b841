using System.Windows.Forms;

namespace C1.Framework
{
    /// <summary>
    /// Defines an owner like elementstyle or combobox for popup 
    /// SuperTooltip and DropDown.
    /// </summary>
    public interface IDropDownOwner
    {
        /// <summary>
        /// Determines alignment of the drop down.
        /// </summary>
        DropDownAlignment DropDownAlign { get; }
        /// <summary>
        /// Determines gap height of the drop down.
        /// </summary>
        int GapHeight { get; }
        /// <summary>
        /// Associated with owner control, i.e. FlexGrid.
        /// </summary>
        Control HostControl { get; }
        /// <summary>
        /// Determines whether owner is in right to left mode or not.
        /// </summary>
        bool IsRightToLeft { get; }
        /// <summary>
        /// Determines whether owner is in the process of closing.
        /// Owner should set it to true when it is starting to close
        /// the dropdown form, and set it to false once the form is
        /// closed.
        /// </summary>
        bool IsClosing { get; set; }
        /// <summary>
        /// Holds associated instance of drop down form.
        /// </summary>
        IDropDownForm DropDownForm { get; }
        /// <summary>
        /// Determines whether to stick drop down to the side border
        /// that is lying between host and drop down control itself.
        /// </summary>
        bool StickDropDownToSideBorder { get; }
        /// <summary>
        /// Closes dropdown form.
        /// </summary>
        void CloseForm();
        /// <summary>
        /// Gets the most appropriate control to focus on when dropdown appears.
        /// </summary>
        /// <returns>Control to focus.</returns>
        Control GetFocusableControl();
        /// <summary>
        /// Handles dropdown closing event
        /// </summary>
        void HandleDropDownClosed();
        /// <summary>
        /// Handles dropdown opening event
        /// </summary>
        void HandleDropDownOpened();
        /// <summary>
        /// Called when structure of content has been changed.
        /// </summary>
        /// <param name="clickedElement">Mouse pointer position;
        /// needed for possible use in FlexGridView.OnPostChanged method.</param>
        void OnPostChanges(Element clickedElement);
    }

    /// <summary>
    /// Some type of Content Site probbaly has an extra resource like Content.
    /// This interface gives you access to them.
    /// </summary>
    public interface IDropDownOwnerExtended : IDropDownOwner
    {
        /// <summary>
        /// Associated content element, used for calculating position for the drop down.
        /// </summary>
        Element ContentElement { get; }
    }
}
