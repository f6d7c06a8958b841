using System;
using System.Web.UI;

namespace C1.Web.C1WebGrid
{
	/// <summary>
    /// Provides data for paging events for rendering the paging user interface
    /// (UI) in an application's own particular style.
	/// </summary>
	public class C1PageChangedEventArgs : EventArgs
	{
        private readonly object _commandSource;
		private readonly int _newPageIndex;

		/// <summary>
		/// Creates a new <see cref="C1PageChangedEventArgs"/> object.
		/// </summary>
		/// <param name="commandSource"></param>
		/// <param name="newPageIndex"></param>
        public C1PageChangedEventArgs(object commandSource, int newPageIndex)
        {
            _commandSource = commandSource;
            _newPageIndex = newPageIndex;
        }

        /// <summary>
        /// Gets the object that caused the event to occur.
        /// </summary>
        /// <remarks>
        /// When the event handler is called, the commandSource parameter is a reference to the cell's child control that
        /// caused the event.
        /// </remarks>
        public object CommandSource
        {
            get { return _commandSource; }
        }

        /// <summary>
        /// Gets the index of the requested page.
        /// </summary>
        public int NewPageIndex
        {
            get { return _newPageIndex; }
        }
	}
}
