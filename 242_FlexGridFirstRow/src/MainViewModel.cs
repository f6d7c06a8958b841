/*
 * Passes the model to the view as a read-only Model property.
 */
namespace FlexGridFirstRow
{
    public class MainViewModel : NotifyBase
    {
        public MainModel Model { get; }

        public MainViewModel(MainModel model)
        {
            Model = model;
        }
    }
}
