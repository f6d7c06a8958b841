/*
 * Holds the row collection and rebuilds it on each Reload, counting calls so every row shows its
 * batch number.
 */
using System.Collections.ObjectModel;

namespace FlexGridFirstRow
{
    public class MainModel : NotifyBase
    {
        public ObservableCollection<InfoInterface> InfosList
        {
            get => _InfosList;
            set => SetField(ref _InfosList, value);
        }
        private ObservableCollection<InfoInterface> _InfosList;

        private int timesClicked;

        public MainModel()
        {
            InfosList = new ObservableCollection<InfoInterface>();
        }

        public void Reload()
        {
            timesClicked++;

            // Assigning a new instance raises PropertyChanged for InfosList, so bindings switch to
            // the new list.
            InfosList = new ObservableCollection<InfoInterface>();


            for (int i = 0; i < 10; i++)
            {
                // On the first call the rows read "Clicked: 1 - 0" through "Clicked: 1 - 9".
                InfosList.Add(new Info() { Text1 = "Clicked: " + timesClicked + " - " + i });
            }
        }
    }
}
