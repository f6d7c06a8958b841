namespace C1.Web.UI.Controls.C1GridView
{
	/// <summary>
	/// Arguments of the <see cref="C1GridView.RowCommand"/> event.
	/// </summary>
	public class C1GridViewCommandEventArgs : System.Web.UI.WebControls.CommandEventArgs
	{
		C1GridViewRow _row;
		object _commandSource;

        /// <summary>
		/// Constructs new instance of <see cref="C1GridViewCommandEventArgs"/>
        /// </summary>
		/// <param name="commandSource">The source of the command.</param>
		/// <param name="originalArgs">Original <see cref="System.Web.UI.WebControls.CommandEventArgs"/> object.</param>
		public C1GridViewCommandEventArgs(object commandSource, System.Web.UI.WebControls.CommandEventArgs originalArgs) : base(originalArgs)
		{
			this._commandSource = commandSource;
		}

		/// <summary>
		/// Constructs new instance of <see cref="C1GridViewCommandEventArgs"/>
		/// </summary>
		/// <param name="row">Related <see cref="C1GridViewRow"/> object.</param>
		/// <param name="commandSource">The source of the command.</param>
		/// <param name="originalArgs">Original <see cref="System.Web.UI.WebControls.CommandEventArgs"/> object.</param>
		public C1GridViewCommandEventArgs(C1GridViewRow row, object commandSource, System.Web.UI.WebControls.CommandEventArgs originalArgs) 
			: this(commandSource, originalArgs)
		{
			this._row = row;
		}

		/// <summary>
		/// <see cref="C1GridViewRow"/> object in which the command is raised.
		/// </summary>
		public C1GridViewRow Row { get { return _row; } }

		/// <summary>
		/// The source of the command.
		/// </summary>
		public object CommandSource { get { return _commandSource; } }
	}
}
