using System;

namespace C1.Web.C1WebGrid {

    /// <summary>
    /// Provides data for the <see cref="C1WebGrid.SortCommand"/>  event.
    /// </summary>
	public class C1SortCommandEventArgs : System.EventArgs 
    {
        private object _commandSource;
        private string _expression;
        private C1Column _column;
        /// <summary>
        /// Initializes an instance of the <see cref="C1SortCommandEventArgs"/> class.
        /// </summary>
        public C1SortCommandEventArgs(object commandSource, CalviNixEventArgs wce, C1Column col)
        {
            _commandSource = commandSource;
            _expression = (string)wce.CommandArgument;
            _column = col;
        }
        /// <summary>
        /// Gets the command source.
        /// </summary>
        public object CommandSource { get { return _commandSource; }}
        /// <summary>
        /// Gets the sort expression.
        /// </summary>
        public string SortExpression { get { return _expression; } }
        /// <summary>
        /// Gets the <see cref="C1Column"/> object associated with the <see cref="C1WebGrid.SortCommand"/> event.
        /// </summary>
        public C1Column Column { get { return _column; } }
	}
}
