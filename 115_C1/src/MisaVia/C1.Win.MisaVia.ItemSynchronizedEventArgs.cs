using System;
using System.Security;
using System.Security.Permissions;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Microsoft.Win32;
using C1.Win.MisaVia;
using System.ComponentModel.Design;
using System.Drawing.Imaging;
using C1.Win.MisaVia.Localization;

namespace C1.MisaVia
{
	/// <summary>
	/// Represents DataSource's item event objects. It is <see cref="EventArgs"/> derived class.
	/// </summary>
	public class ItemSynchronizedEventArgs : EventArgs
	{
		/// <summary>
		/// All four values are fixed at construction, so one handler cannot swap the references
		/// that later handlers see.
		/// </summary>
		readonly object _dataSourceItem;
		readonly SynchronizationActionEnum _action;
		readonly C1BindingSource _storage;
		readonly BasePersistableObject _collectionItem;

		/// <summary>
		/// Initializes a new instance of the <see cref="C1.MisaVia.ItemSynchronizedEventArgs"/> class.
		/// </summary>
		/// <param name="storage">The data storage.</param>
		/// <param name="collectionItem">The syncronized collection item.</param>
		/// <param name="dataSourceItem">The syncronized data source item.</param>
		/// <param name="action">The synchronization action performed.</param>
		public ItemSynchronizedEventArgs(C1BindingSource storage, BasePersistableObject collectionItem, object dataSourceItem, SynchronizationActionEnum action)
		{
			// No argument is checked. BaseStorage raises this only after a collection-initiated
			// Add, Change or Delete whose data source item is not null.
			_storage = storage;
			_collectionItem = collectionItem;
			_dataSourceItem = dataSourceItem;
			_action = action;
		}

		/// <summary>
		/// Returns the data storage.
		/// </summary>
		public C1BindingSource Storage
		{
			get
			{
				return _storage;
			}
		}

		/// <summary>
		/// Returns the data source item.
		/// </summary>
		public object DataSourceItem
		{
			get
			{
				return _dataSourceItem;
			}
		}

		/// <summary>
		/// Returns the collection item.
		/// </summary>
		public BasePersistableObject CollectionItem
		{
			get
			{
				return _collectionItem;
			}
		}

		/// <summary>
		/// Returns the <see cref="SynchronizationActionEnum"/> enumeration value indicating the performed action.
		/// </summary>
		public SynchronizationActionEnum Action
		{
			get
			{
				return _action;
			}
		}
	}
}
