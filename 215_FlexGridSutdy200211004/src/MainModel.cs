using System.Collections.ObjectModel;

namespace FlexGridSutdy200211004
{
    public class MainModel
    {
        public ObservableCollection<Item> ItemList { get; set; } = new ObservableCollection<Item>();
        /// <summary>
        /// Refills the bound collection with 100,000 rows. Row i gets Order 2i and a Title ending in 10i,
        /// so row 3 gives Order 6 and suffix 30.
        /// </summary>
        public void ShowGrid()
        {
            if (ItemList == null) ItemList = new ObservableCollection<Item>();
            ItemList.Clear();
            for (int i = 0; i < 100000; i++)
            {
                ItemList.Add(new Item { Id = i, Order = i * 2, Title = "やってみよう！" + i*10 });
            }
        }
    }
}
