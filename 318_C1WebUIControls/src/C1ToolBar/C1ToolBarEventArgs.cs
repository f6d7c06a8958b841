namespace C1.Web.UI.Controls.C1ToolBar
{
    using System.Web.UI.WebControls;
    using C1.Util.Licensing;

    /// <summary>
    /// Provides data for the Select event.
    /// </summary>
    public sealed class C1ToolBarEventArgs : CommandEventArgs
    {
        #region fields
        private object _commandSource;
        private C1ToolBarItem _item;
        #endregion fields

        #region ctors
        /// <summary>
        /// Provides data for AfterSelect event.
        /// </summary>
        public C1ToolBarEventArgs(C1ToolBarItem item)
            : this(item, null, new CommandEventArgs(string.Empty, null))
        {
        }

        /// <summary>
        /// Provides data for AfterSelect event.
        /// </summary>
        public C1ToolBarEventArgs(C1ToolBarItem item, object commandSource, CommandEventArgs originalArgs)
            : base(originalArgs)
        {
            _item = item;
            // May be null when built through the single-argument constructor.
            _commandSource = commandSource;
        }
        #endregion ctors

        #region public properties
        /// <summary>
        /// Gets the sender of event.
        /// </summary>
        public object CommandSource
        {
            get { return _commandSource; }
        }

        /// <summary>
        /// Gets the item.
        /// </summary>
        public C1ToolBarItem Item
        {
            get { return _item; }
        }
        #endregion public properties
    }
}
