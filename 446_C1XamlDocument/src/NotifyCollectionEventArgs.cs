namespace C1.Xaml.Document
{
	/// <summary>
	/// Represents event data raised by collections in their collection changed events.
	/// </summary>
	public class NotifyCollectionEventArgs : System.EventArgs
	{
		private CollectionAction _action;
		private int _index;

		/// <summary>
		/// Initializes a new instance of the <see cref="NotifyCollectionEventArgs"/> class.
		/// </summary>
		/// <param name="action">An action on collection changed.</param>
		/// <param name="index">An index as an addition to collection.</param>
		public NotifyCollectionEventArgs(CollectionAction action, int index)
		{
			// Index is stored unchecked; Clear below passes -1 to mean no particular item.
			_action = action;
			_index = index;
		}

		/// <summary>
		/// Gets a global action on collection changed.
		/// </summary>
		public CollectionAction Action
		{
			get { return _action; }
		}

		/// <summary>
		/// Gets a global index as an addition to collection.
		/// </summary>
		public int Index
		{
			get { return _index; }
		}

		/// <summary>
		/// Indicates that the current collection clearing.
		/// </summary>
		public static readonly NotifyCollectionEventArgs Clear = new NotifyCollectionEventArgs(CollectionAction.Clear, -1);
	}
}
