/*
 * Holds the item list that the view displays, and fills it once in the constructor.
 */
using System.Collections.ObjectModel;

namespace FlexGridFirstRow
{
    public class MainModel : NotifyBase
    {
        public MainModel()
        {
            Reload();
        }

        public ObservableCollection<InfoInterface> InfosList { get; set; }

        public void Reload()
        {
            InfosList = new();

            // i runs from 0 to 100 inclusive, so the list gets 101 items.
            for (int i = 0; i <= 100; i++)
            {
                InfosList.Add(new Info() { Text1 = "Element" });
            }
        }
    }
}
