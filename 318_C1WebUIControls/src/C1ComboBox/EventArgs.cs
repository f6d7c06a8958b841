using System;

namespace C1.Web.UI.Controls.C1ComboBox
{
	/// <summary>
	/// Provides data for item events of a <see cref="C1ComboBox"/>.
	/// </summary>
	public class C1ComboBoxItemEventArgs : EventArgs
	{
		/// <summary>
		/// Fixed at construction; there is no setter.
		/// </summary>
		private C1ComboBoxItem _item;

		/// <summary>
		/// Returns the related <see cref="C1ComboBoxItem"/>.
		/// </summary>
		public C1ComboBoxItem Item
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="C1ComboBoxItemEventArgs">ItemEventArgs</see> class.
		/// </summary>
		/// <param name="item">The <see cref="C1ComboBoxItem"/> that raised the event.</param>
		public C1ComboBoxItemEventArgs(C1ComboBoxItem item)
		{
			_item = item;
		}
	}



	/// <summary>
	/// Provides data for the events of a <see cref="C1ComboBox" />.
	/// </summary>
	public class C1ComboBoxEventArgs : EventArgs
	{
		private object _new;
		private object _old;

		/// <summary>
		/// Gets or sets the new value for the item.
		/// </summary>
		/// <value>An object representing the new value for the item.</value>
		public object NewValue
		{
			get
			{
				return _new;
			}
			set
			{
				_new = value;
			}
		}

		/// <summary>
		/// Gets or sets the old value for the item.
		/// </summary>
		/// <value>An object representing the old value for the item.</value>
		public object OldValue
		{
			get
			{
				return _old;
			}
			set
			{
				_old = value;
			}
		}
	}

	/// <summary>
	/// EventArgs that will be passed when the ItemRequested event fires.
	/// </summary>
	public class C1ComboBoxItemsRequestedEventArgs : EventArgs
	{
		/// <summary>
		/// Carries data for an items-requested round trip: the filter text typed on the client, the
		/// number of items already on the client, an optional message and whether no more items
		/// remain.
		/// </summary>
		private string _filterText;
		private string _message;
		private int _clientItemsNumber;
		private bool _endOfItems;

		public string FilterText
		{
			get { return _filterText; }
			set { _filterText = value; }
		}
		public string Message
		{
			get { return _message; }
			set { _message = value; }
		}
		public int ClientItemsNumber
		{
			get { return _clientItemsNumber; }
			set { _clientItemsNumber = value; }
		}

		public bool EndOfItems
		{
			get { return _endOfItems; }
			set { _endOfItems = value; }
		}

	}
}
