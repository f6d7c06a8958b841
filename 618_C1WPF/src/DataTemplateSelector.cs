using System.Windows;
using System.Windows.Controls;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Data;

namespace C1.WPF
{
    /// <summary>
    /// Represents a selector for <see cref="DataTemplate"/> objects.
    /// </summary>
    public class C1DataTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Gets or sets a dictionary of resources that contains the data templates used by this selector.
        /// </summary>
        public virtual ResourceDictionary Resources { get; set; }
    }

    /// <summary>
    /// Represents a template that can be used to display objects in a hierarchical data structure.
    /// </summary>
    public class C1HierarchicalDataTemplate : DataTemplate, System.ComponentModel.INotifyPropertyChanged
    {
        /// <summary>
        /// Both properties raise PropertyChanged only when the reference actually changes.
        /// </summary>
        private Binding _itemsSource = null;

		/// <summary>
		/// Gets or sets the value that supplies the child elements of objects bound to the data template.
		/// </summary>
		public Binding ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    OnPropertyChanged("ItemsSource");
                }
            }
        }

        private DataTemplate _itemTemplate = null;
		/// <summary>
		/// Gets or sets the value that supplies the item data templates of objects bound to the data template.
		/// </summary>
		public DataTemplate ItemTemplate
        {
            get
            {
                return _itemTemplate;
            }
            set
            {
                if (_itemTemplate != value)
                {
                    _itemTemplate = value;
                    OnPropertyChanged("ItemTemplate");
                }
            }
        }

        private void OnPropertyChanged(string propertyName)
        {
            // With no subscribers, nothing is raised.
            if (PropertyChanged != null) PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// The event is private and exposed only through the explicit interface, so listeners must
        /// subscribe through INotifyPropertyChanged.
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
    }
}
