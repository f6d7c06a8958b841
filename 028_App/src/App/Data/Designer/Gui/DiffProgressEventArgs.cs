namespace C1.Data.Designer.Gui
{
	/// <summary>
	/// Arguments for the diff progress event.
	/// </summary>
	public class DiffProgressEventArgs : System.EventArgs
	{
		string _statusText = "";
		/// <summary>
		/// The text is stored as given, so passing null makes StatusText null.
		/// </summary>
		public DiffProgressEventArgs(string statusText)
		{
			_statusText = statusText;
		}

		public string StatusText
		{
			get { return _statusText; }
		}
	}
}
