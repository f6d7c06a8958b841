using System.Web.UI;
using System.Web.UI.WebControls;

namespace C1.Web.C1WebGrid
{
	/// <summary>
	/// Contains additional information that the <see cref="C1WebGrid.ItemCommand"/> and 
    /// <see cref="C1.C1WebGrid.ColMove"/> events require when they are raised. 
	/// </summary>
	public sealed class CalviNixEventArgs : System.Web.UI.WebControls.CommandEventArgs
	{
		private C1GridItem mItem;
		private object mCommandSource;

		/// <summary>
		/// Creates a new <see cref="CalviNixEventArgs"/> object.
		/// </summary>
		/// <param name="item"> The item that fired the event.</param>
		/// <param name="commandSource"> The control object passed to the event handler.</param>
		/// <param name="originalArgs"> The original command event argument to the event.</param>
		public CalviNixEventArgs(C1GridItem item, object commandSource, System.Web.UI.WebControls.CommandEventArgs originalArgs) : base(originalArgs)
		{
			// The command name and argument come from the wrapped arguments through the base
			// constructor.
			mItem = item;
			mCommandSource = commandSource;
		}

        /// <summary>
        /// Gets the <see cref="C1GridItem"/> item that fired the event.
        /// </summary>
        public C1GridItem Item
		{
			get{return mItem;}
		}

        /// <summary>
        /// Gets the object that caused the event to occur.
        /// </summary>
        /// <remarks>
        /// When the event handler is called, the commandSource parameter is a reference to the cell's child control 
        /// that caused the event.
        /// </remarks>
        public object CommandSource
		{
			get{return mCommandSource;}
		}
	}
}
