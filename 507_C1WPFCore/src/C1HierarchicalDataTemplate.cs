/*
 * Extends DataTemplate with an ItemsSource binding and a template for the next level down.
 * C1HierarchicalPresenter binds a presenter's ItemsSource to the former and gives the latter to
 * that presenter's children. Each setter raises PropertyChanged only when the new reference
 * differs from the stored one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Data;
using System.Runtime.CompilerServices;

namespace C1.WPF.Core
{
    public class C1HierarchicalDataTemplate : DataTemplate, INotifyPropertyChanged
    {
        private Binding _itemsSource;
        private DataTemplate _itemTemplate;

        /// <summary>
        /// Kept private, so subscribers reach it only by casting to INotifyPropertyChanged; the
        /// explicit accessors below forward to it.
        /// </summary>
        private event PropertyChangedEventHandler PropertyChanged;

        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged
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

        public Binding ItemsSource
        {
            get => _itemsSource;
            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    OnPropertyChanged();
                }
            }
        }

        public DataTemplate ItemTemplate
        {
            get => _itemTemplate;
            set
            {
                if (_itemTemplate != value)
                {
                    _itemTemplate = value;
                    OnPropertyChanged();
                }
            }
        }

        private void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
