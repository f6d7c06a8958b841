using System.Collections.ObjectModel;

namespace FlexGridSutdy200211004
{
    public class MainModel
    {
        public ObservableCollection<Item> ItemList { get; set; }
        /// <summary>
        /// Builds a new collection of 100,000 rows. Row i gets Order 2i and a Title ending in 10i,
        /// so row 3 gives Order 6 and suffix 30.
        /// </summary>
        public void ShowGrid()
        {
            ItemList = new ObservableCollection<Item>();
            for (int i = 0; i < 100000; i++)
            {
                ItemList.Add(new Item { Id = i, Order = i * 2, Title = "やってみよう！" + i*10 });
            }
        }
    }
}
