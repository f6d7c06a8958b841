/*
 * Defines the handler signature and event data for group mouse events, which carry only a group
 * name.
 */
namespace C1.Win.BrateTra
{
    using System;

    internal delegate void GroupMouseEventHandler(object sender, GroupMouseEventArgs e);
    internal class GroupMouseEventArgs : EventArgs
    {
        #region Private Members
        private string _groupName;
        #endregion

        #region Constructor
        public GroupMouseEventArgs(string groupName)
        {
            // Stored as given, null included; the read-only property never changes it.
            _groupName = groupName;
        }
        #endregion

        #region Public Property
        public string GroupName { get { return _groupName; } }
        #endregion
    }
}
