using System;

namespace C1.MisaVia
{
	/// <summary>
	/// Provides data for AppointmentList ListChanged event.
	/// </summary>
	public class ListChangedEventArgs : EventArgs
	{
		private ListChangedType listChangedType;
		private int newIndex;
		private int oldIndex;

		/// <summary>
		/// This constructor leaves both indexes at 0, not -1, and ignores propDesc.
		/// </summary>
		internal ListChangedEventArgs(ListChangedType listChangedType, object propDesc)
		{
			this.listChangedType = listChangedType;
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="listChangedType"></param>
		/// <param name="newIndex"></param>
		public ListChangedEventArgs(ListChangedType listChangedType, int newIndex)
			: this(listChangedType, newIndex, -1)
		{
		}

		/// <summary>
		/// Public constructor.
		/// </summary>
		/// <param name="listChangedType"></param>
		/// <param name="newIndex"></param>
		/// <param name="oldIndex"></param>
		public ListChangedEventArgs(ListChangedType listChangedType, int newIndex, int oldIndex)
		{
			this.listChangedType = listChangedType;
			this.newIndex = newIndex;
			this.oldIndex = oldIndex;
		}

		/// <summary>
		/// Gets the type of change that occurred in the list.
		/// </summary>
		public ListChangedType ListChangedType
		{
			get { return this.listChangedType; }
		}

		/// <summary>
		/// Gets the index of the changed or added item.
		/// </summary>
		public int NewIndex
		{
			get { return this.newIndex; }
		}

		/// <summary>
		/// Gets the previous index of the item, if it was moved.
		/// </summary>
		public int OldIndex
		{
			get { return this.oldIndex; }
		}
	}
}
