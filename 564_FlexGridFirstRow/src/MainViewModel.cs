/*
 * Wraps the model and loads its first rows as soon as it is constructed.
 */
namespace FlexGridFirstRow
{
    public class MainViewModel : NotifyBase
    {
        public MainModel Model { get; }

        public MainViewModel(MainModel model)
        {
            Model = model;

            Model.Reload();
        }
    }
}
