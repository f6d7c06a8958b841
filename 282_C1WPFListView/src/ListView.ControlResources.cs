/*
 * Declares ListViewResources, a subclass of the list view Resources class with an empty
 * constructor.
 */
namespace C1.WPF.ListView
{
    public class ListViewResources : C1.WPF.ListView.Resources.Resources
    {
        public ListViewResources()
        {
        }
    }
}
