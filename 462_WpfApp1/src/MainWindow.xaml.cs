/*
 * Times how long it takes to fill a view model collection with 100,000 records in two ways and
 * shows each elapsed time through properties that raise change notifications. The first button
 * fills binding_itemssource1 in place, so anything bound to it is told of every added item. The
 * second detaches FG2, fills binding_itemssource2, then reattaches it, so the grid only sees the
 * finished list.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;

namespace WpfApp1
{
    /// <summary>
    /// MainWindow.xaml에 대한 상호 작용 논리
    /// </summary>
    public partial class MainWindow : Window
    {
        public MainWindow()
        {
            InitializeComponent();
        }


        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // Wall-clock time around search1 only; TimeSpan.ToString gives text such as
            // 00:00:01.2500000.
            DateTime dt1 = DateTime.Now;
            viewmodel.search1();
            DateTime dt2 = DateTime.Now;
            TimeSpan ts = dt2.Subtract(dt1);
            viewmodel.binding_time1 = ts.ToString();
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            DateTime dt1 = DateTime.Now;
            // Clearing ItemsSource first keeps FG2 from reacting to the Clear and to each of the
            // 100,000 Add notifications; the same collection is assigned back once it is full.
            FG2.ItemsSource = null;
            viewmodel.search2();
            FG2.ItemsSource = viewmodel.binding_itemssource2;
            DateTime dt2 = DateTime.Now;
            TimeSpan ts = dt2.Subtract(dt1);
            viewmodel.binding_time2 = ts.ToString();
        }
    }

    public class ViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged(
            string property_name)
        {
            // PropertyChanged is null when nothing has subscribed, so raising the event is
            // skipped.
            if (PropertyChanged != null)
                PropertyChanged(
                    this,
                    new PropertyChangedEventArgs(property_name));
        }


        public class TRecord
        {
            public string fields1 { get; set; }
            public string fields2 { get; set; }
            public string fields3 { get; set; }
            public string fields4 { get; set; }
            public string fields5 { get; set; }
            public string fields6 { get; set; }
            public string fields7 { get; set; }
            public string fields8 { get; set; }
            public string fields9 { get; set; }
            public string fields10 { get; set; }

            /// <summary>
            /// Every field holds the same decimal text of n; for example, TRecord(42) has "42" in
            /// all ten fields.
            /// </summary>
            public TRecord(int n)
            {
                fields1 = n.ToString();
                fields2 = n.ToString();
                fields3 = n.ToString();
                fields4 = n.ToString();
                fields5 = n.ToString();
                fields6 = n.ToString();
                fields7 = n.ToString();
                fields8 = n.ToString();
                fields9 = n.ToString();
                fields10 = n.ToString();
            }
        }

        public ObservableCollection<TRecord> binding_itemssource1
        {
            get; set;
        }

        public ObservableCollection<TRecord> binding_itemssource2
        {
            get; set;
        }

        private string _time1 { get; set; }
        public string binding_time1
        {
            get
            {
                return _time1;
            }
            set
            {
                _time1 = value;
                // The string must match the property name, or bound views are not refreshed.
                OnPropertyChanged("binding_time1");
            }
        }

        private string _time2 { get; set; }
        public string binding_time2
        {
            get
            {
                return _time2;
            }
            set
            {
                _time2 = value;
                OnPropertyChanged("binding_time2");
            }
        }

        public ViewModel()
        {
            // Both collections are created once; the searches clear and reuse these instances, so
            // existing bindings keep pointing at them.
            binding_itemssource1 =
                new ObservableCollection<TRecord>();
            binding_itemssource2 =
                new ObservableCollection<TRecord>();
        }

        public void search1()
        {
            int i;
            binding_itemssource1.Clear();

            // Adds records numbered 1 to 100000, and each Add raises its own CollectionChanged.
            for (i = 0; i < 100000; i++)
                binding_itemssource1.Add(new TRecord(i + 1));
        }

        public void search2()
        {
            int i;
            binding_itemssource2.Clear();

            for (i = 0; i < 100000; i++)
                binding_itemssource2.Add(new TRecord(i + 1));
        }
    }
}
