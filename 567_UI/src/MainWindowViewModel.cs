/*
 * A view model that holds the window's order list, seeded with one default order.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using System.Collections.Generic;

namespace UI
{
    public partial class MainWindowViewModel : ObservableObject
    {
        [ObservableProperty]
        private List<Order> _order = new List<Order>();

        public MainWindowViewModel()
        {
            // The constructor fills the list directly, before anything reads the generated Order
            // property.
            Order.Add(new Order());
        }
    }
}
