/*
 * A DataTemplate that also carries an ItemsSource binding and a child ItemTemplate, and raises
 * PropertyChanged when either one is replaced.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace C1.WPF.Core
{
    /// <summary>
    /// Displays a hierarchical structure.
    /// </summary>
    public class C1HierarchicalDataTemplate : System.Windows.DataTemplate, INotifyPropertyChanged
    {
        Binding _itemsSource = null;
        DataTemplate _itemTemplate = null;
        /// <summary>
        ///<see cref="System.Windows.Controls.HierarchicalDataTemplate.ItemsSource"/>
        /// </summary>
        public Binding ItemsSource
        {
            get { return _itemsSource; }
            set
            {
                // Compares references, so assigning the instance already held raises no event.
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    OnPropertyChanged();
                }
            }
        }
        /// <summary>
        ///<see cref="System.Windows.Controls.HierarchicalDataTemplate.ItemTemplate"/>
        /// </summary>
        public DataTemplate ItemTemplate
        {
            get { return _itemTemplate; }
            set
            {
                if (_itemTemplate != value)
                {
                    _itemTemplate = value;
                    OnPropertyChanged();
                }
            }
        }

        /// <summary>
        /// CallerMemberName supplies the calling property's name, for example "ItemsSource" when
        /// called from that setter.
        /// </summary>
        void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// The event is private, and subscribers reach it only through an INotifyPropertyChanged
        /// reference, whose accessors forward here.
        /// </summary>
        private event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        event System.ComponentModel.PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
        {
            add { PropertyChanged += value; }
            remove { PropertyChanged -= value; }
        }

        #endregion
    }
}
