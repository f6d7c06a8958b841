using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace C1.WPF
{
	/// <summary>
	/// Describes the presentation of data items that have subitems. 
	/// The subitems are identified by an <see cref="ItemsSource"/> property value that contains a collection of item data. 
	/// </summary>
	public class C1HierarchicalDataTemplate : DataTemplate, INotifyPropertyChanged
	{
		#region ** fields

		private Binding _itemsSource;
		private DataTemplate _itemTemplate;

		#endregion

		#region ** public properties

		/// <summary>
		/// When implemented in a derived class, gets or sets a <see cref="Binding"/> that 
		/// will generate a collection of object from which to draw child items.
		/// </summary>
		public Binding ItemsSource
		{
			get { return _itemsSource; }
			set
			{
				// Binding is compared by reference, so assigning a distinct but equivalent Binding
				// still raises the notification.
				if (_itemsSource != value)
				{
					_itemsSource = value;
					OnPropertyChanged("ItemsSource");
				}
			}
		}

		/// <summary>
		/// Gets or sets the <see cref="DataTemplate"/> to use for the items in the collection that is returned by <see cref="ItemsSource"/>.
		/// </summary>
		public DataTemplate ItemTemplate
		{
			get { return _itemTemplate; }
			set
			{
				// Only a different template instance raises a notification.
				if (_itemTemplate != value)
				{
					_itemTemplate = value;
					OnPropertyChanged("ItemTemplate");
				}
			}
		}

		#endregion

		#region ** INotifyPropertyChange impl
		void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
			}
		}
		/// <summary>
		/// Private and exposed only through the explicit interface implementation below.
		/// Subscribers must go through INotifyPropertyChanged, as WPF binding does.
		/// </summary>
		private event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
		{
			add
			{
				PropertyChanged += value;
			}
			remove
			{
				PropertyChanged -= value;
			}
		}
		#endregion
	}

}
