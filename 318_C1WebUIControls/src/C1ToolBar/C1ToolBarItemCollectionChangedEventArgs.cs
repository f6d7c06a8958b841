namespace C1.Web.UI.Controls.C1ToolBar
{
    using System;
    using C1.Util.Licensing;

    /// <summary>
    /// Provides data for ItemCollectionChanged event.
    /// </summary>
    public class C1ToolBarItemCollectionChangedEventArgs : EventArgs
    {
        private IC1ToolBarItemCollectionOwner _item;
        /// <summary>
        /// Left at the enum default until set inside the assembly, because the setter is internal
        /// and no constructor takes a status.
        /// </summary>
        private ChangeStatus _status;
        /// <summary>
        /// Constructor.
        /// </summary>
        public C1ToolBarItemCollectionChangedEventArgs(IC1ToolBarItemCollectionOwner item)
        {
            // The argument is the collection owner whose items changed, not a single item.
            _item = item;
        }
        /// <summary>
        /// Gets the item.
        /// </summary>
        public IC1ToolBarItemCollectionOwner Item
        {
            get { return _item; }
        }

        /// <summary>
        /// Gets or Sets the Status of the Item.
        /// </summary>
        public ChangeStatus Status
        {
            get { return _status; }
            internal set { _status = value; }
        }
    }
}
